// showPart char:tag, part:string, mode:string
internal class BattleCmdShowPart : BattleCmd
{
    // parse
    public BattleCmdChar _char = BattleCmdChar.nullValue;
    /// <summary>
    /// The "ew_0" and "hide" defaults hold only until a successful Parse overwrites all three
    /// fields.
    /// </summary>
    public string part = "ew_0";
    public string mode = "hide";

    /// <summary>
    /// Content is not checked, so unknown parts or modes pass.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 3)
            return false;

        this._char.tag = paramList[0];
        this.part = paramList[1];
        this.mode = paramList[2];
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this._char + "," + this.part + "," + this.mode;
    }
}
