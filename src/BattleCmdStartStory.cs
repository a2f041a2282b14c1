// startStory isShowSubtitle:bool
internal class BattleCmdStartStory : BattleCmd
{
    // parse
    public bool isShowSubtitle;

    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 1)
            return false;

        // Only true or false, case-insensitive, pass. Anything else, including "1", returns false
        // and leaves isShowSubtitle at its false default or earlier value.
        if (!bool.TryParse(paramList[0], out var isShowSubtitle))
            return false;

        this.isShowSubtitle = isShowSubtitle;
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.isShowSubtitle;
    }
}
