// commitReplay delay:float
internal class BattleCmdCommitReplay : BattleCmd
{
    // parse
    public float delay;

    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 1)
            return false;

        // Any float is accepted for delay, negative or zero included. A non-number returns false
        // and keeps the previous delay, which starts at 0.
        if (!float.TryParse(paramList[0], out var delay))
            return false;

        this.delay = delay;
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.delay;
    }
}
