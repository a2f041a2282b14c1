// changeRoundNum round:int
internal class BattleCmdChangeRoundNum : BattleCmd
{
    // parse
    public int round;

    /// <summary>
    /// Takes exactly one integer entry. "0" and negatives parse, while "3.0" or an empty entry
    /// returns false and leaves round unchanged.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 1)
            return false;

        if (!int.TryParse(paramList[0], out var round))
            return false;

        this.round = round;
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.round;
    }
}
