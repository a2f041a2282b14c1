// lookAt char1:tag, targetChar2:tag
internal class BattleCmdLookAt : BattleCmd
{
    // parse
    public BattleCmdChar _char = BattleCmdChar.nullValue;
    public BattleCmdChar targetChar = BattleCmdChar.nullValue;

    /// <summary>
    /// The first tag goes to _char and the second to targetChar. Order matters, since swapping the
    /// entries swaps the roles, and content is not checked.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 2)
            return false;

        this._char.tag = paramList[0];
        this.targetChar.tag = paramList[1];
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this._char + "," + this.targetChar;
    }
}
