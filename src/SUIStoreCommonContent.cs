/*
 * Fills one store tab with a scrolling list of shop goods laid out frameCount to a row.
 * UpdateShopItem fetches the goods for the tab's merchant type and tells the scroll view how many
 * rows are needed; each MyScrollItem row then maps its row index to a slice of that list and hands
 * one entry to each MyFrame. A frame shows the name, tag flag, price (plain or discounted) and a
 * status label from its own purchase checks, and its detail button opens either the gift dialog or
 * the purchase dialog. The rows are created once in the constructor and refilled with new data as
 * the list changes.
 */
using System.Collections.Generic;
using UnityEngine;


internal class SUIStoreCommonContent
{
	/// <summary>
	/// Goods per row; it is read both when rows are built and when they are filled, so it stays
	/// fixed after construction.
	/// </summary>
	public int frameCount = 3;
	public GameObject mContentObj;
	SUIScrollView mScrollView;
	List<ShopUIItem> shopItemList;
	/// <summary>
	/// 1 and 2 select the regular shop lists and the regular purchase dialog; other values use the
	/// merchant lists and the honor store path.
	/// </summary>
	int merchantType;
	
	// 构造
	public SUIStoreCommonContent(GameObject _contentObj, int _merchant)
	{
		shopItemList = new List<ShopUIItem>();
		mContentObj = _contentObj;
		merchantType = _merchant;
		UIScrollView uIscrollView = mContentObj.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
		UIGrid uIgrid = mContentObj.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();
		
		mScrollView = new SUIScrollView( uIscrollView, uIgrid );

		// Builds as many row objects as the scroll view reports; these rows are reused for
		// whatever data indexes they are given.
		int max = mScrollView.GetItemCount();
		for (int i = 0; i < max; i++)
		{
			MyScrollItem item = new MyScrollItem(this, uIgrid.gameObject, i);
			mScrollView.AddItem(item);
		}
	}
	
	// 获取帧信息
	public ShopUIItem GetItemData( int index )
	{
		// Returns null for indexes outside the list so frames past the last item can hide
		// themselves.
		if (shopItemList.Count - 1 < index || index < 0)
			return null;
		return shopItemList[index];
	}
	
	public int GetItemDataCount()
	{
		return shopItemList.Count;
	}
	
	public bool OnInit(GameObject parent)
	{
		return true;
	}
	
	public void OnFinish()
	{
		mScrollView.OnFinish();
		mContentObj = null;
	}
	
	public bool OnRefresh()
	{
		// Skips refreshing while the tab is hidden.
		if(mContentObj.activeSelf == false)
			return true;
		
		mScrollView.OnRefresh();
		
		return true;
	}
	
	// 显示
	public void OnShow()
	{
		mContentObj.SetActive(true);
		UpdateShopItem();
	}
	
	// 隐藏
	public void OnHide()
	{
		mContentObj.SetActive(false);
	}
	
	// 更新商品
	public void UpdateShopItem()
	{
		// Replaces the whole list, so row and frame data are recomputed from it.
		if(merchantType == 1 || merchantType == 2)
		{
			shopItemList = Game.GetInstance().home.logicMainChar.myShop.QueryItemsByType(merchantType);
		}
		else
		{
			shopItemList = Game.GetInstance().home.logicMainChar.myShop.QueryMerchantItemsByType(merchantType);
		}
		
		// Example: 7 goods at 3 per row need ceil(7/3) = 3 rows.
		int max = Mathf.CeilToInt((float)shopItemList.Count / frameCount);
		mScrollView.ShowToIndex(-1, max);
	}

	ShopUIItem FindShopItem(int _id)
	{
		foreach (ShopUIItem shop in shopItemList)
		{
			if (shop.protoID == _id)
			{
				return shop;
			}
		}
		return null;
	}
	
	//*******************************
	// scroll item begin
	//*******************************
	class MyScrollItem : SUIScrollItem
	{
		SUIStoreCommonContent pUIThis;
		List<MyFrame> frameList;
		
