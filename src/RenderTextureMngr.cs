using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of render-to-texture slots. Each slot sits SLOT_SPACING apart under one root kept far from
/// the scenes, so each slot's camera sees only what was placed at its position; objects drawn into
/// a texture go on the render layer under that root.
/// </summary>
class RenderTextureMngr
{
    public const int RENDER_LAYER = 31;
    private const float SLOT_SPACING = 100.0f;
    private static readonly Vector3 ROOT_POS = new Vector3(0.0f, -10000.0f, 0.0f);

    private static RenderTextureMngr instance = null;

    public static RenderTextureMngr GetInstance()
    {
        if (instance == null)
        {
            instance = new RenderTextureMngr();
        }
        return instance;
    }

    private GameObject root = null;
    // Index = slot number; null = free.
    private List<RenderTextureUnit> slotList = new List<RenderTextureUnit>();

    public void Load()
    {
        root = new GameObject("render_texture_root");
        root.transform.position = ROOT_POS;
        GameObject.DontDestroyOnLoad(root);
    }

    public void Unload()
    {
        slotList.Clear();
        if (root != null)
        {
            GameObject.Destroy(root);
            root = null;
        }
    }

    public void SetCullLayer(GameObject obj)
    {
        Transform[] transList = obj.GetComponentsInChildren<Transform>();
        for (int i = 0; i < transList.Length; ++i)
        {
            transList[i].gameObject.layer = RENDER_LAYER;
        }
    }

    public void SetRoot(Transform trans)
    {
        trans.parent = root.transform;
    }

    public RenderTextureUnit Alloc(int texWidth, int texHeight, float cameraWidth, float cameraHeight)
    {
        int index = slotList.IndexOf(null);
        if (index < 0)
        {
            index = slotList.Count;
            slotList.Add(null);
        }

        RenderTextureUnit rt = new RenderTextureUnit(ROOT_POS + new Vector3(index * SLOT_SPACING, 0.0f, 0.0f));
        rt.texWidth = texWidth;
        rt.texHeight = texHeight;
        rt.cameraWidth = cameraWidth;
        rt.cameraHeight = cameraHeight;
        slotList[index] = rt;
        return rt;
    }

    public void Free(RenderTextureUnit rt)
    {
        int index = slotList.IndexOf(rt);
        if (index >= 0)
        {
            slotList[index] = null;
        }
    }
}
