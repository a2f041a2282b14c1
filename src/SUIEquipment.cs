/*
 * Runs the equipment window. The right side is a scrolling list of the main character's equipment,
 * filtered by a part tab and, when opened for another character, by that character's soldier type.
 * The left side shows a detail, level-up or star-up panel for the selected item. ShowFromHome or
 * ShowWithPart sets the tab, the target character and the preselected item, then shows the window.
 * SetTabIndex, the callback handed to the tab group, rebuilds the list through UpdateList, which
 * calls SelectedItem, then UpdateLeftInfo, then SwitchLeftContent. mCurrEquipInfo is the shared
 * selection that every left panel and message handler reads.
 */
using System.Collections.Generic;
using UnityEngine;

/************************************************************************************
	装备界面
************************************************************************************/
class SUIEquipment : SUIWinHalf
{
    /// <summary>
    /// Left-side panel controllers, each built over its own content object in InitComponents and
    /// released in OnWinFinish.
    /// </summary>
    private SUIEquipmentDetial uiEquipDetial = null;
    private SUIEquipmentLvup uiEquipLevelUp = null;
    private SUIEquipmentStarup uiEquipStarUp = null;
	
	/// <summary>
	/// These content roots are compared by reference against the target content in
	/// OnShowLeftContent and OnUpdateLeftContent to decide which panel to drive.
	/// </summary>
	private GameObject contentList = null;
	private GameObject contentDetial = null;
    private GameObject contentLevelUp = null;
    private GameObject contentStarUp = null;

    /// <summary>
    /// Holds the part tabs; ShowWithPart hides it so the requested part cannot be changed.
    /// </summary>
    private GameObject layerTab = null;
	private GameObject layerContentTab = null;

	private SUITabGroup tabGroup = null;
	private SUIContentTabGroup tabContentGroup = null;
	
	private SUIScrollView mScrollView = null;
	/// <summary>
	/// Position in equipInfoList of the highlighted row; SelectedItem clamps it into range before
	/// indexing.
	/// </summary>
	private int mSelectedIndex = 0;
	/// <summary>
	/// Replaced wholesale on every UpdateList call, so references to the old list become stale
	/// after a sync.
	/// </summary>
	private List<EquipInfo> equipInfoList = new List<EquipInfo>();

    /// <summary>
    /// Tab 0 is the first tab; UpdateList passes currTabIndex - 1 as the part, so tab 0 sends -1
    /// and ShowWithPart stores part_ + 1 (part 2 gives tab 3, which sends part 2 back).
    /// </summary>
    private int currTabIndex = 0;

    #region	装备条目
    /// <summary>
    /// Reusable list row; it fetches its record by currIndex from the owning window on each bind
    /// instead of keeping a fixed record, so rows can be rebound as the list scrolls.
    /// </summary>
    private class MyScrollItem : SUIScrollItem
	{
		private SUIEquipment pUIThis = null;

        private GameObject layerUser = null;
        private GameObject layerStarUp = null;
		private UISprite spBg = null;
		private UISprite spIcon = null;
		private UISprite spFrame = null;
		private UILabel labelName = null;
        private UILabel labelLv = null;
        private UILabel labelUserName = null;
        private SUIImageButton btnSelected = null;
        private EquipInfo equipData = null;
        private List<UILabel> labelPropList = null;

