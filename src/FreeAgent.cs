/*
 * Drives a named transform that sits between a source point and a destination point on each axis
 * separately, and turns it to face the destination. A source or destination transform, when set,
 * overrides the matching fixed position on every Update, so the agent follows moving endpoints.
 */
using UnityEngine;

internal class FreeAgent : TransAgent
{
	public Vector3 srcPos { get; set; }
	public Vector3 dstPos { get; set; }
	public Transform srcTrans { get; set; }
	public Transform dstTrans { get; set; }
	/// <summary>
	/// Blend weight per axis: 0 keeps the source coordinate and 1 gives the destination coordinate.
	/// Nothing clamps it, so values outside 0..1 place the agent beyond either end.
	/// </summary>
	public float xPosLerp { get; set; }
	public float yPosLerp { get; set; }
	public float zPosLerp { get; set; }
	
	public FreeAgent(string name): base(name)
	{
		srcPos = dstPos = Vector3.zero;
		srcTrans = dstTrans = null;
		xPosLerp = yPosLerp = zPosLerp = 0;
	}
	
	public void Update()
	{
		if (srcTrans != null) { srcPos = srcTrans.position; }
		if (dstTrans != null) { dstPos = dstTrans.position; }
		Vector3 pos = Vector3.zero;
		// Example: src (0,0,0), dst (10,4,0), xPosLerp 0.5, yPosLerp 0.25 gives (5,1,0).
		pos.x = srcPos.x * (1 - xPosLerp) + dstPos.x * xPosLerp;
		pos.y = srcPos.y * (1 - yPosLerp) + dstPos.y * yPosLerp;
		pos.z = srcPos.z * (1 - zPosLerp) + dstPos.z * zPosLerp;
		trans.position = pos;
		Vector3 dir = dstPos - srcPos;
		// When the endpoints coincide within 0.001 units the direction is undefined, so the agent
		// faces world forward instead.
		if (dir.sqrMagnitude < 0.000001f) { dir = Vector3.forward; }
		else { dir = dir.normalized; }
		trans.rotation = Quaternion.LookRotation(dir, Vector3.up);
	}
}
