/*
 * Adds a small tilt-driven offset to the camera on devices with an accelerometer. It shifts the
 * source and up positions along the camera's own right and up axes, while the target stays put.
 * The offset eases toward the tilt at OFFSET_SPEED per second and snaps to it when a step would
 * overshoot.
 */
using UnityEngine;

class CameraFloater : CameraModifier
{
    const float MAX_X_OFFSET = 0.5f;         // 摄像机位置可移动的最大 X 偏移量
    const float MAX_Y_OFFSET = 0.5f;         // 摄像机位置可移动的最大 Y 偏移量

    const float BASE_X_OFFSET = 0.0f;         // 摄像机位置基于菜单的 X 偏移量
    const float BASE_Y_OFFSET = -0.6f;         // 摄像机位置基于菜单的 Y 偏移量

    private Vector3 sourceOffset = Vector3.zero;

    const float OFFSET_SPEED = 0.15f;        // 摄像机位置偏移速度

    public override void Modify(Quaternion sourceRot, ref Vector3 sourcePos, ref Vector3 targetPos, ref Vector3 upPos)
    {
        if (!SystemInfo.supportsAccelerometer)
        {
            return;
        }

		Matrix4x4 mtx = Matrix4x4.TRS(Vector3.zero, sourceRot, Vector3.one);

        // Tilt is doubled, clamped to ±1 and rounded to tenths, so an acceleration.x of 0.23 gives
        // 0.5, which is 0.25 along the right axis.
        Vector3 xOffset = mtx.MultiplyVector( Vector3.right) * MAX_X_OFFSET * Mathf.Floor((Mathf.Clamp(Input.acceleration.x * 2.0f, -1.0f, 1.0f ) * 10 + 0.5f)) * 0.1f;
        // Y is measured from -0.6, so an acceleration.y of -0.6 gives no offset.
        Vector3 yOffset = mtx.MultiplyVector( Vector3.up) * MAX_Y_OFFSET * Mathf.Floor((Mathf.Clamp((Input.acceleration.y - BASE_Y_OFFSET) * 2.0f, -1.0f, 1.0f) * 10 + 0.5f)) * 0.1f;

        Vector3 testOffset = xOffset + yOffset;        

        Vector3 dirStart = (testOffset - sourceOffset).normalized;
        
        sourceOffset += dirStart * Time.deltaTime * OFFSET_SPEED;

        Vector3 dirEnd = (testOffset - sourceOffset).normalized;

        if (Vector3.Dot(dirStart, dirEnd) < 0.0f)
        {
            sourceOffset = testOffset;
        }

        sourcePos += sourceOffset;
        upPos += sourceOffset;
    }
}
