// Stand-in for NGUI's TweenRotation, written for this project (not NGUI's source): tweens transform.localRotation.
using UnityEngine;

public class TweenRotation : UITweener
{
	Quaternion mFrom = Quaternion.identity;
	Quaternion mTo = Quaternion.identity;

	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		TweenRotation comp = Begin<TweenRotation>(go, duration);
		comp.mFrom = go.transform.localRotation;
		comp.mTo = rot;
		return comp;
	}

	protected override void OnUpdate(float factor)
	{
		transform.localRotation = Quaternion.Lerp(mFrom, mTo, factor);
	}
}
