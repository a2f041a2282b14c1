// changeCameraFov beginFov:float, endFov:float
internal class BattleCmdChangeCameraFov : BattleCmd
{
    // parse
    public float beginFov = 45.0f;
    /// <summary>
    /// Both ends start at 45. They differ only after a successful Parse such as "30, 60".
    /// </summary>
    public float endFov = 45.0f;

    /// <summary>
    /// Both floats must parse before either is stored, so a bad second entry leaves beginFov
    /// unchanged too.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 2)
            return false;

        if (!float.TryParse(paramList[0], out var beginFov))
            return false;
        if (!float.TryParse(paramList[1], out var endFov))
            return false;

        this.beginFov = beginFov;
        this.endFov = endFov;
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.beginFov + "," + this.endFov;
    }
}