		public MyScrollItem(SUIStoreCommonContent pThis_, GameObject parent, int index)
		{
			pUIThis = pThis_;
			frameList = new List<MyFrame>();
			
			// Each row is its own prefab instance, named by row index.
			itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_store/ui_store_item",parent);
			itemObject.name = string.Format("ui_prop_item_{0}",index);

			Transform parentform = itemObject.transform;
			// One MyFrame per child named ui_shopitem_frame0 up to frameCount - 1.
			for (int i = 0; i < pUIThis.frameCount; i++)
			{
				string str = string.Format("ui_shopitem_frame{0}", i);
				GameObject frameObj = parentform.FindChild(str).gameObject;
				MyFrame frame = new MyFrame(frameObj, pThis_);
				frameList.Add(frame);
			}
		}
		
		/// <summary>
		/// Destroys the frames first, then the row object that contains them.
		/// </summary>
		public override void Finish()
		{
			for (int i = 0; i < frameList.Count; i++)
			{
				MyFrame frame = frameList[i];
				frame.Finish();
				frame = null;
			}
			frameList = null;
			Object.Destroy(itemObject);
			itemObject = null;
		}
		
		public override void UpdateItemData()
		{
			// Example: with 3 per row, row 2 starts at item 6 and fills frames with items 6, 7 and
			// 8.
			int index = currIndex * pUIThis.frameCount;
			// A row whose first item is past the end has nothing to show and is hidden.
			if (index >= pUIThis.GetItemDataCount())
			{
				itemObject.SetActive(false);
				return ;
			}
			
			itemObject.SetActive(true);
			
			for (int i = 0; i < pUIThis.frameCount; i++)										// 刷新数据
			{
				// With 7 goods, row 2 gets item 6 and two nulls, so its last two frames hide.
				frameList[i].SetInfo(pUIThis.GetItemData(index + i));
			}
		}
	}
	//*******************************
	// scroll item end
	//*******************************
	
	//*******************************
	// MyFrame begin
	//*******************************
	class MyFrame
	{
		/// <summary>
		/// Base width added to the original price label width to size the strike-through line.
		/// </summary>
		private const int spLineWidth  = 145;
		
		/// <summary>
		/// Same return codes as the purchase dialog, without a gold code since this check ignores
		/// currency.
		/// </summary>
		private const int BUY_CHECK_ENABEL = 0;
		private const int BUY_CHECK_VIP = 1;
		private const int BUY_CHECK_LEVEL = 2;
		private const int BUY_CHECK_STOCK = 3;
		
		SUIStoreCommonContent pUIThis;
		private GameObject MyFrameObj;
		/// <summary>
		/// Last item shown; compared in SetInfo to skip rebuilding the name, currency and tooltip.
		/// </summary>
		private ShopUIItem itemData;
		
		// Shop
		private UISprite spBg;
		private UISprite spFlag;        
		private UISprite spLine;
		private UISprite spCurrency01;
		private UISprite spCurrency02;
		private UISprite spCurrency03;
		
		private UILabel labelName;
		
		// 两个价格区间
		private Transform layerDiscountPrice;
		private Transform layerSinglePrice;
		
		// 带折扣的价格
		private UILabel labelDiscountPrice;
		private UILabel labelOriginalPrice;
		
		// 没有折扣的价格
		private UILabel labelSinglePrice;
		
		// 检查标签
		private UILabel labelCheck;
		
		private SUITooltipItemWidget dropItem;
		
		public SUIImageButton btnDetail;

