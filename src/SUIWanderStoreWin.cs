/*
 * Full-screen window for the goods of the single merchant selected by merchantType, shown through
 * one SUIStoreCommonContent. As in the main store, showing the window registers message handlers
 * and queries the merchant's items once the base show ends. The sync reply reveals the content and
 * turns on a countdown to the next restock. Each refresh redraws the content and recomputes that
 * countdown from the server clock and the template's refresh times. The refresh button asks the
 * player to confirm a cost, picked from the template by the number of refreshes already used, and
 * then requests new stock.
 */
using UnityEngine;
using System;

class SUIWanderStoreWin : SUIWinFull
{
    /// <summary>
    /// Merchant type passed to the query, the refresh request, the content and each merchant
    /// lookup.
    /// </summary>
    private const int merchantType = 5;

    public SUIStoreCommonContent uiWanderContent = null;

    private SUIImageButton btnRefresh;
    private UILabel labelRefreshTime;
    private bool isRequestItem;
    private bool isReconnect = false;
    private int refreshTime;
    /// <summary>
    /// Kept false from init and from each show until a sync or refresh reply arrives, so
    /// ShowRefreshTime does not read merchant data before it exists.
    /// </summary>
    private bool isShowRefreshTime;
    private bool isClickRefresh;

    public void ShowWithHonorContent()
    {
        ShowWithDefaultContent();
    }

    protected override bool OnWinInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_store/ui_wander_store_win", parent))
        {
            return false;
        }
        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_wander_store_win]");
            return false;
        }
        isPopFromFirst = true;
        isShowRefreshTime = false;
        InitComponents();
        return true;
    }

    protected override void OnWinFinish()
    {
        uiWanderContent.OnFinish();
        uiWanderContent = null;
    }

    protected override bool OnWinRefresh()
    {
        if (!IsOpen())
            return true;
        if (isReconnect && isRequestItem)
        {
            RequestItemInfo();
            return true;
        }
        if (uiWanderContent != null)
        {
            uiWanderContent.OnRefresh();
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

        uiWanderContent.mContentObj.SetActive(false);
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

    private void RequestItemInfo()
    {
        isReconnect = false;
        isRequestItem = true;
        UILogic.GetInstance().QueryShopMerchantItem(merchantType);
        SUIWaiting.GetInstance().ShowSelf();
    }

    private void InitComponents()
    {
        Transform myTransform = wgInstance.GetComponent<Transform>();

        Transform contentTransform = null;
        contentTransform = myTransform.FindChild("content_main");
        GameObject wanderContent = contentTransform.FindChild("content_honor").gameObject;
        uiWanderContent = new SUIStoreCommonContent(wanderContent, merchantType);

        GameObject btnTransform = contentTransform.FindChild("top").gameObject;
        btnRefresh = btnTransform.transform.FindChild("btn_refresh").GetComponent<SUIImageButton>();
        btnRefresh.onBtnClick = OnClickRefresh;
        labelRefreshTime = btnTransform.transform.FindChild("label_refresh_time").GetComponent<UILabel>();
    }

    /// <summary>
    /// Returns the first entry in the template's refreshTime list that is greater than
    /// updateSecond, or 0 when none is. A result of 0 makes ShowRefreshTime count down to the next
    /// midnight.
    /// </summary>
    private long FindNextRefreshTime(Merchant _merchant, long _time)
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
    /// Formats seconds as HH:MM:SS and clamps negatives to 0; 3725 gives 01:02:05. Hours do not
    /// wrap, so 90000 gives 25:00:00.
    /// </summary>
    private string InitTimeRemainStr(int time)
    {
        if (time < 0)
        {
            time = 0;
        }
        int hour = time / (60 * 60);
        int min = time % (60 * 60) / 60;
        int sec = (time % (60 * 60) ) % 60;
        return string.Format("{0:00}:{1:00}:{2:00}", hour, min, sec);
    }

    private void ShowRefreshTime()
    {
        if (!isShowRefreshTime)
            return;
        Merchant merchant = Game.GetInstance().home.logicMainChar.myShop.QueryMerchantByType(merchantType);
        long nextRefreshTime = FindNextRefreshTime(merchant, merchant.updateSecond);
        DateTime currentTime = new DateTime(Game.GetInstance().serverTime.GetServerTicks());
        DateTime secondTime = new DateTime(0);
        // The base is tomorrow's midnight when no later refresh time exists, and today's midnight
        // otherwise.
        if (nextRefreshTime == 0)
        {
            secondTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, 0, 0, 0, 0).AddDays(1);
        }
        else
        {
            secondTime = new DateTime(currentTime.Year, currentTime.Month, currentTime.Day, 0, 0, 0, 0);
        }
        // t is the number of seconds from the base to now, and it is negative when the base is
        // tomorrow. With a next time of 43200 at 10:00, t is 36000 and the countdown is 7200,
        // shown as 02:00:00. With no later time at 22:00, t is -7200 and 0 - (-7200) gives 7200
        // seconds until midnight.
        TimeSpan t = currentTime - secondTime;
        refreshTime = Math.Abs((int)(nextRefreshTime - t.TotalSeconds));
        labelRefreshTime.text = string.Format(DataMngr.GetText("UITXT_SHOP_REFRESH_TIME"), InitTimeRemainStr(refreshTime));
    }

    private void OnClickRefresh(GameObject obj)
    {
        Merchant merchant = Game.GetInstance().home.logicMainChar.myShop.QueryMerchantByType(merchantType);
        // refreshCount indexes refreshCost, so once it reaches the list's length no paid refresh
        // is left. With costs [10, 20], one used refresh asks to confirm 20, and two used shows
        // the max tip.
        if (merchant.refreshCount >= merchant.template.refreshCost.Count)
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_SHOP_REFRESH_MAX"));
            return;
        }
        int costCoin = merchant.template.refreshCost[merchant.refreshCount];
        string queren = string.Format(DataMngr.GetText("UITXT_SHOP_REFRESH_QUEREN"), costCoin);
        // DoResetRefresh runs only if the player confirms.
        SUIMessagebox.GetInstance().ShowWithAction(DoResetRefresh, queren, DataMngr.GetText("UITXT_SHOP_REFRESH_BUTTON"), null);
    }

    private void DoResetRefresh()
    {
        SUIWaiting.GetInstance().ShowSelf();
        isClickRefresh = true;
        UILogic.GetInstance().RefreshShopMerchantItem(merchantType);
    }

    // 请求购买返回
    private void OnBuyReply(object eventParam, Subject subject)
    {
        // Unlike the main store, a buy reply queries the merchant again, and the resulting sync
        // reply redraws the content.
        SUIWaiting.GetInstance().HideSelf();
        Elvaro.Proto.ShopBuyResult p = (Elvaro.Proto.ShopBuyResult)eventParam;
        RequestItemInfo();
        if (p.shopprotoid != -1)
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_SHOP_GOU_MAI_WIN"));
    }

    // 同步消息返回
    private void OnSyncReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        isReconnect = false;
        isRequestItem = false;
        // Turns on the countdown now that merchant data exists, and shows the content hidden in
        // OnWinShowSelf.
        isShowRefreshTime = true;
        if (isClickRefresh)
        {
            isClickRefresh = false;
        }
        uiWanderContent.OnShow();
    }

    // 刷新消息
    private void OnRefreshReply(object eventParam, Subject subject)
    {
        isShowRefreshTime = true;
        SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_SHOP_REFRESH_COMPLETE"));
    }

    private void OnReconnect(object eventParam, Subject subject)
    {
        // Only sets the flag; OnWinRefresh resends the query if one was pending.
        isReconnect = true;
    }
}
