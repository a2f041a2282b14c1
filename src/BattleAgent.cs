/*
 * Places a transform between srcPos and dstPos with a separate blend factor per axis, and turns it
 * to face targetPos. The turn eases in after each target change. Callers set the points and the
 * three lerp values; each Update writes position and rotation to the trans inherited from the base
 * class.
 */
using UnityEngine;

class BattleAgent : TransAgent
{
    public const float INTERPOLATION_TIME = 0.5f;

    public float interpolationBeginTime
    {
        get;
        set;
    }

    public Vector3 srcPos
    {
        get;
        set;
    }

    public Vector3 dstPos
    {
        get;
        set;
    }

    private Vector3 _targetPos;
    /// <summary>
    /// Assigning a target stamps the current time, which restarts the turn blend.
    /// </summary>
    public Vector3 targetPos
    {
        get
        {
            return _targetPos;
        }
        set
        {
            _targetPos = value;
            interpolationBeginTime = Time.time;
        }
    }

    public float xPosLerp
    {
        get;
        set;
    }

    public float yPosLerp
    {
        get;
        set;
    }

    public float zPosLerp
    {
        get;
        set;
    }

    public BattleAgent(string name)
        : base(name)
    {
        interpolationBeginTime = float.MinValue;
        srcPos = Vector3.zero;
        dstPos = srcPos;
        targetPos = srcPos + Vector3.forward;
        xPosLerp = 0.0f;
        yPosLerp = 0.0f;
        zPosLerp = 0.0f;
    }

    public void Update()
    {
        Vector3 pos = Vector3.zero;
        pos.x = srcPos.x * (1.0f - xPosLerp) + dstPos.x * xPosLerp;
        pos.y = srcPos.y * (1.0f - yPosLerp) + dstPos.y * yPosLerp;
        pos.z = srcPos.z * (1.0f - zPosLerp) + dstPos.z * zPosLerp;
        trans.position = pos;

        Vector3 lookDir = (targetPos - pos).normalized;
        // Rotation is left unchanged when the agent stands on its target, since normalizing a zero
        // vector gives zero.
        if (Vector3.Dot(lookDir, lookDir) > 0.000001f)
        {
            Quaternion rot = Quaternion.LookRotation(lookDir);
            float d = Time.time - interpolationBeginTime;
            // For 0.5 s after a target change, each call moves the current rotation by d / 0.5 of
            // the way; e.g. at 0.25 s it covers half the remaining angle.
            if (d < INTERPOLATION_TIME)
            {
                rot = Quaternion.Lerp(trans.rotation, rot, d / INTERPOLATION_TIME);
            }
            trans.rotation = rot;
        }
    }
}
