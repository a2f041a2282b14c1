/*
 * Shows a purchase dialog for one shop item and sends the buy request when the player confirms. A
 * caller opens it through GetInstance and then ShowWithShopItem or ShowFromHonorStore, which store
 * the item and the quantity limit before ShowSelf. OnDialogShowSelf fills the labels and tooltip
 * and runs CheckEnabelBuy to decide what the buy button and the quantity tools allow. The quantity
 * buttons move mBuyNum through SetBuyNum, and the buy button runs OnBuy before HideSelf clears the
 * item.
 */
using UnityEngine;

internal class SUIPurchaseItemDialog : SUIDialog
{
	/// <summary>
	/// Return codes of CheckEnabelBuy; OnBuy picks the message or purchase path by comparing
	/// against them.
	/// </summary>
	private const int BUY_CHECK_GOLD = 4;
	private const int BUY_CHECK_ENABEL = 0;
	private const int BUY_CHECK_VIP = 1;
	private const int BUY_CHECK_LEVEL = 2;
	private const int BUY_CHECK_STOCK = 3;
	private SUIImageButton btnBuy;
	private SUIImageButton btnAdd;
	private SUIImageButton btnSub;
	private SUIImageButton btnMax;
	private SUIImageButton btnMin;
	private UILabel labelName;
	private UILabel labelOwnNum;
	private UILabel labelEffectDesc;
	private UILabel labelDesc;
	private UILabel labelBuyNum;
	private UILabel labelGoldNum;
	private UISprite spCurrencyIcon;
	private Transform layerBuyTools;
	private ShopUIItem mItemData;
	private SUITooltipItemWidget dropItem;
	/// <summary>
	/// Quantity currently chosen; reset to 0 each time the dialog is opened and set to 1 by
	/// SetBuyNum(1) when the quantity tools are shown.
	/// </summary>
	private int mBuyNum;
	/// <summary>
	/// Upper bound for mBuyNum, taken from what the gold covers and capped by the remaining stock.
	/// </summary>
	private int mMaxNum;
	/// <summary>
	/// Step used by the max button: how many more units the gold covers after the current quantity,
	/// capped at 10.
	/// </summary>
	private int mTenNum = 10;
	/// <summary>
	/// When false (honor store), no quantity is picked and only the unit price is shown.
	/// </summary>
	private bool isShowBuyTools = true;
	/// <summary>
	/// Single shared dialog; cleared in OnDialogFinish so the next GetInstance builds a new widget.
	/// </summary>
	private static SUIPurchaseItemDialog Instance = null;

	public static SUIPurchaseItemDialog GetInstance()
	{
		if (Instance == null)
			Instance = SUIMngr.GetInstance().CreateWidget<SUIPurchaseItemDialog>();
		return Instance;
	}

	/// <summary>
    /// 显示物品购买界面
    /// 来自荣誉商店
	/// </summary>
	public void ShowFromHonorStore(ShopUIItem itemData_)
	{
		// OnDialogShowSelf reads mItemData and isShowBuyTools, so they are assigned before
		// ShowSelf is called.
		isShowBuyTools = false;
		mItemData = itemData_;
		mBuyNum = 0;
		// Example: 1000 gold at price 30 gives 33; with stockNum 5 and purchased 2 the remaining 3
		// becomes the limit.
		mMaxNum = Game.GetInstance().home.logicMainChar.gold / mItemData.price;
		// A stockNum of 0 means the item has no stock limit, so only the gold bound applies.
		if(mItemData.template.stockNum != 0)
		{
			int tnum = mItemData.template.stockNum - mItemData.purchased;
			if(tnum < mMaxNum)
				mMaxNum = tnum;
		}
		ShowSelf();
	}

	/// <summary>
	/// 显示物品购买界面
	/// 来自商城
	/// </summary>
	public void ShowWithShopItem(ShopUIItem itemData_)
	{
		// Same setup as ShowFromHonorStore, except the quantity tools are shown.
		isShowBuyTools = true;
		mItemData = itemData_;
		mBuyNum = 0;
		mMaxNum = Game.GetInstance().home.logicMainChar.gold / mItemData.price;
		if(mItemData.template.stockNum != 0)
		{
			int tnum = mItemData.template.stockNum - mItemData.purchased;
			if(tnum < mMaxNum)
				mMaxNum = tnum;
		}
		ShowSelf();
	}

