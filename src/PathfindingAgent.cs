/*
 * Moves a named transform across the NavMesh from srcPos to dstPos after first facing targetPos,
 * and logs how long the trip took. Set all three positions before calling Start, and call Update
 * each frame to detect arrival.
 */
using UnityEngine;
using System;

internal class PathfindingAgent : TransAgent
{
	public Vector3 srcPos { get; set; }
	public Vector3 dstPos { get; set; }
	public Vector3 targetPos { get; set; }
	
	public const float MOVE_SPEED = 5.0f;
	/// <summary>
	/// With the largest possible angular speed the agent turns instantly.
	/// </summary>
	public const float ROT_SPEED = Single.MaxValue;
	
	private NavMeshAgent navMeshAgent;
	/// <summary>
	/// Holds the start time while moving and the elapsed seconds after arrival.
	/// </summary>
	private float costTime = 0;
	
	public PathfindingAgent(string name): base(name)
	{
		navMeshAgent = transObj.AddComponent<NavMeshAgent>();
		navMeshAgent.enabled = false;
		navMeshAgent.speed = MOVE_SPEED;
		navMeshAgent.angularSpeed = ROT_SPEED;
	}
	
	public void Start()
	{
		trans.position = srcPos;
		trans.rotation = Quaternion.LookRotation(
			(targetPos - srcPos).normalized);
		navMeshAgent.enabled = true;
		navMeshAgent.SetDestination(dstPos);
		costTime = Time.time;
	}
	
	public void Update()
	{
		if (!navMeshAgent.enabled) { return; }
		Vector3 diff = trans.position - navMeshAgent.destination;
		Vector2 sqrMagXZ = new Vector2(diff.x, diff.z);
		// The dot product of the XZ offset with itself is its squared length, so arrival means
		// within 0.001 units horizontally, whatever the height.
		if (Vector2.Dot(sqrMagXZ, sqrMagXZ) < 0.000001f) {
			navMeshAgent.enabled = false;
			costTime = Time.time - costTime;
			Debug.Log("pathfinding cost: " + costTime + "s.");
		}
	}
}
