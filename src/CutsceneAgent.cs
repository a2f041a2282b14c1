/*
 * Parents the agent under a role transform, centred there and rotated 90 degrees about X.
 */
using UnityEngine;

class CutsceneAgent : TransAgent
{
	public CutsceneAgent(string name) : base (name)
	{
	}

	public Transform roleTrans
	{
		set
		{
			this.trans.parent = value;
			this.trans.localPosition = Vector3.zero;
			this.trans.localRotation = Quaternion.AngleAxis(90, new Vector3(1, 0, 0));
		}
	}
}