	// 初始化组件
	void InitComponents()
	{
		// Looks up every child by its prefab name and wires the button callbacks; runs once from
		// OnDialogInit.
		Transform parentform = wgInstance.transform;
		labelName = parentform.FindChild("label_name").GetComponent<UILabel>();
		labelEffectDesc = parentform.FindChild("label_effect_desc").GetComponent<UILabel>();
		labelDesc = parentform.FindChild("label_desc").GetComponent<UILabel>();
		labelOwnNum = parentform.FindChild("label_ownnum").GetComponent<UILabel>();
		btnBuy = parentform.FindChild("btn_buy").GetComponent<SUIImageButton>();
		btnBuy.onBtnClick = OnClickBuy;
		labelGoldNum = parentform.FindChild("label_gold_num").GetComponent<UILabel>();
		spCurrencyIcon = parentform.FindChild("sp_gold").GetComponent<UISprite>();

		// buy
		layerBuyTools = parentform.FindChild("layer_buy");
		labelBuyNum = layerBuyTools.FindChild("label_buy_num").GetComponent<UILabel>();
		btnAdd = layerBuyTools.FindChild("btn_add").GetComponent<SUIImageButton>();
		btnAdd.onBtnClick = OnAdd;
		// Holding the button repeats the step, so the quantity keeps changing while pressed.
		btnAdd.onKeepPress = OnAdd;
		btnSub = layerBuyTools.FindChild("btn_sub").GetComponent<SUIImageButton>();
		btnSub.onBtnClick = OnSub;
		btnSub.onKeepPress = OnSub;
		btnMax = layerBuyTools.FindChild("btn_max").GetComponent<SUIImageButton>();
		btnMax.onBtnClick = OnMax;
		btnMax.onKeepPress = OnMax;
		btnMin = layerBuyTools.FindChild("btn_min").GetComponent<SUIImageButton>();
		btnMin.onBtnClick = OnMin;

		// item
		GameObject dropGo = parentform.FindChild("ui_tooltip_item").gameObject;
		dropItem = new SUITooltipItemWidget(dropGo);

	}
	
	/// <summary>
	/// Accepts only values from 1 to mMaxNum that differ from the current one; anything else falls
	/// back to showing the unit price with the quantity tools hidden.
	/// </summary>
	private void SetBuyNum( int num_ )
	{
		if(num_ < 1 || mMaxNum < num_ || mBuyNum == num_)
		{
			labelGoldNum.text = mItemData.price.ToString();
			layerBuyTools.gameObject.SetActive(false);
			return;
		}

		if(!layerBuyTools.gameObject.activeSelf)
			layerBuyTools.gameObject.SetActive(true);

		mBuyNum = num_;

		// Recomputed after mBuyNum changes because the step depends on the gold left over.
		CalculateTenNum();
		
		labelBuyNum.text = mBuyNum.ToString();
		// Example: 4 units at price 25 shows 100.
		labelGoldNum.text = (mBuyNum * mItemData.price).ToString();
		
		// Add and max are disabled at the upper bound, sub and min at 1, so the buttons cannot ask
		// for an out-of-range value.
		btnAdd.isEnabled = (mBuyNum != mMaxNum);
		btnMax.isEnabled = (mBuyNum != mMaxNum);
		btnSub.isEnabled = (mBuyNum != 1);
		btnMin.isEnabled = (mBuyNum != 1);
	}
	
	private void CalculateTenNum()
	{
		// Example: 500 gold, price 20, 1 chosen: 480 left covers 24 more, so the step is 10; with
		// 4 chosen, 420 left covers 21, still 10; with 24 chosen, 20 left covers 1.
		int tm = Game.GetInstance().home.logicMainChar.gold - mItemData.price * mBuyNum;
		int tn = tm / mItemData.price;
		if(tn >= 10)
			mTenNum = 10;
		else
			mTenNum = tn;
	}

