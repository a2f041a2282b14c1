// Stand-in for NGUI's UIAnchor, written for this project (not NGUI's source): holds its camera and offset.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
	public Vector2 relativeOffset = Vector2.zero;
}
