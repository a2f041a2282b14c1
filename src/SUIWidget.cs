/*
 * Base class for UI widgets, which act as observers of UILogic. Init registers the widget, runs
 * the subclass's OnInit and binds every UIAnchor to the UI camera. Finish runs OnFinish, destroys
 * the instance and unregisters the widget. ShowSelf and HideSelf pass through the PreShowSelf and
 * PreHideSelf hooks before changing the widget's active state. CreateChildByRes loads a prefab
 * synchronously, instantiates it and parents it while keeping its local transform.
 */
using UnityEngine;

abstract class SUIWidget: Observer
{
    /// <summary>
    /// Depth offsets spaced 100 apart, added to every child panel by SetDepth. For example, a
    /// depth-5 panel in a dialog ends up at 305.
    /// </summary>
    static protected int  UI_LAYER_WINDOW = 0;
    static protected int  UI_LAYER_BELOW_DIALOG = 100;
    static protected int  UI_LAYER_SPECIAL = 200;
    static protected int  UI_LAYER_DIALOG = 300;
    static protected int  UI_LAYER_REWARD = 400;
    static protected int  UI_LAYER_LEVELUP = 500;
    static protected int  UI_LAYER_GUIDE = 600;
    static protected int  UI_LAYER_TIPS = 700;
    static protected int  UI_LAYER_WAITING = 800;
    static protected int  UI_LAYER_LOADING = 900;
    static protected int  UI_LAYER_TICK_OUT = 1000;
    static protected int  UI_LAYER_QUIT = 1100;
    static protected int  UI_LAYER_TOP = 1200;
   
    public delegate void VoidDelegate();

    static protected float UI_TWEEN_TIME_SCALE_SHOW = 0.2f;
    static protected float UI_TWEEN_TIME_SCALE_HIDE = 0.25f;

    static protected Vector3 UI_SCALE_MIN_SIZE = new Vector3(0.1f, 0.1f, 0.1f);


    // 用于一帧时间内多次调用Rebuild
    static protected int mMaxRebuidCount = 50;
    /// <summary>
    /// Static, so this count is shared by all widgets in RebuildPanel, unlike the per-instance
    /// count in SUIDialog.
    /// </summary>
    static protected int mCurrRebuidCount = 0;
  
    protected GameObject wgInstance = null;
    protected bool isTweenShow = true;
    protected bool isTweenHide = false;

    bool markDestroy = false;


    public bool Init(GameObject parent)
    {
        UILogic.GetInstance().RegisterObserver(this);
        bool ret = OnInit(parent);
        
        InitAnchor();

        return ret;
    }
    public void Finish()
    {
        OnFinish();

        if (wgInstance != null)
        {
            UnityEngine.Object.Destroy(wgInstance);
            wgInstance = null;
        }

        UILogic.GetInstance().UnregisterObserver(this);
    }
    public bool Refresh()
    {
        // After DestroyMe, refresh returns false. A closed widget returns true without refreshing.
        if (markDestroy)
        {
            return false;
        }

        if (!IsOpen())
        {
            return true;
        }

        return this.OnRefresh();
    }
    public void DestroyMe()
    {
        markDestroy = true;
    }
    // call by SUIMngr,never call it by yourself;
    public void ShowSelf()
    {
        if (PreShowSelf())
        {
            NGUITools.SetActive(wgInstance, true);
            this.OnShowSelf();
        }
    }

    // call by SUIMngr,never call it by yourself;
    public void HideSelf()
    {
        if (PreHideSelf())
        {
            OnHideSelf();

            // With isTweenHide set, the subclass deactivates the widget itself once its hide
            // animation ends.
            if (!isTweenHide)
            {
                NGUITools.SetActive(wgInstance, false);
            }
        }
       
    }

    static public GameObject CreateChildByRes(string resPath, GameObject parentObj)
    {
        Res pRes = ResMngr.GetInstance().LoadSync("ui", resPath);
        Object o = null;
        if(pRes != null)
        {
            o = pRes.GetObject();
        }
        GameObject itemObj = null;
        if (o != null)
        {
            itemObj = Object.Instantiate(o) as GameObject;
        }

        // Null when the resource, its object or the GameObject cast is missing.
        if (itemObj == null)
        {
            return null;
        }

        // Setting Transform.parent keeps the world pose and changes the local values. Saving and
        // restoring them keeps the prefab's own local layout under the new parent.
        if (null != parentObj)
        {
            Transform mt = itemObj.GetComponent<Transform>();
            Vector3 poss = mt.localPosition;
            Quaternion quat = mt.localRotation;
            Vector3 scale = mt.localScale;
            mt.parent = parentObj.GetComponent<Transform>();
            mt.localPosition = poss;
            mt.localRotation = quat;
            mt.localScale = scale;
        }

        return itemObj;
    }

    public void SetDepth(int depth_)
    {
        if (null != wgInstance)
        {
            var ps = wgInstance.GetComponentsInChildren<UIPanel>();
            if (ps == null)
            {
                return;
            }
            foreach (var p in ps)
            {
                // The offset is added rather than assigned, so calling SetDepth twice stacks it.
                p.depth += depth_;
            }

        }
    }

    public bool IsOpen()
    {
        if (null == wgInstance)
        {
            return false;
        }
        if (!NGUITools.GetActive(wgInstance))
        {
            return false;
        }

        return true;
    }

    public void RebuildPanel()
    {
        // Marks the panel dirty only while the shared count is below mMaxRebuidCount (50) and the
        // root has a UIPanel.
        if (mCurrRebuidCount < mMaxRebuidCount && null != wgInstance.GetComponent<UIPanel>())
        {
            wgInstance.GetComponent<UIPanel>().SetDirty();
            mCurrRebuidCount++;
        }

    }
    
    //+++++++++protected+++++++++++++
    protected void RegisterMsg(UIMsgEnum msgId, Observer.OnEvent msgFunc)
    {
        RegisterEvent((int)msgId, msgFunc);
    }
    protected void UnregisterMsg(UIMsgEnum msgId, Observer.OnEvent msgFunc)
    {
        UnregisterEvent((int)msgId, msgFunc);
    }

    protected bool CreateByRes(string resPath, GameObject parent)
    {
        wgInstance = CreateChildByRes(resPath, parent);
        if (wgInstance == null)
        {
            return false;
        }
        return true;
    }
    protected void MoveToCenter()
    {
        if (wgInstance == null)
        {
            return;
        }

        var panel = SUIMngr.GetInstance();
        var width = panel.GetFullWidth();
        var height = panel.GetFullHeight();
        float posZ = this.wgInstance.transform.localPosition.z;
        // Centers the widget at half of SUIMngr's full width and height, keeping its z.
        this.wgInstance.transform.localPosition = new Vector3(width * 0.5f, height * 0.5f, posZ);
    }

    protected void InitAnchor()
    {
        if (null != wgInstance)
        {
            var ps = wgInstance.GetComponentsInChildren<UIAnchor>();
            if (ps == null)
            {
                Debug.LogError("UI Error , Not found any \"UIAnchor\" Component");
                return;
            }
            foreach (var p in ps)
            {
                p.uiCamera = SUIMngr.GetInstance().uiCamera;
            }
            
        }
    }

    //----virtual function el
    protected abstract bool OnInit(GameObject parent);
    protected abstract void OnFinish();
    protected abstract bool OnRefresh();

    protected virtual void OnHideSelf()
    {

    }
    protected virtual void OnShowSelf()
    {


    }
    protected virtual bool PreHideSelf()
    {
        return true;
    }
    protected virtual bool PreShowSelf()
    {
        return true;
    }
}
