// attachFreeAgentAnchor char:tag, agent:string, anchor:string, char:tag, node:string
internal class BattleCmdAttachFreeAgentAnchor : BattleCmd
{
    // parse
    public BattleCmdChar _char = BattleCmdChar.nullValue;
    /// <summary>
    /// The "free_0", "begin" and "model_agent" defaults survive only until Parse succeeds, because
    /// a successful call overwrites all five fields.
    /// </summary>
    public string agent = "free_0";
    public string anchor = "begin";
    public BattleCmdChar targetChar = BattleCmdChar.nullValue;
    public string node = "model_agent";

    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 5)
            return false;

        this._char.tag = paramList[0];
        this.agent = paramList[1];
        this.anchor = paramList[2];
        // Entries 0 and 3 are both character tags, filling _char and targetChar respectively.
        // Swapping them in the input silently swaps the two roles.
        this.targetChar.tag = paramList[3];
        this.node = paramList[4];
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this._char + "," + this.agent + "," + this.anchor + "," + this.targetChar + "," + this.node;
    }
}
