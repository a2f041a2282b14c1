/*
 * Parks an agent on the far-away mars node with a zeroed local transform.
 */
using UnityEngine;

internal class MarsAgent : TransAgent
{
	public MarsAgent(string name): base(name)
	{
		trans.parent = ModelMngr.GetInstance().mars;
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
	}
}
