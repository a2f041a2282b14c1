/*
 * Builds the VIP page: a scroll list of the VIP levels above zero, a detail panel for the selected
 * level with its shop package and privilege text, and a dialog listing the package's drops.
 * Selecting a row calls SelectedItem, which clamps the index, sets mCurrVIPInfo and redraws the
 * panel through UpdateVIPInfo. The buy button compares the player's gold with the package price
 * before it calls BuyItemFromShop. A render-effect unit supplies the texture shown in the reward
 * frame when the package can be bought. SUIVipDialog shows a reward item's drops frameCount per
 * scroll row.
 */
using UnityEngine;

using System.Collections.Generic;

class SUIVipContent
{
	/// <summary>
	/// Created once in the constructor and reused by OnClickIcon for every level.
	/// </summary>
	public SUIVipDialog uiVipDialog;  

	/// <summary>
	/// One row of the level list. It fetches its level by currIndex and asks the owner which index
	/// is selected.
	/// </summary>
	class MyScrollItem:SUIScrollItem
	{
		private SUIVipContent pUIThis = null;
		
		private VIPTable.Template itemData = null;

		private UISprite spBg = null;
		private UILabel labelVip = null;
		private GameObject spFlag = null;

		private SUIImageButton btnSelected = null;
		
		
		public MyScrollItem(SUIVipContent pThis_, GameObject parent, int index)
		{
			pUIThis = pThis_;
			
			itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_recharge_vip/ui_vip_item", parent);
			itemObject.name = string.Format("ui_vip_item_{0}", index);
			Transform tr = itemObject.transform;

			spBg    = tr.FindChild("bg").GetComponent<UISprite>();
			labelVip = tr.FindChild("label_vip").GetComponent<UILabel>();
			spFlag    = tr.FindChild("sp_flag").gameObject;

			btnSelected = tr.GetComponent<SUIImageButton>();
			btnSelected.onBtnClick = OnSelected;

		}
		
		public override void Finish()
		{
			GameObject.Destroy(itemObject);
			itemObject = null;
		}
		
		public override void UpdateItemData()
		{
			VIPTable.Template itemData = pUIThis.GetItemData(currIndex);
			this.itemData = itemData;
			if (itemData == null)
			{
				itemObject.SetActive(false);
				return;
			}
			
			itemObject.SetActive(true);		
			
			SetItemState(pUIThis.GetSelectedIndex() == currIndex);

			LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
			ShopUIItem vipItem = mainChar.myShop.QueryShopItem(itemData.shopTemplate.protoIndex);
			
			// The flag is shown when the level's package is not sold out and the player has
			// reached that level, the same case in which UpdateVIPInfo enables buying.
			if (vipItem.isSaleOut <= 0 && mainChar.VIPLevel >= itemData.VIPLv)
			{
				spFlag.SetActive(true);
			}
			else
			{
				spFlag.SetActive(false);
			}
			
		}
		
		
		/// <summary>
		/// Both branches rebuild the label, because SetVipLevel rewrites it before the privilege
		/// text is appended; only the unselected branch resets the label style to white. The
		/// selected row's button is disabled.
		/// </summary>
		public override void SetItemState(bool isSelected)
		{
			if (isSelected)
			{
				spBg.spriteName = "bg_8_0";
				SUITools.SetVipLevel(labelVip, itemData.VIPLv);
				labelVip.text = string.Format("{0} {1}", labelVip.text, DataMngr.GetText("UILOCAL_VIP_DESC_PRIVILEGE"));
			}
			else
			{
				spBg.spriteName = "bg_8";
				
				SUITools.SetVipLevel(labelVip, itemData.VIPLv);
				labelVip.text = string.Format("{0} {1}", labelVip.text, DataMngr.GetText("UILOCAL_VIP_DESC_PRIVILEGE"));
				SUITools.SetLabelType (SUI_LABEL_TYPE.WHITE, labelVip);
			}
			btnSelected.isEnabled = !isSelected;
		}
		
		void OnSelected(GameObject eventObj)
		{
			pUIThis.SelectedItem(currIndex);
		}
	}

