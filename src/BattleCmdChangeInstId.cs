// changeInstId char:tag, instId:long
internal class BattleCmdChangeInstId : BattleCmd
{
    // parse
    public BattleCmdChar _char = BattleCmdChar.nullValue;
    /// <summary>
    /// Held as a long, so ids beyond int range, such as 3000000000, parse. Values beyond long range
    /// make long.TryParse fail.
    /// </summary>
    public long instId;

    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 2)
            return false;

        // A failure returns before the tag is stored.
        if (!long.TryParse(paramList[1], out var instId))
            return false;

        this._char.tag = paramList[0];
        this.instId = instId;
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this._char + "," + this.instId;
    }
}
