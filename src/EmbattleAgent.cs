/*
 * Moves a transform during formation editing in three modes. Idle parks it at the world origin,
 * pick holds it at a set source position, and swap blends it per axis between a queued source and
 * destination. Callers queue swaps with PushSwapParam, enter swap mode to take the first one,
 * drive the lerp fields, which this class only resets, and call PopSwapParam for the next. Update
 * writes the position and turns the transform toward targetPos.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class EmbattleAgent : TransAgent
{
	public EmbattleAgent(string name) : base (name)
	{
		this.mode = IDLE_MODE;

		this.srcPos = this.dstPos = Vector3.zero;
		// At the origin, a forward target makes the first Update face along +Z.
		this.targetPos = Vector3.forward;
		this.xPosLerp = this.yPosLerp  = this.zPosLerp = 0.0f;

		this.isEmpty = true;
	}

	public int mode {get; private set;}

	public Vector3 srcPos {get; private set;}
	public Vector3 dstPos {get; private set;}
	public Vector3 targetPos {get; private set;}

	public float xPosLerp {get; set;}
	public float yPosLerp {get; set;}
	public float zPosLerp {get; set;}

	public void ChangeMode(int _mode)
	{
		// Changing mode resets the lerps. Idle and pick discard any queued swaps; any other mode
		// takes the next queued swap at once.
		this.mode = _mode;
		this.xPosLerp = this.yPosLerp = this.zPosLerp = 0.0f;

		// clean swap param queue
		if (this.mode == IDLE_MODE)
		{
			this.swapParamQueue.Clear();
			this.isEmpty = true;
		}
		else if (this.mode == PICK_MODE)
		{
			this.swapParamQueue.Clear();
			this.isEmpty = true;
		}
		else
		{
			PopSwapParam();
		}
	}

	public void SetPickParam(Vector3 _srcPos, Vector3 _targetPos)
	{
		srcPos = _srcPos;
		targetPos = _targetPos;
	}
	
	/// <summary>
	/// Queues a swap and returns whether the agent had no swap running before this push, telling
	/// the caller whether it must start one.
	/// </summary>
	public bool PushSwapParam(Vector3 _srcPos, Vector3 _dstPos, Vector3 _targetPos)
	{
		EmbattleAgentSwapParam param = new EmbattleAgentSwapParam();
		param.srcPos = _srcPos;
		param.dstPos = _dstPos;
		param.targetPos = _targetPos;

		this.swapParamQueue.Enqueue(param);

		return this.isEmpty;
	}

	/// <summary>
	/// Loads the next swap and resets the lerps, or, with an empty queue, only marks the agent
	/// empty. Returns true when no swap was loaded.
	/// </summary>
	public bool PopSwapParam()
	{
		if (swapParamQueue.Count == 0)
		{
			isEmpty = true;
		}
		else
		{
			EmbattleAgentSwapParam param = swapParamQueue.Dequeue();
			srcPos = param.srcPos;
			dstPos = param.dstPos;
			targetPos = param.targetPos;
			xPosLerp = yPosLerp = zPosLerp = 0.0f;
			isEmpty = false;
		}

		return isEmpty;
	}

	public void Update()
	{
		//// interpolation about position & rotation ////
		Vector3 targetPos = Vector3.zero;
		// The local targetPos holds the position to apply; this.targetPos is the point to look at.
		if (mode == PICK_MODE)
		{
			targetPos = this.srcPos;
		}
		else if (mode == SWAP_MODE)
		{			
			// For example, with srcPos.x 0, dstPos.x 4 and xPosLerp 0.25, x is 0 × 0.75 + 4 × 0.25
			// = 1.
			targetPos.x = this.srcPos.x * (1.0f - xPosLerp) + this.dstPos.x * xPosLerp;
			targetPos.y = this.srcPos.y * (1.0f - yPosLerp) + this.dstPos.y * yPosLerp;
			targetPos.z = this.srcPos.z * (1.0f - zPosLerp) + this.dstPos.z * zPosLerp;
		}

		this.trans.position = targetPos;

		Vector3 vec = (this.targetPos - targetPos).normalized;

		// When the position equals the look point, the normalized vector is zero and the previous
		// rotation is kept.
		if (Vector3.Dot(vec, vec) > 0.000001f)
		{
			this.trans.rotation = Quaternion.LookRotation(vec);
		}
	}
	
	public const int IDLE_MODE = 0;
	public const int PICK_MODE = 1;
	public const int SWAP_MODE = 2;
	public const float INTERPOLATION_TIME = 0.5f;

	private Queue<EmbattleAgentSwapParam> swapParamQueue = new Queue<EmbattleAgentSwapParam>(32);
	private bool isEmpty = true;
}

/// <summary>
/// One queued swap: start position, end position and look-at point.
/// </summary>
class EmbattleAgentSwapParam
{
	public EmbattleAgentSwapParam()
	{
	
	}

	public Vector3 srcPos {get; set;}
	public Vector3 dstPos {get; set;}
	public Vector3 targetPos {get; set;}
}
