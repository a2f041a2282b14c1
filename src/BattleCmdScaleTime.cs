// scaleTime begin:float, end:float
internal class BattleCmdScaleTime : BattleCmd
{
    // parse
    public float begin = 1;
    public float end = 1;

    /// <summary>
    /// Both floats parse into locals first, and begin and end are replaced only when both succeed.
    /// Values are not range-checked, so 0 or -2 is stored.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 2)
            return false;

        if (!float.TryParse(paramList[0], out var begin))
            return false;
        if (!float.TryParse(paramList[1], out var end))
            return false;

        this.begin = begin;
        this.end = end;
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.begin + "," + this.end;
    }
}
