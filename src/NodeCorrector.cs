using UnityEngine;

/// <summary>
/// Turns a character's head towards a target after the animation has posed it. The turn fades in
/// when a target is set and fades out when it is cleared.
/// </summary>
class NodeCorrector
{
	// Fraction of the full turn gained or lost per second.
	private const float BLEND_SPEED = 4.0f;

	private Transform neck = null;
	private bool enable = false;
	private Vector3 targetPos = Vector3.zero;
	private float weight = 0;

	public void Bind(GameObject obj)
	{
		neck = null;
		weight = 0;
		if (obj == null)
		{
			return;
		}
		Transform[] transList = obj.GetComponentsInChildren<Transform>();
		for (int i = 0; i < transList.Length; i++)
		{
			if (transList[i].name == Model.SUBNODE_NECK)
			{
				neck = transList[i];
				break;
			}
		}
	}

	public void SetTarget(bool enable, Vector3 targetPos)
	{
		this.enable = enable;
		if (enable)
		{
			this.targetPos = targetPos;
		}
	}

	public void LateUpdate()
	{
		if (neck == null)
		{
			return;
		}
		weight = Mathf.Clamp01(weight + (enable ? 1 : -1) * BLEND_SPEED * Time.deltaTime);
		if (weight <= 0)
		{
			return;
		}
		Vector3 dir = targetPos - neck.position;
		if (dir.sqrMagnitude <= 0)
		{
			return;
		}
		neck.rotation = Quaternion.Lerp(neck.rotation, Quaternion.LookRotation(dir.normalized, Vector3.up), weight);
	}
}
