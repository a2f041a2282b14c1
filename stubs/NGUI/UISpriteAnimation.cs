// Stand-in for NGUI's UISpriteAnimation, written for this project (not NGUI's source): holds its frame rate.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
}
