// showCharNameBoard char:tag, mode:string
internal class BattleCmdShowCharNameBoard : BattleCmd
{
    // parse
    public BattleCmdChar _char = BattleCmdChar.nullValue;
    public string mode = "show";

    /// <summary>
    /// Stores the tag and mode unchecked, so any mode text, not just show or hide, is accepted.
    /// Parse fails only when the count differs from two.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 2)
            return false;

        this._char.tag = paramList[0];
        this.mode = paramList[1];
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this._char + "," + this.mode;
    }
}
