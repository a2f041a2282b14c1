/*
 * Parses a default field of view plus near and far clip distances from three text entries,
 * replacing the 45, 0.2 and 100 defaults only when all three parse as floats.
 */
using UnityEngine;

// setCameraDefaultValue fov:float, zNear:float, zFar:float
internal class BattleCmdSetCameraDefaultValue : BattleCmd
{
    // parse
    public float fov = 45.0f;
    public float zNear = 0.2f;
    public float zFar = 100.0f;

    public override bool Parse(string[] paramList)
    {
        if (paramList.Length != 3)
            return false;

        if (!float.TryParse(paramList[0], out var fov))
            return false;
        if (!float.TryParse(paramList[1], out var zNear))
            return false;
        // A bad third entry still discards the first two parsed values.
        if (!float.TryParse(paramList[2], out var zFar))
            return false;

        this.fov = fov;
        this.zNear = zNear;
        this.zFar = zFar;
        return true;
    }

    public override string ToString()
    {
        return GetType().Name + "  " + this.fov + "," + this.zNear + "," + this.zFar;
    }
}