	GameObject mContentObj = null;
	SUIScrollView mScrollView = null;
	
	/// <summary>
	/// Every VIP template except level 0, kept in the order DataMngr returns them. The list index
	/// is what rows, SelectedItem and OnShow use.
	/// </summary>
	List<VIPTable.Template>     vipTemplateList = null;
	
	int mSelectedIndex = 0;
	
	VIPTable.Template mCurrVIPInfo = null;
	UILabel labelLv = null;// 基本等级
	UILabel labelVipDesc = null; // 特权描述
	
	UILabel labelGoldNum = null;
	UILabel labelBuy = null;
	SUIImageButton btnBuy = null;
	
	SUIImageButton btnItemDetial = null;
	SUITooltipItemWidget dropItem = null;

	UITexture txFrame = null;
	SUIRenderEffect mEffectObject = null;
	
	public SUIVipContent(GameObject _contentObj)
	{
		mContentObj = _contentObj;

		uiVipDialog = SUIMngr.GetInstance().CreateWidget<SUIVipDialog>();
		
		vipTemplateList = new List<VIPTable.Template>();
		List<VIPTable.Template> vipTemplates = DataMngr.GetAllVipTemplates();
		
		for (int i = 0; i < vipTemplates.Count; i++)
		{
			VIPTable.Template temp = vipTemplates[i];
			// OnShow maps VIP level L to index L-1. That mapping matches this list only when the
			// remaining levels run consecutively from 1 in this order.
			if (temp.VIPLv == 0) continue;
			
			vipTemplateList.Add(temp);
		}		

		UIScrollView scrollView = mContentObj.transform.FindChild("layer_list/scroll_view").GetComponent<UIScrollView>();
		UIGrid grid = mContentObj.transform.FindChild("layer_list/scroll_view/grid").GetComponent<UIGrid>();
		
		mScrollView = new SUIScrollView(scrollView, grid);
		int itemCount = mScrollView.GetItemCount();
		for (int i = 0; i < itemCount; i++)
		{
			MyScrollItem item = new MyScrollItem(this, grid.gameObject, i);
			mScrollView.AddItem(item);
		}

		Transform vipTransform = mContentObj.transform.FindChild("layer_vip_info");
		
		labelLv = vipTransform.FindChild("label_vip_level").gameObject.GetComponent<UILabel>();
		labelVipDesc = vipTransform.FindChild("label_vip_desc").gameObject.GetComponent<UILabel>();
		
		vipTransform = vipTransform.transform.FindChild("layer_reward");

		txFrame = vipTransform.transform.FindChild("tx_bg").gameObject.GetComponent<UITexture>();
		labelGoldNum = vipTransform.FindChild("label_gold_num").gameObject.GetComponent<UILabel>();
		btnBuy = vipTransform.FindChild("btn_buy").gameObject.GetComponent<SUIImageButton>();
		btnBuy.onBtnClick = OnBuy;
		labelBuy = vipTransform.FindChild("btn_buy/label_buy").gameObject.GetComponent<UILabel>();
		
		btnItemDetial = vipTransform.FindChild("ui_tooltip_item/sp_icon").gameObject.GetComponent<SUIImageButton>();
		btnItemDetial.onBtnClick = this.OnClickIcon;
		GameObject dropObject = vipTransform.FindChild("ui_tooltip_item").gameObject;

		dropItem = new SUITooltipItemWidget(dropObject);

        //从SUIRenderTextureMngr中添加ui_item_frame_reward项
        mEffectObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_item_frame_reward");
	}
	
	public bool OnInit(GameObject parent)
	{
		return true;
	}
	
	public void OnFinish()
	{
        //从SUIRenderTextureMngr中移除ui_item_frame_reward项
        if (mEffectObject != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectObject);
            mEffectObject = null;
        }
		
