using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Loads assets by (package, path). A path is the full load path, e.g. "Data/mission" or
/// "Audio/music/home". A package registered with AddPackage serves the paths its bundle holds;
/// every other path comes from the built-in content through Resources.Load. Loaded assets are kept
/// by path until Clear, which keeps only those a cacher holds.
/// </summary>
class ResMngr
{
    private static ResMngr instance = new ResMngr();

    public static ResMngr GetInstance()
    {
        return instance;
    }

    private Dictionary<string, AssetBundle> packageDict = new Dictionary<string, AssetBundle>();
    private Dictionary<string, Res> resDict = new Dictionary<string, Res>();

    /// <summary>
    /// Returns null when the asset is not found.
    /// </summary>
    public Res LoadSync(string package, string path)
    {
        Res res;
        if (resDict.TryGetValue(path, out res))
        {
            // A background load of the same path is finished now.
            res.Complete();
            if (res.GetObject() != null)
            {
                return res;
            }
        }

        Object obj = LoadObject(package, path);
        if (obj == null)
        {
            resDict.Remove(path);
            return null;
        }

        res = new Res(package, path, obj);
        resDict[path] = res;
        return res;
    }

    /// <summary>
    /// The result becomes valid on a later frame; an asset already loaded is valid at once.
    /// </summary>
    public Res LoadAsync(string package, string path)
    {
        Res res;
        if (resDict.TryGetValue(path, out res))
        {
            return res;
        }

        res = new Res(package, path);
        resDict[path] = res;
        return res;
    }

    /// <summary>
    /// Loads of this package come from the bundle from now on (the module name is the bundle's
    /// file name up to its first dot, e.g. "data" for "data.unity3d").
    /// </summary>
    public void AddPackage(string module, AssetBundle bundle)
    {
        packageDict[module] = bundle;
    }

    /// <summary>
    /// Forgets every loaded asset that no cacher holds.
    /// </summary>
    public void Clear()
    {
        List<string> dropList = new List<string>();
        foreach (KeyValuePair<string, Res> kvp in resDict)
        {
            if (!ResCacheMngr.GetInstance().IsCached(kvp.Key))
            {
                dropList.Add(kvp.Key);
            }
        }
        for (int i = 0; i < dropList.Count; i++)
        {
            resDict.Remove(dropList[i]);
        }
    }

    internal Object LoadObject(string package, string path)
    {
        AssetBundle bundle;
        if (packageDict.TryGetValue(package, out bundle) && bundle != null && bundle.Contains(path))
        {
            return bundle.Load(path);
        }
        Object obj = Resources.Load(path);
        // The audio package holds clips: one whose file is not there stands as a blank clip.
        return package == "audio" && obj is GameObject ? new AudioClip() : obj;
    }
}
