/*
 * Implements a window split into a left block and a right block, each of which can hold several
 * registered content objects. Only one content object per block is shown at a time. On show,
 * ResetContent hides every registered object, picks the current or default one for each side and
 * places it. The blocks then either slide in from beyond the screen edges or snap into place.
 * Switching a side uses three slots. Curr holds the settled content, Show holds the one sliding
 * in, and Hide holds the one sliding out. Panel depths decide which one draws on top, and a
 * one-shot tween callback promotes Show to Curr when the slide ends.
 */
using UnityEngine; // include Unity namespace
using System.Collections.Generic;

internal abstract class SUIWinHalf : SUIWindow
{
    /// <summary>
    /// Duration in seconds of the slide used when a side switches content.
    /// </summary>
    private const float mContentShowTime = 0.2f;

    // 基本布局采用"半屏"左右两个块
    public SUIWinHalf()
    {
        this.contentLeftList = new List<GameObject>();
        this.contentRightList = new List<GameObject>();
    }

    public void ShowWithDefaultContent()
    {
        // Clearing the current slots makes ResetContent fall back to the default content of each
        // side.
        this.contentLeftCurr = null;
        this.contentRightCurr = null;
        ShowSelf();
    }

    // public 初始化
    protected override bool OnWinBaseInit(GameObject parent)
    {
        bool ret_ = OnWinInit(parent);

        // Layout is computed after the subclass init, from the child objects found under
        // wgInstance.
        InitWinHalf();

        return ret_;
    }

    // public 释放
    protected override void OnWinBaseFinish()
    {
        this.contentLeftList.Clear();
        this.contentLeftList = null;
        this.contentRightList.Clear();
        this.contentRightList = null;

        OnWinFinish();
    }

    // public 刷新
    protected override bool OnWinBaseRefresh()
    {
        // Marks the current panels of both sides dirty, up to mMaxRebuidCount times. The counter
        // resets on show and at the end of every switch, so new content gets rebuilt again. While
        // a switch is running the Curr slot is null, so that side is skipped.
        if (this.mRebuidCount < SUIWidget.mMaxRebuidCount)
        {
            if (null != this.contentRightCurr)
            {
                contentRightCurr.GetComponent<UIPanel>().SetDirty();
            }

            if (null != this.contentLeftCurr)
            {
                contentLeftCurr.GetComponent<UIPanel>().SetDirty();
            }

            this.mRebuidCount++;
        }

        return OnWinRefresh();
    }

    // public 显示窗口
    protected override void OnWinBaseShowSelf()
    {
        this.mRebuidCount = 0;

        // Content state is settled before the subclass hook runs, so the hook already sees the
        // chosen current objects.
        ResetContent();

        OnWinShowSelf();

        if (this.isTweenShow)
        {
            ShowBaseContent();
        }
        else
        {
            // 左块位置
            if (null != this.contentBaseLeft)
            {
                this.contentBaseLeft.transform.localPosition = this.leftBaseShowTo;

                // content透明处理
                if (isContentAlphaShow)
                {
                    UIWidget wgContent = null;
                    wgContent = this.contentBaseLeft.GetComponent<UIWidget>();

                    wgContent.alpha = 1.0f;
                }
            }

            // 右块位置
            this.contentBaseRight.transform.localPosition = this.rightBaseShowTo;

            // content透明处理
            if (isContentAlphaShow)
            {
                UIWidget wgContent = null;
                wgContent = this.contentBaseRight.GetComponent<UIWidget>();

                wgContent.alpha = 1.0f;
            }

            // The non-animated path ends the show at once instead of waiting for a tween callback.
            OnEndBaseShow();
        }
    }

    // public 隐藏窗口
    protected override void OnWinBaseHideSelf()
    {
        OnWinHideSelf();
    }

    // public 设置左边默认窗口内容
    protected void SetLeftDefaultContent(GameObject targetContent_)
    {
        this.contentLeftDefault = targetContent_;
    }

    // public 设置右边默认窗口内容
    protected void SetRightDefaultContent(GameObject targetContent_)
    {
        this.contentRightDefault = targetContent_;
    }

    // public 获取左边的内容
    protected GameObject GetCurrLeftContent()
    {
        // During a switch Curr is null, so the content sliding in is returned instead.
        if (null != this.contentLeftCurr)
        {
            return this.contentLeftCurr;
        }
        else
        {
            return this.contentLeftShow;
        }
    }

