/*
 * Base for a named empty GameObject parented under the model root and placed at the origin, which
 * can be handed to a Node as a named subnode.
 */
using UnityEngine;
using System;

internal class TransAgent
{
	protected GameObject transObj;
	protected Transform trans;
	
	public TransAgent(string name)
	{
		transObj = new GameObject(name);
		trans = transObj.transform;
		trans.position = Vector3.zero;
		trans.rotation = Quaternion.identity;
		trans.parent = ModelMngr.GetInstance().root;
	}
	
	/// <summary>
	/// After the first call, transObj is null, so further calls do nothing.
	/// </summary>
	public void Destroy()
	{
		if (transObj != null) {
			trans = null;
			GameObject.Destroy(transObj);
			transObj = null;
		}
	}
	
	/// <summary>
	/// A null node is ignored. Otherwise the transform is assigned to the node's subNodeName entry.
	/// </summary>
	public void Bind(Node node, String subNodeName)
	{
		if (node == null) { return; }
		node[subNodeName] = trans;
	}
}
