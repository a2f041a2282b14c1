// playCutsceneDialogue idx:string
internal class BattleCmdPlayCutsceneDialogue : BattleCmd
{
    // parse
    public string idx = "null";

    /// <summary>
    /// idx is kept as a string, not a number, so "3" and "03" stay distinct. Any single entry
    /// replaces "null".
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
        return this.GetType().Name + "  " + this.idx;
    }
}
