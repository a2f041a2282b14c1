/*
 * Shows a purchase dialog for a shop bundle and the items it drops. ShowWithItemData stores the
 * shop entry and its item template, then ShowSelf leads to OnDialogShowSelf, which fills the
 * labels, lays out the drops and enables or disables the buy button. The drops appear in a scroll
 * view whose rows are MyScrollItem objects of frameCount slots each, so a drop's index is row
 * index * frameCount + slot. A buy click re-runs CheckEnabelBuy, shows a tip for the first limit
 * that fails or asks UILogic to buy, and then hides the dialog. One instance is kept in a static
 * field and cleared when the dialog is finished.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

// gift dialog
class SUIStoreGiftDialog : SUIDialog
{
    private SUIImageButton btnBuy;
    private UISprite spIcon;
    private UISprite spBarFrame;
    private UILabel labelName;
    private UILabel labelNum;
    private UILabel labelOwnNum;
    private UILabel labelEffectDesc;
    private UILabel labelGoldNum;
    private UISprite spCurrencyIcon;
    private SUIScrollView mScrollView;
    /// <summary>
    /// Quantity sent by the general purchase path at the end of OnBuy; it starts at 1.
    /// </summary>
    private int mBuyNum = 1;
    /// <summary>
    /// mItemData and mItemTemplate are set together by ShowWithItemData and cleared together on
    /// hide and finish; OnDialogShowSelf reads both without null checks, so the dialog has to be
    /// shown through ShowWithItemData.
    /// </summary>
    private ShopUIItem mItemData = null;
    private ItemTable.Template mItemTemplate = null;
    /// <summary>
    /// Drop slots per scroll row. The row prefab needs children named ui_gift_frame0 up to
    /// ui_gift_frame{frameCount-1}, because MyScrollItem looks each one up by name.
    /// </summary>
    public int frameCount = 5;

    /// <summary>
    /// One scroll row of frameCount drop slots; the scroll view sets currIndex and calls
    /// UpdateItemData to refill it.
    /// </summary>
    private class MyScrollItem : SUIScrollItem
    {
        private SUIStoreGiftDialog pUIThis;
        private List<SUITooltipItemWidget> dropItemList;

        public MyScrollItem(SUIStoreGiftDialog pThis_, GameObject parent, int index)
        {
            pUIThis = pThis_;
            dropItemList = new List<SUITooltipItemWidget>();
            itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_store/ui_Gift_dialog_item", parent);
            itemObject.name = string.Format("ui_Gift_dialog_item_{0}", index);
            Transform itemTransform = itemObject.transform;
            // Slots are added in order, so dropItemList[i] always shows drop index row *
            // frameCount + i.
            for (int i = 0; i < pUIThis.frameCount; i++)
            {
                string frameName = string.Format("ui_gift_frame{0}", i);
                GameObject frameObject = itemTransform.FindChild(frameName).gameObject;
                SUITooltipItemWidget dropItem = new SUITooltipItemWidget(frameObject);
                dropItemList.Add(dropItem);
            }
        }

        public override void Finish()
        {
            if (null != dropItemList)
            {
                dropItemList.Clear();
                dropItemList = null;
            }
            UnityEngine.Object.Destroy(this.itemObject);
            this.itemObject = null;
        }

        public override void UpdateItemData()
        {
            // First drop index of this row; with frameCount 5, row 2 starts at drop 10. A row
            // whose first index is past the end of the drops list is hidden as a whole.
            int index = currIndex * pUIThis.frameCount;
            if (index >= pUIThis.GetItemDataCount())
            {
                itemObject.SetActive(false);
                return;
            }
            itemObject.SetActive(true);
            // Every slot of a visible row is activated, even past the end of the list. With 12
            // drops, row 2 fills slots for drops 10 and 11 and passes null and 0 for indexes 12 to
            // 14, which is what the bounds-checked getters return there.
            for (int i = 0; i < pUIThis.frameCount;i++)
            {
                dropItemList[i].widgetObj.SetActive(true);
                dropItemList[i].ShowWithDropTemplate(pUIThis.GetItemData(index + i), pUIThis.GetItemAmount(index + i));
            }
        }
    }

    public SUIStoreGiftDialog():base()
    {
    }

    // singleton
    private static SUIStoreGiftDialog Instance = null;
    /// <summary>
    /// Creates the dialog through SUIMngr on the first call. OnDialogFinish resets the field, so
    /// the next call builds a new dialog.
    /// </summary>
    public static SUIStoreGiftDialog GetInstance()
    {
        if (Instance == null)
        {
            Instance = SUIMngr.GetInstance().CreateWidget<SUIStoreGiftDialog>();
        }
        return Instance;
    }

    /// <summary>
    /// Both fields must be stored before ShowSelf, because OnDialogShowSelf reads them.
    /// </summary>
    public void ShowWithItemData(ShopUIItem itemData_, ItemTable.Template storeTemplate)
    {
        mItemData = itemData_;
        mItemTemplate = storeTemplate;
        ShowSelf();
    }

    /// <summary>
    /// An index below 0 or at or after Count returns null instead of throwing, so the last scroll
    /// row can ask for slots past the end.
    /// </summary>
    public DropsObjectTable.Template GetItemData(int index)
    {
        if (mItemTemplate.dropsTemplate.dropsList.Count - 1 < index || index < 0)
        {
            return null;
        }
        return mItemTemplate.dropsTemplate.dropsList[index];
    }

    /// <summary>
    /// Same bounds rule, applied to amountList separately. The two lists are read at the same
    /// indexes, but each is checked against its own length and returns 0 outside it.
    /// </summary>
    public int GetItemAmount(int index)
    {
        if (mItemTemplate.dropsTemplate.amountList.Count - 1 < index || index < 0)
        {
            return 0;
        }
        return mItemTemplate.dropsTemplate.amountList[index];
    }

    public int GetItemDataCount()
    {
        return mItemTemplate.dropsTemplate.dropsList.Count;
    }

    /// <summary>
    /// Looks up the dialog's widgets by fixed child paths in the prefab; a missing child makes
    /// FindChild return null and the following .gameObject access fail. Also wires the buy button
    /// and builds the scroll rows.
    /// </summary>
    private void InitComponents()
    {
        Transform myTransform = wgInstance.transform;

        labelName = myTransform.FindChild("label_name").gameObject.GetComponent<UILabel>();
        labelEffectDesc = myTransform.FindChild("label_effect_desc").gameObject.GetComponent<UILabel>();

        spIcon = myTransform.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
        spBarFrame = myTransform.FindChild("sp_frame").gameObject.GetComponent<UISprite>();

        labelNum = myTransform.FindChild("label_num").gameObject.GetComponent<UILabel>();
        labelOwnNum = myTransform.FindChild("label_ownnum").gameObject.GetComponent<UILabel>();

        btnBuy = myTransform.FindChild("btn_buy").gameObject.GetComponent<SUIImageButton>();
        btnBuy.onBtnClick = OnClickBuy;
        labelGoldNum = myTransform.FindChild("label_gold_num").gameObject.GetComponent<UILabel>();
        spCurrencyIcon = myTransform.FindChild("sp_gold").GetComponent<UISprite>();

        Transform tempTransform = myTransform.FindChild("content_gift");
        UIScrollView itemScrollView = tempTransform.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
        UIGrid itemGrid = tempTransform.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();
        mScrollView = new SUIScrollView(itemScrollView, itemGrid);
        // The row count comes from SUIScrollView, not from the drops list; rows with no data are
        // hidden later in UpdateItemData.
        int cnt = mScrollView.GetItemCount();
        for (int i = 0; i < cnt; i++)
        {
            MyScrollItem item = new MyScrollItem(this, itemGrid.gameObject, i);
            mScrollView.AddItem(item);
        }
    }

    private void UpdateGiftItemData()
    {
        // Rows needed to hold every drop, rounded up: 12 drops at 5 per row gives CeilToInt(2.4) =
        // 3.
        int multi = Mathf.CeilToInt((float)mItemTemplate.dropsTemplate.dropsList.Count / (float)frameCount);
        mScrollView.ShowToIndex(-1, multi);
    }

    protected override bool OnDialogInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_store/ui_gift_dialog", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_gift_dialog]");
            return false;
        }

        InitComponents();

        return true;
    }

    /// <summary>
    /// Clearing Instance lets GetInstance create a new dialog after this one is finished.
    /// </summary>
    protected override void OnDialogFinish()
    {
        mItemData = null;
        mItemTemplate = null;

        Instance = null;
    }

    protected override bool OnDialogRefresh()
    {
        return true;
    }

    protected override void OnDialogShowSelf()
    {
        labelName.text = mItemTemplate.name;
        labelEffectDesc.text = mItemTemplate.effectText;

        // A bundle count of 1 leaves the number label blank; any other count is shown as digits.
        labelNum.text = mItemData.template.itemCount == 1 ? string.Empty : mItemData.template.itemCount.ToString();
        int ownNum = 0;
        // The owned count stays 0 when the character holds no item with the template's prototype
        // ID.
        ItemInfo targetItem = Game.GetInstance().home.logicMainChar.myItem.GetItem(mItemTemplate.prototypeID);
        if (targetItem != null)
            ownNum = targetItem.count;
        labelOwnNum.text = string.Format(DataMngr.GetText("UITXT_COMMON_HAVE_NUM"), ownNum);
        spIcon.spriteName = mItemTemplate.iconName;
        // Frame sprite chosen by quality; quality 3 gives "frame_3".
        spBarFrame.spriteName = string.Format("frame_{0}", mItemTemplate.quality);

        labelGoldNum.text = mItemData.price.ToString();

        UpdateGiftItemData();

        SUITools.SetCurrency(mItemData.template, spCurrencyIcon);

        // The return code is ignored here; the call only sets btnBuy.isEnabled.
        CheckEnabelBuy();
    }

    protected override void OnDialogHideSelf()
    {
        mItemData = null;
        mItemTemplate = null;
    }

    private void OnClickCancel(GameObject button)
    {
        HideSelf();
    }

    /// <summary>
    /// Checks run in the order VIP level, character level, stock. The first one that fails disables
    /// the button and returns its code, so a player below both the VIP and level limits gets
    /// BUY_CHECK_VIP. Returns -1 and leaves the button untouched when no shop entry is set.
    /// </summary>
    private int CheckEnabelBuy()
    {
        if (mItemData == null)
        {
            return -1;
        }
        ShopTable.Template template = mItemData.template;
        btnBuy.isEnabled = true;
        if (Game.GetInstance().home.logicMainChar.VIPLevel < template.vipLvLimit)
        {
            btnBuy.isEnabled = false;
            return BUY_CHECK_VIP;
        }
        if (Game.GetInstance().home.logicMainChar.character.level < template.levelLimit)
        {
            btnBuy.isEnabled = false;
            return BUY_CHECK_LEVEL;
        }
        // A stockNum of 0 skips the stock check. Otherwise the remainder is stockNum - purchased:
        // stock 5 with 5 purchased leaves 0 and returns BUY_CHECK_STOCK, while 4 purchased leaves
        // 1 and allows the buy.
        if (template.stockNum != 0)
        {
            int num = template.stockNum - mItemData.purchased;
            if (0 < num)
            {
                btnBuy.isEnabled = true;
                return BUY_CHECK_ENABEL;
            }
            btnBuy.isEnabled = false;
            return BUY_CHECK_STOCK;
        }
        btnBuy.isEnabled = true;
        return BUY_CHECK_ENABEL;
    }

    private const int BUY_CHECK_ENABEL = 0;
    private const int BUY_CHECK_VIP = 1;
    private const int BUY_CHECK_LEVEL = 2;
    private const int BUY_CHECK_STOCK = 3;

    /// <summary>
    /// OnBuy runs before HideSelf because the hide hook, OnDialogHideSelf, clears mItemData, which
    /// OnBuy reads.
    /// </summary>
    private void OnClickBuy(GameObject obj)
    {
        OnBuy();
        HideSelf();
    }

    /// <summary>
    /// Re-runs CheckEnabelBuy when the button is clicked and turns each failure code into its tip.
    /// Only BUY_CHECK_ENABEL goes on to the gold check and the purchase request.
    /// </summary>
    private void OnBuy()
    {
        if (mItemData != null)
        {
            int res = CheckEnabelBuy();
            ShopTable.Template template = mItemData.template;
            if (res == BUY_CHECK_VIP)
            {
                SUITips.GetInstance().ShowWithMsg(string.Format(DataMngr.GetText("UITXT_SHOP_NO_VIP"), template.vipLvLimit));
                return;
            }
            if (res == BUY_CHECK_LEVEL)
            {
                SUITips.GetInstance().ShowWithMsg(string.Format(DataMngr.GetText("UITXT_SHOP_NO_LEVEL"), template.levelLimit));
                return;
            }
            if (res == BUY_CHECK_STOCK)
            {
                SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_SHOP_NO_NUM"));
                return;
            }
            if (res == BUY_CHECK_ENABEL)
            {
                // If there is not enough gold for even one item, the recharge prompt opens and no
                // request is sent.
                if (Game.GetInstance().home.logicMainChar.gold < mItemData.price)
                {
                    SUIMessagebox.GetInstance().ShowRechargeGold();
                    return;
                }
               

                // When exactly one item is left in stock, the quantity is forced to 1.
                if (template.stockNum != 0)
                {
                    int num = template.stockNum - mItemData.purchased;
                    if (num == 1)
                    {
                        UILogic.GetInstance().BuyItemFromShop(mItemData.template.protoId, 1);
                        return;
                    }
                }
                // Integer division: 250 gold at price 100 gives 2. Only a result of exactly 1
                // forces a single purchase; otherwise mBuyNum is sent.
                int affordableCount = Game.GetInstance().home.logicMainChar.gold / mItemData.price;
                if(affordableCount == 1)
                {
                    UILogic.GetInstance().BuyItemFromShop(mItemData.template.protoId, 1);
                    return;
                }
                UILogic.GetInstance().BuyItemFromShop(mItemData.template.protoId, mBuyNum);
            }
        }
    }
}
