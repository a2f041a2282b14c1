// addRoleGroupTag char:tag, tag:string
internal class BattleCmdAddRoleGroupTag : BattleCmd
{
    // parse
    public string tag;
    public BattleCmdChar _char = BattleCmdChar.nullValue;

    /// <summary>
    /// Neither entry's content is checked, so any two strings are accepted, empty ones included.
    /// Parse fails only when the count differs from two.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 2)
            return false;

        this._char.tag = paramList[0];
        this.tag = paramList[1];
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this._char + "," + this.tag;
    }
}
