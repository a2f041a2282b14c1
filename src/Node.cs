using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Scene-graph node: named transforms of an instantiated object. Reading node["name"] gives the
/// transform (null when there is none); assigning a transform to it moves that named transform
/// under the assigned one (null: to the top level), and OnChangeParent places it there.
/// </summary>
abstract class Node
{
	protected Dictionary<string, Transform> transDict = new Dictionary<string, Transform>();

	public Transform this[string nodeName]
	{
		get
		{
			Transform trans = null;
			transDict.TryGetValue(nodeName, out trans);
			return trans;
		}
		set
		{
			Transform childTrans = this[nodeName];
			if (childTrans == null)
			{
				return;
			}
			childTrans.parent = value;
			OnChangeParent(childTrans, value);
		}
	}

	protected virtual void OnChangeParent(Transform childTrans, Transform parentTrans)
	{
	}
}