	// 获取Tip描述
	private string GetEffectDesc( DropsObjectTable.Template _dropsTemp )
	{
		// Picks the long effect text from whichever template matches the drop type; hero souls and
		// unknown types get an empty string.
		switch(_dropsTemp.objType)
		{
			case DropsObjectTable.eObjectType.ITEM:
			case DropsObjectTable.eObjectType.SKILLBOOK:
			case DropsObjectTable.eObjectType.ONCEEQUIP:
			case DropsObjectTable.eObjectType.BUFFITEM:
			case DropsObjectTable.eObjectType.ENERGY:
			case DropsObjectTable.eObjectType.HONOR:
			case DropsObjectTable.eObjectType.VITALITY:
				return _dropsTemp.itemTemplate.effectText;
			case DropsObjectTable.eObjectType.EQUIP:
				return _dropsTemp.equipTemplate.describeText;
			case DropsObjectTable.eObjectType.HEROSOUL:
				return string.Empty; 
			case DropsObjectTable.eObjectType.HERO:
				return _dropsTemp.charTemplate.description;
			case DropsObjectTable.eObjectType.GIRL:
				return _dropsTemp.girlTemplate.giftText;
			default:
				return "";
		}
	}
	
	// 获取tip简短描述
	private string GetShortDesc( DropsObjectTable.Template _dropsTemp )
	{
		// Short description per drop type; hero souls show one of two texts depending on whether
		// the soul allows recruiting.
		switch(_dropsTemp.objType)
		{
			case DropsObjectTable.eObjectType.ITEM:
			case DropsObjectTable.eObjectType.SKILLBOOK:
			case DropsObjectTable.eObjectType.ONCEEQUIP:
			case DropsObjectTable.eObjectType.BUFFITEM:
			case DropsObjectTable.eObjectType.ENERGY:
			case DropsObjectTable.eObjectType.HONOR:
			case DropsObjectTable.eObjectType.VITALITY:
				return _dropsTemp.itemTemplate.describeText;
			case DropsObjectTable.eObjectType.EQUIP:
				return _dropsTemp.equipTemplate.describeText;
			case DropsObjectTable.eObjectType.HEROSOUL:
			{
				return _dropsTemp.heroSoulTemplate.allowRecruit ? DataMngr.GetText("UITXT_CHARACTER_SOUL_TEXT1") : DataMngr.GetText("UITXT_CHARACTER_SOUL_TEXT2");
			}
			case DropsObjectTable.eObjectType.HERO:
				return _dropsTemp.charTemplate.shortDesc;
			case DropsObjectTable.eObjectType.GIRL:
				return _dropsTemp.girlTemplate.giftText;
			default:
				return "";
		}
	}
	
	// 获取拥有数量
	private int GetGoodsCount( DropsObjectTable.Template _dropsTemp )
	{
		// Owned count for stackable goods comes from the item or hero soul inventory, 0 when none
		// is found.
		int tcount = 0;
		switch(_dropsTemp.objType)
		{
			case DropsObjectTable.eObjectType.ITEM:
			case DropsObjectTable.eObjectType.SKILLBOOK:
			case DropsObjectTable.eObjectType.ONCEEQUIP:
			case DropsObjectTable.eObjectType.BUFFITEM:
			case DropsObjectTable.eObjectType.ENERGY:
			case DropsObjectTable.eObjectType.HONOR:
			case DropsObjectTable.eObjectType.VITALITY:
			{
				ItemInfo item = Game.GetInstance().home.logicMainChar.myItem.GetItem(_dropsTemp.itemTemplate.prototypeID);
				if(item != null) tcount = item.count;
				return tcount;
			}
			case DropsObjectTable.eObjectType.EQUIP:
				// Equipment, heroes and girls always report 1 without checking the inventory.
				tcount = 1;
				return tcount;
			case DropsObjectTable.eObjectType.HEROSOUL:
			{
				HeroSoulInfo soul = Game.GetInstance().home.logicMainChar.myHeroSoul.GetHeroSoul(_dropsTemp.heroSoulTemplate.prototypeID);
				if(soul != null) tcount = soul.count;
				return tcount;
			}
			case DropsObjectTable.eObjectType.HERO:
				tcount = 1;
				return tcount;
			case DropsObjectTable.eObjectType.GIRL:
				tcount = 1;
				return tcount;
			default:
				return tcount;
		}
	}

