// changeFogDist fogNearBegin:float, fogFarBegin:float, fogNearEnd:float, fogFarEnd:float
internal class BattleCmdChangeFogDist : BattleCmd
{
    // parse
    public float fogNearBegin = 15;
    public float fogFarBegin = 25;
    public float fogNearEnd = 100;
    public float fogFarEnd = 200;

    /// <summary>
    /// All four floats are parsed into locals before any field changes. So "10, 20, x, 40" returns
    /// false, and the 15, 25, 100, 200 defaults or earlier values remain.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 4)
            return false;

        if (!float.TryParse(paramList[0], out var fogNearBegin))
            return false;
        if (!float.TryParse(paramList[1], out var fogFarBegin))
            return false;
        if (!float.TryParse(paramList[2], out var fogNearEnd))
            return false;
        if (!float.TryParse(paramList[3], out var fogFarEnd))
            return false;

        // Near/far ordering is not enforced: a near value above its far value, such as 30 and 20,
        // is stored unchanged.
        this.fogNearBegin = fogNearBegin;
        this.fogFarBegin = fogFarBegin;
        this.fogNearEnd = fogNearEnd;
        this.fogFarEnd = fogFarEnd;
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.fogNearBegin + "," + this.fogFarBegin + "," + this.fogNearEnd + "," + this.fogFarEnd;
    }
}
