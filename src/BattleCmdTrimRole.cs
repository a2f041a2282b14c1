// trimRole null
internal class BattleCmdTrimRole : BattleCmd
{
    // parse
    public override bool Parse(string[] paramList)
    {
        // Needs exactly one entry, whose content is ignored. Any other count makes Parse fail.
        if (paramList.Length != 1)
            return false;

        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  null";
    }
}
