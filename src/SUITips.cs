/*
 * Shows a short toast message that scales in, stays for a moment and then scales out on its own.
 * The widget is created once, kept across scene loads and starts inactive. ShowWithMsg, and the
 * helpers that format level and coming-soon texts, store the message and call ShowSelf. OnShowSelf
 * sizes the background to the text and starts a grow tween. When that ends, HideSelf is called and
 * the hide hook starts a shrink tween delayed by showTime; after it, the message is cleared and
 * the object turned off.
 */
using UnityEngine;

class SUITips : SUIWidget
{
    const float labelBaseWidth = 500.0f;      // 提示内容的基准宽度
    const float labelborder = 80.0f;          // 提示内容两边的留白
    /// <summary>
    /// Seconds the toast stays at full size before shrinking, applied as the hide tween's delay.
    /// </summary>
    const float showTime = 1.5f;             // 显示的时间

    // components
    UILabel labelMsg;       // 信息内容
    UISprite spBg;          // 背景

    // data + logic
    static SUITips instanceTips = null;                     // 唯一实例
    string message = string.Empty;                          // 要现实的信息
    UITweener mTweener;                                     // 渐变参数
    float mTweenShowTime = SUIWidget.UI_TWEEN_TIME_SCALE_SHOW;     // 渐变显示的时间
    float mTweenHideTime = SUIWidget.UI_TWEEN_TIME_SCALE_HIDE; // 渐变关闭的时间

    /// <summary>
    /// 得到唯一实例
    /// </summary>
    public static SUITips GetInstance()
    {
        if (instanceTips == null)
        {
            instanceTips = SUIMngr.GetInstance().CreateWidget<SUITips>();
        }

        return instanceTips;
    }

    /// <summary>
    /// 提示信息界面
    /// </summary>
    /// <param name="msg_">要显示的信息</param>
    public void ShowWithMsg(string msg_)
    {
        message = msg_;
        ShowSelf();
    }

    /// <summary>
    /// 显示功能开启等级
    /// </summary>
    /// <param name="levelOpen_">要显示的等级</param>
    public void ShowWithOpenLevel(int levelOpen_)
    {
        string msg = string.Format(DataMngr.GetText("UITXT_TIPS_TE_DING_LV_KAI_FANG"), levelOpen_);
        ShowWithMsg(msg);
    }

    /// <summary>
    /// 显示功能开启vip级
    /// </summary>
    /// <param name="levelOpen_">要显示的等级</param>
    public void ShowWithOpenVIPLevel(int levelOpen_)
    {
        string msg = string.Format(DataMngr.GetText("UITXT_TIPS_TE_DING_VIP_KAI_FANG"), levelOpen_);
        ShowWithMsg(msg);
    }

    /// <summary>
    /// 显示功能即将开启
    /// </summary>
    public void ShowWithComingSoon()
    {
        string msg = DataMngr.GetText("UITXT_TIPS_WEI_KAI_FANG");
        ShowWithMsg(msg);
    }

    private void InitComponents()
    {
        Transform trans = wgInstance.GetComponent<Transform>();

        labelMsg = trans.FindChild("label_tips").gameObject.GetComponent<UILabel>();

        spBg = trans.FindChild("sp_bg").gameObject.GetComponent<UISprite>();
    }

    private void StartShow()
    {
        wgInstance.transform.localScale = UI_SCALE_MIN_SIZE;
        mTweener = TweenScale.Begin(wgInstance, mTweenShowTime, Vector3.one);
        mTweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
        // TweenScale.Begin reuses the tweener already on the object, so the delay left by
        // StartHide must be reset to 0 here.
        mTweener.delay = 0;
        // Clearing first drops any callback left by an earlier tween that did not finish, so only
        // the current one fires. The last argument makes the callback one-shot.
        mTweener.onFinished.Clear();
        EventDelegate.Add(mTweener.onFinished, OnShowTweenFinished, true);        
    }

    private void StartHide()
    {
        mTweener = TweenScale.Begin(wgInstance, mTweenHideTime, UI_SCALE_MIN_SIZE);
        mTweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_OUT);
        mTweener.delay = showTime;
        mTweener.onFinished.Clear();
        EventDelegate.Add(mTweener.onFinished, OnHideTweenFinished, true);
    }

    // overrides
    protected override bool OnInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_pop/ui_pop_tips", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_pop_tips]");
            return false;
        }

        isTweenHide = true;

        SetDepth(UI_LAYER_TIPS);
        Object.DontDestroyOnLoad(wgInstance);

        InitComponents();
        MoveToCenter();

        SUIMngr.GetInstance().PushPopWidget(this);
        // Starts inactive until the first show.
        NGUITools.SetActive(wgInstance, false);

        return true;
    }
    
    protected override void OnFinish()
    {
        instanceTips = null;

        labelMsg = null;
        spBg = null;
    }

    protected override bool OnRefresh() { return true; }
    
    protected override void OnShowSelf()
    {
        labelMsg.text = message;
        // The background width is the label width plus 80, but never below 500. A 300-wide label
        // gives 500, and a 600-wide one gives 680.
        float labelWidth = labelMsg.width + labelborder;
        labelWidth = labelWidth > labelBaseWidth ? labelWidth : labelBaseWidth;
        spBg.width = (int)labelWidth;
        StartShow();
    }

    protected override void OnHideSelf()
    {
        StartHide();
    }

    void OnShowTweenFinished()
    {
        HideSelf();
    }

    void OnHideTweenFinished()
    {
        // The object is deactivated only here, after the shrink, so the toast stays visible
        // through both tweens.
        message = string.Empty;
        NGUITools.SetActive(wgInstance, false);
    }
}