        /// <summary>
        /// Clones the row prefab and caches its child widgets by path; the "bg" child supplies both
        /// the background sprite and the click button, and only two stat labels exist.
        /// </summary>
        public MyScrollItem(SUIEquipment pThis_, GameObject parent, int index)
		{
			pUIThis = pThis_;
            labelPropList = new List<UILabel>();

            //获取Item
            this.itemObject = SUIWidget.CreateChildByRes(@"UI/widgets/ui_equip/ui_equipment_Item", parent);
            this.itemObject.name = string.Format("ui_item_{0}", index);

			Transform pTransform = this.itemObject.transform;
			this.layerStarUp = pTransform.FindChild("sp_enable_flag").gameObject;
			this.spBg = pTransform.FindChild("bg").GetComponent<UISprite>();
            this.spIcon = pTransform.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
            this.spFrame = pTransform.FindChild("sp_icon_frame").gameObject.GetComponent<UISprite>();
            this.labelName = pTransform.FindChild("label_name").gameObject.GetComponent<UILabel>();
			this.labelLv = pTransform.FindChild("label_level").gameObject.GetComponent<UILabel>();
            UILabel label_0 = pTransform.FindChild("label_prop_0").gameObject.GetComponent<UILabel>();
            UILabel label_1 = pTransform.FindChild("label_prop_1").gameObject.GetComponent<UILabel>();

            this.labelPropList.Add(label_0);
            this.labelPropList.Add(label_1);

            this.layerUser = pTransform.FindChild("layer_user").gameObject;
			this.labelUserName = pTransform.FindChild("layer_user/label_user").gameObject.GetComponent<UILabel>();

			this.btnSelected = pTransform.FindChild("bg").GetComponent<SUIImageButton>();
			this.btnSelected.onBtnClick = OnSelected;
		}

		/// <summary>
		/// Destroys the row's object and drops the label references; the row must not be bound
		/// again afterwards.
		/// </summary>
		public override void Finish()
		{
			GameObject.Destroy(this.itemObject);
			this.itemObject = null;

            this.labelPropList.Clear();
            this.labelPropList = null;
		}

		/// <summary>
		/// Binds the row to the record at currIndex; an index past the list end yields null, which
		/// hides the row and clears equipData so the next real bind redraws the icon.
		/// </summary>
		public override void UpdateItemData()
		{
			EquipInfo equipInfo = pUIThis.GetItemData(currIndex);
			if (equipInfo == null)
			{
                this.equipData = equipInfo;
				this.itemObject.SetActive(false);
				return;
			}
			this.itemObject.SetActive(true);

			// A charInstanceID of -1 means nobody wears the item; otherwise the wearer's name is
			// looked up in the home character dictionary, falling back to "Unknow" when the id is
			// absent.
			if (equipInfo.charInstanceID == -1)
			{
				this.layerUser.SetActive(false);
			}
            else
            {
                this.layerUser.SetActive(true);

                string userName = "Unknow";
                LogicChar pChar = null;

                if (Game.GetInstance().home.logicCharDict.TryGetValue(equipInfo.charInstanceID, out pChar))
                {
                    userName = pChar.name;
                }

                this.labelUserName.text = userName;
			}
			this.labelLv.text = SUITools.GetLevelString(equipInfo.level);

			// The star-up flag shows only when the item can currently evolve.
			this.layerStarUp.SetActive(equipInfo.IsCanEvolution());

			SetItemState(pUIThis.GetSelectedIndex() == this.currIndex);

			// Nonzero stats are collected in a fixed order (phys atk, phys def, magic atk, magic
			// def, heal power, max hp), and only the first two reach a label; with physDef 12,
			// magicDef 5 and maxHp 30, the labels show the two defence values and hp is left out.
			int physAtkAdd = equipInfo.physAtk;
            int physDefAdd = equipInfo.physDef;
            int magicAtkAdd = equipInfo.magicAtk;
            int magicDefAdd = equipInfo.magicDef;
            int healPowerAdd = equipInfo.healPower;
            int maxHpAdd = equipInfo.maxHp;
            List<string> propTextList = new List<string>();
			if (physAtkAdd != 0)
			{
				string propText = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_ATK"), physAtkAdd.ToString());
				propTextList.Add(propText);
			}
            if (physDefAdd != 0)
            {
                string propText = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_DEF"), physDefAdd.ToString());
                propTextList.Add(propText);
            }
            if (magicAtkAdd != 0)
            {
                string propText = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_MAGIC_ATK"), magicAtkAdd.ToString());
                propTextList.Add(propText);
            }
            if (magicDefAdd != 0)
            {
                string propText = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_MAGIC_DEF"), magicDefAdd.ToString());
                propTextList.Add(propText);
            }
            if (healPowerAdd != 0)
            {
                string propText = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HEAL_POWER"), healPowerAdd.ToString());
                propTextList.Add(propText);
            }
            if (maxHpAdd != 0)
            {
                string propText = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_MAX_HP"), maxHpAdd.ToString());
                propTextList.Add(propText);
            }
            // Labels beyond the collected stats are blanked so text from a previous binding does
            // not linger.
            for (int i = 0; i < this.labelPropList.Count; ++i)
            {
                UILabel prop = this.labelPropList[i];
                if(i < propTextList.Count)
                {
                    prop.text = propTextList[i];
                }
                else
                {
                    prop.text = string.Empty;
                }
            }

            // Icon, frame and name come from the template, so when the prototype matches the last
            // bound item, only the instance reference is updated.
            if (this.equipData != null && this.equipData.template.prototypeID == equipInfo.template.prototypeID)
            {
                this.equipData = equipInfo;
                return;
            }

            this.equipData = equipInfo;
			this.spIcon.spriteName = equipData.template.iconName;
			// The frame sprite is chosen by quality, for example quality 3 gives "frame_3".
			this.spFrame.spriteName = string.Format("frame_{0}", equipData.template.quality);
			this.labelName.text = equipData.template.name;
		}

