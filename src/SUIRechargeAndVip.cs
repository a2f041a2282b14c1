/*
 * Runs a window with two tabs, recharge and VIP, plus a top bar. The ShowWith methods store the
 * tab and either switch it in place when the window is already open, or open the window, which
 * applies the stored tab in OnWinShowSelf. SetContentType restyles both tab buttons and shows one
 * content while hiding the other. Each refresh passes on to both contents and rechecks the VIP
 * gift flag at most about once a second. Registered message handlers close the waiting indicator
 * and update the recharge, VIP or top content.
 */
using System;

using UnityEngine;
using Elvaro.Proto;

class SUIRechargeAndVip : SUIWinFull
{
    #region "Recharge Win Field"
    private SUIRechargeContent uiRechargeContent;
    private SUIVipContent uiVipContent;
    private SUIRechargeAndVipTopContent uiTopContent;

    /// <summary>
    /// Kept while the window is hidden and reapplied by OnWinShowSelf, so reopening shows the last
    /// tab.
    /// </summary>
    private ContentType currContentType;
    private string btnVipSelectedSpriteName = "tab_vip_0";
    private string btnVipUnselectedSpriteName = "tab_vip_1";
    private string btnRechargeSelectedSpriteName = "tab_recharge_0";
    private string btnRechargeUnselectedSpriteName = "tab_recharge_1";

    private SUIImageButton btnRecharge;
    private SUIImageButton btnVIP;
    private UISprite spVipFlag;

    private UISprite btnRechargeBg;
    private UILabel btnRechargeLabel;
    private UISprite btnVIPBg;
    private UILabel btnVIPLabel;

    // 颜色无法在prefab中拾取到，需回收颜色显示
    private Color effectColor01;
    private Color effectColor02;
    private Color gradientBottomColor;
    private Color gradientTopColor;

    /// <summary>
    /// Starts at 0, so the first refresh always checks the VIP gift flag.
    /// </summary>
    private long lastUpdateTicks = 0;

	#endregion
        
    #region "Recharge Win API"
    public enum ContentType
    {
        None = 0,
        RechargeWin,
        VipWin
    }

    public SUIRechargeAndVip()
    {

    }
    
    public ContentType GetContentType { get { return this.currContentType; } }


    /// <summary>
    /// When the window already exists and is open, only the tab is switched instead of showing the
    /// window again.
    /// </summary>
    public void ShowWithRechargeContent()
    {
        currContentType = ContentType.RechargeWin;
        if (null != this.wgInstance && IsOpen())
        {
            this.SetContentType(this.currContentType);
            return;
        }
        this.ShowWithDefaultContent();
    }

    public void ShowWithVipContent()
    {
        currContentType = ContentType.VipWin;
        if (null != this.wgInstance && IsOpen())
        {
            this.SetContentType(this.currContentType);
            return;
        }
        this.ShowWithDefaultContent();
    }

    /// <summary>
    /// None is stored but changes nothing and returns false; any value other than RechargeWin falls
    /// through to the VIP branch.
    /// </summary>
    public bool SetContentType(ContentType _type)
    {
        this.currContentType = _type;
        if (currContentType == ContentType.None)
        {
            return false;
        }

        if (currContentType == ContentType.RechargeWin)
        {
            ActiveRechargeBtn();
            uiRechargeContent.OnShow();
            uiVipContent.OnHide();
        }
        else
        {
            ActiveVipBtn();
            uiVipContent.OnShow();
            uiRechargeContent.OnHide();
        }
        return true;
    }
    #endregion




    #region "Recharge Win Interface"
    /// <summary>
    /// Colours are set before InitComponents, although nothing is styled until SetContentType runs.
    /// </summary>
    override protected bool OnWinInit(GameObject parent)
    {
        if (false == this.CreateByRes("UI/widgets/ui_recharge_vip/ui_recharge_vip", parent))
        {
            return false;
        }

        if (null == this.wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_character_list]");
            return false;
        }

