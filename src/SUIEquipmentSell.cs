/*
 * Builds a window that lists the player's equipment for one tab and lets the player pick up to
 * mMaxSellNum pieces to break down in a single request. The window owns the list and the picked
 * set, and MyScrollItem rows read both back through GetItemData and IsSelectedIndex. Rows write to
 * the set through EnableSelected and SelectedItem. Choosing a tab clears the picked set and
 * reloads the list. A sell click asks for confirmation, sends the set, and the break reply clears
 * the set and reloads the list without scrolling back.
 */
using System.Collections.Generic;
using UnityEngine;
using Elvaro.Proto;

class SUIEquipmentSell : SUIWinHalf
{
    /// <summary>
    /// One reusable row of the scroll view; it is rebound to a new list position through currIndex
    /// and UpdateItemData instead of being rebuilt.
    /// </summary>
    class MyScrollItem : SUIScrollItem
    {
        //////////////////////////////////////////////////////////////////////////
        //  item components
        //////////////////////////////////////////////////////////////////////////

        SUIEquipmentSell pUIThis;

        UISprite spBg;
        UISprite spIcon;
        UISprite spFrame;
        UILabel labelName;
        UILabel labelLv;

        /// <summary>
        /// Marker shown only while the row is picked; SetItemState toggles it together with the
        /// background sprite.
        /// </summary>
        GameObject flagSelected;
        /// <summary>
        /// Button on the same "bg" child as spBg, so a click anywhere on the background toggles the
        /// pick.
        /// </summary>
        SUIImageButton btnSelected;

        //////////////////////////////////////////////////////////////////////////
        //  local data
        //////////////////////////////////////////////////////////////////////////

        EquipInfo equipData;

        /// <summary>
        /// Local copy of the picked state; OnSelected flips it, and UpdateItemData resets it from
        /// the window on every rebind.
        /// </summary>
        bool isSelected;

        //////////////////////////////////////////////////////////////////////////
        public MyScrollItem(SUIEquipmentSell pThis_, GameObject parent, int index)
        {
            pUIThis = pThis_;

            // Each row loads its own copy of the row prefab under the grid and is named by its
            // slot index, for example ui_item_3.
            itemObject =  SUIWidget.CreateChildByRes("UI/widgets/ui_equip/ui_equipment_sellItem", parent);
            itemObject.name = string.Format("ui_item_{0}", index);
            Transform xf = itemObject.transform;

            spBg = xf.FindChild("bg").GetComponent<UISprite>();
            spIcon = xf.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
            spFrame = xf.FindChild("sp_icon_frame").gameObject.GetComponent<UISprite>();
            labelName = xf.FindChild("label_name").gameObject.GetComponent<UILabel>();
            labelLv = xf.FindChild("label_level").gameObject.GetComponent<UILabel>();

            flagSelected = xf.FindChild("sp_select").gameObject;

            btnSelected = xf.FindChild("bg").GetComponent<SUIImageButton>();
            btnSelected.onBtnClick = OnSelected;
        }

        /// <summary>
        /// Destroys the row's prefab copy; the row must not be rebound after this, since itemObject
        /// is null.
        /// </summary>
        public override void Finish()
        {
            Object.Destroy(itemObject);
            itemObject = null;
        }

        public override void UpdateItemData()
        {
            // Positions past the end of the list give null, so surplus rows are hidden rather than
            // left showing stale data.
            EquipInfo tempEquipInfo = pUIThis.GetItemData(currIndex);
            if (null == tempEquipInfo)
            {
                // Clearing equipData here makes the next non-null bind fail the prototype check
                // below and repaint the icon and name.
                equipData = tempEquipInfo;
                itemObject.SetActive(false);
                return;
            }

            itemObject.SetActive(true);
            // Level and picked state are refreshed on every bind, because two pieces with the same
            // prototype can differ in both.
            labelLv.text = SUITools.GetLevelString(tempEquipInfo.level);

            SetItemState(pUIThis.IsSelectedIndex(currIndex));

            // Icon, frame and name depend only on the template, so they are skipped when the new
            // piece has the same prototypeID as the last one shown.
            if (null != equipData && equipData.template.prototypeID == tempEquipInfo.template.prototypeID)
            {
                equipData = tempEquipInfo;
                return;
            }

            equipData = tempEquipInfo;

            spIcon.spriteName = equipData.template.iconName;
            // The frame sprite name comes from the quality number; quality 3 gives "frame_3".
            spFrame.spriteName = string.Format("frame_{0}", equipData.template.quality);
            labelName.text = equipData.template.name;
        }

