/*
 * Full-screen store window with two tabs, items and gift packages, each backed by an
 * SUIStoreCommonContent. Showing the window registers handlers for buy results, the on-sale sync
 * and reconnects, and hides both contents. Once the base show ends, it queries the items on sale
 * while a waiting indicator is up. The sync or buy reply hides the indicator and calls
 * SetContentType with the remembered tab, which restyles the tab buttons and shows one content
 * while hiding the other. Refresh forwards to both contents, resends the query after a reconnect
 * that hit a pending query, and shows the gift tab's mark only while packages are on sale.
 */
using UnityEngine;

class SUIStoreWin : SUIWinFull
{
    public enum ContentType
    {
        None = 0,
        ItemContent,
        GiftContent,
    }

    public SUIStoreCommonContent uiItemContent = null;
    public SUIStoreCommonContent uiGiftContent = null;

    private string btnGiftSelectedSpriteName = "tab_store_gift_0";
    private string btnGiftUnselectedSpriteName = "tab_store_gift_1";
    private string btnItemSelectedSpriteName = "tab_store_item_0";
    private string btnItemUnselectedSpriteName = "tab_store_item_1";
    /// <summary>
    /// Set by ShowWithItemContent, ShowWithGiftContent or a tab click, and kept so the replies can
    /// show the same tab again.
    /// </summary>
    private ContentType currContentType;
    public ContentType GetContentType { get { return currContentType; } }

    private SUIImageButton btnItem;
    private SUIImageButton btnGift;
    private UISprite btnItemBg;
    private UILabel btnItemLabel;
    private UISprite btnGiftBg;
    private UISprite btnGiftMark;
    private UILabel btnGiftLabel;
    private Color effectColor01;
    private Color effectColor02;
    private Color gradientBottomColor;
    private Color gradientTopColor;

    /// <summary>
    /// isRequestItem is true from RequestItemInfo until OnSyncReply. Together with isReconnect,
    /// which OnReconnect sets, it tells OnWinRefresh to send the query again.
    /// </summary>
    private bool isRequestItem;
    private bool isReconnect = false;
    /// <summary>
    /// Only records the tab; the content appears when a reply calls SetContentType.
    /// </summary>
    public void ShowWithItemContent()
    {
        currContentType = ContentType.ItemContent;
        ShowWithDefaultContent();
    }

    public void ShowWithGiftContent()
    {
        currContentType = ContentType.GiftContent;
        ShowWithDefaultContent();
    }

    /// <summary>
    /// None is stored but returns false without changing the buttons or the contents. Any value
    /// other than ItemContent is treated as the gift tab.
    /// </summary>
    public bool SetContentType(ContentType _type)
    {
        currContentType = _type;
        if (currContentType == ContentType.None)
            return false;
        if (currContentType == ContentType.ItemContent)
        {
            ActiveItemBtn();
            uiItemContent.OnShow();
            uiGiftContent.OnHide();
        }
        else
        {
            ActiveGiftBtn();
            uiGiftContent.OnShow();
            uiItemContent.OnHide();
        }
        return true;
    }