    // public 获取右边的内容
    protected GameObject GetCurrRightContent()
    {
        if (null != this.contentRightCurr)
        {
            return this.contentRightCurr;
        }
        else
        {
            return this.contentRightShow;
        }
    }

    // protected 增加左边的内容
    protected void AddLeftContent(GameObject targetContent_)
    {
        this.contentLeftList.Add(targetContent_);
    }

    // protected 增加右边的内容
    protected void AddRightContent(GameObject targetContent_)
    {
        this.contentRightList.Add(targetContent_);
    }

    // protected 切换左边的内容
    protected void SwitchLeftContent(GameObject targetContent_)
    {
        // A null target hides the whole left block and leaves the slots as they are.
        if (null == targetContent_)
        {
            this.contentBaseLeft.SetActive(false);

            return;
        }
        else
        {
            this.contentBaseLeft.SetActive(true);
        }

        // Choosing the content already on display does not animate again; it only runs the update
        // hook.
        if (targetContent_ == this.contentLeftCurr)
        {
            OnUpdateLeftContent(this.contentLeftCurr);

            return;
        }

        // Any stale outgoing or incoming object from an interrupted switch is deactivated, unless
        // it is the new target.
        if (targetContent_ != this.contentLeftHide)
        {
            if (null != this.contentLeftHide)
            {
                this.contentLeftHide.SetActive(false);
            }
        }

        if (targetContent_ != this.contentLeftShow)
        {
            if (null != this.contentLeftShow)
            {
                this.contentLeftShow.SetActive(false);
            }
        }

        UITweener mTweener = null;

        // The settled content moves to the Hide slot at depth 6 and slides back to
        // leftContentShowFrom. Curr stays null until OnEndLeftSwitch runs.
        if (null != this.contentLeftCurr)
        {
            this.contentLeftHide = this.contentLeftCurr;
            SetContentDepth(this.contentLeftHide, this.contentHideDepth);
            mTweener = TweenPosition.Begin(this.contentLeftHide, mContentShowTime, this.leftContentShowFrom);

            mTweener.method = UITweener.Method.EaseIn;
            mTweener.style = UITweener.Style.Once;
            mTweener.onFinished.Clear();

            this.contentLeftCurr = null;
        }

        Vector3 showFrom = this.leftContentShowFrom;

        // If the target was already sliding in, it continues from where it is rather than jumping
        // back to the start point.
        if (targetContent_ == this.contentLeftShow)
        {
            showFrom = this.contentLeftShow.transform.localPosition;
        }

        this.contentLeftShow = targetContent_;
        this.contentLeftShow.SetActive(true);
        // Depth 3 keeps the incoming content below the outgoing one (depth 6) while both move.
        SetContentDepth(this.contentLeftShow, this.contentShowDepth);
        this.contentLeftShow.transform.localPosition = showFrom;

        mTweener = TweenPosition.Begin(this.contentLeftShow, mContentShowTime, this.leftContentShowTo);

        mTweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
        mTweener.style = UITweener.Style.Once;
        mTweener.onFinished.Clear();
        // Registered as one-shot, so the promotion callback runs once for this slide only.
        EventDelegate.Add(mTweener.onFinished, OnEndLeftSwitch, true);

        OnShowLeftContent(this.contentLeftShow);
    }

    // protected 切换右边的内容
    protected void SwitchRightContent(GameObject targetContent_)
    {
        // Mirrors SwitchLeftContent for the right block, using the right-side slots, positions and
        // callbacks.
        if (null == targetContent_)
        {
            this.contentBaseRight.SetActive(false);

            return;
        }
        else
        {
            this.contentBaseRight.SetActive(true);
        }

        if (targetContent_ == this.contentRightCurr)
        {
            OnUpdateRightContent(this.contentRightCurr);

            return;
        }

        if (targetContent_ != this.contentRightHide)
        {
            if (null != this.contentRightHide)
            {
                this.contentRightHide.SetActive(false);
            }
        }

        if (targetContent_ != this.contentRightShow)
        {
            if (null != this.contentRightShow)
            {
                this.contentRightShow.SetActive(false);
            }
        }

        UITweener mTweener = null;

        if (null != this.contentRightCurr)
        {
            this.contentRightHide = this.contentRightCurr;

            SetContentDepth(this.contentRightHide, this.contentHideDepth);

            mTweener = TweenPosition.Begin(this.contentRightHide, mContentShowTime, this.rightContentShowFrom);

            mTweener.method = UITweener.Method.EaseIn;
            mTweener.style = UITweener.Style.Once;
            mTweener.onFinished.Clear();

            this.contentRightCurr = null;
        }

        Vector3 showFrom = this.rightContentShowFrom;

        if (targetContent_ == this.contentRightShow)
        {
            showFrom = this.contentRightShow.transform.localPosition;
        }

        this.contentRightShow = targetContent_;
        this.contentRightShow.SetActive(true);
        SetContentDepth(this.contentRightShow, this.contentShowDepth);
        this.contentRightShow.transform.localPosition = showFrom;

        mTweener = TweenPosition.Begin(this.contentRightShow, mContentShowTime, this.rightContentShowTo);

        mTweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
        mTweener.style = UITweener.Style.Once;
        mTweener.onFinished.Clear();
        EventDelegate.Add(mTweener.onFinished, OnEndRightSwitch, true);

        OnShowRightContent(this.contentRightShow);
    }

