/*
 * Switches on every renderer in the loaded trail object when played and switches them all off when
 * stopped.
 */
using UnityEngine;
using System.Collections.Generic;

internal class TrailEffect : Effect
{
	private List<Renderer> trailList = new List<Renderer>(32);
	
	public TrailEffect(string _path): base(_path)
	{
	}
	
	protected override void OnLoad(GameObject obj)
	{
		Renderer[] list = obj.GetComponentsInChildren<Renderer>();
		foreach (Renderer i in list) {
			trailList.Add(i);
		}
	}
	protected override void OnDestroy()
	{
		trailList.Clear();
	}
	protected override void OnPlay()
	{
		foreach (Renderer i in trailList) {
			i.enabled = true;
		}
	}
	protected override void OnStop()
	{
		foreach (Renderer i in trailList) {
			i.enabled = false;
		}
	}
}
