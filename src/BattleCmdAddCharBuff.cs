// addCharBuff char:tag, protoId:int
internal class BattleCmdAddCharBuff : BattleCmd
{
    // parse
    public BattleCmdChar _char = BattleCmdChar.nullValue;
    public int protoId;

    /// <summary>
    /// Only an entry count of exactly two passes. The proto id is parsed before anything is stored,
    /// so "hero, abc" or an overflowing "2147483648" returns false and leaves both fields
    /// untouched.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 2)
            return false;

        if (!int.TryParse(paramList[1], out var protoId))
            return false;

        this._char.tag = paramList[0];
        this.protoId = protoId;
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this._char + "," + this.protoId;
    }
}