		mScrollView.OnFinish();
		mContentObj = null;
	}
	
	public bool OnRefresh()
	{
		if (mContentObj.activeSelf)
		{
			mScrollView.OnRefresh();
		}
		
		
		return true;
	}
	
	public void OnShow()
	{
		mContentObj.SetActive(true);

        if (mEffectObject != null)
        {
            // Stop before Play resets the triggers and the start time, so the effect restarts from
            // its beginning each time the page is shown.
            mEffectObject.Enable();
            mEffectObject.Stop();
            mEffectObject.Play();
        }
		
		// The frame is hidden by default, and UpdateVIPInfo turns it back on only for a package
		// that can be bought.
		txFrame.gameObject.SetActive(false);
		int index = 0;
		LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
		// VIP level 3 selects index 2, while level 0 selects index 0, the first listed level.
		if (0 < mainChar.VIPLevel)
		{
			index = mainChar.VIPLevel -1;
		}

        mScrollView.ShowToIndex(index, vipTemplateList.Count);
		SelectedItem(index);
	}
	
	public void OnHide()
	{
        if (mEffectObject != null)
        {
            mEffectObject.Disable();
        }

		mContentObj.SetActive(false);
	}
	
	public int GetSelectedIndex()
	{
		return mSelectedIndex;
	}
	
	public int GetItemDataCount()
	{
		return vipTemplateList.Count;
	}
	
	public VIPTable.Template GetItemData(int index)
	{
		if (vipTemplateList.Count-1 < index  || index < 0)
		{
			return null;
		}
		return vipTemplateList[index];
	}
	
	public void SelectedItem(int index)
	{
		mSelectedIndex = index;
		// Out-of-range indexes clamp to the ends: -2 selects 0, and 20 with 15 levels selects 14.
		if (mSelectedIndex < 0)
		{
			mSelectedIndex = 0;
		}
		else if (mSelectedIndex >= vipTemplateList.Count)
		{
			mSelectedIndex = vipTemplateList.Count -1;
		}
		
		mCurrVIPInfo = vipTemplateList[mSelectedIndex];
		mScrollView.SelectedItemWithIndex(mSelectedIndex);
		UpdateVIPInfo();
	}
	
	public void UpdateVIP()
	{
		// Redraws every row and the detail panel for the current selection without changing which
		// level is selected.
		int itemCount = vipTemplateList.Count;
		mScrollView.ShowToIndex(-1, itemCount);
		UpdateVIPInfo();
	}
	
	private void UpdateVIPInfo()
	{
		LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
		ShopUIItem vipItem = mainChar.myShop.QueryShopItem(mCurrVIPInfo.shopTemplate.protoIndex);

		// The sold-out check comes first, so a bought package stays disabled even when the
		// player's level qualifies. A level that has not been reached also disables buying.
		if (vipItem.isSaleOut > 0)
		{
			labelBuy.text = DataMngr.GetText("UITXT_SHOP_YI_GOU_MAI");
			SUITools.SetLabelType (SUI_LABEL_TYPE.WHITE, labelBuy);
			btnBuy.isEnabled = false;
			txFrame.gameObject.SetActive(false);
		}
		else if (mainChar.VIPLevel >= mCurrVIPInfo.VIPLv)
		{
			labelBuy.text = DataMngr.GetText("UITXT_SHOP_GOU_MAI");
			SUITools.SetLabelType (SUI_LABEL_TYPE.GOLD, labelBuy);
			btnBuy.isEnabled = true;
			txFrame.gameObject.SetActive(true);
			// The texture comes from the render-effect unit created in the constructor.
			txFrame.mainTexture = mEffectObject.texture;
		}
		else
		{
			labelBuy.text = DataMngr.GetText("UITXT_SHOP_GOU_MAI");
			SUITools.SetLabelType (SUI_LABEL_TYPE.WHITE, labelBuy);
			btnBuy.isEnabled = false;
			txFrame.gameObject.SetActive(false);
		}
		
		
		SUITools.SetVipLevel(labelLv, mCurrVIPInfo.VIPLv);

		labelGoldNum.text = mCurrVIPInfo.shopTemplate.discountValue.ToString();
		dropItem.ShowWithDropTemplate(mCurrVIPInfo.shopTemplate.itemTemplate, mCurrVIPInfo.shopTemplate.itemCount);
		List<string> descList = mCurrVIPInfo.descList;
		string desc = string.Empty;
		// A literal backslash-n is appended after each line, and all such sequences become real
		// newlines together, including any inside the descriptions themselves. The lines "A" and
		// "B" end up as A, newline, B, newline.
		for (int i = 0; i < descList.Count; i++)
		{
		    desc += descList[i] + "\\n";
		}
		labelVipDesc.text = desc.Replace("\\n", "\n");
	}
	
	void OnBuy(GameObject obj)
	{
		LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
		
		if (mCurrVIPInfo.shopTemplate != null)
		{
			// The price check uses discountValue, the same number shown in labelGoldNum. A player
			// short on gold gets the recharge prompt instead of a purchase.
			if (mainChar.gold < mCurrVIPInfo.shopTemplate.discountValue)
			{
				SUIMessagebox.GetInstance().ShowRechargeGold();
				return;
			}
			
			// Buys one unit, by the shop template's protoId, while UpdateVIPInfo looks the item up
			// by protoIndex.
			UILogic.GetInstance().BuyItemFromShop(mCurrVIPInfo.shopTemplate.protoId, 1);
		}
	}
	
	void OnClickIcon(GameObject obj)
	{
        // The dialog opens only when the package item has a drops template of type REWARD.
        // Clicking the icon of any other item does nothing.
        if (mCurrVIPInfo.shopTemplate.itemTemplate != null && 
            mCurrVIPInfo.shopTemplate.itemTemplate.itemTemplate != null &&
            mCurrVIPInfo.shopTemplate.itemTemplate.itemTemplate.dropsTemplate != null               &&
            mCurrVIPInfo.shopTemplate.itemTemplate.itemTemplate.dropsTemplate.dropsType == DropsObjectTable.DROP_TYPE.REWARD)
        {
			uiVipDialog.ShowWithVIPTemp(mCurrVIPInfo);
            return;
        }
	}
}

