// changeTarget char0:tag, char1:tag
internal class BattleCmdChangeTarget : BattleCmd
{
    // parse
    public BattleCmdChar _char = BattleCmdChar.nullValue;
    public BattleCmdChar targetChar = BattleCmdChar.nullValue;

    /// <summary>
    /// Stores the first tag in _char and the second in targetChar. The two may be identical, and
    /// content is not checked beyond the count of two.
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
