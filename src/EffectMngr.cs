/*
 * Singleton that owns the effect root object and the per-model effect path lists. Load creates the
 * root, which survives scene loads. It fills the particle lists from the common and skill config
 * files and the trail lists from the trail file, registers an "effect" cacher and caches the paths
 * stored under the key "common". Unload undoes these steps. Parsing depends on the graphics
 * setting, which can leave the lists empty or filtered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class EffectMngr
{
	//-------------------------------------------------------------------
	public EffectMngr()
	{
	}

	public Transform root {get; private set;}

	public void Load()
	{
		rootObj = new GameObject("effect_group");
		Object.DontDestroyOnLoad(rootObj);

		this.root = rootObj.transform;
		this.root.position = Vector3.zero;
		this.root.rotation = Quaternion.identity;

		// The common and skill files feed the same particle dictionary, so a key found in both
		// collects the paths of both.
		LoadEffectPath(COMMON_PARTICLE_EFFECT_GROUP, particleEffectPathDict);
		LoadEffectPath("skill", particleEffectPathDict);
		LoadEffectPath("trail", trailEffectPathDict);

		// Only the final branch passes a different second argument to AddCacher.
		if(GlobalMngr.GetInstance().memMode == SettingLevelEnum.LOW)
		{
			this.cacher = ResCacheMngr.GetInstance().AddCacher("effect", 0);
		}
		else if(GlobalMngr.GetInstance().memMode == SettingLevelEnum.MEDIUM)
		{
		    this.cacher = ResCacheMngr.GetInstance().AddCacher("effect", 0);
		}
		else if(GlobalMngr.GetInstance().memMode == SettingLevelEnum.HIGH)
		{
		    this.cacher = ResCacheMngr.GetInstance().AddCacher("effect", 0);
		}
		else
		{
		    this.cacher = ResCacheMngr.GetInstance().AddCacher("effect", 30);
		}

		// This looks up "common" as a model key, so only paths listed under a key named common are
		// cached, whichever file listed them.
		List<string> pathList = GetParticleEffectPathList(COMMON_PARTICLE_EFFECT_GROUP);

		// cache common resource
		if (pathList != null)
		{
			for (int i = 0; i < pathList.Count; i++)
			{
				this.cacher.Cache(pathList[i]);
			}
		}
	}

	public void Unload()
	{
		// Removes the cacher and the root object, then empties both dictionaries; Load can then
		// rebuild them.
		ResCacheMngr.GetInstance().RemoveCacher(this.cacher);

		if (rootObj != null)
		{
			Object.Destroy(rootObj);
			rootObj = null;
			root = null;
		}

		particleEffectPathDict.Clear();
		trailEffectPathDict.Clear();
	}

	public string TrimEffectName(string effectName)
	{
		// Keeps the text after the last slash; for example "Effect/skill/fire" gives "fire", and a
		// name with no slash is returned as is.
		int idx = effectName.LastIndexOf('/');
		if (idx != -1)
		{
			effectName = effectName.Substring(idx + 1);
		}

		return effectName;
	}

	public List<string> GetParticleEffectPathList(string modelName)
	{
		List<string> pathList = null;

		// Returns the stored list itself, not a copy, or null for an unknown model.
		if (particleEffectPathDict.TryGetValue(modelName, out pathList))
		{
			return pathList;
		}

		return null;
	}

	public List<string> GetTrailEffectPathList(string modelName)
	{
		List<string> pathList = null;

		if (trailEffectPathDict.TryGetValue(modelName, out pathList))
		{
			return pathList;
		}

		return null;
	}

	public List<GameObject> LoadAllEffect()
	{
		return null;
	}

	/// <summary>
	/// Parses "Effect/&lt;cfgName&gt;" into key-to-path lists. Blank lines and lines starting with
	/// // are skipped, and every other line must split into exactly one key and one path.
	/// </summary>
	private void LoadEffectPath(string cfgName, Dictionary<string, List<string>> pathDict)
	{
		string filePath = "Effect/" + cfgName;

		Res res = ResMngr.GetInstance().LoadSync("effect", filePath);
		if (res == null)
		{
			Debug.LogWarning("failed to parse file: " + filePath + ". file is not found.");

			return ;
		}

		TextAsset txt = (TextAsset)res.GetObject();
		if (txt == null)
		{
			Debug.LogWarning("failed to parse file: " + filePath + ". file is not found.");

			return ;
		}

        //根据配置去掉相应的特效
        ArrayList lowMemEfList = null;
        // With low graphics, the file is released and no paths are added for this group.
        if(GlobalMngr.GetInstance().gfxMode == SettingLevelEnum.LOW)
        {
            Resources.UnloadAsset(txt);
            return;
        }
        else if(GlobalMngr.GetInstance().gfxMode == SettingLevelEnum.MEDIUM)
        {
		    // With medium graphics, only paths named in the JSON array file low_mem_effect_list
		    // are kept. If that file cannot be loaded, lowMemEfList stays null and every path is
		    // kept.
		    Res lowMemres = ResMngr.GetInstance().LoadSync("effect", "Effect/low_mem_effect_list");
		    if (lowMemres != null)
		    {
			    TextAsset lowMemTxt = (TextAsset)lowMemres.GetObject();
			    if (lowMemTxt != null)
			    {
                    lowMemEfList = MiniJsonExtensions.arrayListFromJson(lowMemTxt.text);
			    }
		    }
        }

		string[] lines = txt.text.Split('\n');

		int i = 0;
		foreach (string l in lines)
		{
			// i counts every line, skipped ones included, so warnings report the 1-based line
			// number in the file.
			i++;
			
			string line = l.Replace("\r", string.Empty);
			if (line == string.Empty || line.IndexOf("//") == 0)
			{
				continue;
			}

			// '=' and spaces both separate tokens; for example "hero = fx/fire" gives ["hero",
			// "fx/fire"]. A path containing a space yields three tokens and is rejected.
			string[] kv = line.Split(new char[]{'=', ' '}, System.StringSplitOptions.RemoveEmptyEntries);

			if (kv.Length != 2)
			{
				Debug.LogWarning("failed to parse file: " + filePath + ". invalid path, at line " + i);

				continue;
			}

			string k = kv[0];

			List<string> pathList;
			// The key is created even when its path is filtered out below, so a lookup can return
			// an empty list instead of null.
			if (pathDict.TryGetValue(k, out pathList) == false)
			{
				pathList = new List<string>(64);
				pathDict.Add(k, pathList);
			}

            //根据配置添加特效
            if (lowMemEfList == null || lowMemEfList.Contains(kv[1]))
            {
                // The stored path gains the "Effect/" prefix; for example "fx/fire" becomes
                // "Effect/fx/fire".
                pathList.Add("Effect/" + kv[1]);
            }
		}

		Resources.UnloadAsset(txt);
	}

	public const string COMMON_PARTICLE_EFFECT_GROUP = "common";

	//-------------------------------------------------------------------
	private static EffectMngr _this = new EffectMngr();
	public static EffectMngr GetInstance()
	{
		return _this;
	}

	//-------------------------------------------------------------------
	private ResCacher cacher;
	private GameObject rootObj;
	private Dictionary<string, List<string> > particleEffectPathDict = 
		new Dictionary<string, List<string> >();
	private Dictionary<string, List<string> > trailEffectPathDict = 
		new Dictionary<string, List<string> >();
}
