// changeSquadName idx:int, name:string
internal class BattleCmdChangeSquadName : BattleCmd
{
    // parse
    public int idx;
    public string name = string.Empty;

    public override bool Parse(string[] paramList)
    {
        // Needs exactly two entries: the squad idx, then the name, stored as given.
        if (paramList.Length != 2)
            return false;

        // The idx is parsed before anything is stored, so a failure changes nothing.
        if (!int.TryParse(paramList[0], out var idx))
            return false;

        this.idx = idx;
        this.name = paramList[1];
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.idx + "," + this.name;
    }
}
