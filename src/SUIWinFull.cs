/*
 * Implements a full-screen window that can animate its main content when shown. Initialisation
 * runs the subclass's OnWinInit first, then looks for a child named "content_main", shrinks it to
 * a near-zero scale and makes sure it has a UIPanel. Each show resets the rebuild counter and
 * calls the OnWinShowSelf hook. It then either tweens the content up to full scale, with an
 * optional alpha fade, or snaps it to full size at once; in every case OnWinBaseShowEnd marks the
 * end of the show. Each refresh calls OnWinRefresh, and marks the window panel dirty only up to a
 * fixed number of times per show.
 */
using UnityEngine; // include Unity namespace

internal abstract class SUIWinFull : SUIWindow
{
    // 基本布局采用 全屏
    public SUIWinFull()
    {

    }

    public void ShowWithDefaultContent()
    {
        ShowSelf();
    }

    // public 初始化
    protected override bool OnWinBaseInit(GameObject parent)
    {
        // The subclass's init result is returned as is, whether or not content_main is found.
        bool ret_ = OnWinInit(parent);

        if (null != wgInstance && null != wgInstance.transform.FindChild("content_main"))
        {
            this.contentBaseObj = wgInstance.transform.FindChild("content_main").gameObject;
            // Starting from BaseShowFrom (0.001) keeps the content practically invisible until a
            // show scales it up.
            this.contentBaseObj.transform.localScale = BaseShowFrom;

            UIPanel mContentPanel = this.contentBaseObj.GetComponent<UIPanel>();
            if (null == mContentPanel)
            {
                // The show paths read this panel's alpha, so the panel must exist.
                contentBaseObj.AddComponent<UIPanel>();
            }
        }

        return ret_;
    }

    // public 释放
    protected override void OnWinBaseFinish()
    {
        this.contentBaseObj = null;

        OnWinFinish();
    }

    // public 刷新
    protected override bool OnWinBaseRefresh()
    {
        // The panel is marked dirty only on the first mMaxRebuidCount refreshes after a show. If
        // that limit were 3, the fourth and later refreshes would skip SetDirty but still run
        // OnWinRefresh.
        if (this.mRebuidCount < SUIWidget.mMaxRebuidCount)
        {
            wgInstance.GetComponent<UIPanel>().SetDirty();

            this.mRebuidCount++;
        }

        return OnWinRefresh();
    }

    // public 显示"全屏"窗口
    protected override void OnWinBaseShowSelf()
    {
        this.mRebuidCount = 0;

        OnWinShowSelf();

        // With no content_main there is nothing to animate, so the show-end hook runs at once.
        if (null == this.contentBaseObj)
        {
            OnWinBaseShowEnd();
        }
        else
        {
            if (this.isTweenShow)
            {
                ShowContentBase();
            }
            else
            {
                this.contentBaseObj.transform.localScale = this.BaseShowTo;

                // content透明处理
                if (isContentAlphaShow)
                {
                    UIPanel mContentPanel = this.contentBaseObj.GetComponent<UIPanel>();
                    mContentPanel.alpha = 1.0f;
                }

                OnWinBaseShowEnd();
            }
        }
    }

    // public 隐藏窗口
    protected override void OnWinBaseHideSelf()
    {
        OnWinHideSelf();
    }

    protected void ShowContentBase()
    {
        // 缩放～
        this.contentBaseObj.transform.localScale = this.BaseShowFrom;
        // Scales from 0.001 to 1 over mBaseShowTime. The show-end hook runs only when this scale
        // tween finishes.
        TweenScale mTweenScale = TweenScale.Begin(this.contentBaseObj, mBaseShowTime, this.BaseShowTo);
        mTweenScale.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_LITE_IN);
        mTweenScale.style = UITweener.Style.Once;
        // Clearing first stops callbacks from earlier shows piling up on the reused tweener.
        mTweenScale.onFinished.Clear();
        EventDelegate.Add(mTweenScale.onFinished, OnWinBaseShowEnd);

        // content透明处理
        if (isContentAlphaShow)
        {
            UIPanel mContentPanel = this.contentBaseObj.GetComponent<UIPanel>();
            // Alpha starts at mBgFrom and rises to 1 over the same time as the scale tween. Only
            // the scale tween carries the end callback.
            mContentPanel.alpha = mBgFrom;
            TweenAlpha mTweenScaleAlpha = TweenAlpha.Begin(this.contentBaseObj, mBaseShowTime, 1.0f);
            mTweenScaleAlpha.from = mBgFrom;
            mTweenScaleAlpha.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_LITE_IN);
        }
    }

    protected virtual void OnWinShowSelf()
    {

    }

    protected virtual void OnWinHideSelf()
    {

    }

    protected virtual void OnWinBaseShowEnd()
    {

    }

    protected abstract bool OnWinInit(GameObject parent);
    protected abstract void OnWinFinish();
    protected abstract bool OnWinRefresh();

    private GameObject contentBaseObj;

    // 重建计数器
    private int mRebuidCount;

    private Vector3 BaseShowFrom = Vector3.one * 0.001f;

    private Vector3 BaseShowTo = Vector3.one;
}
