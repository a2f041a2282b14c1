/*
 * Parses a near and a far clip distance from two text entries, keeping the 0.2 and 100 defaults
 * unless both parse as floats.
 */
using UnityEngine;

// changeCameraClipPlane zNear:float, zFar:float
internal class BattleCmdChangeCameraClipPlane : BattleCmd
{
    // parse
    public float zNear = 0.2f;
    public float zFar = 100.0f;

    /// <summary>
    /// Ordering is not checked, so zNear 50 with zFar 10 is accepted.
    /// </summary>
    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 2)
            return false;

        if (!float.TryParse(paramList[0], out var zNear))
            return false;
        if (!float.TryParse(paramList[1], out var zFar))
            return false;

        this.zNear = zNear;
        this.zFar = zFar;
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.zNear + "," + this.zFar;
    }
}