		public MyFrame(GameObject frameObj_, SUIStoreCommonContent pThis_)
		{
			MyFrameObj = frameObj_;
			pUIThis = pThis_;
			Transform parentform = MyFrameObj.transform;
			spBg	= parentform.FindChild("sp_bg").GetComponent<UISprite>();
			spFlag = parentform.FindChild("sp_flag").GetComponent<UISprite>();
				
			labelName = parentform.FindChild("label_name").GetComponent<UILabel>();
				
			// 带折扣的价格
			layerDiscountPrice = parentform.FindChild("layer_discount_price");
			spCurrency01 = layerDiscountPrice.FindChild("sp_gold_icon01").GetComponent<UISprite>();
			spCurrency02 = layerDiscountPrice.FindChild("sp_gold_icon02").GetComponent<UISprite>();
			labelDiscountPrice = layerDiscountPrice.FindChild("label_price_discount").GetComponent<UILabel>();
			labelOriginalPrice = layerDiscountPrice.FindChild("label_price_original").GetComponent<UILabel>();
			spLine	= layerDiscountPrice.FindChild("sp_line").GetComponent<UISprite>();
				
			// 没有折扣的价格
			layerSinglePrice = parentform.FindChild("layer_single_price");
			spCurrency03 = layerSinglePrice.FindChild("sp_gold_icon").GetComponent<UISprite>();
			labelSinglePrice = layerSinglePrice.FindChild("label_price_single").GetComponent<UILabel>();

			labelCheck = parentform.FindChild("label_check").GetComponent<UILabel>();
			btnDetail = parentform.FindChild("btn_detail").GetComponent<SUIImageButton>();
			btnDetail.onBtnClick = OnDetail;

			GameObject dropGo = parentform.FindChild("ui_tooltip_item").gameObject;
			dropItem = new SUITooltipItemWidget(dropGo);

		}
		
		public GameObject GetFrameObject()
		{
			return MyFrameObj;
		}
		
		public void Finish()
		{
			Object.Destroy(MyFrameObj);
		}
		
		// 显示到界面上
		public void SetInfo( ShopUIItem _shopItem )
		{
			if(_shopItem == null)
			{
				// Storing null makes the next non-null item take the full refresh path.
				itemData = _shopItem;
				MyFrameObj.SetActive(false);
				return;
			}
			MyFrameObj.SetActive(true);
			
			// 加载数据
			ShopTable.Template shopTemp = _shopItem.template;
			DropsObjectTable.Template dropsTemp = shopTemp.itemTemplate;

			spFlag.gameObject.SetActive(false);
			// Only the new, hot and discount tags show a flag; any other tag leaves it hidden.
			if(LogicDef.SHOP_TAG_TYPE_NEW == _shopItem.tagType)
			{
				spFlag.gameObject.SetActive(true);
				spFlag.spriteName = "sp_flag_new";
			}
			else if(LogicDef.SHOP_TAG_TYPE_HOT == _shopItem.tagType)
			{
				spFlag.gameObject.SetActive(true);
				spFlag.spriteName = "sp_flag_hot";
			}
			else if(LogicDef.SHOP_TAG_TYPE_DISCOUNT == _shopItem.tagType)
			{
				spFlag.gameObject.SetActive(true);
				spFlag.spriteName = "sp_flag_sale";
			}
			
			// 设置价格显示区
			if(_shopItem.price < shopTemp.costValue)
			{
				layerDiscountPrice.gameObject.SetActive(true);
				layerSinglePrice.gameObject.SetActive(false);

				labelDiscountPrice.text = _shopItem.price.ToString();
				labelOriginalPrice.text = shopTemp.costValue.ToString();
				
				spLine.width = spLineWidth + labelOriginalPrice.width;
			}
			else
			{
				layerDiscountPrice.gameObject.SetActive(false);
				layerSinglePrice.gameObject.SetActive(true);
				labelSinglePrice.text = _shopItem.price.ToString();
			}

			// Same prototype as before: only the purchase state is refreshed, since it depends on
			// the player and on the purchased count.
			if(itemData != null && itemData.template.itemTemplate.prototypeID == dropsTemp.prototypeID)
			{
				itemData = _shopItem;
				CheckEnabelBuy();
				return ;
			}
			else
			{
				itemData = _shopItem;
				CheckEnabelBuy();
				SetCurrency();
				
				// 更新物品说明
				itemData = _shopItem;
				// Hero souls wrap the name in a format text; other drops show the plain name.
				if( dropsTemp.objType == DropsObjectTable.eObjectType.HEROSOUL )
				{
					labelName.text = string.Format(
							        DataMngr.GetText("UITXT_TIPS_HERO_SOUL_FORMAT"), 
							        dropsTemp.GetDropName());
				}
				else
				{
					labelName.text = dropsTemp.GetDropName();
				}
				dropItem.ShowWithDropTemplate(dropsTemp, shopTemp.itemCount);
			}

			return ;
		}
		