    protected override bool OnWinInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_store/ui_store_win", parent))
        {
            return false;
        }
        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_store_win]");
            return false;
        }
        isPopFromFirst = true;
        InitColorValue();
        InitComponents();
        return true;
    }

    /// <summary>
    /// Finishes each content before dropping its reference.
    /// </summary>
    protected override void OnWinFinish()
    {
        uiItemContent.OnFinish();
        uiItemContent = null;
        uiGiftContent.OnFinish();
        uiGiftContent = null;
    }

    protected override bool OnWinRefresh()
    {
        if (!IsOpen())
            return true;
        // A reconnect while a query is pending resends the query and skips the rest of this
        // refresh.
        if (isReconnect && isRequestItem)
        {
            RequestItemInfo();
            return true;
        }
        if (uiItemContent != null)
        {
            uiItemContent.OnRefresh();
        }
        if (uiGiftContent != null)
        {
            uiGiftContent.OnRefresh();
        }

        // The gift tab's mark is shown only when the count of on-sale items of the package type is
        // nonzero.
        int count = Game.GetInstance().home.logicMainChar.myShop.GetItemsOnSaleCount(LogicDef.SHOP_ITEM_TYPE_PACKAGE);
        if (count == 0)
        {
            btnGiftMark.gameObject.SetActive(false);
        }
        else
        {
            btnGiftMark.gameObject.SetActive(true);
        }
        return true;
    }

    protected override void OnWinShowSelf()
    {
        RegisterMsg(UIMsgEnum.SHOP_BUY_RESULT, OnBuyReply);
        RegisterMsg(UIMsgEnum.SHOP_ONSALE_RESULT, OnSyncReply);
        RegisterMsg(UIMsgEnum.NET_MSG_RECONNECT, OnReconnect);
        // Both contents stay hidden until a reply picks one through SetContentType.
        uiItemContent.mContentObj.SetActive(false);
        uiGiftContent.mContentObj.SetActive(false);
    }

    /// <summary>
    /// Unregisters the same three messages that OnWinShowSelf registered, so the handlers stop
    /// firing while the window is hidden.
    /// </summary>
    protected override void OnWinHideSelf()
    {
        UnregisterMsg(UIMsgEnum.SHOP_BUY_RESULT, OnBuyReply);
        UnregisterMsg(UIMsgEnum.SHOP_ONSALE_RESULT, OnSyncReply);
        UnregisterMsg(UIMsgEnum.NET_MSG_RECONNECT, OnReconnect);
    }

    protected override void OnWinBaseShowEnd()
    {
        RequestItemInfo();
    }

    /// <summary>
    /// Clears isReconnect and marks a query as pending. The waiting indicator shown here is hidden
    /// by OnSyncReply or OnBuyReply.
    /// </summary>
    private void RequestItemInfo()
    {
        isReconnect = false;
        isRequestItem = true;
        UILogic.GetInstance().QueryOnSaleItem();
        SUIWaiting.GetInstance().ShowSelf();
    }

    private void InitComponents()
    {
        Transform myTransform = wgInstance.GetComponent<Transform>();

        Transform contentTransform = null;
        contentTransform = myTransform.FindChild("content_main");
        GameObject itemContent = contentTransform.FindChild("content_item").gameObject;
        uiItemContent = new SUIStoreCommonContent(itemContent, 1);
        GameObject giftContent = contentTransform.FindChild("content_gift").gameObject;
        uiGiftContent = new SUIStoreCommonContent(giftContent, 2);

        GameObject btnTransform = contentTransform.FindChild("top").gameObject;
        btnItem = btnTransform.transform.FindChild("btn_item").GetComponent<SUIImageButton>();
        btnItemBg = btnItem.transform.FindChild("sp_bg_item").GetComponent<UISprite>();
        btnItemLabel = btnItem.transform.FindChild("label_item").GetComponent<UILabel>();
        btnItem.onBtnClick = OnClickItem;
        btnGift = btnTransform.transform.FindChild("btn_gift").GetComponent<SUIImageButton>();
        btnGiftBg = btnGift.transform.FindChild("sp_bg_gift").GetComponent<UISprite>();
        btnGiftMark = btnGift.transform.FindChild("sp_mark").GetComponent<UISprite>();
        btnGiftLabel = btnGift.transform.FindChild("label_gift").GetComponent<UILabel>();
        btnGift.onBtnClick = OnClickGift;
    }

    /// <summary>
    /// Label colours are given as 0–255 channels and turned into Unity's 0–1 floats.
    /// </summary>
    private void InitColorValue()
    {
        effectColor01 = ConvertColor(119f, 43f, 28f);
        effectColor02 = ConvertColor(33f, 67f, 94f);
        gradientBottomColor = ConvertColor(255f, 197f, 12f);
        gradientTopColor = ConvertColor(254f, 244f, 45f);
    }

    /// <summary>
    /// Divides each channel by 255 and uses full alpha; (255, 197, 12) becomes roughly (1, 0.773,
    /// 0.047, 1).
    /// </summary>
    private Color ConvertColor(float r, float g, float b)
    {
        return new Color(r / 255f, g / 255f, b / 255f, 1f);
    }

    /// <summary>
    /// The selected tab's button is disabled, so it cannot be clicked again. It gets the selected
    /// sprite, gradient text and the first outline colour, while the other tab gets the unselected
    /// sprite, plain text and the second outline colour.
    /// </summary>
    private void ActiveItemBtn()
    {
        btnItem.isEnabled = false;
        btnGift.isEnabled = true;

        btnItemBg.spriteName = btnItemSelectedSpriteName;
        btnItemLabel.applyGradient = true;
        btnItemLabel.gradientBottom = gradientBottomColor;
        btnItemLabel.gradientTop = gradientTopColor;
        btnItemLabel.effectColor = effectColor01;
        btnGiftBg.spriteName = btnGiftUnselectedSpriteName;
        btnGiftLabel.applyGradient = false;
        btnGiftLabel.effectColor = effectColor02;
    }

    private void ActiveGiftBtn()
    {
        btnItem.isEnabled = true;
        btnGift.isEnabled = false;
        btnGiftBg.spriteName = btnGiftSelectedSpriteName;
        btnGiftLabel.applyGradient = true;
        btnGiftLabel.gradientBottom = gradientBottomColor;
        btnGiftLabel.gradientTop = gradientTopColor;
        btnGiftLabel.effectColor = effectColor01;
        btnItemBg.spriteName = btnItemUnselectedSpriteName;
        btnItemLabel.applyGradient = false;
        btnItemLabel.effectColor = effectColor02;
    }

    /// <summary>
    /// Switches through the game's uiStore instance, and only when a different tab is chosen.
    /// </summary>
    private void OnClickItem(GameObject obj)
    {
        if (Game.GetInstance().uiStore.GetContentType != ContentType.ItemContent)
        {
            Game.GetInstance().uiStore.SetContentType(ContentType.ItemContent);
        }
    }

    private void OnClickGift(GameObject obj)
    {
        if (Game.GetInstance().uiStore.GetContentType != ContentType.GiftContent)
        {
            Game.GetInstance().uiStore.SetContentType(ContentType.GiftContent);
        }
    }

    // 请求购买返回
    private void OnBuyReply(object eventParam, Subject subject)
    {
        // Redraws the current tab, then shows a success tip unless shopprotoid is -1.
        SUIWaiting.GetInstance().HideSelf();
        SetContentType(currContentType);
        Elvaro.Proto.ShopBuyResult p = (Elvaro.Proto.ShopBuyResult)eventParam;
        if (p.shopprotoid != -1)
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_SHOP_GOU_MAI_WIN"));
    }

    // 同步消息返回
    private void OnSyncReply(object eventParam, Subject subject)
    {
        // Clearing both flags ends the pending query, so OnWinRefresh will not resend it.
        SUIWaiting.GetInstance().HideSelf();
        isReconnect = false;
        isRequestItem = false;
        SetContentType(currContentType);
    }

    private void OnReconnect(object eventParam, Subject subject)
    {
        // Only sets the flag; OnWinRefresh resends the query if one was pending.
        isReconnect = true;
    }
}
