// setSceneTintColor r:float, g:float, b:float
internal class BattleCmdSetSceneTintColor : BattleCmd
{
    // parse
    public float r = 0;
    public float g = 0;
    public float b = 0;

    /// <summary>
    /// All three channels parse into locals first, so "0.5, bad, 1" returns false and r, g, b keep
    /// their prior values. Accepted values are stored unclamped, such as 2 or -1.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 3)
            return false;

        if (!float.TryParse(paramList[0], out var r))
            return false;
        if (!float.TryParse(paramList[1], out var g))
            return false;
        if (!float.TryParse(paramList[2], out var b))
            return false;

        this.r = r;
        this.g = g;
        this.b = b;
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.r + "," + this.g + "," + this.b;
    }
}
