using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Switches the engine scene and finds the current scene's objects by path
/// ("camera_group/camera": a root object, then a child path below it). A change becomes valid once
/// the engine has finished the level load, at the earliest on the next frame.
/// </summary>
class SceneMngr
{
    private static SceneMngr instance = new SceneMngr();

    public static SceneMngr GetInstance()
    {
        return instance;
    }

    // Root groups kept by CacheScene, so they are still found after the scene hides them.
    private static readonly string[] SCENE_GROUP_NAMES = new string[] {
        "scene_group", "camera_group", "idx_group", "billboard_xy_group", "billboard_xyz_group"
    };

    /// <summary>
    /// Load progress of the last ChangeScene, 0 to 1.
    /// </summary>
    public float progress { get; private set; }

    private string sceneName = null;
    private bool loading = false;
    private float loadStartTime = 0;
    private Dictionary<string, GameObject> rootDict = new Dictionary<string, GameObject>();

    // Render settings the scene came with, taken when its load finished.
    private float fogStartDistance;
    private float fogEndDistance;
    private Material skybox;

    public void Load()
    {
        Reset();
    }

    public void Unload()
    {
        Reset();
    }

    public void ChangeScene(string name)
    {
        sceneName = name;
        loading = true;
        progress = 0;
        loadStartTime = Time.realtimeSinceStartup;
        rootDict.Clear();
        Application.LoadLevel(name);
    }

    public bool IsValid()
    {
        if (sceneName == null)
        {
            return false;
        }
        if (loading)
        {
            if (Application.isLoadingLevel || Time.realtimeSinceStartup <= loadStartTime)
            {
                return false;
            }
            loading = false;
            progress = 1;
            fogStartDistance = RenderSettings.fogStartDistance;
            fogEndDistance = RenderSettings.fogEndDistance;
            skybox = RenderSettings.skybox;
        }
        return true;
    }

    /// <summary>
    /// Puts back the render settings the current scene came with.
    /// </summary>
    public void ChangeSceneRenderSetting()
    {
        if (!IsValid())
        {
            return;
        }
        RenderSettings.fogStartDistance = fogStartDistance;
        RenderSettings.fogEndDistance = fogEndDistance;
        RenderSettings.skybox = skybox;
    }

    /// <summary>
    /// Keeps the scene's root groups, so FindSceneObj still reaches them when they are inactive.
    /// </summary>
    public void CacheScene()
    {
        if (!IsValid())
        {
            return;
        }
        for (int i = 0; i < SCENE_GROUP_NAMES.Length; i++)
        {
            FindRoot(SCENE_GROUP_NAMES[i]);
        }
    }

    /// <summary>
    /// Null while no scene is loaded or when the object is not in the scene.
    /// </summary>
    public GameObject FindSceneObj(string path)
    {
        if (!IsValid())
        {
            return null;
        }
        int slashIdx = path.IndexOf('/');
        string rootName = slashIdx < 0 ? path : path.Substring(0, slashIdx);
        GameObject root = FindRoot(rootName);
        if (root == null || slashIdx < 0)
        {
            return root;
        }
        Transform t = root.transform.Find(path.Substring(slashIdx + 1));
        return t == null ? null : t.gameObject;
    }

    /// <summary>
    /// Where the scene is placed: the position of its scene_group.
    /// </summary>
    public Vector3 GetSceneOffset()
    {
        GameObject sceneGroup = FindSceneObj("scene_group");
        if (sceneGroup == null)
        {
            return Vector3.zero;
        }
        return sceneGroup.transform.position;
    }

    private GameObject FindRoot(string name)
    {
        GameObject root;
        if (rootDict.TryGetValue(name, out root) && root != null)
        {
            return root;
        }
        root = GameObject.Find(name);
        if (root != null)
        {
            rootDict[name] = root;
        }
        return root;
    }

    private void Reset()
    {
        sceneName = null;
        loading = false;
        progress = 0;
        rootDict.Clear();
    }
}
