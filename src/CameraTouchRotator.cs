/*
 * A camera modifier that lets a horizontal mouse drag blend the camera between its incoming pose
 * and a pose authored in a separate camera model. Load creates that model once and looks up its
 * source and target nodes. Modify, called each frame from CineCamera's modifier chain once added,
 * reads the mouse, keeps a blend factor between 0 and 1, and eases position offsets toward it.
 * Unload destroys the model and resets all state.
 */
using UnityEngine;

class CameraTouchRotator : CameraModifier {
	/// <summary>
	/// Pixels of horizontal drag per full blend. Dragging 300 pixels left moves the factor by 1,
	/// from the incoming pose all the way to the model's pose.
	/// </summary>
	public const float UNIT_LENGTH = 300f;
	/// <summary>
	/// Seconds the ease takes after a soft Enable. The Lerp factor (Time.time - time)/0.01 reaches
	/// 1 after 10 ms and is clamped there by Vector3.Lerp.
	/// </summary>
	const float INTERPOLATION_TIME = 0.01f;

	public void Load()
	{
		if(camera == null){
			camera = new Model("camera_touch_rotator");
			camera.LoadSync();
			camera.agentObj.transform.parent = ModelMngr.GetInstance().root;
			camera.agentObj.transform.position = SceneMngr.GetInstance().GetSceneOffset();
		}

		sourceTrans = camera["Camera001"];
		targetTrans = camera["Camera001.Target"];
	}

	public void Unload()
	{
		if(camera != null){
			camera.Destroy();
			camera = null;
		}

		sourceTrans = null;
		targetTrans = null;

		rotBase = 0;
		rotRef = 0;
		rotDelta = 0;
		drag = false;
		enable = false;
		enableDrag = true;
		time = float.MinValue;
	}

	public void Enable(bool _enable, bool soft)
	{
		enable = _enable;
		if(enable){
			sourceOffset = Vector3.zero;
			targetOffset = Vector3.zero;
		}

		// Without soft, time keeps its old value. At its initial float.MinValue the Lerp factor is
		// huge, so the offsets snap at once.
		if(soft)
			time = Time.time;
	}

	public void EnableDrag(bool _enable)
	{
		enableDrag = _enable;
	}

	public void ResetLerp()
	{
		rotBase = 0;
		rotRef = 0;
		rotDelta = 0;
	}

	public override void Modify(UnityEngine.Quaternion sourceRot,  ref Vector3 sourcePos, ref Vector3 targetPos, ref Vector3 upPos)
	{
		if(camera == null || sourceTrans == null || targetTrans == null)
			return;

		camera.Update();

		if(enableDrag && Input.GetMouseButtonDown(0)){
			drag = true;
			rotRef = Input.mousePosition.x / UNIT_LENGTH;
		}

		if(enableDrag && drag && Input.GetMouseButton(0)){
			// Also runs on the press frame, where it yields 0. Dragging right gives negative
			// values, which the clamp in the blend keeps at or above 0.
			rotDelta = rotRef - Input.mousePosition.x / UNIT_LENGTH;
		}

		if(enableDrag && drag && Input.GetMouseButtonUp(0)){
			drag = false;
			// The committed drag is clamped so repeated drags cannot push the stored base past
			// either pose.
			rotBase = Mathf.Clamp01(rotBase + rotDelta);
			rotDelta = 0;
			rotRef = 0;
		}
		
		if(enable){
			float rotate = Mathf.Clamp01(rotBase + rotDelta);			
			// Slerps the source's offset from the target, so the camera swings around the target
			// instead of cutting straight across. The result is then turned back into a
			// displacement from the incoming source.
			Vector3 deltaSourcePos = Vector3.Slerp(sourcePos - targetPos, sourceTrans.position - targetPos, rotate) + targetPos - sourcePos;
			Vector3 deltaTargetPos = (targetTrans.position - targetPos) * rotate;

			sourceOffset = Vector3.Lerp(sourceOffset, deltaSourcePos, (Time.time - time)/INTERPOLATION_TIME);
			targetOffset = Vector3.Lerp(targetOffset, deltaTargetPos, (Time.time - time)/INTERPOLATION_TIME);
		}
		else{
			sourceOffset = Vector3.Lerp(sourceOffset, Vector3.zero, (Time.time - time)/INTERPOLATION_TIME);
			targetOffset = Vector3.Lerp(targetOffset, Vector3.zero, (Time.time - time)/INTERPOLATION_TIME);
		}
		
		sourcePos += sourceOffset;
		targetPos += targetOffset;
	}

	public Model camera { get; private set; }
	private Transform sourceTrans = null;
	private Transform targetTrans = null;
	private Vector3 sourceOffset = Vector3.zero;
	private Vector3 targetOffset = Vector3.zero;
	private float rotBase = 0.0f;
	private float rotRef = 0.0f;
	private float rotDelta = 0.0f;
	private bool drag = false;
	private bool enable = false;
	private bool enableDrag = true;
	float time = float.MinValue;
}
