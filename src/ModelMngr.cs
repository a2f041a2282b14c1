/*
 * Process-wide singleton that owns the shared scene roots, the resource cachers for models,
 * shadows and floors, and per-model autorun command lists. Load must run before the roots, cachers
 * or autorun lists are used. It creates the persistent root, hangs the far-away mars node under
 * it, picks cache sizes from the memory setting, and then reads the autorun scripts. Unload
 * destroys the roots, removes the cachers and clears the autorun lists.
 */
using UnityEngine;
using System.Collections.Generic;

internal class ModelMngr
{
	private static ModelMngr _this = new ModelMngr();
	public static ModelMngr GetInstance() { return _this; }
	
	public Transform root { get; private set; }
	/// <summary>
	/// Parking node placed a million units below the origin, used for objects that should exist but
	/// stay out of view.
	/// </summary>
	public Transform mars { get; private set; }
	public ResCacher cacher { get; private set; }
	public ResCacher shadowCacher { get; private set; }
	public ResCacher floorCacher { get; private set; }
	
	private GameObject rootObj;
	private GameObject marsObj;
	/// <summary>
	/// Maps a model name to its merged command list, filled once by LoadAutorun.
	/// </summary>
	private Dictionary<string, List<AnimTriggerData>> autorunDict = new Dictionary<string, List<AnimTriggerData>>(); //[model_name, anim_cmd_list]
	
	public void Load()
	{
		rootObj = new GameObject("model_group");
		GameObject.DontDestroyOnLoad(rootObj);
		root = rootObj.transform;
		root.position = Vector3.zero;
		root.rotation = Quaternion.identity;
		marsObj = new GameObject("mars");
		GameObject.DontDestroyOnLoad(marsObj);
		mars = marsObj.transform;
		mars.position = new Vector3(0, -1000000, 0);
		mars.rotation = Quaternion.identity;
		mars.parent = root;
		// Capacities passed per cacher: LOW gives 0 for each, MEDIUM and HIGH both give 12/2/2,
		// and any other level gives 20/5/5.
		if (GlobalMngr.GetInstance().memMode == SettingLevelEnum.LOW) {
			cacher = ResCacheMngr.GetInstance().AddCacher("model", 0);
			shadowCacher = ResCacheMngr.GetInstance().AddCacher("shadow", 0);
			floorCacher = ResCacheMngr.GetInstance().AddCacher("floor", 0);
		} else if (GlobalMngr.GetInstance().memMode == SettingLevelEnum.MEDIUM) {
			cacher = ResCacheMngr.GetInstance().AddCacher("model", 12);
			shadowCacher = ResCacheMngr.GetInstance().AddCacher("shadow", 2);
			floorCacher = ResCacheMngr.GetInstance().AddCacher("floor", 2);
		} else if (GlobalMngr.GetInstance().memMode == SettingLevelEnum.HIGH) {
			cacher = ResCacheMngr.GetInstance().AddCacher("model", 12);
			shadowCacher = ResCacheMngr.GetInstance().AddCacher("shadow", 2);
			floorCacher = ResCacheMngr.GetInstance().AddCacher("floor", 2);
		} else {
			cacher = ResCacheMngr.GetInstance().AddCacher("model", 20);
			shadowCacher = ResCacheMngr.GetInstance().AddCacher("shadow", 5);
			floorCacher = ResCacheMngr.GetInstance().AddCacher("floor", 5);
		}
		LoadAutorun();
	}
	
	public void Unload()
	{
		if (rootObj != null) {
			GameObject.Destroy(rootObj);
			rootObj = null;
			root = null;
		}
		if (marsObj != null) {
			GameObject.Destroy(marsObj);
			marsObj = null;
			mars = null;
		}
		ResCacheMngr.GetInstance().RemoveCacher(cacher);
		ResCacheMngr.GetInstance().RemoveCacher(shadowCacher);
		ResCacheMngr.GetInstance().RemoveCacher(floorCacher);
		autorunDict.Clear();
	}
	
	/// <summary>
	/// Keeps the text after the last '/', then cuts at the first space and then at the first '('.
	/// Example: "Model/prefab/hero_a (Clone)" becomes "hero_a", and "knight(1)" becomes "knight".
	/// </summary>
	public string TrimModelName(string modelName)
	{
		int pos = modelName.LastIndexOf('/');
		if (pos != -1) {
			modelName = modelName.Substring(pos + 1);
		}
		int idx = modelName.IndexOf(' ');
		if (idx != -1) {
			modelName = modelName.Substring(0, idx);
		}
		int idx2 = modelName.IndexOf('(');
		if (idx2 != -1) {
			modelName = modelName.Substring(0, idx2);
		}
		return modelName;
	}
	
	/// <summary>
	/// Returns null for a model with no autorun entry, including when the index file failed to
	/// load.
	/// </summary>
	public List<AnimTriggerData> GetAutorunCmdList(string modelName)
	{
		List<AnimTriggerData> list = null;
		autorunDict.TryGetValue(modelName, out list);
		return list;
	}
	
	private void LoadAutorun()
	{
		string path = "Model/autorun";
		Res res = ResMngr.GetInstance().LoadSync("model", path);
		TextAsset file = res == null ? null : (TextAsset)res.GetObject();
		if (file == null) {
			Debug.LogWarning("failed to parse file: " + path + ". file is not found.");
			return;
		}
		// Splitting on both '\r' and '\n' turns CRLF line ends into empty entries, which the next
		// check skips.
		string[] modelNames = file.text.Split(new char[] { '\r', '\n' });
		foreach (string modelName in modelNames) {
			if (modelName == string.Empty) { continue; }
			// A model name that appears twice keeps its first list.
			if (autorunDict.ContainsKey(modelName)) { continue; }
			// The list goes into the dictionary even if all four scripts are missing, so a listed
			// model gets an empty list rather than null.
			List<AnimTriggerData> list = new List<AnimTriggerData>(512);
			autorunDict.Add(modelName, list);
			string autorunPath = "Model/autorun/" + modelName;
			// Commands are merged in a fixed order: the base script, then _anim, then _effect,
			// then _other.
			List<AnimTriggerData> cmdList0 = AnimMngr.GetInstance().ImportScript(autorunPath, false);
			List<AnimTriggerData> cmdList1 = AnimMngr.GetInstance().ImportScript(autorunPath + "_anim", false);
			List<AnimTriggerData> cmdList2 = AnimMngr.GetInstance().ImportScript(autorunPath + "_effect", false);
			List<AnimTriggerData> cmdList3 = AnimMngr.GetInstance().ImportScript(autorunPath + "_other", false);
			if (cmdList0 != null) {
				list.AddRange(cmdList0);
			}
			if (cmdList1 != null) {
				list.AddRange(cmdList1);
			}
			if (cmdList2 != null) {
				list.AddRange(cmdList2);
			}
			if (cmdList3 != null) {
				list.AddRange(cmdList3);
			}
		}
		if (file != null) {
			Resources.UnloadAsset(file);
		}
	}
}
