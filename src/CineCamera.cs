/*
 * Drives the main camera each frame from three helper nodes (source, target, up) registered with
 * the Node base. Load binds the scene's camera group and Camera.main, creates the helpers, records
 * the current lens and fog distances as defaults, and clears the modifier list. LateUpdate mirrors
 * the helper positions by the optional correction matrix and passes them through each modifier in
 * the order added. It then writes the final pose to the camera group and applies the lens and fog
 * values to the camera and RenderSettings. Unload destroys the helpers and drops its references.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
 
 class CineCamera : Node {
	#region public members
	public bool correctUp { get; set; }
	public Color clearColor { get; set; }
	public float fov { get; set; }
	public float zNear { get; set; }
	public float zFar { get; set; }
	public float fogNear { get; set; }
	public float fogFar { get; set; }
	public Color fogColor { get; set; }

	public float defaultFov { get; set; }
	public float defaultZNear { get; set; }
	public float defaultZFar { get; set; }
	public float defaultFogNear { get; set; }
	public float defaultFogFar { get; set; }
	public Color defaultFogColor { get; set; }

	#region sub nodes name
	public const string SUBNODE_CAMERA_SOURCE = "Camera001";
	public const string SUBNODE_CAMERA_TARGET = "Camera001.Target";
	public const string SUBNODE_CAMERA_UP = "Camera001.Up";

	//camera group name in scene
	public const string CAMERA_GROUP_NAME = "camera_group";
	#endregion
	#endregion

	public CineCamera()
	{
		correctUp = false;
	
		clearColor = Color.black;

		defaultFov = 40;
		defaultZNear = 1;
		defaultZFar = 100;
		defaultFogNear = 15;
		defaultFogFar = 25;
		defaultFogColor = Color.cyan;

		// -1 marks each override as unset; LateUpdate uses the default for any of these that is
		// not above 0.
		fogFar = fogNear = zFar = zNear = fov = -1;
		// Black also counts as unset, because LateUpdate applies fogColor only when some colour
		// channel is above 0.
		fogColor = new Color(0, 0, 0, 1);
	}

	public void Load()
	{
		GameObject cameraGroup = SceneMngr.GetInstance().FindSceneObj(CAMERA_GROUP_NAME);
		if(cameraGroup == null){
			Debug.LogError("failed to load camera. camera group is not found.");
			return;
		}

		trans = cameraGroup.transform;

		camera = Camera.main;

		//create subnode
		if(sourceObj == null){
			sourceObj = new GameObject(SUBNODE_CAMERA_SOURCE);
			transDict.Add(SUBNODE_CAMERA_SOURCE, sourceObj.transform);
		}
		if(targetObj == null){
			targetObj = new GameObject(SUBNODE_CAMERA_TARGET);
			transDict.Add(SUBNODE_CAMERA_TARGET, targetObj.transform);
		}
		if(upObj == null){
			upObj = new GameObject(SUBNODE_CAMERA_UP);
			transDict.Add(SUBNODE_CAMERA_UP, upObj.transform);
		}

		// Any modifier added before Load is dropped here, so modifiers must be registered after
		// it.
		modifierList.Clear();

		// defaultFogColor is not read back here and keeps its constructor or last assigned value.
		defaultFov = camera.fieldOfView;
		defaultZNear = camera.nearClipPlane;
		defaultZFar = camera.farClipPlane;
		defaultFogNear = RenderSettings.fogStartDistance;
		defaultFogFar = RenderSettings.fogEndDistance;

		fogFar = fogNear = zFar = zNear = fov = -1;
	}

	public void Unload()
	{
		trans = null;
		camera = null;
		
		if(sourceObj != null){
			GameObject.Destroy(sourceObj);
			sourceObj = null;
		}
		
		if(targetObj != null){
			GameObject.Destroy(targetObj);
			targetObj = null;
		}
		
		if(upObj != null){
			GameObject.Destroy(upObj);
			upObj = null;
		}
		
		transDict.Clear();
		modifierList.Clear();
	}

	public void AddModifier(CameraModifier modifier)
	{
		// Duplicates are ignored, and list order is the order in which LateUpdate runs the
		// modifiers.
		if(!modifierList.Contains(modifier))
			modifierList.AddLast(modifier);
	}

	public void RemoveModifier(CameraModifier modifier)
	{
		modifierList.Remove(modifier);
	}

	public void Correct(bool enable, Vector3 charPos, Vector3 charDir)
	{
		if(enable){
			// Builds a reflection across the vertical plane that passes through charPos and
			// contains charDir, swapping the camera to the other side of the character. The
			// entries are I - 2nn^T with translation -2dn, where Unity's Plane stores d = -dot(n,
			// charPos). If charDir is vertical, the cross product is zero and the matrix comes out
			// as identity.
			Vector3 testAxis = Vector3.Cross(charDir, Vector3.up).normalized;
			Plane testPlane = new Plane(testAxis, charPos);

			correctMat.m00 = -2 * testPlane.normal.x * testPlane.normal.x + 1;
			correctMat.m10 = -2 * testPlane.normal.y * testPlane.normal.x;
			correctMat.m20 = -2 * testPlane.normal.z * testPlane.normal.x;
			
			correctMat.m01 = -2 * testPlane.normal.x * testPlane.normal.y;
			correctMat.m11 = -2 * testPlane.normal.y * testPlane.normal.y + 1;
			correctMat.m21 = -2 * testPlane.normal.z * testPlane.normal.y;
			
			correctMat.m02 = -2 * testPlane.normal.x * testPlane.normal.z;
			correctMat.m12 = -2 * testPlane.normal.y * testPlane.normal.z;
			correctMat.m22 = -2 * testPlane.normal.z * testPlane.normal.z + 1;
			
			correctMat.m03 = -2 * testPlane.normal.x * testPlane.distance;
			correctMat.m13 = -2 * testPlane.normal.y * testPlane.distance;
			correctMat.m23 = -2 * testPlane.normal.z * testPlane.distance;

		}
		else{
			correctMat = Matrix4x4.identity;
		}
	}

	public void LateUpdate()
	{
		if(trans == null || camera == null)
			return;

		Transform sourceTrans = this[SUBNODE_CAMERA_SOURCE];
		Transform targetTrans = this[SUBNODE_CAMERA_TARGET];
		Transform upTrans = this[SUBNODE_CAMERA_UP];

		// The correction applies only to the helper positions. The fallback up vector below still
		// comes from the uncorrected source rotation.
		Vector3 sourcePos = correctMat.MultiplyPoint(sourceTrans.position);
		Vector3 targetPos = correctMat.MultiplyPoint(targetTrans.position);
		Vector3 upPos = correctMat.MultiplyPoint(upTrans.position);

		Vector3 forwardVec = (targetPos - sourcePos).normalized;
		Vector3 upVec = Vector3.up;
		if(correctUp){
			upVec = (upPos - sourcePos).normalized;
		}

		// LookRotation is ill-defined when forward and up are parallel. Within 1e-6 of that, the
		// up vector is taken from the source node's rotation instead.
		if(Mathf.Abs(Vector3.Dot(forwardVec, upVec)) > 1 - 0.000001){
			upVec = Matrix4x4.TRS(Vector3.zero, sourceTrans.rotation, Vector3.one).MultiplyPoint(Vector3.up);
		}

		Quaternion sourceRot = Quaternion.LookRotation(forwardVec, upVec);

		LinkedListNode<CameraModifier> modIter = modifierList.First;
		while(modIter != null){
			CameraModifier modifier = modIter.Value;
			// Each modifier sees the positions already changed by earlier ones. The rotation is
			// rebuilt after every step so the next modifier receives the current orientation.
			modifier.Modify(sourceRot, ref sourcePos, ref targetPos, ref upPos);

			forwardVec = (targetPos - sourcePos).normalized;
			upVec = Vector3.up;
			if(correctUp){
				upVec = (upPos - sourcePos).normalized;
			}
			
			if(Mathf.Abs(Vector3.Dot(forwardVec, upVec)) > 1 - 0.000001){
				upVec = Matrix4x4.TRS(Vector3.zero, sourceTrans.rotation, Vector3.one).MultiplyPoint(Vector3.up);
			}

			sourceRot = Quaternion.LookRotation(forwardVec, upVec);

			modIter = modIter.Next;
		}

		trans.position = sourcePos;
		trans.rotation = sourceRot;
		camera.backgroundColor = clearColor;

		if(fov > 0)
			camera.fieldOfView = fov;
		else
			camera.fieldOfView = defaultFov;

		if(zNear > 0)
			camera.nearClipPlane = zNear;
		else
			camera.nearClipPlane = defaultZNear;

		if(zFar > 0)
			camera.farClipPlane = zFar;
		else
			camera.farClipPlane = defaultZFar;

		if(fogNear > 0)
			RenderSettings.fogStartDistance = fogNear;
		else
			RenderSettings.fogStartDistance = defaultFogNear;

		if(fogFar > 0)
			RenderSettings.fogEndDistance = fogFar;
		else
			RenderSettings.fogEndDistance = defaultFogFar;

		if(fogColor.r > 0 || fogColor.g > 0 || fogColor.b > 0)
			RenderSettings.fogColor = fogColor;
		else
			RenderSettings.fogColor = defaultFogColor;
	}

	protected override void OnChangeParent(Transform childTrans, Transform parentTrans)
	{
		// Zeroes the local offset and rotation so a re-parented child sits exactly on its new
		// parent's pivot, facing the same way.
		childTrans.localPosition = Vector3.zero;
		childTrans.localRotation = Quaternion.identity;
	}

	GameObject sourceObj = null;
	GameObject targetObj = null;
	GameObject upObj = null;

	Transform trans = null;
	Camera camera = null;

	Matrix4x4 correctMat = Matrix4x4.identity;
	LinkedList<CameraModifier> modifierList = new LinkedList<CameraModifier>();
}