		/// <summary>
		/// The selected row uses "bg_8_0" and has its button disabled, so clicking the already
		/// selected row does nothing.
		/// </summary>
		public override void SetItemState(bool isSelected)
		{
			if (isSelected)
			{
				this.spBg.spriteName = "bg_8_0";
			}
			else
			{
				this.spBg.spriteName = "bg_8";
			}
			this.btnSelected.isEnabled = !isSelected;
		}

		/// <summary>
		/// Forwards the row's current list position, not a fixed item, to the window.
		/// </summary>
		private void OnSelected(GameObject eventObj)
		{
			pUIThis.SelectedItem(currIndex);
		}
	}
	#endregion

    /// <summary>
    /// mCurrEquipInfo is the item shown on the left; while it is null, the left content tabs are
    /// hidden. targetChar stays null when the window is opened from home.
    /// </summary>
    private EquipInfo mCurrEquipInfo = null;
    private LogicChar targetChar = null;

    public SUIEquipment()
        : base()
	{
	}

    /// <summary>
    /// Resets to the first tab with no target and no preselection; the HOME open type makes the
    /// first UpdateList jump to the top of the list.
    /// </summary>
    public void ShowFromHome()
    {
		this.layerTab.SetActive(true);
		this.targetChar = null;
		this.currTabIndex = 0;
        this.mCurrEquipInfo = null;
        this.openType = SUIWindow.UI_WIN_OPEN_TYPE_HOME;

        this.ShowWithDefaultContent();
    }

    /// <summary>
    /// The OTHER open type makes UpdateList locate equipInfo_ through GetLastEquipIndex instead of
    /// jumping to the top.
    /// </summary>
    public void ShowWithPart(int part_, LogicChar targetChar_, EquipInfo equipInfo_)
    {
		this.layerTab.SetActive(false);
		this.openType = SUIWindow.UI_WIN_OPEN_TYPE_OTHER;

        this.currTabIndex = part_ + 1;
		this.targetChar = targetChar_;
        this.mCurrEquipInfo = equipInfo_;

        this.ShowWithDefaultContent();
    }

	public int GetSelectedIndex()
	{
		return mSelectedIndex;
	}

	public int GetItemDataCount()
	{
		return equipInfoList.Count;
	}

	/// <summary>
	/// Returns null for any index outside 0..Count-1; with Count 3, index 3 gives null, and with an
	/// empty list every index does.
	/// </summary>
	public EquipInfo GetItemData(int index)
	{
		if (this.equipInfoList.Count - 1 < index || index < 0)
		{
			return null;
		}

		return equipInfoList[index];
	}

    #region SUIWinHelf