    // private 初始化"半屏"窗口内容
    private void InitWinHalf()
    {
        Transform mWinTransform = this.wgInstance.GetComponent<Transform>();
        Transform subTransform = null;

        float contentPosX = 0.0f;

        // This X offset lies just past half the screen width. For example, a width of 1280 gives
        // 650, so the blocks start 650 units either side of centre.
        contentPosX = SUIMngr.GetInstance().GetFullWidth() / 2.0f + 10.0f;

        // 左边内容
        UIWidget mWidget = null;
        subTransform = mWinTransform.FindChild("content_left");
        if (null != subTransform)
        {
            this.contentBaseLeft = subTransform.gameObject;

            // The position set in the scene is where the block rests when shown. It slides in
            // along X from -contentPosX.
            this.leftBaseShowTo = subTransform.localPosition;
            this.leftBaseShowFrom = new Vector3(-contentPosX, this.leftBaseShowTo.y, this.leftBaseShowTo.z);

            int contentWidth = this.contentBaseLeft.GetComponent<UIWidget>().width;
            // Integer division. A width of 600 gives an offset of 200, a rest X of -300 and a
            // start X of -100. Content therefore slides outward from the inner edge by a third of
            // the block width.
            this.leftContentOffset = contentWidth / 3;

            this.leftContentShowTo = new Vector3(-contentWidth / 2, 0, 0);
            this.leftContentShowFrom = new Vector3(this.leftContentShowTo.x + this.leftContentOffset, this.leftContentShowTo.y, this.leftContentShowTo.z);

            mWidget = this.contentBaseLeft.GetComponent<UIWidget>();
            if (null == mWidget)
            {
                contentBaseLeft.AddComponent<UIWidget>();
            }
        }

        // 右边内容
        subTransform = mWinTransform.FindChild("content_right");

        this.contentBaseRight = subTransform.gameObject;

        this.rightBaseShowTo = subTransform.localPosition;
        this.rightBaseShowFrom = new Vector3(contentPosX, this.rightBaseShowTo.y, this.rightBaseShowTo.z);

        // For a width of 600 the right content rests at X 300 and starts from X 100, mirroring the
        // left side.
        int content_width = this.contentBaseRight.GetComponent<UIWidget>().width;
        this.rightContentOffset = content_width / 3;

        this.rightContentShowTo = new Vector3(content_width / 2, 0, 0);
        this.rightContentShowFrom = new Vector3(this.rightContentShowTo.x - this.rightContentOffset, this.rightContentShowTo.y, this.rightContentShowTo.z);

        mWidget = this.contentBaseRight.GetComponent<UIWidget>();
        if (null == mWidget)
        {
            contentBaseRight.AddComponent<UIWidget>();
        }
    }