internal class SUIVipDialog : SUIDialog
{
    /// <summary>
    /// Number of drops shown per dialog row. The row prefab must have children named ui_vip_frame0
    /// up to ui_vip_frame4, because each is looked up by name.
    /// </summary>
    public int frameCount = 5;
    
	class MyScrollItem:SUIScrollItem
	{
		private SUIVipDialog pUIThis = null;
		
		private List<SUITooltipItemWidget> dropItemList = null;

		public MyScrollItem(SUIVipDialog pThis_, GameObject parent, int index)
		{
			pUIThis = pThis_;
			
			dropItemList = new List<SUITooltipItemWidget>();
			
			itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_recharge_vip/ui_vip_dialog_item", parent);
			itemObject.name = string.Format("ui_vip_dialog_item_{0}", index);
			Transform tr = itemObject.transform;
			
			for (int i = 0; i < pUIThis.frameCount; i++)
			{
				string itemName = string.Format("ui_vip_frame{0}", i);
				GameObject dropItemObject = tr.FindChild(itemName).gameObject;
				SUITooltipItemWidget dropItem = new SUITooltipItemWidget(dropItemObject);
				
				dropItemList.Add(dropItem);
			}
		}
		
		public override void Finish()
		{
			if (dropItemList != null)
			{
				dropItemList.Clear();
				dropItemList = null;
			}
			
			GameObject.Destroy(itemObject);
			itemObject = null;
		}
		
		public override void UpdateItemData()
		{
			// Row 2 with frameCount 5 covers drops 10 to 14. A row whose first drop index is past
			// the end is hidden.
			int index = currIndex * pUIThis.frameCount;
			if (index >= pUIThis.GetItemDataCount())
			{
				itemObject.SetActive(false);
				return;
			}
			
			itemObject.SetActive(true);
			
			for (int i = 0; i < pUIThis.frameCount; i++)
			{
				dropItemList[i].widgetObj.SetActive(true);
				// On the last row, indexes past the end get a null template and an amount of 0
				// from the owner's getters.
				dropItemList[i].ShowWithDropTemplate(pUIThis.GetItemData(index+i), pUIThis.GetItemAmount(index+i));
			}
		}
	}
	
