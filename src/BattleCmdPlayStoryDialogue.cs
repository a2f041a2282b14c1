// playStoryDialogue idx:string
internal class BattleCmdPlayStoryDialogue : BattleCmd
{
    // parse
    public string idx = "null";

    /// <summary>
    /// The single entry is stored as text, untrimmed and unchecked. Only a count other than one
    /// returns false.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 1)
            return false;

        this.idx = paramList[0];
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.idx;
    }
}