	//*******************************
	// 窗口回调函数begin
	//*******************************

	protected override bool OnDialogInit(GameObject parent)
	{
		// Loads the prefab under the parent; InitComponents needs wgInstance, so it only runs
		// after both checks pass.
		if (!CreateByRes("UI/widgets/ui_store/ui_item_dialog", parent))
			return false;

		if (null == wgInstance)
		{
			Debug.LogError("not found widget profeb [ui_item_dialog]");
			return false;
		}

		// 初始化组件
		InitComponents();

		return true;
	}

	protected override void OnDialogFinish()
	{
		Instance = null;
	}

	protected override bool OnDialogRefresh()
	{
		return true;
	}

	protected override void OnDialogShowSelf()
	{
		if(mItemData == null ) { Debug.LogError("shop item is null"); return; }

		// The shop template links to the drop template that describes what is sold.
		ShopTable.Template shopTemp =  mItemData.template;
		DropsObjectTable.Template dropsTemp = shopTemp.itemTemplate;
		
		labelName.text = dropsTemp.GetDropName();
		if(dropsTemp != null)
		{
			labelEffectDesc.text = GetEffectDesc(dropsTemp);
			labelDesc.text = GetShortDesc(dropsTemp);
			labelOwnNum.text = string.Format(DataMngr.GetText("UITXT_COMMON_HAVE_NUM"), GetGoodsCount(dropsTemp));
		}
		
		// tooltip
		dropItem.ShowWithDropTemplate(dropsTemp, shopTemp.itemCount);

		SUITools.SetCurrency(shopTemp, spCurrencyIcon);
		
		// Sets the buy button state and quantity-tool visibility before the quantity or price text
		// is filled in.
		CheckEnabelBuy();
		if(isShowBuyTools)
		{
			SetBuyNum(1);
		}
		else
		{
			// Honor store purchases show only the price of a single unit.
			labelGoldNum.text = mItemData.price.ToString();
		}
	}

	protected override void OnDialogHideSelf()
	{
		// Clearing the item makes OnBuy and CheckEnabelBuy do nothing until the dialog is opened
		// again.
		mItemData = null;
	}

	//*******************************
	// 窗口回调函数end
	//*******************************

	private void OnAdd(GameObject button)
	{
		SetBuyNum(mBuyNum+1);
	}
	private void OnSub(GameObject button)
	{
		SetBuyNum(mBuyNum-1);
	}
	private void OnMax(GameObject button)
	{
		CalculateTenNum();
		// From 1 it jumps to the step itself, otherwise it adds the step. Example: 500 gold, price
		// 20: 1 goes to 10, then 20, then 25 (the step shrinks to 5), then stays at 25.
		int tn = (mBuyNum == 1) ? mTenNum : (mBuyNum + mTenNum);
		if(mMaxNum < tn || mBuyNum == tn)
			return;
		SetBuyNum(tn);
	}
	private void OnMin(GameObject button)
	{
		SetBuyNum(1);
	}
	// 点击取消
	private void OnClickCancel( GameObject button )
	{
		HideSelf();
	}

	/// <summary>
	/// Checks VIP level, character level, currency and stock in that order and returns the code of
	/// the first that fails, or BUY_CHECK_ENABEL, while also setting the buy button and
	/// quantity-tool visibility.
	/// </summary>
	private int CheckEnabelBuy()
	{
		if(mItemData == null) return -1;
		
		ShopTable.Template shopTemp =  mItemData.template;
		
		layerBuyTools.gameObject.SetActive(true);
		btnBuy.isEnabled = true;
		if(Game.GetInstance().home.logicMainChar.VIPLevel < shopTemp.vipLvLimit)
		{
			layerBuyTools.gameObject.SetActive(false);
			btnBuy.isEnabled = false;
			return BUY_CHECK_VIP;
		}
		
		if(Game.GetInstance().home.logicMainChar.character.level < shopTemp.levelLimit)
		{
			layerBuyTools.gameObject.SetActive(false);
			btnBuy.isEnabled = false;
			return BUY_CHECK_LEVEL;
		}
		
		// Compares only the unit price with the balance of the item's currency.
		if (!IsCurrencyEnough())
		{
			btnBuy.isEnabled = true;
			layerBuyTools.gameObject.SetActive(false);
			return BUY_CHECK_GOLD;
		}
		
		if(shopTemp.stockNum != 0)
		{
			layerBuyTools.gameObject.SetActive(false);
			// Remaining stock; zero or less means the limit is used up.
			int tnum = shopTemp.stockNum - mItemData.purchased;
			if(tnum <= 0)
			{
				layerBuyTools.gameObject.SetActive(false);
				btnBuy.isEnabled = false;
				return BUY_CHECK_STOCK;
			}
		}
		
		btnBuy.isEnabled = true;
		// Quantity tools show only when every check passed and the dialog was opened from the
		// shop.
		layerBuyTools.gameObject.SetActive(isShowBuyTools);
		return BUY_CHECK_ENABEL;
	}
	
