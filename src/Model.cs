/*
 * Wraps one character prefab: it loads it through ResMngr, instantiates it, and indexes its
 * transforms, renderers, tinted materials, effects and audio channels for lookup by name. Loading
 * has two paths. LoadSync builds at once and loads the common effects synchronously. LoadAsync
 * only starts the request, and IsValid builds the model once the resource is ready and loads the
 * common effects asynchronously. Update calls IsValid each frame, so an async model builds itself
 * inside Update. Effects are shared by name between the common set and the model's own set, and
 * Destroy tears everything down.
 */
using UnityEngine;
using System.Collections.Generic;

internal class Model : Node
{
	public const string SUBNODE_AGENT = "model_agent";
	public const string SUBNODE_ORIGIN = "coord_sys_origin";
	public const string SUBNODE_FREE_AGENT_0 = "agent_0";
	public const string SUBNODE_FREE_AGENT_1 = "agent_1";
	public const string SUBNODE_FREE_AGENT_2 = "agent_2";
	public const string SUBNODE_FREE_AGENT_3 = "agent_3";
	public const string SUBNODE_FREE_AGENT_4 = "agent_4";
	public const string SUBNODE_CENTROID = "Bip001";
	public const string SUBNODE_NECK = "Bip001 Head";
	
	public const string ANIM_DEFAULT = "stand";
	
	/// <summary>
	/// Instantiated prefab; null until Build runs. IsValid treats a non-null value as fully loaded.
	/// </summary>
	public GameObject obj { get; private set; }
	/// <summary>
	/// Empty holder object created in the constructor, so the agent subnode exists before the
	/// prefab loads.
	/// </summary>
	public GameObject agentObj { get; private set; }
	public string name { get; private set; }
	public bool isAnimated { get; private set; }
	public Anim anim { get; private set; }
	
	/// <summary>
	/// Non-null once a load has started; both load methods return early while it is set, so
	/// repeated calls do nothing.
	/// </summary>
	private Res res;
	private string path = string.Empty;
	/// <summary>
	/// Renderers keyed by object name; when names repeat, the first renderer found wins.
	/// </summary>
	private Dictionary<string, Renderer> partDict = new Dictionary<string, Renderer>(16);
	/// <summary>
	/// effectDict gives lookup by trimmed effect name, and effectList keeps the same effects in
	/// load order for iteration. Both are filled together.
	/// </summary>
	private Dictionary<string, Effect> effectDict = new Dictionary<string, Effect>(64);
	private List<Effect> effectList = new List<Effect>(64);
	/// <summary>
	/// Only materials using the two character shaders, which the Set*Color and SetOutlineWidth
	/// methods write to.
	/// </summary>
	private List<Material> mtrlList = new List<Material>(8);
	#region audio
	private Dictionary<int, AudioSource> audioSourceDict = new Dictionary<int, AudioSource>();
	#endregion
	
	public Model(string _path)
	{
		path = "Model/prefab/" + _path;
		// Example: "Model/prefab/knight (Clone)" trims to "knight", which is then used as the key
		// for per-model effect lists.
		name = ModelMngr.GetInstance().TrimModelName(path);
		isAnimated = false;
		anim = new Anim();
		obj = null;
		agentObj = new GameObject(name);
		GameObject.DontDestroyOnLoad(agentObj);
		transDict.Add(SUBNODE_AGENT, agentObj.transform);
	}
	
	public override string ToString()
	{
		return name + " (" + base.ToString() + ")";
	}
	
	public void LoadSync()
	{
		if (res != null) { return; }
		res = ResMngr.GetInstance().LoadSync("model", path);
		if (res == null) { Debug.LogError("failed to load model: " + path); return; }
		Object prefab = res.GetObject();
		if (prefab == null) { res = null; Debug.LogError("failed to load model: " + path); return; }
		Build(prefab);
		LoadCommonEffectSync();
	}
	
	public void LoadAsync()
	{
		if (res != null) { return; }
		// A cached model loads synchronously even on the async path. Build still waits for the
		// next IsValid call.
		if (ModelMngr.GetInstance().cacher.IsCached(path)) {
			res = ResMngr.GetInstance().LoadSync("model", path);
		} else {
			res = ResMngr.GetInstance().LoadAsync("model", path);
		}
		if (res == null) { Debug.LogError("failed to load model: " + path); return; }
	}
	
	public void Cache()
	{
		if (path == string.Empty) { return; }
		ModelMngr.GetInstance().cacher.Cache(path);
	}
	
	/// <summary>
	/// Besides reporting readiness, this builds the model the first time the pending resource
	/// becomes valid. A resource that yields no object clears res, so a later load can retry.
	/// </summary>
	public bool IsValid()
	{
		if (obj != null) { return true; }
		if (res == null) { return false; }
		if (!res.IsValid()) { return false; }
		Object prefab = res.GetObject();
		if (prefab == null) { res = null; Debug.LogError("failed to load model: " + path); return false; }
		Build(prefab);
		LoadCommonEffectAsync();
		return true;
	}
	
