// startPathfinding char:tag
internal class BattleCmdStartPathfinding : BattleCmd
{
    // parse
    public BattleCmdChar _char = BattleCmdChar.nullValue;

    /// <summary>
    /// Takes one entry only, stored as the character tag without checks. Any other count returns
    /// false before the tag is written.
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