		// 检查是否可以购买物品
		private int CheckEnabelBuy()
		{
			if(itemData == null)
				return -1;

			// Resets background, icon and label first so a frame reused for a different item keeps
			// no earlier blocked state.
			ShopTable.Template shopTemp = itemData.template;

			//先重置为默认状态
			spBg.spriteName="bg_8";
			dropItem.SetIconStatus(true);
			SetCheckMarkStatus(false);
			
			// Checks VIP level, character level and stock in that order; the first failure greys
			// the background and icon and returns its code.
			if(Game.GetInstance().home.logicMainChar.VIPLevel < shopTemp.vipLvLimit)
			{
				SetCheckMarkStatus(true);
				labelCheck.text = string.Format(DataMngr.GetText("UITXT_SHOP_GOU_MAI_VIP"), shopTemp.vipLvLimit);
				spBg.spriteName="bg_8_1";
				dropItem.SetIconStatus(false);
				return BUY_CHECK_VIP;
			}
			
			if(Game.GetInstance().home.logicMainChar.character.level < shopTemp.levelLimit)
			{
				SetCheckMarkStatus(true);
				labelCheck.text = string.Format(DataMngr.GetText("UITXT_SHOP_GOU_MAI_LV"), shopTemp.levelLimit);
				spBg.spriteName="bg_8_1";
				dropItem.SetIconStatus(false);
				return BUY_CHECK_LEVEL;
			}
			
			if( shopTemp.stockNum != 0 )
			{
				SetCheckMarkStatus(true);
				int tnum = shopTemp.stockNum - itemData.purchased;
				// With a stock limit the label shows remaining and total, for example 3 of 5 after
				// 2 purchases.
				labelCheck.text = string.Format(DataMngr.GetText("UITXT_SHOP_GOU_MAI_NUM"), tnum, shopTemp.stockNum);
				if(0 < tnum)
				{
					return BUY_CHECK_ENABEL;
				}
				else
				{
					labelCheck.text = DataMngr.GetText("UITXT_SHOP_YI_GOU_MAI");
					spBg.spriteName="bg_8_1";
					dropItem.SetIconStatus(false);
					return BUY_CHECK_STOCK;
				}
			}
            // With no stock limit the label gets a generic purchase text, but it stays hidden
            // since SetCheckMarkStatus(false) ran above.
            labelCheck.text = DataMngr.GetText("UITXT_SHOP_GOU_MAI");
            
			return BUY_CHECK_ENABEL;
		}
		
		private void SetCheckMarkStatus( bool isVisible )
		{
			labelCheck.gameObject.SetActive(isVisible);
		}
		
		// 设置货币类型
		private void SetCurrency()
		{
			// All three currency icons follow the item's currency, covering both the discounted
			// and the plain price layouts.
			SUITools.SetCurrency(itemData.template, spCurrency01);
			SUITools.SetCurrency(itemData.template, spCurrency02);
			SUITools.SetCurrency(itemData.template, spCurrency03);
		}

		// 点击详细按钮
		private void OnDetail(GameObject eventObj)
		{
			ShopTable.Template shopTemp = itemData.template;
			DropsObjectTable.Template dropsTemp = shopTemp.itemTemplate;
			
			// A drop that carries a NORMAL drop table is a pack, so its contents dialog opens
			// instead of the purchase dialog.
			if(dropsTemp != null && dropsTemp.itemTemplate != null && dropsTemp.itemTemplate.dropsTemplate != null && dropsTemp.itemTemplate.dropsTemplate.dropsType == DropsTable.eDropType.NORMAL)
			{
				// 显示礼包物品详细信息
				SUIStoreGiftDialog.GetInstance().ShowWithItemData( itemData, dropsTemp.itemTemplate);
			}
			else
			{
				// Regular shop tabs open the dialog with quantity tools; other merchants use the
				// honor store version without them.
				if(pUIThis.merchantType == 1 || pUIThis.merchantType == 2)
				{
					// 显示单个物品详细信息
					SUIPurchaseItemDialog.GetInstance().ShowWithShopItem( itemData );
				}
				else
				{
					// 显示单个物品详细信息
					SUIPurchaseItemDialog.GetInstance().ShowFromHonorStore( itemData );
				}
			}
		}
	}
	//*******************************
	// MyFrame end
	//*******************************
}
