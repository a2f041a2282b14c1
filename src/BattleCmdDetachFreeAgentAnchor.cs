// detachFreeAgentAnchor char:tag, agent:string, anchor:string
internal class BattleCmdDetachFreeAgentAnchor : BattleCmd
{
    // parse
    public BattleCmdChar _char = BattleCmdChar.nullValue;
    /// <summary>
    /// "free_0" and "begin" stay only until a successful Parse, which overwrites all three fields.
    /// </summary>
    public string agent = "free_0";
    public string anchor = "begin";

    /// <summary>
    /// Nothing is parsed beyond checking the count of three, so every three-entry list returns
    /// true.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 3)
            return false;

        this._char.tag = paramList[0];
        this.agent = paramList[1];
        this.anchor = paramList[2];
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this._char + "," + this.agent + "," + this.anchor;
    }
}