    // private 显示"半屏"窗口的基本内容
    private void ShowBaseContent()
    {
        UITweener mTweener = null;

        // 左块
        if (null != this.contentBaseLeft)
        {
            // The left block snaps off-screen first and then slides linearly back to its resting
            // position.
            this.contentBaseLeft.transform.localPosition = this.leftBaseShowFrom;

            mTweener = TweenPosition.Begin(this.contentBaseLeft, mBaseShowTime, this.leftBaseShowTo);
            mTweener.method = UITweener.Method.Linear;
            mTweener.style = UITweener.Style.Once;

            if (isContentAlphaShow)
            {
                UIWidget currWidget = null;
                currWidget = this.contentBaseLeft.GetComponent<UIWidget>();

                currWidget.alpha = mBgFrom;

                // The alpha tween replaces the position tween in mTweener. The left side registers
                // no end callback.
                mTweener = TweenAlpha.Begin(this.contentBaseLeft, mBaseShowTime, 1);
                mTweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
            }
        }

        // 右块
        this.contentBaseRight.transform.localPosition = this.rightBaseShowFrom;

        mTweener = TweenPosition.Begin(this.contentBaseRight, mBaseShowTime, this.rightBaseShowTo);
        mTweener.method = UITweener.Method.Linear;
        mTweener.style = UITweener.Style.Once;
        mTweener.onFinished.Clear();
        // Only the right block's slide signals the end of the show. Both blocks use mBaseShowTime,
        // so they finish together.
        EventDelegate.Add(mTweener.onFinished, OnEndBaseShow, true);

        if (isContentAlphaShow)
        {
            UIWidget currWidget = null;
            currWidget = this.contentBaseRight.GetComponent<UIWidget>();

            currWidget.alpha = mBgFrom;

            mTweener = TweenAlpha.Begin(this.contentBaseRight, mBaseShowTime, 1);
            mTweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
        }
    }

    // private 整理所有内容物体的状态
    private void ResetContent()
    {
        if (null != this.contentBaseLeft)
        {
            this.contentBaseLeft.SetActive(true);
        }

        if (null != this.contentBaseRight)
        {
            this.contentBaseRight.SetActive(true);
        }

        // Every registered object is hidden first, so only the chosen current content is visible
        // afterwards.
        if (0 < this.contentLeftList.Count)
        {
            for (int i = 0; i < this.contentLeftList.Count; ++i)
            {
                GameObject iContent = this.contentLeftList[i];

                iContent.SetActive(false);
            }

            if (null == this.contentLeftDefault)
            {
                // If no default was set, the first registered content becomes the default.
                this.contentLeftDefault = this.contentLeftList[0];
            }

            if (null == this.contentLeftCurr)
            {
                this.contentLeftCurr = this.contentLeftDefault;
            }

            this.contentLeftCurr.SetActive(true);

            SetContentDepth(this.contentLeftCurr, this.contentCurrDepth);

            // Any tweener left from an earlier switch is stopped and its callbacks are dropped.
            // This keeps a stale switch callback from firing after the reset.
            UITweener mTween = this.contentLeftCurr.GetComponent<UITweener>();
            if (null != mTween)
            {
                mTween.onFinished.Clear();
                mTween.enabled = false;
            }

            // Placed straight at its resting position with no slide.
            this.contentLeftCurr.transform.localPosition = this.leftContentShowTo;
        }

        if (0 < this.contentRightList.Count)
        {
            for (int i = 0; i < this.contentRightList.Count; ++i)
            {
                GameObject iContent = this.contentRightList[i];

                iContent.SetActive(false);
            }

            if (null == this.contentRightDefault)
            {
                this.contentRightDefault = this.contentRightList[0];
            }

            if (null == this.contentRightCurr)
            {
                this.contentRightCurr = this.contentRightDefault;
            }

            this.contentRightCurr.SetActive(true);

            SetContentDepth(this.contentRightCurr, this.contentCurrDepth);

            UITweener mTween = this.contentRightCurr.GetComponent<UITweener>();
            if (null != mTween)
            {
                mTween.onFinished.Clear();
                mTween.enabled = false;
            }

            this.contentRightCurr.transform.localPosition = this.rightContentShowTo;
        }

        // These hooks run even when a side has no registered content, and then they receive null.
        OnShowLeftContent(this.contentLeftCurr);
        OnShowRightContent(this.contentRightCurr);
    }

    // private 设置内容物体深度信息
    private void SetContentDepth(GameObject targetContent, int depth_)
    {
        UIPanel[] mPanels = targetContent.GetComponentsInChildren<UIPanel>();

        // Every UIPanel under the target, the root included, is shifted by the same amount, so the
        // root reaches depth_ and the children keep their offsets. For example, a root at 3 with a
        // child at 5, moved to 10, gives 10 and 12. The target root must carry a UIPanel.
        int diffDepth = depth_ - targetContent.GetComponent<UIPanel>().depth;

        if (null == mPanels)
        {
            return;
        }

        for (int i = 0; i < mPanels.Length; ++i)
        {
            UIPanel mPanel = mPanels[i];

            mPanel.depth += diffDepth;
        }
    }

    // private 整个窗口初始化显示完全后调用的方法
    private void OnEndBaseShow()
    {
        OnWinBaseShowEnd();
    }

