// changeCharHp char:tag, hp:int
internal class BattleCmdChangeCharHp : BattleCmd
{
    // parse
    public BattleCmdChar _char = BattleCmdChar.nullValue;
    public int hp;

    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 2)
            return false;

        // Only the hp entry is checked, and the tag is written after it parses. So "hero, 1.5" or
        // "hero, 99999999999" returns false and changes nothing.
        if (!int.TryParse(paramList[1], out var hp))
            return false;

        this._char.tag = paramList[0];
        this.hp = hp;
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this._char + "," + this.hp;
    }
}
