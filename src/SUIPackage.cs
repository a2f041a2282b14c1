/*
 * Shows the main character's items as a tabbed, scrolling list on the right, with the selected
 * item's details and a use button on the left. UpdateData rebuilds itemInfoList from the main
 * character's item dictionary, filtered by the current tab and ordered by item value. It then
 * positions the scroll view and calls SelectedItem, which fills the detail panel. Each list row is
 * a MyScrollItem that reads its data back through GetItemData and GetSelectedIndex, and reports
 * clicks through SelectedItem. Message handlers are registered in OnWinShowSelf and removed in
 * OnWinHideSelf. A use request raises a waiting overlay that the matching reply handler hides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Elvaro.Proto;

class SUIPackage : SUIWinHalf
{
    //控件
    GameObject contentList;
    GameObject contentDetial;

    UISprite spIcon;
    UISprite spFrame;
    UILabel labelName;
    UILabel labelNum;
    UILabel labelEffect;
    UILabel labelDes;
    SUIImageButton btnUse;

    GameObject layerTab;
    SUITabGroup tabGroup;
    /// <summary>
    /// Tab filter: 0 lists every item, 1 only OPEN_FORMATION items, 2 usable non-OPEN_FORMATION
    /// items, 3 items that cannot be used. Any other value lists nothing.
    /// </summary>
    int currTabIndex = 0;

    //数据
    SUIScrollView mScrollView;

    /// <summary>
    /// May hold an out-of-range value until SelectedItem clamps it. OnUse reads it through
    /// GetItemData, which returns null in that case.
    /// </summary>
    private int mSelectedIndex;
    /// <summary>
    /// When null, the detail panel is hidden. Its prototypeID lets GetLastItemIndex keep the same
    /// item selected when the list is rebuilt.
    /// </summary>
    private ItemInfo mCurrItemInfo;
    /// <summary>
    /// Kept sorted with the highest template.itemValue first. It is replaced by a new list on every
    /// UpdateData.
    /// </summary>
    private List<ItemInfo> itemInfoList = new List<ItemInfo>();

    //! for sui win ===============================================
    override protected bool OnWinInit(GameObject parent)
    {
        // A failed resource load aborts initialisation before any child lookups run.
        if (false == CreateByRes("UI/widgets/ui_pack/ui_package", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_package]");
            return false;
        }

        //初始化控件
        InitComponents();

        return true;
    }

    override protected void OnWinFinish()
    {
        itemInfoList.Clear();
        itemInfoList = null;

        mScrollView.OnFinish();

        tabGroup.OnFinish();
    }

    override protected bool OnWinRefresh()
    {
        if (mScrollView != null)
        {
            mScrollView.OnRefresh();
        }

        // Tab 1 is enabled only while IsItemContainerOpenable returns true, so the check is
        // repeated on every refresh.
        tabGroup.SetEnableFlag(1, Game.GetInstance().home.logicMainChar.myItem.IsItemContainerOpenable());

        return true;
    }

    override protected void OnWinShowSelf()
    {
        // Restores the tab in use when the window was last shown. The group was built with
        // SetTabIndex as its callback.
        tabGroup.SetIndex(currTabIndex);

        //注册消息响应函数
        RegisterMsg(UIMsgEnum.SYNC_ITEM, OnSyncItemList);
        RegisterMsg(UIMsgEnum.ITEM_USE_REPLY, OnUseItemReply);
        RegisterMsg(UIMsgEnum.ITEM_OPEN_REPLY, OnOpenItemReply);
        RegisterMsg(UIMsgEnum.GUIDE_TO_NEXT, OnGuide);

        SUIGuide.GetInstance().ReadyToShow();
    }

    override protected void OnWinHideSelf()
    {
        // Removes the same four handlers OnWinShowSelf added, so a hidden window ignores item
        // syncs and replies.
        UnregisterMsg(UIMsgEnum.SYNC_ITEM, OnSyncItemList);
        UnregisterMsg(UIMsgEnum.ITEM_USE_REPLY, OnUseItemReply);
        UnregisterMsg(UIMsgEnum.ITEM_OPEN_REPLY, OnOpenItemReply);
        UnregisterMsg(UIMsgEnum.GUIDE_TO_NEXT, OnGuide);
    }

    protected override void OnWinBaseShowEnd()
    {
        CheckGuide();
    }
    

    public void ShowFromHome()
    {
        // Starts from the first tab with no remembered item, so nothing carries over from an
        // earlier visit.
        mCurrItemInfo = null;

        currTabIndex = 0;

        ShowWithDefaultContent();
    }

    public int GetSelectedIndex()
    {
        return mSelectedIndex;
    }

    public int GetItemDataCount()
    {
        return itemInfoList.Count;
    }

    public ItemInfo GetItemData(int index)
    {
        // Out-of-range indexes give null instead of throwing. With 3 items, both index 3 and index
        // -1 return null.
        if ((itemInfoList.Count - 1) < index || index < 0)
        {
            return null;
        }

        return itemInfoList[index];
    }
    
    /// <summary>
    /// Clamps the index into the list before showing it. With 5 items, index 7 selects index 4 and
    /// index -2 selects 0. On an empty list the raw index is kept and the detail panel is hidden.
    /// </summary>
    public void SelectedItem(int index)
    {
        mSelectedIndex = index;

        if(itemInfoList.Count == 0)
        {
            mCurrItemInfo = null;

            UpdateItemDetial();

            return;
        }

        if (mSelectedIndex < 0)
        {
            mSelectedIndex = 0;
        }
        else if (mSelectedIndex >= itemInfoList.Count)
        {
            mSelectedIndex = itemInfoList.Count - 1;
        }

        mCurrItemInfo = itemInfoList[mSelectedIndex];

        // Moves the highlight to the clamped row so the list and the detail panel agree.
        mScrollView.SelectedItemWithIndex(mSelectedIndex);

        UpdateItemDetial();
    }

    void InitComponents()
    {
        // Finds children by fixed path. Transform.FindChild returns null for a missing path, so a
        // renamed prefab node fails here with a null reference.
        Transform rootT = wgInstance.GetComponent<Transform>();
        Transform childT = null;

        //右边部分
        childT = rootT.FindChild("content_right");
        contentList = childT.FindChild("content_list").gameObject;
        AddRightContent(contentList);

        SetRightDefaultContent(contentList);
        
        UIScrollView uiScrollView = contentList.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
        
        UIGrid uiGrid = contentList.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();

        mScrollView = new SUIScrollView(uiScrollView, uiGrid);

        // Creates one reusable row per slot the scroll view reports. Rows show whatever list index
        // they are assigned, not a fixed item.
        int itemCount = mScrollView.GetItemCount();

        for (int i = 0; i < itemCount; ++i)
        {
            MyScrollItem item = new MyScrollItem(this, uiGrid.gameObject, i);

            mScrollView.AddItem(item);
        }
        
        //初始化ｔａｂ
        layerTab = contentList.transform.FindChild("layer_tab").gameObject;

        // The tabs get a depth one lower than the list panel, so NGUI draws them beneath it.
        int tabDepth = contentList.GetComponent<UIPanel>().depth - 1;

        tabGroup = new SUITabGroup(layerTab, SetTabIndex, tabDepth, UI_TAB_GROUP_TYPE.OUT_RIGHT);

        //左边部分
        childT = rootT.FindChild("content_left");
        contentDetial = childT.FindChild("content_detial").gameObject;
        AddLeftContent(contentDetial);

        SetLeftDefaultContent(contentDetial);
        
        btnUse = contentDetial.transform.FindChild("btn_use").gameObject.GetComponent<SUIImageButton>();
        btnUse.onBtnClick = OnUse;

        Transform contentT = contentDetial.transform.FindChild("content");
        spIcon = contentT.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
        spFrame = contentT.FindChild("sp_icon_frame").gameObject.GetComponent<UISprite>();
        labelName = contentT.FindChild("label_name").gameObject.GetComponent<UILabel>();
        labelNum = contentT.FindChild("label_num").gameObject.GetComponent<UILabel>();
        labelEffect = contentT.FindChild("label_effect").gameObject.GetComponent<UILabel>();
        labelDes = contentT.FindChild("label_des").gameObject.GetComponent<UILabel>();
    }

    /// <summary>
    /// Copies every field of mCurrItemInfo into the left panel, or hides the whole panel when
    /// nothing is selected.
    /// </summary>
    private void UpdateItemDetial()
    {
        if(mCurrItemInfo == null)
        {
            contentDetial.SetActive(false);

            return;
        }

        contentDetial.SetActive(true);

        labelNum.text = mCurrItemInfo.count.ToString();

        spIcon.spriteName = mCurrItemInfo.template.iconName;
        // The frame sprite name is built from quality; quality 3 gives "frame_3".
        spFrame.spriteName = string.Format("frame_{0}", mCurrItemInfo.template.quality);

        labelName.text = mCurrItemInfo.template.name;

        labelEffect.text = mCurrItemInfo.template.effectText;

        // The description text stores line breaks as a literal backslash-n, which is turned into a
        // real newline here.
        labelDes.text = mCurrItemInfo.template.describeText.Replace("\\n", "\n");

        NGUITools.SetActive(btnUse.gameObject, mCurrItemInfo.template.EnableUse());
    }

    /// <summary>
    /// Returns the index of the first entry whose prototypeID matches the current item. It returns
    /// 0 when the list is empty, nothing is selected, or the item is no longer in the list (for
    /// example after its last one was used up).
    /// </summary>
    private int GetLastItemIndex()
    {
        int outIndex = 0;

        if (itemInfoList.Count == 0 || mCurrItemInfo == null)
        {
            return outIndex;
        }

        for(int i = 0; i < itemInfoList.Count; ++i)
        {
            ItemInfo item = itemInfoList[i];

            if (item.template.prototypeID == mCurrItemInfo.template.prototypeID)
            {
                outIndex = i;

                break;
            }
        }

        return outIndex;
    }

    /// <summary>
    /// isScroll is true on a tab change, which jumps back to the top. It is false on an item sync,
    /// which follows the previously selected item.
    /// </summary>
    private void UpdateData(bool isScroll)
    {
        if (itemInfoList != null)
        {
            itemInfoList.Clear();
            itemInfoList = null;
        }

        itemInfoList = new List<ItemInfo>();

        IDictionary<int, ItemInfo> items = Game.GetInstance().home.logicMainChar.myItem.itemDict;

        foreach (var lItem in items)
        {
            ItemInfo chooseItem = lItem.Value;

            bool chooseCondition = false;

            if (currTabIndex == 0)
            {//所有的ｉｔｅｍ
                chooseCondition = true;
            }
            else if (currTabIndex == 1 
                && chooseItem.template.effectType == (int)ITEM_USE_TYPE.OPEN_FORMATION)
            {//阵法升级书
                chooseCondition = true;
            }
            else if (currTabIndex == 2
                    && chooseItem.template.effectType != (int)ITEM_USE_TYPE.OPEN_FORMATION
                    && chooseItem.template.EnableUse())
            {//可以使用
                chooseCondition = true;
            }
            else if (currTabIndex == 3
                    && chooseItem.template.EnableUse() == false)
            {//不能使用
                chooseCondition = true;
            }

            if (chooseCondition)
            {
                bool isInsert = false;

                // Inserts each item before the first entry with a lower itemValue, keeping the
                // list in descending order. With values [5,3], a new 4 gives [5,4,3]. A new 3 is
                // appended after the existing 3, so equal values keep dictionary order.
                for(int i = 0; i < itemInfoList.Count; ++i)
                {
                    ItemInfo cItem = itemInfoList[i];

                    if(cItem.template.itemValue < chooseItem.template.itemValue)
                    {
                        itemInfoList.Insert(i, chooseItem);

                        isInsert = true;
                        
                        break;
                    }
                }

                if(isInsert == false)
                {
                    itemInfoList.Add(chooseItem);
                }
            }
        }

        // Stays -1 when a sync leaves the selected index unchanged; otherwise the new selection is
        // passed on as the target index.
        int scrollIndex = -1;

        if (isScroll)
        {
            scrollIndex = 0;

            mSelectedIndex = 0;
        }
        else
        {
            int sele = GetLastItemIndex();

            if(sele != mSelectedIndex)
            {
                scrollIndex = sele;

                mSelectedIndex = sele;
            }
        }
        
        mScrollView.ShowToIndex(scrollIndex, itemInfoList.Count);

        // Re-applies the selection after the rebuild, which clamps it and refreshes the detail
        // panel.
        SelectedItem(mSelectedIndex);
    }
    

    //! callback ==================================================
    //切换ｔａｂ
    bool SetTabIndex(int index)
    {
        currTabIndex = index;

        // A tab change always resets the selection to the first row.
        UpdateData(true);

        return true;
    }

    void OnUse(GameObject eventObj)
    {
        ItemInfo item = GetItemData(mSelectedIndex);

        if (item == null)
        {
            return;
        }

        // Guide-type items are refused here and never sent to UILogic.
        if(item.template.effectType == (int)ITEM_USE_TYPE.GUIDE)
        {
            Debug.LogError("This item can not be used, mabe guide error");

            return;
        }

        // The waiting overlay stays up until OnUseItemReply or OnOpenItemReply hides it.
        SUIWaiting.GetInstance().ShowSelf();

        UILogic.GetInstance().ItemUse(item.template.prototypeID);
    }

    //! recieve message ============================================
    private void OnSyncItemList(object eventParam, Subject subject)
    {
        UpdateData(false);
    }

    private void OnUseItemReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        ItemUseReply useRest = (ItemUseReply)eventParam;

        int itemProtoType = useRest.prototypeID;

        // The reply carries only a prototypeID, so the text comes from the template table, not the
        // list.
        ItemTable.Template itemTemplate = DataMngr.GetItemTemplate(itemProtoType);

        // OPEN_FORMATION items return before the success tip is shown.
        if (itemTemplate.effectType == (int)ITEM_USE_TYPE.OPEN_FORMATION)
        {
            return;
        }

        // The localized success text takes the item's effectText as its single format argument.
        string useMsg = string.Format(DataMngr.GetText("UITXT_ITEM_SHI_YONG_CHENG_GONG"), itemTemplate.effectText);

        SUITips.GetInstance().ShowWithMsg(useMsg);
    }

    private void OnOpenItemReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        ItemOpenReply openRest = eventParam as ItemOpenReply;

        // Passes the reply's dropsList to the drop box window.
        SUIDropBox.GetInstance().showWin(openRest.dropsList);
    }

    /// <summary>
    /// Hides the guide once the window has finished showing.
    /// </summary>
    private void CheckGuide()
    {
        //！　引导结束的时候直接关闭引导
        SUIGuide.GetInstance().HideSelf();
    }

    private void OnGuide(object eventParam, Subject subject)
    {
    }

    //! MyScrollItem ==============================
    class MyScrollItem : SUIScrollItem
    {
        /// <summary>
        /// The owning window, used to fetch data, read the current selection and report clicks.
        /// </summary>
        private SUIPackage pUIThis;

        private UISprite spBg;
        private UISprite spIcon;
        private UISprite spFrame;
        private UILabel labelName;
        private UILabel labelNum;
        private UILabel labelEffect;

        private SUIImageButton btnSelected;

        
                
        /// <summary>
        /// The item this row showed last time. It is compared by prototypeID to skip redrawing when
        /// the same item is shown again.
        /// </summary>
        private ItemInfo itemData;

        public MyScrollItem(SUIPackage pThis_, GameObject parent, int index)
        {
            pUIThis = pThis_;

            itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_pack/ui_package_Item", parent);
            itemObject.name = string.Format("ui_item_{0}", index);

            Transform trans = itemObject.transform;

            spBg = trans.FindChild("bg").GetComponent<UISprite>();

            spIcon = trans.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
            spFrame = trans.FindChild("sp_icon_frame").gameObject.GetComponent<UISprite>();

            labelName = trans.FindChild("label_name").gameObject.GetComponent<UILabel>();
            labelNum = trans.FindChild("label_num").gameObject.GetComponent<UILabel>();

            labelEffect = trans.FindChild("label_effect").gameObject.GetComponent<UILabel>();

            // The background sprite also carries the button, so clicking anywhere on the row
            // selects it.
            btnSelected = trans.FindChild("bg").GetComponent<SUIImageButton>();

            btnSelected.onBtnClick = OnSelected;
        }

        public override void Finish()
        {
            UnityEngine.Object.Destroy(itemObject);

            itemObject = null;
        }

        override public void UpdateItemData()
        {
            // currIndex comes from the scroll view. When it lies past the end of the list, the row
            // is hidden and its remembered item is cleared.
            ItemInfo newItemData = pUIThis.GetItemData(currIndex);

            if (newItemData == null)
            {
                itemData = newItemData;

                itemObject.SetActive(false);

                return;
            }

            itemObject.SetActive(true);

            labelNum.text = newItemData.count.ToString();
            // The highlight and the count are refreshed on every call, even when the same item is
            // shown again.
            SetItemState(pUIThis.GetSelectedIndex() == currIndex);

            // Same prototype as before: only the count may have changed, so the icon, frame and
            // text are left as they are.
            if (itemData != null && itemData.template.prototypeID == newItemData.template.prototypeID)
            {//显示的是同一个Item ：　数量可能发生了变化
                itemData = newItemData;

                return;
            }
            
            itemData = newItemData;

            spIcon.spriteName = itemData.template.iconName;
            spFrame.spriteName = string.Format("frame_{0}", itemData.template.quality);

            labelName.text = itemData.template.name;

            labelEffect.text = itemData.template.effectText;
        }

        public override void SetItemState(bool isSelected)
        {
            if(isSelected)
            {
                spBg.spriteName = "bg_8_0";
            }
            else
            {
                spBg.spriteName = "bg_8";
            }

            // The selected row's button is disabled, so clicking it again does nothing.
            btnSelected.isEnabled = !isSelected;
        }

        void OnSelected(GameObject eventObj)
        {
            // Passes the row's list index to the window, which clamps it and updates both the
            // highlight and the detail panel.
            pUIThis.SelectedItem(currIndex);
        }
    }

}
