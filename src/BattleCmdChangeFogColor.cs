/*
 * Turns six text numbers into a start fog colour and an end fog colour, each built as a Unity
 * Color from three channels. Parse checks the count, parses every channel, and only then replaces
 * both colours. So any bad entry leaves the cyan defaults or earlier values in place.
 */
using UnityEngine;

// changeFogColor r1:float, g1:float, b1:float, r2:float, g2:float, b2:float
internal class BattleCmdChangeFogColor : BattleCmd
{
    // parse
    public Color fogColorBegin = Color.cyan;
    public Color fogColorEnd = Color.cyan;

    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 6)
            return false;

        if (!float.TryParse(paramList[0], out var r1))
            return false;
        if (!float.TryParse(paramList[1], out var g1))
            return false;
        if (!float.TryParse(paramList[2], out var b1))
            return false;
        if (!float.TryParse(paramList[3], out var r2))
            return false;
        if (!float.TryParse(paramList[4], out var g2))
            return false;
        if (!float.TryParse(paramList[5], out var b2))
            return false;

        // Alpha is fixed at 1, and the channels are not clamped.
        this.fogColorBegin = new Color(r1, g1, b1, 1);
        this.fogColorEnd = new Color(r2, g2, b2, 1);
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.fogColorBegin + "," + this.fogColorEnd;
    }
}