	//*******************************
	// 购买回调
	//*******************************
	private void OnClickBuy( GameObject obj)
	{
		// OnBuy must run first because hiding clears mItemData.
		OnBuy();
		HideSelf();
	}
	
	// 购买物品
	private void OnBuy()
	{
		if(mItemData != null )
		{
			// Re-runs the checks at click time so the path follows the player's current state.
			int op = CheckEnabelBuy();
			ShopTable.Template shopTemp =  mItemData.template;
			if(op == BUY_CHECK_VIP)
			{
				SUITips.GetInstance().ShowWithMsg(string.Format(DataMngr.GetText("UITXT_SHOP_NO_VIP"), shopTemp.vipLvLimit));
				return;
			}
			else if(op == BUY_CHECK_LEVEL)
			{
				SUITips.GetInstance().ShowWithMsg(string.Format(DataMngr.GetText("UITXT_SHOP_NO_LEVEL"), shopTemp.levelLimit));
				return;
			}
			else if(op == BUY_CHECK_STOCK)
			{
				SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_SHOP_NO_NUM"));
				return ;
			}
			else if(op == BUY_CHECK_GOLD)
			{
				if(mItemData.template.costType == 1)
				{
					// costType 1 is gold, so a shortage opens the recharge prompt.
					SUIMessagebox.GetInstance().ShowRechargeGold();
				}
				else
				{
					if(mBuyNum == 0)
						mBuyNum = 1;
					UILogic.GetInstance().BuyItemFromShop(mItemData.template.protoId, mBuyNum);
				}
				return;
			}
			else if(op == BUY_CHECK_ENABEL)
			{
				// 检查库存
				if(shopTemp.stockNum != 0)
				{
					// Example: stockNum 10 and purchased 9 leave 1, so exactly one is bought
					// whatever quantity was chosen.
					int tnum = shopTemp.stockNum - mItemData.purchased;
					if(tnum == 1)
					{
						UILogic.GetInstance().BuyItemFromShop(mItemData.template.protoId, 1);
						return;
					}
				}

				// 检查金币数量
				int tgold = Game.GetInstance().home.logicMainChar.gold / mItemData.price;
				if(tgold == 1)
				{
					UILogic.GetInstance().BuyItemFromShop(mItemData.template.protoId, 1);
					return;
				}

				UILogic.GetInstance().BuyItemFromShop(mItemData.template.protoId, mBuyNum);
				return ;
			}
		}
	}
	
	// 货币是否足够
	private bool IsCurrencyEnough()
	{
		bool have = true;
		int currency = 0;
		// costType 1 is gold, 2 money and 3 arena honor; any other value falls back to gold.
		if(mItemData.template.costType == 1)
		{
			currency = Game.GetInstance().home.logicMainChar.gold;
		}
		else if(mItemData.template.costType == 2)
		{
			currency = Game.GetInstance().home.logicMainChar.money;
		}
		else if(mItemData.template.costType == 3)
		{
			currency = Game.GetInstance().home.logicMainChar.myArena.honor;
		}
		else
		{
			currency = Game.GetInstance().home.logicMainChar.gold;
		}
		
		if(mItemData.price > currency)
			have = false;
		return have;
	}
}
