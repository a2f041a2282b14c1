/*
 * Shows a waiting overlay while the game is busy and blocks home-screen touches as soon as it is
 * shown. Its visible parts are a full-screen mask, a tips label and a rotating sprite, and they
 * stay hidden for about a second. OnShowSelf hides them, then runs a near-instant scale tween on
 * the label with a one-second delay, and only the tween's finish callback turns them on. A wait
 * shorter than that delay therefore shows nothing. Hiding gives touch back only when the home UI
 * is open.
 */
using UnityEngine;

class SUIWaiting : SUIWidget
{
    /// <summary>
    /// Delay in seconds before the overlay parts appear.
    /// </summary>
    const float showWaitingTime = 1.0f;
    const float showTweenTime = 0.01f;
    /// <summary>
    /// Frame rate given to the rotating sprite's animation.
    /// </summary>
    const int rotationFPS = 10;       //设置旋转速率

    // components
    UISprite spDark;                                        //遮罩

    UIWidget objBox;                                        //用做obj的容器

    UILabel labelTips;                                    // 通信中

    UISprite spRotate;                                      //龙旋转
    UITweener mTweenerTemp;

    UISpriteAnimation animationLoop;

    // functions
    private void Reset()
    {
        spRotate.gameObject.SetActive(false);
        labelTips.gameObject.SetActive(false);      // 不显示菊花图
        spDark.gameObject.SetActive(false);   

    }

    private void OnTweenFinished()
    {
        //设置显示
        spRotate.gameObject.SetActive(true);
        labelTips.gameObject.SetActive(true);
        spDark.gameObject.SetActive(true);   
    }

    private void InitComponents()
    {
        Transform trans = wgInstance.GetComponent<Transform>();

        spRotate = trans.FindChild("sp_rotate").gameObject.GetComponent<UISprite>();

        animationLoop = spRotate.gameObject.GetComponent<UISpriteAnimation>();

        animationLoop.framesPerSecond = rotationFPS;

        labelTips = trans.FindChild("labelTips").gameObject.GetComponent<UILabel>();
        labelTips.text = DataMngr.GetText("UITXT_TONGXIN");
        
        spDark = trans.FindChild("sp_mask").gameObject.GetComponent<UISprite>();
        // Mask and container are both sized 2 larger than the full screen width and height.
        spDark.width = (int)(SUIMngr.GetInstance().GetFullWidth() + 2);
        spDark.height = (int)(SUIMngr.GetInstance().GetFullHeight() + 2);

        objBox = trans.FindChild("objBox").gameObject.GetComponent<UIWidget>();
        objBox.width = (int)(SUIMngr.GetInstance().GetFullWidth() + 2);
        objBox.height = (int)(SUIMngr.GetInstance().GetFullHeight() + 2);
    }

    static SUIWaiting instance = null;

    public static SUIWaiting GetInstance()
    {
        if (instance == null)
        {
            instance = SUIMngr.GetInstance().CreateWidget<SUIWaiting>();
        }

        return instance;
    }

    protected override bool OnInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_pop/ui_pop_waiting", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_pop_waiting]");
            return false;
        }

        SetDepth(UI_LAYER_WAITING);
        Object.DontDestroyOnLoad(wgInstance);

        InitComponents();
        MoveToCenter();

        SUIMngr.GetInstance().PushPopWidget(this);
        NGUITools.SetActive(wgInstance, false);

        return true;
    }

    protected override void OnFinish()
    {
        instance = null;

        spRotate = null;
        animationLoop = null;
    }

    protected override bool OnRefresh()
    {
        return true;
    }

    protected override void OnShowSelf()
    {
        Reset();    // 先把这玩意重置一下

        // 大约 1s 以后显示菊花
        labelTips.gameObject.SetActive(true);
        // The label is active but at scale zero, so it stays invisible until the tween grows it.
        labelTips.gameObject.transform.localScale = Vector3.zero;

        mTweenerTemp = TweenScale.Begin(labelTips.gameObject, showTweenTime, Vector3.one);
        mTweenerTemp.delay = showWaitingTime;
        
        // One-shot callback that turns on the spinner, the label and the mask when the delayed
        // tween ends.
        EventDelegate.Add(mTweenerTemp.onFinished, OnTweenFinished, true);
        // Touch is blocked at once, before anything becomes visible.
        Game.GetInstance().home.touchEnable = false;
    }

    protected override void OnHideSelf()
    {
        //大厅可能出来了等更多
        if (Game.GetInstance().uiHome != null && Game.GetInstance().uiHome.IsOpen())
        {
            Game.GetInstance().home.touchEnable = true;
        }

    }

}