	private void Build(Object prefab)
	{
		// Model
		obj = (GameObject)GameObject.Instantiate(prefab);
		GameObject.DontDestroyOnLoad(obj);
		// isAnimated records whether Anim could bind to the new instance.
		isAnimated = anim.Bind(obj);
		// Subnode
		transDict.Add(SUBNODE_ORIGIN, obj.transform);
		// GetComponentsInChildren includes the root itself. A child name already present, such as
		// the agent or origin keys, is skipped so the first entry is kept.
		Transform[] transList = obj.GetComponentsInChildren<Transform>();
		for (int i = 0; i < transList.Length; i++) {
			if (transDict.ContainsKey(transList[i].name)) { continue; }
			transDict.Add(transList[i].name, transList[i]);
		}
		// Runs after the origin entry is added, so the Node indexer can attach the model origin
		// under the agent transform. OnChangeParent then snaps it to the agent's position and
		// rotation.
		this[SUBNODE_ORIGIN] = this[SUBNODE_AGENT];
		// Part
		Renderer[] rendererList = obj.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in rendererList) {
			if (!partDict.ContainsKey(renderer.name)) {
				partDict.Add(renderer.name, renderer);
			}
			// Reading renderer.material gives this renderer its own material instance, so later
			// colour changes affect only this model.
			if (renderer.material == null || renderer.material.shader == null) { continue; }
			if (renderer.material.shader.name != "Custom/character_simple" &&
				renderer.material.shader.name != "Custom/character_complex") { continue; }
			mtrlList.Add(renderer.material);
		}
	}
	
	public void LoadCommonEffectSync()
	{
		// Common effects come first, so a per-model effect whose trimmed name matches a common one
		// is skipped later.
		List<string> pathList = EffectMngr.GetInstance().GetParticleEffectPathList("common");
		if (pathList != null) {
			for (int i = 0; i < pathList.Count; i++) {
				string name = EffectMngr.GetInstance().TrimEffectName(pathList[i]);
				if (effectDict.ContainsKey(name)) { continue; }
				ParticleEffect effect = new ParticleEffect(pathList[i]);
				effectDict.Add(name, effect);
				effectList.Add(effect);
				effect.LoadSync();
			}
		}
	}
	
	public void LoadCommonEffectAsync()
	{
		List<string> pathList = EffectMngr.GetInstance().GetParticleEffectPathList("common");
		if (pathList != null) {
			for (int i = 0; i < pathList.Count; i++) {
				string name = EffectMngr.GetInstance().TrimEffectName(pathList[i]);
				if (effectDict.ContainsKey(name)) { continue; }
				ParticleEffect effect = new ParticleEffect(pathList[i]);
				effectDict.Add(name, effect);
				effectList.Add(effect);
				effect.LoadAsync();
			}
		}
	}
	
	public void LoadEffectSync()
	{
		// Looks up the lists by the trimmed model name: particle effects first, then trail
		// effects. Any name already present is not replaced.
		List<string> pathList = EffectMngr.GetInstance().GetParticleEffectPathList(name);
		if (pathList != null) {
			for (int i = 0; i < pathList.Count; i++) {
				string effectName = EffectMngr.GetInstance().TrimEffectName(pathList[i]);
				if (effectDict.ContainsKey(effectName)) { continue; }
				ParticleEffect effect = new ParticleEffect(pathList[i]);
				effectDict.Add(effectName, effect);
				effectList.Add(effect);
				effect.LoadSync();
			}
		}
		pathList = EffectMngr.GetInstance().GetTrailEffectPathList(name);
		if (pathList != null) {
			for (int i = 0; i < pathList.Count; i++) {
				string effectName = EffectMngr.GetInstance().TrimEffectName(pathList[i]);
				if (effectDict.ContainsKey(effectName)) { continue; }
				TrailEffect effect = new TrailEffect(pathList[i]);
				effectDict.Add(effectName, effect);
				effectList.Add(effect);
				effect.LoadSync();
			}
		}
	}
	
	public void LoadEffectAsync()
	{
		List<string> pathList = EffectMngr.GetInstance().GetParticleEffectPathList(name);
		if (pathList != null) {
			for (int i = 0; i < pathList.Count; i++) {
				string effectName = EffectMngr.GetInstance().TrimEffectName(pathList[i]);
				if (effectDict.ContainsKey(effectName)) { continue; }
				ParticleEffect effect = new ParticleEffect(pathList[i]);
				effectDict.Add(effectName, effect);
				effectList.Add(effect);
				effect.LoadAsync();
			}
		}
		pathList = EffectMngr.GetInstance().GetTrailEffectPathList(name);
		if (pathList != null) {
			for (int i = 0; i < pathList.Count; i++) {
				string effectName = EffectMngr.GetInstance().TrimEffectName(pathList[i]);
				if (effectDict.ContainsKey(effectName)) { continue; }
				TrailEffect effect = new TrailEffect(pathList[i]);
				effectDict.Add(effectName, effect);
				effectList.Add(effect);
				effect.LoadAsync();
			}
		}
	}
	
	/// <summary>
	/// Effects are destroyed before the dictionaries are cleared. Clearing res lets a later load
	/// start from scratch.
	/// </summary>
	public void Destroy()
	{
		transDict.Clear();
		partDict.Clear();
		mtrlList.Clear();
		for (int i = 0; i < effectList.Count; i++) {
			effectList[i].Destroy();
		}
		effectList.Clear();
		effectDict.Clear();
		if (obj != null) {
			GameObject.Destroy(obj);
			obj = null;
		}
		if (agentObj != null) {
			GameObject.Destroy(agentObj);
			agentObj = null;
		}
		res = null;
	}
	
	public void Enable(bool enable)
	{
		// Toggles the animation component and every renderer part. Disabling also stops all
		// effects, but enabling does not replay them.
		if (anim != null && anim.animation != null) {
			anim.animation.enabled = enable;
		}
		foreach (KeyValuePair<string, Renderer> i in partDict) {
			i.Value.enabled = enable;
		}
		if (!enable) {
			StopAllEffect();
		}
	}
	
	public void ShowPart(string partName, bool show)
	{
		Renderer renderer = null;
		if (!partDict.TryGetValue(partName, out renderer)) { return; }
		renderer.enabled = show;
	}
	
	public Effect GetEffect(string effectName)
	{
		Effect effect = null;
		effectDict.TryGetValue(effectName, out effect);
		return effect;
	}
	
	public void StopAllEffect()
	{
		for (int i = 0; i < effectList.Count; i++) {
			effectList[i].Stop();
		}
	}
	
	public void ClearAudioSource()
	{
		// Without a built model there are no audio sources to remove.
		if (obj == null) { return; }
		foreach (KeyValuePair<int, AudioSource> i in audioSourceDict) {
			GameObject.Destroy(i.Value);
		}
		audioSourceDict.Clear();
	}
	
	public void SetRimColor(Color color)
	{
		for (int i = 0; i < mtrlList.Count; i++) {
			mtrlList[i].SetColor("rimLightColor", color);
		}
	}
	
	public void SetTintColor(Color color)
	{
		for (int i = 0; i < mtrlList.Count; i++) {
			mtrlList[i].SetColor("tintColor", color);
		}
	}
	
	public void SetOutlineColor(Color color)
	{
		for (int i = 0; i < mtrlList.Count; i++) {
			mtrlList[i].SetColor("outlineColor", color);
		}
	}
	
	public void SetOutlineWidth(float width)
	{
		for (int i = 0; i < mtrlList.Count; i++) {
			mtrlList[i].SetFloat("outlineWidth", width);
		}
	}
	
	/// <summary>
	/// Effects that have not finished loading are skipped until they report valid.
	/// </summary>
	public void Update()
	{
		if (!IsValid()) { return; }
		anim.Update();
		for (int i = 0; i < effectList.Count; i++) {
			if (!effectList[i].IsValid()) { continue; }
			effectList[i].Update();
		}
	}
	
	/// <summary>
	/// Keeps one AudioSource per channel index, added lazily to the model object. A new sound on a
	/// busy channel replaces the one playing there. The model must already be built, because the
	/// component is added to obj.
	/// </summary>
	public void SetSound(AudioClip clip, float volume, int priority, int channelIndex, bool pitchChange)
	{
		if (RunParam.GetInstance().SoundMute) { return; }
		AudioSource source;
		if (!audioSourceDict.TryGetValue(channelIndex, out source)) {
			source = obj.AddComponent<AudioSource>();
			audioSourceDict.Add(channelIndex, source);
		}
		source.clip = clip;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.loop = false;
		source.priority = priority;
		// Example: a volume range of 0.8–1.0 with volume 0.5 gives a random level between 0.4 and
		// 0.5.
		source.volume = Random.Range(RunParam.GetInstance().soundVolumeRange.min,
		                             RunParam.GetInstance().soundVolumeRange.max) * volume;
		if (pitchChange) {
			source.pitch = Random.Range(RunParam.GetInstance().soundPitchRange.min,
			                            RunParam.GetInstance().soundPitchRange.max);
		} else {
			source.pitch = 1;
		}
		source.Play();
	}
	
	/// <summary>
	/// A reparented subnode sits exactly on its new parent.
	/// </summary>
	protected override void OnChangeParent(Transform childTrans, Transform parentTrans)
	{
		childTrans.localPosition = Vector3.zero;
		childTrans.localRotation = Quaternion.identity;
	}
}
