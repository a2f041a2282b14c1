// showUI mode:string
internal class BattleCmdShowUI : BattleCmd
{
    // parse
    public string mode = "show";

    /// <summary>
    /// The mode string is stored exactly as given, unchecked. Only a count other than one returns
    /// false.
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