        this.isPopFromFirst = true;
        InitColorValue();
        InitComponents();
        return true;
    }

    /// <summary>
    /// Calls OnFinish on each content before dropping it, so it needs InitComponents to have run.
    /// </summary>
    override protected void OnWinFinish()
    {
        uiRechargeContent.OnFinish();
        uiRechargeContent = null;
        uiVipContent.OnFinish();
        uiVipContent = null;
        uiTopContent.OnFinish();
        uiTopContent = null;
    }

    override protected bool OnWinRefresh()
    {
        long ticks = DateTime.Now.Ticks;
        // With 10,000,000 ticks per second, a refresh half a second after the last check
        // (5,000,000 ticks) skips the check. A clock that moved backwards gives ticks below
        // lastUpdateTicks and forces a check, which also resets the baseline.
        if (ticks - lastUpdateTicks > TimeSpan.TicksPerSecond || ticks < lastUpdateTicks) //间隔超过1秒或者系统时间重置
        {
            this.spVipFlag.gameObject.SetActive(MyUnreadTip.CheckVIPGift());
            lastUpdateTicks = ticks;
        }

        if (uiVipContent != null)
        {
            uiVipContent.OnRefresh();
        }

        if (uiRechargeContent != null)
        {
            uiRechargeContent.OnRefresh();
        }

        return true;
    }

    /// <summary>
    /// The top content and tab are shown first, and the handlers are registered afterwards.
    /// </summary>
    override protected void OnWinShowSelf()
    {
        uiTopContent.OnShow();
        this.SetContentType(currContentType);

        this.RegisterMsg(UIMsgEnum.ORDER_STATE_SYNC, new Observer.OnEvent(this.OnRechargeSync));
        this.RegisterMsg(UIMsgEnum.RECHARGE_REPLY, new Observer.OnEvent(this.OnRechargeReply));
        this.RegisterMsg(UIMsgEnum.SYNC_RECHARGE, new Observer.OnEvent(this.OnSyncRecharge));
        this.RegisterMsg(UIMsgEnum.SHOP_BUY_RESULT, new Observer.OnEvent(this.OnVIPBuyReply));
        this.RegisterMsg(UIMsgEnum.SYNC_MAIN_CHAR_VIP, new Observer.OnEvent(this.OnSyncVIP));
    }

    override protected void OnWinHideSelf()
    {
        this.UnregisterMsg(UIMsgEnum.ORDER_STATE_SYNC, new Observer.OnEvent(this.OnRechargeSync));
        this.UnregisterMsg(UIMsgEnum.RECHARGE_REPLY, new Observer.OnEvent(this.OnRechargeReply));
        this.UnregisterMsg(UIMsgEnum.SYNC_RECHARGE, new Observer.OnEvent(this.OnSyncRecharge));
        this.UnregisterMsg(UIMsgEnum.SHOP_BUY_RESULT, new Observer.OnEvent(this.OnVIPBuyReply));
        this.UnregisterMsg(UIMsgEnum.SYNC_MAIN_CHAR_VIP, new Observer.OnEvent(this.OnSyncVIP));
    }

    override protected void OnWinBaseShowEnd()
    {
    }

    /// <summary>
    /// Looks up fixed child paths in the prefab and wires the two tab buttons to OnMyRecharge and
    /// OnVIP.
    /// </summary>
    private void InitComponents()
    {
        Transform transform = this.wgInstance.GetComponent<Transform>();
        Transform tmpTransform = null;

        tmpTransform = transform.FindChild("content_main");

        // 我的充值
        GameObject rechargeGameObject = tmpTransform.FindChild("content_recharge").gameObject;
        uiRechargeContent = new SUIRechargeContent(rechargeGameObject);

        // vip
        GameObject vipGameObject = tmpTransform.FindChild("content_vip").gameObject;
        uiVipContent = new SUIVipContent(vipGameObject);

        // top	
        GameObject topGameObject = tmpTransform.FindChild("top").gameObject;
        uiTopContent = new SUIRechargeAndVipTopContent(topGameObject);

        btnRecharge = topGameObject.transform.FindChild("btn_recharge").GetComponent<SUIImageButton>();
        btnRechargeBg = btnRecharge.transform.FindChild("sp_bg_recharge").GetComponent<UISprite>();
        btnRechargeLabel = btnRecharge.transform.FindChild("label_recharge").GetComponent<UILabel>();
        btnRecharge.onBtnClick = OnMyRecharge;

        btnVIP = topGameObject.transform.FindChild("btn_vip").GetComponent<SUIImageButton>();
        spVipFlag = btnVIP.transform.FindChild("sp_flag").GetComponent<UISprite>();
        btnVIPBg = btnVIP.transform.FindChild("sp_bg_vip").GetComponent<UISprite>();
        btnVIPLabel = btnVIP.transform.FindChild("label_vip").GetComponent<UILabel>();
        btnVIP.onBtnClick = OnVIP;
    }
    #endregion

    #region "Recharge Win Private Methods"
    // 初始化颜色值
    private void InitColorValue()
    {
        effectColor01 = ConvertColor(119f, 43f, 28f);
        effectColor02 = ConvertColor(33f, 67f, 94f);
        gradientBottomColor = ConvertColor(255f, 197f, 12f);
        gradientTopColor = ConvertColor(254f, 244f, 45f);
    }

    private Color ConvertColor(float r, float g, float b)
    {
        Color color = new Color(r/255f, g/255f, b/255f, 1f);
        return color;
    }

    /// <summary>
    /// The selected tab is disabled so it can't be clicked again, and the other is enabled. Sprites
    /// and label gradient or effect colours are swapped to match; ActiveVipBtn mirrors this.
    /// </summary>
    private void ActiveRechargeBtn()
    {
        btnRecharge.isEnabled = false;
        btnVIP.isEnabled = true;

        btnRechargeBg.spriteName = btnRechargeSelectedSpriteName;
        btnRechargeLabel.applyGradient = true;
        btnRechargeLabel.gradientBottom = gradientBottomColor;
        btnRechargeLabel.gradientTop = gradientTopColor;
        btnRechargeLabel.effectColor = effectColor01;

        btnVIPBg.spriteName = btnVipUnselectedSpriteName;
        btnVIPLabel.applyGradient = false;
        btnVIPLabel.effectColor = effectColor02;
    }

    private void ActiveVipBtn()
    {
        btnRecharge.isEnabled = true;
        btnVIP.isEnabled = false;

        btnVIPBg.spriteName = btnVipSelectedSpriteName;
        btnVIPLabel.applyGradient = true;
        btnVIPLabel.gradientBottom = gradientBottomColor;
        btnVIPLabel.gradientTop = gradientTopColor;
        btnVIPLabel.effectColor = effectColor01;

        btnRechargeBg.spriteName = btnRechargeUnselectedSpriteName;
        btnRechargeLabel.applyGradient = false;
        btnRechargeLabel.effectColor = effectColor02;
    }

    #endregion

    #region "Recharge Win Event"
    /// <summary>
    /// Acts on the window held at Game.GetInstance().uiRecharge and skips the call when it is
    /// already on this tab; OnVIP does the same for the VIP tab.
    /// </summary>
    void OnMyRecharge(GameObject obj)
    {
        if (Game.GetInstance().uiRecharge.GetContentType != ContentType.RechargeWin)
        {
            Game.GetInstance().uiRecharge.SetContentType(ContentType.RechargeWin);
        }
    }

    void OnVIP(GameObject obj)
    {
        if (Game.GetInstance().uiRecharge.GetContentType != ContentType.VipWin)
        {
            Game.GetInstance().uiRecharge.SetContentType(ContentType.VipWin);
        }
    }

    /// <summary>
    /// The order state sync and the recharge sync both close the waiting indicator and redraw the
    /// recharge content.
    /// </summary>
    void OnRechargeSync(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        this.uiRechargeContent.UpdateRecharge();
    }

    /// <summary>
    /// Only closes the waiting indicator; the content changes when a sync message arrives.
    /// </summary>
    void OnRechargeReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
    }

    void OnSyncRecharge(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        this.uiRechargeContent.UpdateRecharge();
    }

    /// <summary>
    /// The VIP content is updated before the reply is read. A shop prototype ID of -1 suppresses
    /// the success tip.
    /// </summary>
    void OnVIPBuyReply(object eventParam, Subject subject)
    {
        this.uiVipContent.UpdateVIP();

        SUIWaiting.GetInstance().HideSelf();
        ShopBuyResult reply = (ShopBuyResult)eventParam;

        if (reply.shopprotoid != -1)
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_SHOP_GOU_MAI_WIN"));
        }
    }

    /// <summary>
    /// A VIP sync updates the top content, not the VIP tab.
    /// </summary>
    void OnSyncVIP(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        uiTopContent.UpdateVIP();
    }
    #endregion
}
