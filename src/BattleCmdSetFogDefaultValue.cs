/*
 * Reads a fog near distance, a far distance and a colour from five text entries, folding the last
 * three into one Color with alpha 1. All five entries must parse before any field changes.
 */
using UnityEngine;

// setFogDefaultValue fogNear:float, fogFar:float, r:float, g:float, b:float
internal class BattleCmdSetFogDefaultValue : BattleCmd
{
    // parse
    public float fogNear = 15;
    public float fogFar = 25;
    public Color fogColor = Color.cyan;

    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 5)
            return false;

        if (!float.TryParse(paramList[0], out var fogNear))
            return false;
        if (!float.TryParse(paramList[1], out var fogFar))
            return false;
        if (!float.TryParse(paramList[2], out var r))
            return false;
        if (!float.TryParse(paramList[3], out var g))
            return false;
        if (!float.TryParse(paramList[4], out var b))
            return false;

        this.fogNear = fogNear;
        this.fogFar = fogFar;
        this.fogColor = new Color(r, g, b, 1);
        return true;
    }

    public override string ToString()
    {
        // Color's own string form carries its own commas, so this line is for reading rather than
        // splitting.
        return GetType().Name + "  " + this.fogNear + "," + this.fogFar + "," + this.fogColor;
    }
}
