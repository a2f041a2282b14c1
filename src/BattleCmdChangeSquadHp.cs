// changeSquadHp idx:int, hp:int
internal class BattleCmdChangeSquadHp : BattleCmd
{
    // parse
    public int idx;
    public int hp;

    /// <summary>
    /// idx is parsed before hp, and nothing is assigned until both succeed. idx has no range check,
    /// so "-1, 50" is accepted and stored as given.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 2)
            return false;

        if (!int.TryParse(paramList[0], out var idx))
            return false;
        if (!int.TryParse(paramList[1], out var hp))
            return false;

        this.idx = idx;
        this.hp = hp;
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.idx + "," + this.hp;
    }
}
