// endEmbattleSwap char:tag
internal class BattleCmdEndEmbattleSwap : BattleCmd
{
    // parse
    public BattleCmdChar _char = BattleCmdChar.nullValue;

    /// <summary>
    /// Takes one entry, stored unchecked as the character tag, and empty text is accepted. Any
    /// other count returns false before the tag is written.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 1)
            return false;

        this._char.tag = paramList[0];
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this._char;
    }
}
