/*
 * Runs the honor shop window for one fixed merchant type: it loads the prefab, wires a refresh
 * button and a countdown label, and hands the item grid to a shared store content object. When the
 * window finishes showing, it queries the merchant's items and shows a waiting overlay. A sync
 * reply hides the overlay and shows the content, and only after that reply is the countdown drawn.
 * Buy and refresh replies request the items again, while the reconnect and request flags let
 * OnWinRefresh resend a query that a reconnect interrupted.
 */
using UnityEngine;

internal class SUIHonorStoreWin : SUIWinFull
{
    /// <summary>
    /// Merchant type used for every query, refresh and lookup in this window, and passed to the
    /// content object.
    /// </summary>
    const int merchantType = 4;
    public SUIStoreCommonContent uiHonorContent;
    SUIImageButton btnRefresh;
    UILabel labelRefreshTime;

    /// <summary>
    /// Set while an item query is awaiting its sync reply; OnWinRefresh checks it together with
    /// isReconnect.
    /// </summary>
    bool isRequestItem = false;
    bool isReconnect = false;

    int refreshTime;
    /// <summary>
    /// Stays false until a sync or refresh reply arrives, so ShowRefreshTime does not read merchant
    /// data before it has been received.
    /// </summary>
    bool isShowRefreshTime;
    bool isClickRefresh;

    public SUIHonorStoreWin() : base()
    {
    }

    public void ShowWithHonorContent()
    {
        ShowWithDefaultContent();
    }

