// shakeCamera mode:string
internal class BattleCmdShakeCamera : BattleCmd
{
    // parse
    public string mode = "stop";

    /// <summary>
    /// mode is free text. "stop" remains only until a single entry is parsed, and the entry's
    /// content is not checked.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 1)
            return false;

        this.mode = paramList[0];
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.mode;
    }
}