        //////////////////////////////////////////////////////////////////////////
        //  override func
        //////////////////////////////////////////////////////////////////////////

        public override void SetItemState(bool isSelected_)
        {
            isSelected = isSelected_;
            if (isSelected)
            {
                spBg.spriteName = "bg_8_0";
                flagSelected.SetActive(true);
            }
            else
            {
                spBg.spriteName = "bg_8";
                flagSelected.SetActive(false);
            }
        }

        //////////////////////////////////////////////////////////////////////////
        //  callback
        //////////////////////////////////////////////////////////////////////////

        void OnSelected(GameObject eventObj)
        {
            // Unpicking is always allowed, because the cap check runs only when the row is not yet
            // picked.
            if (!isSelected && !pUIThis.EnableSelected())
            {
                return;
            }

            // The window is updated first and the row display second, both with the same flipped
            // value, so they stay in step.
            pUIThis.SelectedItem(currIndex, !isSelected);
            SetItemState(!isSelected);
        }
    }

    //////////////////////////////////////////////////////////////////////////
    //  local data
    //////////////////////////////////////////////////////////////////////////
    const int mMaxSellNum = 10;

    //////////////////////////////////////////////////////////////////////////
    //  compnents
    //////////////////////////////////////////////////////////////////////////
    GameObject contentList;
    GameObject layerTab;
    SUITabGroup tabGroup;
    SUIScrollView mScrollView;
    UILabel labelItemTips;
    UILabel labelTips;
    SUIImageButton btnSell;

    //////////////////////////////////////////////////////////////////////////
    //  local data
    //////////////////////////////////////////////////////////////////////////
    List<EquipInfo> equipInfoList;
    /// <summary>
    /// Pieces picked for breaking, keyed by equipInstanceID, so a pick follows the piece itself and
    /// not its row position.
    /// </summary>
    Dictionary<int, EquipInfo> equipSellDic;

    /// <summary>
    /// Tab index from the tab group; UpdateList passes it minus one to the equipment query, so tab
    /// 0 queries with -1.
    /// </summary>
    int currTabIndex;

    //////////////////////////////////////////////////////////////////////////
    public SUIEquipmentSell():base()
    {
        equipInfoList = new List<EquipInfo>();
        equipSellDic = new Dictionary<int, EquipInfo>();
    }

    //////////////////////////////////////////////////////////////////////////
    //  public func
    //////////////////////////////////////////////////////////////////////////

    public bool IsSelectedIndex(int index)
    {
        if (0 == equipInfoList.Count || 0 == equipSellDic.Count
            || 0 > index || index >= equipInfoList.Count)
        {
            return false;
        }

        EquipInfo eInfo = equipInfoList[index];
        return equipSellDic.ContainsKey(eInfo.equipInstanceID);
    }

    public int GetItemDataCount()
    {
        return equipInfoList.Count;
    }

    /// <summary>
    /// Bounds-checked lookup: with 4 pieces, indexes 0 to 3 return a piece and 4 or -1 return null.
    /// </summary>
    public EquipInfo GetItemData(int index)
    {
        if (equipInfoList.Count - 1 < index || 0 > index)
        {
            return null;
        }

        return equipInfoList[index];
    }