    /// <summary>
    /// Fails when the prefab cannot be created or leaves no instance, and components are wired only
    /// after both checks pass.
    /// </summary>
    protected override bool OnWinInit(GameObject parent)
    {
        if (false == this.CreateByRes(@"UI/widgets/ui_equip/ui_equipment", parent))
        {
            return false;
        }
        if (null == this.wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_equipment]");
            return false;
        }
        this.InitComponents();
        return true;
    }

    private void InitComponents()
    {
        Transform pTransform = this.wgInstance.GetComponent<Transform>();

		//右侧界面
		Transform pLayerRight = pTransform.FindChild("content_right");

		this.contentList = pLayerRight.FindChild("content_list").gameObject;
		this.AddRightContent(contentList);
		this.SetRightDefaultContent(contentList);

		UIScrollView pScrollView = contentList.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
		UIGrid pGrid = contentList.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();
		this.mScrollView = new SUIScrollView(pScrollView, pGrid);
		// The number of rows comes from the scroll view and is created once; rows are rebound,
		// never added, when the data changes.
		int itemCount = this.mScrollView.GetItemCount();
		for (int i = 0; i < itemCount; ++i)
		{
			MyScrollItem pItem = new MyScrollItem(this, pGrid.gameObject, i);
			this.mScrollView.AddItem(pItem);
		}

		this.layerTab = contentList.transform.FindChild("layer_tab").gameObject;

		// The part tabs sit one depth below the list panel, and the content tabs sit ten above
		// that.
		int depth = contentList.GetComponent<UIPanel>().depth - 1;
		this.tabGroup = new SUITabGroup(this.layerTab,
			this.SetTabIndex,
			depth,
			UI_TAB_GROUP_TYPE.OUT_RIGHT);

		this.layerContentTab = contentList.transform.FindChild("layer_tab_content").gameObject;
		this.tabContentGroup = new SUIContentTabGroup(this.layerContentTab,
			this.SetContentTabIndex,
			depth + 10,
			UI_TAB_GROUP_TYPE.IN_BUTTON);

		//左侧界面 详情界面
		Transform pLayerLeft = pTransform.FindChild("content_left");
		this.contentDetial = pLayerLeft.FindChild("content_detial").gameObject;
		this.AddLeftContent(contentDetial);
		this.SetLeftDefaultContent(contentDetial);
		uiEquipDetial = new SUIEquipmentDetial(contentDetial);

        //左侧界面 强化界面
        this.contentLevelUp = pLayerLeft.FindChild("content_lvup").gameObject;
        this.AddLeftContent(contentLevelUp);
        uiEquipLevelUp = new SUIEquipmentLvup(contentLevelUp);

        //左侧界面 升星界面
        this.contentStarUp = pLayerLeft.FindChild("content_starup").gameObject;
        this.AddLeftContent(contentStarUp);
        uiEquipStarUp = new SUIEquipmentStarup(contentStarUp);
    }

    /// <summary>
    /// Releases the list, the scroll rows, both tab groups and all three panels.
    /// </summary>
    protected override void OnWinFinish()
    {
        this.equipInfoList.Clear();
        this.equipInfoList = null;

        this.mScrollView.OnFinish();

		this.tabGroup.OnFinish();
		this.tabContentGroup.OnFinish();

        uiEquipDetial.OnFinish();
        uiEquipLevelUp.OnFinish();
        uiEquipStarUp.OnFinish();
    }

    protected override bool OnWinRefresh()
    {
        if (this.mScrollView != null)
        {
            this.mScrollView.OnRefresh();
        }

        return true;
    }

    protected override void OnWinShowSelf()
    {
        // An open type still NONE here means the window is shown again without a Show call;
        // marking it BACK makes UpdateList keep the previous selection rather than jump to the
        // top.
        if (SUIWindow.UI_WIN_OPEN_TYPE_NONE == this.openType)
        {
            this.openType = SUIWindow.UI_WIN_OPEN_TYPE_BACK;
        }

        this.tabGroup.SetIndex(this.currTabIndex);
        // The handlers stay registered only while the window is shown; OnWinHideSelf removes
        // exactly the same pairs.
        this.RegisterMsg(UIMsgEnum.SYNC_ITEM, this.OnSyncItemList);
        this.RegisterMsg(UIMsgEnum.SYNC_EQUIP, this.OnSyncEquipList);
        this.RegisterMsg(UIMsgEnum.EQUIP_IMPROVE_DUAN_ZAO_REPLY, this.OnLevelUpReply);
        this.RegisterMsg(UIMsgEnum.EQUIP_EVOLUTION_REPLY, this.OnStarUpReply);
        this.RegisterMsg(UIMsgEnum.EQUIP_TO_CHAR_REPLY, this.OnEquipToChar);
        this.RegisterMsg(UIMsgEnum.EQUIP_UNEQUIP_REPLY, this.OnUnEquip);
        SUIGuide.GetInstance().ReadyToShow();
    }

    protected override void OnWinHideSelf()
    {
		SUIDetailTips.GetInstance().HideSelf();

        this.UnregisterMsg(UIMsgEnum.SYNC_ITEM, this.OnSyncItemList);
        this.UnregisterMsg(UIMsgEnum.SYNC_EQUIP, this.OnSyncEquipList);
        this.UnregisterMsg(UIMsgEnum.EQUIP_IMPROVE_DUAN_ZAO_REPLY, this.OnLevelUpReply);
        this.UnregisterMsg(UIMsgEnum.EQUIP_EVOLUTION_REPLY, this.OnStarUpReply);
        this.UnregisterMsg(UIMsgEnum.EQUIP_TO_CHAR_REPLY, this.OnEquipToChar);
        this.UnregisterMsg(UIMsgEnum.EQUIP_UNEQUIP_REPLY, this.OnUnEquip);
    }

    protected override void OnWinBaseShowEnd()
    {
        CheckGuide();
    }

    /// <summary>
    /// Does nothing without a selected item; the detail and star-up branches hide the level-up
    /// panel first, and the tab highlight index 0/1/2 matches SetContentTabIndex.
    /// </summary>
    protected override void OnShowLeftContent(GameObject targetContent)
    {
        SUIDetailTips.GetInstance().HideSelf();

        if (this.mCurrEquipInfo == null)
        {
            return;
        }

        if (this.contentDetial == targetContent)
        {
            this.uiEquipLevelUp.OnHide();
            this.uiEquipDetial.OnShow(this.mCurrEquipInfo, this.targetChar);
			this.tabContentGroup.SetStateIndex(0);
			return;
        }
        else if (this.contentLevelUp == targetContent)
        {
            this.uiEquipLevelUp.OnShow(this.mCurrEquipInfo);
			this.tabContentGroup.SetStateIndex(1);
			return;
        }
        else if (this.contentStarUp == targetContent)
        {
            this.uiEquipLevelUp.OnHide();
            this.uiEquipStarUp.OnShow(this.mCurrEquipInfo);
			this.tabContentGroup.SetStateIndex(2);
			return;
        }
    }

    /// <summary>
    /// Refreshes the visible panel with the current item without the hide calls made on a switch.
    /// </summary>
    protected override void OnUpdateLeftContent(GameObject targetContent)
    {
        if (this.mCurrEquipInfo == null)
        {
            return;
        }

        if (this.contentDetial == targetContent)
        {
            this.uiEquipDetial.OnShow(this.mCurrEquipInfo, targetChar);
			this.tabContentGroup.SetStateIndex(0);
			return;
        }
        else if (this.contentLevelUp == targetContent)
        {
            this.uiEquipLevelUp.UpdateData(this.mCurrEquipInfo);
			this.tabContentGroup.SetStateIndex(1);
			return;
        }
        else if (this.contentStarUp == targetContent)
        {
            this.uiEquipStarUp.UpdateData(this.mCurrEquipInfo);
			this.tabContentGroup.SetStateIndex(2);
			return;
        }
    }
    #endregion

    /// <summary>
    /// The star-up content tab (index 2) is enabled only when the selected item can evolve.
    /// </summary>
    private void UpdateLeftInfo()
    {
        if (this.mCurrEquipInfo == null)
        {
			this.layerContentTab.SetActive(false);
            this.SwitchLeftContent(null);
        }
        else
        {
			this.layerContentTab.SetActive(true);
			this.tabContentGroup.SetEnableFlag(2, this.mCurrEquipInfo.IsCanEvolution());
			this.SwitchLeftContent(this.GetCurrLeftContent());
        }
    }
	
	/// <summary>
	/// Clamps the index into the list, for example with 4 items, 7 becomes 3 and -2 becomes 0; an
	/// empty list clears the selection and the left panel instead.
	/// </summary>
	public void SelectedItem(int index)
	{
		this.mSelectedIndex = index;
		if (this.equipInfoList.Count == 0)
		{
			this.mCurrEquipInfo = null;
			this.UpdateLeftInfo();
			return;
		}

		if (this.mSelectedIndex < 0)
		{
			this.mSelectedIndex = 0;
		}
		else if (this.mSelectedIndex >= this.equipInfoList.Count)
		{
			this.mSelectedIndex = this.equipInfoList.Count - 1;
		}

		this.mCurrEquipInfo = this.equipInfoList[this.mSelectedIndex];
		this.mScrollView.SelectedItemWithIndex(this.mSelectedIndex);
        this.UpdateLeftInfo();
	}

	/// <summary>
	/// Rebuilds the list for the current part; the soldier-type filter stays -1 unless the target
	/// character differs from the main character.
	/// </summary>
	private void UpdateList(bool isScroll)
	{
		if (this.equipInfoList != null)
		{
			this.equipInfoList.Clear();
			this.equipInfoList = null;
		}

		int soldierTypeFilter = -1;
		if (this.targetChar != null && !object.ReferenceEquals(this.targetChar, Game.GetInstance().home.logicMainChar.character))
		{
			soldierTypeFilter = this.targetChar.charTemplate.soldierType;
		}
		Game.GetInstance().home.logicMainChar.myEquip.GetEquipList(out this.equipInfoList, this.currTabIndex - 1, soldierTypeFilter);

		int jumpIndex = -1;
		// A fresh open from home, or a tab change, scrolls to the top; otherwise the current item
		// is found again, and the list scrolls only if its position changed (jumpIndex -1 means no
		// scroll).
		if (isScroll && (SUIWindow.UI_WIN_OPEN_TYPE_HOME == this.openType || SUIWindow.UI_WIN_OPEN_TYPE_NONE == this.openType))
		{
			jumpIndex = 0;
            this.mSelectedIndex = 0;
		}
		else
		{
			int tmpIndex = GetLastEquipIndex();
			if (tmpIndex != this.mSelectedIndex)
			{
				jumpIndex = tmpIndex;
	            this.mSelectedIndex = tmpIndex;
			}
		}

		// The open type is consumed here so later refreshes follow the keep-selection path.
		this.openType = SUIWindow.UI_WIN_OPEN_TYPE_NONE;
		this.mScrollView.ShowToIndex(jumpIndex, this.equipInfoList.Count);
		this.SelectedItem(this.mSelectedIndex);
	}

	/// <summary>
	/// Called by the tab group with the new tab and always reports success.
	/// </summary>
	private bool SetTabIndex(int index)
	{
		this.currTabIndex = index;
		UpdateList(true);

		return true;
	}

	/// <summary>
	/// Maps content tabs 0/1/2 to detail, level-up and star-up; other indexes are ignored but still
	/// return true.
	/// </summary>
	private bool SetContentTabIndex(int index)
	{
		if (index == 0)
		{
			this.SwitchLeftContent(contentDetial);
		}
		else if (index == 1)
		{
			this.SwitchLeftContent(contentLevelUp);
		}
		else if (index == 2)
		{
			this.SwitchLeftContent(contentStarUp);
		}

		return true;
	}

	/// <summary>
	/// Finds where the selection should land; without a current item but with a target character,
	/// it picks the first unequipped item, and if there is no match, or the current item has left
	/// the list, the result is 0.
	/// </summary>
	private int GetLastEquipIndex()
	{
		int index = 0;
		if (this.equipInfoList.Count == 0)
		{
			return index;
		}

		if (this.mCurrEquipInfo == null)
		{
			if (targetChar == null)
			{
				return index;
			}

			// 得到可拆卸和替换的武器栏索引
			for (int i = 0; i < equipInfoList.Count; ++i)
			{
				EquipInfo tempEquipInfo = equipInfoList[i];
				if (tempEquipInfo.charInstanceID == -1)
				{
					index = i;
					break;
				}
			}

			return index;
		}
		
		for (int i = 0; i < this.equipInfoList.Count; ++i)
		{
			EquipInfo tempEquipInfo = this.equipInfoList[i];
            if (tempEquipInfo.equipInstanceID == this.mCurrEquipInfo.equipInstanceID)
			{
				index = i;
				break;
			}
		}

		return index;
	}

    #region OnMsg
	/// <summary>
	/// Item syncs matter only to the star-up panel, so the list is refreshed only while that panel
	/// is showing.
	/// </summary>
	private void OnSyncItemList(object eventParam, Subject subject)
	{
		if(this.contentStarUp == GetCurrLeftContent())
        {
            this.uiEquipStarUp.UpdateData(this.mCurrEquipInfo);
            this.UpdateList(false);
        }		
	}

    private void OnSyncEquipList(object eventParam, Subject subject)
    {
        this.UpdateList(false);
    }

    /// <summary>
    /// The level-up animation plays only if that panel is still the one on screen when the reply
    /// arrives.
    /// </summary>
    private void OnLevelUpReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        if (this.contentLevelUp != this.GetCurrLeftContent())
        {
            return;
        }

        this.uiEquipLevelUp.PlayLevelUp();
    }
	
	private void OnStarUpReply(object eventParam, Subject subject)
	{
		SUIWaiting.GetInstance().HideSelf();

        SUISound.PlaySound("ui/ui_effect_jinjie");

		// The evolved item is fetched again by the instance id in the reply, then reselected at
		// its position in the list, before the result dialog shows it.
		Elvaro.Proto.EquipEvolveReply param_ = eventParam as Elvaro.Proto.EquipEvolveReply;
		this.mCurrEquipInfo = Game.GetInstance().home.logicMainChar.myEquip.GetEquip(param_.instanceID);

		this.SelectedItem(this.GetLastEquipIndex());
		mEquipStarUpDialog.ShowWithEquipInfo(this.mCurrEquipInfo);
	}

    /// <summary>
    /// A successful equip closes the window.
    /// </summary>
    private void OnEquipToChar(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        this.HideSelf();
    }

    private void OnUnEquip(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
    }
    #endregion

    /// <summary>
    /// Points the guide at the detail panel's equip button until that step is done, and hides the
    /// guide once guide group 1 is complete or the step is already finished.
    /// </summary>
    void CheckGuide()
    {
        if (Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(1))
        {
            SUIGuide.GetInstance().HideSelf();
        }
        else if (Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击装备按钮") == false)
        {
            SUIGuide.GetInstance().ShowWithTouchUI("引导_点击装备按钮", this.uiEquipDetial.btnEquip.gameObject, SUIGuide.GUIDE_TEXT_POS.BOTTOM_RIGHT);
        }
        else
		{
			SUIGuide.GetInstance().HideSelf();
		}
    }

	/// <summary>
	/// The star-up result dialog is created on first access and reused afterwards.
	/// </summary>
	private SUIEquipStarUpDialog equipStarUpDialog = null;
	public SUIEquipStarUpDialog mEquipStarUpDialog
	{
		get
		{
			if (equipStarUpDialog == null)
			{
				equipStarUpDialog = SUIMngr.GetInstance().CreateWidget<SUIEquipStarUpDialog>();
			}
			return equipStarUpDialog;
		}
	}
}
