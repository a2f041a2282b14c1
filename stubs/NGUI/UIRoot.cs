// Stand-in for NGUI's UIRoot, written for this project (not NGUI's source): holds the UI height in UI units.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int activeHeight = 720;
}
