/*
 * Base for effects that adjust the camera's source, target and up positions in place.
 */
using UnityEngine;

abstract class CameraModifier
{
    public abstract void Modify(Quaternion sourceRot, ref Vector3 sourcePos, ref Vector3 targetPos, ref Vector3 upPos);
}
