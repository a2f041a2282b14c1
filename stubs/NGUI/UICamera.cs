// Stand-in for NGUI's UICamera, written for this project (not NGUI's source).
// Nothing is rendered or touched here, so the host delivers input through Click, Press, Drag and
// Release: each makes the object the hovered one (Release: the one the finger is lifted over),
// picks the camera that shows it, and sends the NGUI message by name to the object's behaviours
// (GameObject.SendMessage), where UIEventListener and any other behaviour with that method receive it.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static List<UICamera> mList = new List<UICamera>();

	public static GameObject hoveredObject;
	public static Camera currentCamera;

	void OnEnable()
	{
		mList.Add(this);
	}

	void OnDisable()
	{
		mList.Remove(this);
	}

	public static void Click(GameObject go)
	{
		Target(go);
		go.SendMessage("OnClick");
	}

	public static void Press(GameObject go, bool pressed)
	{
		Target(go);
		go.SendMessage("OnPress", pressed);
	}

	public static void Drag(GameObject go, Vector2 delta)
	{
		Target(go);
		go.SendMessage("OnDrag", delta);
	}

	// The finger pressed on go is lifted over another object: go gets OnPress(false) while over is hovered.
	public static void Release(GameObject go, GameObject over)
	{
		Target(go);
		hoveredObject = over;
		go.SendMessage("OnPress", false);
	}

	static void Target(GameObject go)
	{
		hoveredObject = go;
		currentCamera = CameraFor(go);
	}

	// The camera of the nearest enabled UICamera above go (or on it); without one, the main camera.
	static Camera CameraFor(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			for (int i = 0; i < mList.Count; ++i)
			{
				if ((object)mList[i].transform == (object)t) return mList[i].GetComponent<Camera>();
			}
		}
		return Camera.main;
	}
}
