// changeCharName char:tag, name:string
internal class BattleCmdChangeCharName : BattleCmd
{
    // parse
    public BattleCmdChar _char = BattleCmdChar.nullValue;
    /// <summary>
    /// Starts empty. After a successful Parse it holds the second entry exactly as given, spaces or
    /// empty text included.
    /// </summary>
    public string name = string.Empty;

    /// <summary>
    /// Fails only when the count is other than two.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 2)
            return false;

        this._char.tag = paramList[0];
        this.name = paramList[1];
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this._char + "," + this.name;
    }
}
