/*
 * Controls a particle-based effect built from every ParticleSystem, Animation and MeshRenderer
 * found in the loaded object. Play restarts all three kinds and Stop halts them. While playing,
 * OnUpdate checks once per second whether any particles remain, and when none do it deactivates
 * the whole object until the next play.
 */
using UnityEngine;
using System.Collections.Generic;

internal class ParticleEffect : Effect
{
	/// <summary>
	/// Seconds between particle-count checks in OnUpdate.
	/// </summary>
	private const float UPDATE_INTERVAL = 1.0f;
	
	/// <summary>
	/// Time of the last play or of the last idle check.
	/// </summary>
	private float time;
	private List<ParticleSystem> effectList = new List<ParticleSystem>(32);
	private List<Animation> animList = new List<Animation>(16);
	private List<MeshRenderer> meshList = new List<MeshRenderer>(16);
	private bool enabled = true;
	
	public ParticleEffect(string _path): base(_path)
	{
	}
	
	private void Enable()
	{
		// Reactivating calls OnStop first, so every system starts from a stopped state before
		// OnPlay plays it.
		if (obj == null || enabled) { return; }
		enabled = true;
		obj.SetActive(true);
		OnStop();
	}
	private void Disable()
	{
		if (obj == null || !enabled) { return; }
		enabled = false;
		obj.SetActive(false);
	}
	
	protected override void OnLoad(GameObject obj)
	{
		ParticleSystem[] particleSystems = obj.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < particleSystems.Length; i++) {
			effectList.Add(particleSystems[i]);
		}
		Animation[] animations = obj.GetComponentsInChildren<Animation>();
		for (int i = 0; i < animations.Length; i++) {
			animList.Add(animations[i]);
		}
		MeshRenderer[] meshRenderers = obj.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < meshRenderers.Length; i++) {
			meshList.Add(meshRenderers[i]);
		}
	}
	
	protected override void OnDestroy()
	{
		effectList.Clear();
		animList.Clear();
		meshList.Clear();
	}
	
	protected override void OnPlay()
	{
		Enable();
		time = Time.time;
		for (int i = 0; i < effectList.Count; i++) {
			if (effectList[i] == null) { continue; }
			effectList[i].Play();
		}
		for (int i = 0; i < animList.Count; i++) {
			if (animList[i] == null) { continue; }
			animList[i].Play();
		}
		for (int i = 0; i < meshList.Count; i++) {
			if (meshList[i] == null) { continue; }
			meshList[i].enabled = true;
		}
	}
	
	protected override void OnStop()
	{
		for (int i = 0; i < effectList.Count; i++) {
			if (effectList[i] == null) { continue; }
			effectList[i].Stop();
		}
		for (int i = 0; i < animList.Count; i++) {
			if (animList[i] == null) { continue; }
			animList[i].Stop();
		}
		for (int i = 0; i < meshList.Count; i++) {
			if (meshList[i] == null) { continue; }
			meshList[i].enabled = false;
		}
	}
	
	protected override void OnUpdate()
	{
		if (!enabled) { return; }
		// Example: played at t=10, the first check happens once Time.time exceeds 11. Any system
		// that still has particles ends the check, and the next one comes a second later.
		if (time + UPDATE_INTERVAL < Time.time) {
			time = Time.time;
			for (int i = 0; i < effectList.Count; i++) {
				if (effectList[i] == null) { continue; }
				if (effectList[i].particleCount != 0) { return; }
			}
			Disable();
		}
	}
}
