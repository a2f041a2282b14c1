// Stand-in for NGUI's UIProgressBar, written for this project (not NGUI's source): holds a value in 0..1.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}
