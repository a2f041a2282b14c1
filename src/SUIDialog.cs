/*
 * Base for pop-up dialogs on top of SUIWidget. On init it runs the subclass's OnDialogInit, gives
 * the sp_bg background a collider, centers the widget, adds the dialog layer to its panel depths,
 * keeps it across scene loads, hides it and registers it with SUIMngr. Showing scales it up from
 * UI_SCALE_MIN_SIZE with a bounce curve and puts up a mask whose touch closes it. Hiding scales it
 * down and deactivates it only after that tween ends. Closing runs mOnDialogClose when set,
 * otherwise HideSelf.
 */
using UnityEngine;

//对话框弹出框 UI有 关闭按钮 和 背景（黑色的边，或是灰色）

abstract class SUIDialog : SUIWidget
{
    public delegate void OnCloseDelegate();

    protected OnCloseDelegate mOnDialogClose;

    protected SUIImageButton btnDialogClose;
    protected GameObject layerSurprise;

    int mRebuidCount = 0;
    TweenScale mTweener;
    //-------------------------------------------------
    protected int mThisLayer = UI_LAYER_DIALOG;
    float mTweenShowTime = UI_TWEEN_TIME_SCALE_SHOW;
    float mTweenHideTime = UI_TWEEN_TIME_SCALE_HIDE;

    //----protected implementation-----
    protected abstract bool OnDialogInit(GameObject parent);
    protected abstract void OnDialogFinish();
    protected abstract bool OnDialogRefresh();

    //------private implementation-------
    protected override bool OnInit(GameObject parent)
    {
        // If the subclass init fails, nothing else is set up.
        bool ret = OnDialogInit(parent);
        if (!ret)
        {
            return ret;
        }
        // This tells SUIWidget.HideSelf not to deactivate the widget at once, so the hide tween
        // can play; OnHideTweenFinished deactivates it later.
        this.isTweenHide = true;
        this.InitDialogBase();
        this.MoveToCenter();
        this.SetDepth(mThisLayer);

        UnityEngine.Object.DontDestroyOnLoad(wgInstance);

        // Labels are not localized while the game is in the version-update state.
        if (Game.GetInstance().curStateType != GameStateEnum.VERSION_UPDATE)
        {
            SUITools.SetLabelLocalization(wgInstance.transform);
        }

        NGUITools.SetActive(wgInstance, false); //初始时隐藏
        SUIMngr.GetInstance().PushDialog(this);

        return ret;
    }
    protected override void OnFinish()
    {
        this.OnDialogFinish();
    }
    protected override bool OnRefresh()
    {
        // The panel is marked dirty on each refresh, up to mMaxRebuidCount times after every show.
        // The count is reset in OnShowSelf.
        if (mRebuidCount < mMaxRebuidCount)
        {
            var p = wgInstance.GetComponent<UIPanel>();
            p.SetDirty();
            mRebuidCount++;
        }

        return this.OnDialogRefresh();
    }
    protected override void OnShowSelf()
    {
        OnDialogShowSelf();
        mRebuidCount = 0;

        SUIMask.GetInstance(mThisLayer).ShowOnMaskTouch(true, wgInstance, CloseDialog);
        StartShow();
    }
    protected override void OnHideSelf()
    {
        this.OnDialogHideSelf();
        StartHide();

        SUIDetailTips.GetInstance().HideSelf();
    }

    void InitDialogBase()
    {
        if (null == wgInstance)
        {
            return;
        }

        // sp_bg gets a BoxCollider sized to its widget, adding one if none exists, so the
        // background receives touches.
        var child = wgInstance.transform.FindChild("sp_bg");
        if (null != child)
        {
            var box_bg = child.gameObject;

            var collider = box_bg.GetComponent<BoxCollider>();

            if (null == collider)
            {
                box_bg.AddComponent<BoxCollider>();
                collider = box_bg.GetComponent<BoxCollider>();
            }
            var widget = box_bg.GetComponent<UIWidget>();
            widget.autoResizeBoxCollider = true;

            collider.size = new Vector3(widget.width, widget.height, 1);
        }
    }

    void StartShow()
    {
        //播放动画
        wgInstance.transform.localScale = UI_SCALE_MIN_SIZE;
        mTweener = TweenScale.Begin(wgInstance, mTweenShowTime, Vector3.one);

        // The tween starts from the current scale, which StartShow has just set to the minimum
        // size.
        mTweener.from = wgInstance.transform.localScale;
        mTweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_LITE_IN);
        mTweener.onFinished.Clear();

        EventDelegate.Add(mTweener.onFinished, OnShowTweenFinished, true);
    }
    void StartHide()
    {
        mTweener = TweenScale.Begin(wgInstance, mTweenHideTime, UI_SCALE_MIN_SIZE);

        mTweener.from = wgInstance.transform.localScale;
        mTweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_LITE_OUT);
        mTweener.onFinished.Clear();

        EventDelegate.Add(mTweener.onFinished, OnHideTweenFinished, true);

    }

    void CloseDialog()
    {
        // A close callback replaces the default hide.
        if (mOnDialogClose != null)
        {
            mOnDialogClose();
            return;
        }
        this.HideSelf();
    }

    void OnBtnClose(GameObject eventObj)
    {
        CloseDialog();

    }
    void OnShowTweenFinished()
    {
        OnDialogShowTweenEnd();
    }
    void OnHideTweenFinished()
    {
        OnDialogHideTweenEnd();
        // The mask is removed and the widget is deactivated only after the scale-down finishes.
        SUIMask.GetInstance(mThisLayer).hide(wgInstance);
        NGUITools.SetActive(wgInstance, false);
    }

    //----virtual function el
    protected virtual void OnDialogHideSelf()
    {

    }
    protected virtual void OnDialogShowSelf()
    {

    }


    protected virtual void OnDialogShowTweenEnd()
    {
    }
    protected virtual void OnDialogHideTweenEnd()
    {
    }

}
