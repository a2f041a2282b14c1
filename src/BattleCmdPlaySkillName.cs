// playSkillName name:str, id:int, ownSide:bool
internal class BattleCmdPlaySkillName : BattleCmd
{
    // parse
    public int protoId;
    public string name = "unknown";
    public bool ownSide = true;

    /// <summary>
    /// The field order differs from the entry order: name is entry 0, protoId is entry 1 and
    /// ownSide is entry 2.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 3)
            return false;

        if (!int.TryParse(paramList[1], out var protoId))
            return false;
        // bool.TryParse accepts only true or false, ignoring case and surrounding spaces. So "1"
        // or "yes" makes Parse return false, with nothing stored.
        if (!bool.TryParse(paramList[2], out var ownSide))
            return false;

        this.name = paramList[0];
        this.protoId = protoId;
        this.ownSide = ownSide;
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.name + "," + this.protoId + "," + this.ownSide;
    }
}