	private UISprite spIcon;
	private UISprite spBarFrame;
	private UILabel  labelName;
	private UILabel  labelEffectDesc;
	
	private SUIScrollView mScrollView = null;
	
	VIPTable.Template  mItemData      = null;
	ItemTable.Template mItemTemplate  = null;
	
	public SUIVipDialog()
	{

	}
	
	public void ShowWithVIPTemp(VIPTable.Template itemData_)
	{
		mItemData = itemData_;
		// Needs the full shopTemplate.itemTemplate.itemTemplate chain; OnClickIcon checks that
		// chain and its drops template before calling.
		mItemTemplate = mItemData.shopTemplate.itemTemplate.itemTemplate;
		ShowSelf();
	}
	
	public DropsObjectTable.Template GetItemData(int index)
	{
		if (mItemTemplate.dropsTemplate.dropsList.Count-1 < index  || index < 0)
		{
			return null;
		}
		return mItemTemplate.dropsTemplate.dropsList[index];
	}
	
	public int GetItemAmount(int index)
	{
		if (mItemTemplate.dropsTemplate.amountList.Count-1 < index  || index < 0)
		{
			return 0;
		}
		return mItemTemplate.dropsTemplate.amountList[index];
	}
	
	public int GetItemDataCount()
	{
		return mItemTemplate.dropsTemplate.dropsList.Count;
	}
	
	private void InitComponents()
	{
		Transform contentTransform = wgInstance.transform;
		
		labelName = contentTransform.FindChild("label_name").gameObject.GetComponent<UILabel>();
		labelEffectDesc = contentTransform.FindChild("label_effect_desc").gameObject.GetComponent<UILabel>();
		spIcon = contentTransform.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
		spBarFrame = contentTransform.FindChild("sp_frame").gameObject.GetComponent<UISprite>(); // 品质调整
		
		Transform gift = contentTransform.FindChild("content_gift");

		UIScrollView scrollView = gift.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
		UIGrid grid = gift.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();
		
		mScrollView = new SUIScrollView(scrollView, grid);
		int itemCount = mScrollView.GetItemCount();
		for (int i = 0; i < itemCount; i++)
		{
			MyScrollItem item = new MyScrollItem(this, grid.gameObject, i);
			mScrollView.AddItem(item);
		}
	}
	
	private void UpdateVipDialogData()
	{
		// The row count rounds up: 12 drops at 5 per row gives 3 rows, and the last row holds 2
		// drops.
		int itemLegnth = Mathf.CeilToInt((float)mItemTemplate.dropsTemplate.dropsList.Count / (float)frameCount);
        mScrollView.ShowToIndex(-1, itemLegnth);
	}
	
	protected override bool OnDialogInit(GameObject parent)
	{
		if (!CreateByRes("UI/widgets/ui_recharge_vip/ui_vip_dialog", parent))
		{
			return false;
		}
		
		// This guards the case where creation reports success but leaves no instance, so the
		// widget lookups in InitComponents do not run.
		if (null == wgInstance)
		{
			Debug.LogError("not found widget profeb [ui_vip_dialog]");
			return false;
		}

		InitComponents();

		return true;
	}
	
	protected override void OnDialogFinish()
	{
		// Cleared here and on hide, so ShowWithVIPTemp must set them again before each ShowSelf.
		mItemData = null;
		mItemTemplate = null;
	}
	
	protected override bool OnDialogRefresh()
	{
		return true;
	}
	
	protected override void OnDialogShowSelf()
	{
		// Reads mItemTemplate, so this depends on ShowWithVIPTemp having set it.
		labelName.text 		= mItemTemplate.name;
		labelEffectDesc.text = mItemTemplate.effectText;
		
		spIcon.spriteName = mItemTemplate.iconName;
		// The frame sprite name is built from the item's quality, for example frame_3 for quality
		// 3.
		spBarFrame.spriteName = string.Format("frame_{0}", mItemTemplate.quality);
		UpdateVipDialogData();
	}
	
	protected override void OnDialogHideSelf()
	{
		mItemData = null;
		mItemTemplate = null;
	}
}