    /// <summary>
    /// Allows a new pick while fewer than mMaxSellNum pieces are picked: 9 picked returns true, but
    /// 10 shows the limit tip and returns false.
    /// </summary>
    public bool EnableSelected()
    {
        if (equipSellDic.Count < mMaxSellNum)
        {
            return true;
        }

        SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_EQUIP_BREAK_MAX"));

        return false;
    }

    /// <summary>
    /// Adds or removes the piece at this position by instance ID. Picking it again overwrites the
    /// same key, so the count does not grow.
    /// </summary>
    public void SelectedItem(int index, bool isSelected)
    {
        if (0 == equipInfoList.Count || 0 > index || index >= equipInfoList.Count)
        {
            return;
        }

        EquipInfo eInfo = equipInfoList[index];
        if (isSelected)
        {
            if (equipSellDic.ContainsKey(eInfo.equipInstanceID))
            {
                equipSellDic[eInfo.equipInstanceID] = eInfo;
            }
            else
            {
                equipSellDic.Add(eInfo.equipInstanceID, eInfo);
            }
        }
        else
        {
            if (equipSellDic.ContainsKey(eInfo.equipInstanceID))
            {
                equipSellDic.Remove(eInfo.equipInstanceID);
            }
        }
    }

    //////////////////////////////////////////////////////////////////////////
    //  parent func
    //////////////////////////////////////////////////////////////////////////
    protected override bool OnWinInit(GameObject parent)
    {
        if (false == CreateByRes("UI/widgets/ui_equip/ui_equipment_sell", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_equipment_sell]");
            return false;
        }

        InitComponents();
        return true;
    }

    /// <summary>
    /// Both collections are set to null here, so no list method may run after this point.
    /// </summary>
    protected override void OnWinFinish()
    {
        equipInfoList.Clear();
        equipInfoList = null;

        equipSellDic.Clear();
        equipSellDic = null;

        mScrollView.OnFinish();
        tabGroup.OnFinish();
    }

    protected override bool OnWinRefresh()
    {
        if (null != mScrollView)
        {
            mScrollView.OnRefresh();
        }

        return true;
    }

    /// <summary>
    /// Message handlers are registered on show and removed on hide with the same pairs, so a hidden
    /// window gets no equipment replies.
    /// </summary>
    protected override void OnWinShowSelf()
    {
        tabGroup.SetIndex(0);

        RegisterMsg(UIMsgEnum.SYNC_EQUIP, OnSyncEquipList);
        RegisterMsg(UIMsgEnum.EQUIP_BREAK_REPLY, OnBreakEquipReply);
    }

    protected override void OnWinHideSelf()
    {
        UnregisterMsg(UIMsgEnum.SYNC_EQUIP, OnSyncEquipList);
        UnregisterMsg(UIMsgEnum.EQUIP_BREAK_REPLY, OnBreakEquipReply);
    }

    protected override void OnWinBaseShowEnd()
    {
    }

    //////////////////////////////////////////////////////////////////////////
    //  local func
    //////////////////////////////////////////////////////////////////////////
    void InitComponents()
    {
        Transform xf = wgInstance.GetComponent<Transform>();

        Transform temp = null;
        temp = xf.FindChild("content_right");

        // The content panel is handed to the half-window base before the scroll view and tab group
        // are built inside it.
        contentList = temp.FindChild("content_list").gameObject;
        AddRightContent(contentList);
        SetRightDefaultContent(contentList);

        UIScrollView scrollview = contentList.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
        UIGrid grid = contentList.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();
        mScrollView = new SUIScrollView(scrollview, grid);

        // The scroll view decides how many row objects exist; each is created once here and
        // rebound as the list scrolls.
        int itemCount = mScrollView.GetItemCount();
        for (int index = 0; index < itemCount; index++)
        {
            MyScrollItem myItem = new MyScrollItem(this, grid.gameObject, index);
            mScrollView.AddItem(myItem);
        }

        labelTips = contentList.transform.FindChild("label_tips").gameObject.GetComponent<UILabel>();
        labelItemTips = contentList.transform.FindChild("label_item_tips").gameObject.GetComponent<UILabel>();

        btnSell = contentList.transform.FindChild("btn_sell").gameObject.GetComponent<SUIImageButton>();

        labelTips.text = DataMngr.GetText("UITXT_EQUIP_BREAK_TEXT1");
        labelItemTips.text = DataMngr.GetText("UITXT_EQUIP_BREAK_TEXT2");

        btnSell.onBtnClick = OnSell;

        layerTab = contentList.transform.FindChild("layer_tab").gameObject;

        // The tab group is built one depth below the content panel.
        int depth = contentList.GetComponent<UIPanel>().depth - 1;

        tabGroup = new SUITabGroup(layerTab, SetTabIndex, depth, UI_TAB_GROUP_TYPE.OUT_RIGHT);
    }