    // private 左边窗口切换的回调函数
    private void OnEndLeftSwitch()
    {
        // The slide has finished. The incoming content becomes current and is raised to depth 10,
        // the top of the three depths.
        this.contentLeftCurr = this.contentLeftShow;
        SetContentDepth(this.contentLeftCurr, this.contentCurrDepth);
        this.contentLeftShow = null;
        // If the user switched back to the content that was sliding out, it is now current and
        // must stay active, so only the slot is cleared.
        if (this.contentLeftHide != this.contentLeftCurr)
        {
            this.contentLeftHide.SetActive(false);
        }
        else
        {
            this.contentLeftHide = null;
        }

        // New content starts a fresh rebuild allowance for refreshes.
        this.mRebuidCount = 0;

        OnWinLeftSwitchEnd();
    }

    // private 右边窗口切换的回调函数
    private void OnEndRightSwitch()
    {
        this.contentRightCurr = this.contentRightShow;
        SetContentDepth(this.contentRightCurr, this.contentCurrDepth);
        this.contentRightShow = null;
        if (this.contentRightHide != this.contentRightCurr)
        {
            this.contentRightHide.SetActive(false);
        }
        else
        {
            this.contentRightHide = null;
        }

        this.mRebuidCount = 0;

        OnWinRightSwitchEnd();
    }

    // protected virtual 窗口的回调函数
    protected virtual void OnWinShowSelf()
    {

    }

    protected virtual void OnWinHideSelf()
    {

    }

    protected virtual void OnWinBaseShowEnd()
    {

    }

    protected virtual void OnWinLeftSwitchEnd()
    {

    }

    protected virtual void OnWinRightSwitchEnd()
    {

    }

    protected virtual void OnShowLeftContent(GameObject targetContent)
    {

    }

    protected virtual void OnShowRightContent(GameObject targetContent)
    {

    }

    protected virtual void OnUpdateLeftContent(GameObject targetContent)
    {

    }

    protected virtual void OnUpdateRightContent(GameObject targetContent)
    {

    }

    protected abstract bool OnWinInit(GameObject parent);
    protected abstract void OnWinFinish();
    protected abstract bool OnWinRefresh();

    // 内容物体显示的Depth
    // 当前显示的内容
    private int contentCurrDepth = 10;

    // 新切换的内容
    private int contentShowDepth = 3;

    // 旧的内容
    private int contentHideDepth = 6;

    /********************* 基本布局 *************************/

    // 左边的窗体
    private GameObject contentBaseLeft;

    /// <summary>
    /// The block's off-screen start position and resting position, both set in InitWinHalf.
    /// </summary>
    private Vector3 leftBaseShowFrom = Vector3.zero;
    private Vector3 leftBaseShowTo = Vector3.zero;

    // 右边的窗体
    private GameObject contentBaseRight;

    private Vector3 rightBaseShowFrom = Vector3.zero;
    private Vector3 rightBaseShowTo = Vector3.zero;

    // 左右块内容布局
    private Vector3 leftContentShowFrom = Vector3.zero;
    private Vector3 leftContentShowTo = Vector3.zero;
    /// <summary>
    /// The distance that content slides on a switch. InitWinHalf replaces it with a third of the
    /// block width.
    /// </summary>
    private float leftContentOffset = 200.0f;

    private Vector3 rightContentShowFrom = Vector3.zero;
    private Vector3 rightContentShowTo = Vector3.zero;
    private float rightContentOffset = 200.0f;
    /********************* 基本布局 *************************/


    /********************* 左边内容 *************************/
    // 当前显示的左边窗口
    private GameObject contentLeftCurr;

    // 左边窗口切入的内容
    private GameObject contentLeftShow;

    // 左边窗口切出的内容
    private GameObject contentLeftHide;

    // 左边的默认窗口
    private GameObject contentLeftDefault;

    // 左边窗口的所有内容
    private List<GameObject> contentLeftList;
    /********************* 左边内容 *************************/


    /********************* 右边内容 *************************/
    // 当前显示的右边窗口
    private GameObject contentRightCurr;

    // 右边窗口切入的内容
    private GameObject contentRightShow;

    // 右边窗口切出的内容
    private GameObject contentRightHide;

    // 右边的默认窗口
    private GameObject contentRightDefault;

    // 右边窗口的所有内容
    private List<GameObject> contentRightList;
    /********************* 右边内容 *************************/

    // 重建计数器
    private int mRebuidCount;
}
