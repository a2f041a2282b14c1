// shakeSquadHpBar idx:int
internal class BattleCmdShakeSquadHpBar : BattleCmd
{
    // parse
    public int idx;

    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 1)
            return false;

        // idx must be a whole int. "1.0", empty text or overflow returns false and leaves idx at
        // its prior value, initially 0.
        if (!int.TryParse(paramList[0], out var idx))
            return false;

        this.idx = idx;
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.idx;
    }
}
