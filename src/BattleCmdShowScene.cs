// showScene mode:string
internal class BattleCmdShowScene : BattleCmd
{
    // parse
    public string mode = "show";

    /// <summary>
    /// Any single entry becomes the mode, unchecked. The "show" default stays only if Parse never
    /// succeeds.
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
