// setCharTintColor char:tag, r:float, g:float, b:float
internal class BattleCmdSetCharTintColor : BattleCmd
{
    // parse
    public BattleCmdChar _char = BattleCmdChar.nullValue;
    /// <summary>
    /// Channels default to 0 and are never clamped.
    /// </summary>
    public float r = 0;
    public float g = 0;
    public float b = 0;

    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 4)
            return false;

        // Entry 0 is the tag and entries 1 to 3 are the channels. Each channel is parsed before
        // the tag is stored, so "hero, 1, x, 0" returns false and changes no field.
        if (!float.TryParse(paramList[1], out var r))
            return false;
        if (!float.TryParse(paramList[2], out var g))
            return false;
        if (!float.TryParse(paramList[3], out var b))
            return false;

        this._char.tag = paramList[0];
        this.r = r;
        this.g = g;
        this.b = b;
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this._char + "," + this.r + "," + this.g + "," + this.b;
    }
}
