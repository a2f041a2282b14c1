using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Creates every UI widget under the UI root of the first scene (ui_root/ui_camera/ui_anchor/
/// ui_main_panel), refreshes them each frame and keeps the window layer stack, the dialogs and the
/// pop-up widgets. The layer stack is a history: a window shown again while lower in the stack is
/// pushed once more, PopLayer takes off its last entry and PopLayerFromFirst everything from its
/// first entry up.
/// </summary>
class SUIMngr
{
    private static SUIMngr instance = null;

    public static SUIMngr GetInstance()
    {
        if (instance == null)
        {
            instance = new SUIMngr();
        }
        return instance;
    }

    private List<SUIWidget> widgetList = new List<SUIWidget>();
    private List<SUIWindow> layerList = new List<SUIWindow>();
    private List<SUIDialog> dialogList = new List<SUIDialog>();
    private List<SUIWidget> popWidgetList = new List<SUIWidget>();

    private GameObject uiRoot = null;
    private GameObject uiMainPanel = null;
    private Camera mUICamera = null;

    public Camera uiCamera
    {
        get
        {
            if (uiRoot == null)
            {
                InitSUI();
            }
            return mUICamera;
        }
    }

    /// <summary>
    /// Finds the UI root of the first scene and keeps it across scene loads, since every widget
    /// lives under it.
    /// </summary>
    public void InitSUI()
    {
        uiRoot = GameObject.Find("ui_root");
        GameObject.DontDestroyOnLoad(uiRoot);

        Transform cameraTrans = uiRoot.transform.FindChild("ui_camera");
        mUICamera = cameraTrans.gameObject.GetComponent<Camera>();
        uiMainPanel = cameraTrans.FindChild("ui_anchor/ui_main_panel").gameObject;
    }

    /// <summary>
    /// Resources are ready: the widgets that show while the game loads and logs in can be built.
    /// </summary>
    public void OnResLoaded()
    {
        if (uiRoot == null)
        {
            InitSUI();
        }
        Preload();
    }

    /// <summary>
    /// Builds the pop-up widgets every screen uses (each builds once), so the first use does not
    /// wait for its prefab.
    /// </summary>
    public void Preload()
    {
        SUIWaiting.GetInstance();
        SUILoading.GetInstance();
        SUITips.GetInstance();
        SUIMessagebox.GetInstance();
        SUIDetailTips.GetInstance();
    }

    /// <summary>
    /// Makes sure, without showing anything, that the pop-up widgets exist before home's first
    /// screen opens.
    /// </summary>
    public void LoadUIQuietly()
    {
        Preload();
    }

    /// <summary>
    /// Finishes every widget and forgets the stacks; the widgets are built again on next use.
    /// </summary>
    public void FiniSUI()
    {
        SUIWidget[] widgets = widgetList.ToArray();
        layerList.Clear();
        dialogList.Clear();
        popWidgetList.Clear();
        widgetList.Clear();

        for (int i = 0; i < widgets.Length; ++i)
        {
            widgets[i].Finish();
        }
    }

    /// <summary>
    /// Refreshes every widget once a frame; a widget marked by DestroyMe is finished and dropped.
    /// </summary>
    public void Refresh()
    {
        SUIWidget[] widgets = widgetList.ToArray();
        for (int i = 0; i < widgets.Length; ++i)
        {
            if (!widgetList.Contains(widgets[i]))
            {
                continue;
            }
            if (!widgets[i].Refresh())
            {
                DestroyWidget(widgets[i]);
            }
        }
    }

    public T CreateWidget<T>() where T : SUIWidget, new()
    {
        if (uiRoot == null)
        {
            InitSUI();
        }

        T widget = new T();
        widgetList.Add(widget);
        widget.Init(uiMainPanel);
        return widget;
    }

    public void DestroyWidget(SUIWidget w)
    {
        widgetList.Remove(w);
        popWidgetList.Remove(w);
        dialogList.Remove(w as SUIDialog);
        layerList.RemoveAll(x => x == w);
        w.Finish();
    }

    //---------------- layer stack ----------------
    public void PushLayer(SUIWindow w)
    {
        layerList.Add(w);
    }

    public void PopLayer(SUIWindow w)
    {
        int index = layerList.LastIndexOf(w);
        if (index >= 0)
        {
            layerList.RemoveAt(index);
        }
    }

    public void PopLayerFromFirst(SUIWindow w)
    {
        int index = layerList.IndexOf(w);
        if (index >= 0)
        {
            layerList.RemoveRange(index, layerList.Count - index);
        }
    }

    public SUIWindow PeekLayer()
    {
        if (layerList.Count == 0)
        {
            return null;
        }
        return layerList[layerList.Count - 1];
    }

    /// <summary>
    /// Hides the open windows of the stack and empties it; hidden windows do not reopen earlier
    /// ones, as they are no longer on the stack.
    /// </summary>
    public void ClearLayer()
    {
        SUIWindow[] windows = layerList.ToArray();
        layerList.Clear();
        for (int i = 0; i < windows.Length; ++i)
        {
            if (windows[i].IsOpen())
            {
                windows[i]._HideSelf();
            }
        }
    }

    public bool IsLayerValid(SUIWindow w)
    {
        return layerList.Contains(w);
    }

    //---------------- dialogs and pop-up widgets ----------------
    public void PushDialog(SUIDialog d)
    {
        if (!dialogList.Contains(d))
        {
            dialogList.Add(d);
        }
    }

    public void PushPopWidget(SUIWidget w)
    {
        if (!popWidgetList.Contains(w))
        {
            popWidgetList.Add(w);
        }
    }

    public void HideAllDialog()
    {
        SUIDialog[] dialogs = dialogList.ToArray();
        for (int i = 0; i < dialogs.Length; ++i)
        {
            if (dialogs[i].IsOpen())
            {
                dialogs[i].HideSelf();
            }
        }
    }

    /// <summary>
    /// Hides the windows, the dialogs and the pop-up widgets.
    /// </summary>
    public void HideAllSUI()
    {
        ClearLayer();
        HideAllDialog();

        SUIWidget[] pops = popWidgetList.ToArray();
        for (int i = 0; i < pops.Length; ++i)
        {
            if (pops[i].IsOpen())
            {
                pops[i].HideSelf();
            }
        }
    }

    //---------------- size ----------------
    /// <summary>
    /// The UI's height in virtual pixels (the UI root's active height, 720 for the 1280x720 layout).
    /// </summary>
    public float GetFullHeight()
    {
        if (uiRoot == null)
        {
            InitSUI();
        }
        return uiRoot.GetComponent<UIRoot>().activeHeight;
    }

    /// <summary>
    /// The UI's width in virtual pixels: the height scaled by the screen's aspect ratio.
    /// </summary>
    public float GetFullWidth()
    {
        return GetFullHeight() * Screen.width / Screen.height;
    }
}
