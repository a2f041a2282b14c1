// Stand-in for NGUI's SpringPanel, written for this project (not NGUI's source):
// moves its object's local position toward a target, eased by strength per second, then calls onFinished.
using System;
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Vector3 pos = transform.localPosition;
		float step = 1f - (float)Math.Exp(-strength * Time.deltaTime);
		pos = pos + (target - pos) * step;
		if ((target - pos).sqrMagnitude < 0.0001f)
		{
			transform.localPosition = target;
			enabled = false;
			if (onFinished != null) onFinished();
			return;
		}
		transform.localPosition = pos;
	}
}