    /// <summary>
    /// Replaces equipInfoList with a fresh list for the current tab and redraws rows. isScroll true
    /// passes index 0 to ShowToIndex, otherwise -1.
    /// </summary>
    void UpdateList(bool isScroll)
    {
        if (null != equipInfoList)
        {
            equipInfoList.Clear();
            equipInfoList = null;
        }

        // The call fills equipInfoList through the out parameter, so the null assignment above is
        // only replaced here.
        Game.GetInstance().home.logicMainChar.myEquip.GetEquipSellList(out equipInfoList, currTabIndex - 1);

        int index = -1;
        if (isScroll)
        {
            index = 0;
        }
        mScrollView.ShowToIndex(index, equipInfoList.Count);
    }

    //////////////////////////////////////////////////////////////////////////
    //  callback
    //////////////////////////////////////////////////////////////////////////
    bool SetTabIndex(int index)
    {
        currTabIndex = index;
        equipSellDic.Clear();
        UpdateList(true);

        return true;
    }

    /// <summary>
    /// With nothing picked it shows the tips label text and returns; otherwise it opens a
    /// confirmation box that calls OnDoSell.
    /// </summary>
    void OnSell(GameObject eventObj)
    {
        if (0 == equipSellDic.Count)
        {
            SUITips.GetInstance().ShowWithMsg(labelTips.text);
            return;
        }

        bool haveEquipOfHighQuality = false;

        // 检查有无高品质装备。
        foreach (var item in equipSellDic)
        {
            EquipInfo equipInfo_ = item.Value;
            // Any picked piece with quality above 2 selects the UITXT_EQUIP_BREAK_CHECK text
            // instead of UITXT_EQUIP_BREAK_CHECK_1.
            if (2 < equipInfo_.template.quality)
            {
                haveEquipOfHighQuality = true;
                break;
            }
        }

        string tempText = string.Empty;
        if (haveEquipOfHighQuality)
        {
            tempText = DataMngr.GetText("UITXT_EQUIP_BREAK_CHECK");
        }
        else
        {
            tempText = DataMngr.GetText("UITXT_EQUIP_BREAK_CHECK_1");
        }

        SUIMessagebox.GetInstance().ShowWithAction(OnDoSell, tempText, DataMngr.GetText("UITXT_EQUIP_BREAK_BUTTON"), string.Empty);
    }

    void OnDoSell()
    {
        // The waiting overlay stays up until OnBreakEquipReply hides it.
        SUIWaiting.GetInstance().ShowSelf();
        UILogic.GetInstance().EquipBreak(equipSellDic);
    }

    void OnSyncEquipList(object eventParam, Subject subject)
    {
    }

    /// <summary>
    /// The reply is cast to EquipBreakReply and shown in the break dialog. The picked set is then
    /// cleared, and the list is reloaded with -1 passed to ShowToIndex.
    /// </summary>
    void OnBreakEquipReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        EquipBreakReply tReply = (EquipBreakReply)eventParam;
        SUIEquipBreakDialog.GetInstance().ShowWithEquipBreakReply(tReply);
        equipSellDic.Clear();
        UpdateList(false);
    }
}
