// attachFreeAgentAnchorToScene char:tag, agent:string, anchor:string, pos:string
internal class BattleCmdAttachFreeAgentAnchorToScene : BattleCmd
{
    // parse
    public BattleCmdChar _char = BattleCmdChar.nullValue;
    public string agent = "free_0";
    public string anchor = "begin";
    /// <summary>
    /// pos is a free string rather than coordinates. "default" remains only if Parse fails or is
    /// never called.
    /// </summary>
    public string pos = "default";

    /// <summary>
    /// There is no numeric parsing, so the only failure case is a count other than four.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 4)
            return false;

        this._char.tag = paramList[0];
        this.agent = paramList[1];
        this.anchor = paramList[2];
        this.pos = paramList[3];
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this._char + "," + this.agent + "," + this.anchor + "," + this.pos;
    }
}