    protected override bool OnWinInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_store/ui_honor_store_win", parent))
            return (false);

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_honor_store_win]");
            return (false);
        }

        isPopFromFirst = true;
        isShowRefreshTime = false;
        InitComponents();
        return (true);
    }

    protected override void OnWinFinish()
    {
        uiHonorContent.OnFinish();
        uiHonorContent = null;
    }

    protected override bool OnWinRefresh()
    {
        if (!IsOpen())
        {
            return true;
        }

        // A reconnect that came while a query was still pending means its reply may be lost, so
        // the query is sent again and the content refresh is skipped this time.
        if (isReconnect && isRequestItem)
        {
            RequestItemInfo();
            return true;
        }

        if (uiHonorContent != null)
        {
            uiHonorContent.OnRefresh();
        }

        ShowRefreshTime();
        return true;
    }

    protected override void OnWinShowSelf()
    {
        isShowRefreshTime = false;
        RegisterMsg(UIMsgEnum.SHOP_BUY_RESULT, OnBuyReply);
        RegisterMsg(UIMsgEnum.SHOP_MERCHANT_SYNC, OnSyncReply);
        RegisterMsg(UIMsgEnum.SHOP_MERCHANT_REFRESH_RESULT, OnRefreshReply);
        RegisterMsg(UIMsgEnum.NET_MSG_RECONNECT, OnReconnect);

        // The content stays hidden until OnSyncReply calls OnShow with fresh data.
        uiHonorContent.mContentObj.SetActive(false);
    }

    protected override void OnWinHideSelf()
    {
        UnregisterMsg(UIMsgEnum.SHOP_BUY_RESULT, OnBuyReply);
        UnregisterMsg(UIMsgEnum.SHOP_MERCHANT_SYNC, OnSyncReply);
        UnregisterMsg(UIMsgEnum.SHOP_MERCHANT_REFRESH_RESULT, OnRefreshReply);
        UnregisterMsg(UIMsgEnum.NET_MSG_RECONNECT, OnReconnect);
    }

    protected override void OnWinBaseShowEnd()
    {
        RequestItemInfo();
    }

    void RequestItemInfo()
    {
        // This clears the reconnect flag, so only a reconnect during this query triggers a resend.
        isReconnect = false;
        isRequestItem = true;
        UILogic.GetInstance().QueryShopMerchantItem(merchantType);
        SUIWaiting.GetInstance().ShowSelf();
    }

    void InitComponents()
    {
        Transform t = wgInstance.GetComponent<Transform>();

        Transform t_content_main = null;

        t_content_main = t.FindChild("content_main");

        GameObject obj_content = t_content_main.FindChild("content_honor").gameObject;
        uiHonorContent = new SUIStoreCommonContent(obj_content, merchantType);
        GameObject objTop = t_content_main.FindChild("top").gameObject;
        btnRefresh = objTop.transform.FindChild("btn_refresh").GetComponent<SUIImageButton>();
        btnRefresh.onBtnClick = OnClickRefresh;
        labelRefreshTime = objTop.transform.FindChild("label_refresh_time").GetComponent<UILabel>();
    }

    /// <summary>
    /// Returns the first entry of the template's refresh list that is greater than the merchant's
    /// updateSecond, or 0 when no entry is later; the list is read in stored order.
    /// </summary>
    long FindNextRefreshTime(Merchant _merchant, long _time)
    {
        foreach (int time in _merchant.template.refreshTime)
        {
            if (time > _merchant.updateSecond)
            {
                return time;
            }
        }
        return 0;
    }

    /// <summary>
    /// Formats seconds as hh:mm:ss and clamps negatives to zero; for example, 3725 gives h=1,
    /// m=125/60=2, s=125%60=5, which prints "01:02:05".
    /// </summary>
    private string InitTimeRemainStr(int time)
    {
        if (time < 0)
        {
            time = 0;
        }
        int h = time / 3600;
        int m = (time % 3600) / 60;
        int s = time % 3600 % 60;
        return string.Format("{0:00}:{1:00}:{2:00}", h, m, s);
    }

    void ShowRefreshTime()
    {
        if (isShowRefreshTime == false)
        {
            return;
        }
        Merchant merchant = Game.GetInstance().home.logicMainChar.myShop.QueryMerchantByType(merchantType);
        // The refresh times are handled as seconds since midnight; 0 means none is left today.
        long nextTime = FindNextRefreshTime(merchant, merchant.updateSecond);

        System.DateTime currentTime = new System.DateTime(Game.GetInstance().serverTime.GetServerTicks());
        System.DateTime tempTime = new System.DateTime();

        // With no refresh left, the base is tomorrow's midnight, so ts is negative; at 22:00, ts =
        // -7200 and refreshTime = 0 - (-7200) = 7200, which is the time until midnight. Otherwise
        // the base is today's midnight; with nextTime 43200 at 10:00, refreshTime = 43200 - 36000
        // = 7200.
        if (nextTime == 0)
        {
            tempTime = currentTime.Date.AddDays(1);
        }
        else
        {
            tempTime = new System.DateTime(currentTime.Year, currentTime.Month, currentTime.Day, 0, 0, 0, 0);
        }

        System.TimeSpan ts = currentTime - tempTime;
        refreshTime = (int)(nextTime - ts.TotalSeconds);

        labelRefreshTime.text = string.Format(DataMngr.GetText("UITXT_SHOP_REFRESH_TIME"), InitTimeRemainStr(refreshTime));
    }

    void OnClickRefresh(GameObject obj)
    {
        Merchant merchant = Game.GetInstance().home.logicMainChar.myShop.QueryMerchantByType(merchantType);
        // refreshCount indexes the cost list, so once it reaches the list length no paid refresh
        // is left; with costs [10,20,50] and refreshCount 1, the confirm box asks for 20.
        if (merchant.refreshCount >= merchant.template.refreshCost.Count)
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_SHOP_REFRESH_MAX"));
            return;
        }
        int consume = merchant.template.refreshCost[merchant.refreshCount];

        string tips = string.Format(DataMngr.GetText("UITXT_SHOP_REFRESH_QUEREN"), consume);
        // DoResetRefresh is passed as the message box action, so the refresh request is sent only
        // through the box.
        SUIMessagebox.GetInstance().ShowWithAction(DoResetRefresh, tips, DataMngr.GetText("UITXT_SHOP_REFRESH_BUTTON"), null);
    }

    void DoResetRefresh()
    {
        SUIWaiting.GetInstance().ShowSelf();
        isClickRefresh = true;
        UILogic.GetInstance().RefreshShopMerchantItem(merchantType);
    }

    void OnBuyReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        Elvaro.Proto.ShopBuyResult result = (Elvaro.Proto.ShopBuyResult)eventParam;

        // The buy result does not carry the new item list, so the list is queried again, which
        // shows the waiting overlay once more.
        RequestItemInfo();
        // A shopprotoid of -1 skips the success tip.
        if (result.shopprotoid != -1)
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_SHOP_GOU_MAI_WIN"));
        }
    }

    void OnSyncReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        isReconnect = false;
        isRequestItem = false;
        isShowRefreshTime = true;
        if (isClickRefresh)
        {
            isClickRefresh = false;
        }

        uiHonorContent.OnShow();
    }

    void OnRefreshReply(object eventParam, Subject subject)
    {
        isShowRefreshTime = true;
        SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_SHOP_REFRESH_COMPLETE"));
    }

    void OnReconnect(object eventParam, Subject subject)
    {
        isReconnect = true;
    }
}
