/*
 * Lists recharge offers in a scroll view and passes a chosen offer to PlatformMngr.Recharge when
 * its buy button is clicked. UpdateRecharge rebuilds the offer list from the data tables and asks
 * the scroll view to show that many entries. Each MyScrollItem row fetches its offer by currIndex
 * through GetItemData. OnRefresh forwards to the scroll view only while the content object is
 * active. OnShow fills the list before it activates the object and then sends a recharge sync
 * message.
 */
using UnityEngine;
using System.Collections.Generic;


class SUIRechargeContent
{
	/// <summary>
	/// One row of the list. It shows whichever offer its currIndex maps to in the owner's list, so
	/// the same row object can show different offers.
	/// </summary>
	class MyScrollItem:SUIScrollItem
	{
		private SUIRechargeContent pUIThis = null;
		
		private UISprite         spIcon = null;
		private GameObject       layerRewardMark  = null;

		private GameObject       layerMonthCardDetail = null;
		private UILabel          labelMonthCardTitle  = null;
		private UILabel          labelMonthCardReward = null;
		
		private UILabel          labelMonthCardRemain = null;
		private UILabel          labelGoldNum  = null;
		private UILabel          labelName     = null;
		private UILabel          labelNormalPrice = null;
		private SUIImageButton   btnBuy        = null;
		
		/// <summary>
		/// Set only for the offer with prototype ID 7. While set, OnTimeRefresh updates the
		/// remaining-time label and OnBuy refuses the purchase.
		/// </summary>
		bool                     isTiming      = false;
		
		/// <summary>
		/// Last offer drawn in this row. UpdateItemData compares its prototype ID to skip rewriting
		/// the name, icon and price when the same offer is shown again.
		/// </summary>
		private RechargeTable.Template  itemData = null;
		
		
		public MyScrollItem(SUIRechargeContent pThis_, GameObject parent, int index)
		{
			pUIThis = pThis_;
			
			itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_recharge_vip/ui_recharge_item", parent);
			itemObject.name = string.Format("ui_recharge_item_{0}", index);

			Transform tr = itemObject.transform;

			Init(tr);
		}

		public void Init(Transform trans)
		{
			layerRewardMark = trans.FindChild("layer_reward_mark").gameObject;
			layerMonthCardDetail = trans.FindChild("layer_monthcard_detail").gameObject;
			labelMonthCardTitle = layerMonthCardDetail.transform.FindChild("label_monthcard_detail").GetComponent<UILabel>();
			labelMonthCardTitle.text = DataMngr.GetText("UITXT_YUEKA_TEXT");
			labelMonthCardReward = layerMonthCardDetail.transform.FindChild("label_reward_value").GetComponent<UILabel>();
			labelMonthCardRemain = trans.FindChild("label_monthcard_remain").GetComponent<UILabel>();
			labelName  = trans.FindChild("label_name").GetComponent<UILabel>();
			spIcon     = trans.FindChild("sp_recharge_icon").GetComponent<UISprite>();
			labelGoldNum  = trans.FindChild("label_gold_value").GetComponent<UILabel>();
			labelNormalPrice = trans.FindChild("label_pay_value").GetComponent<UILabel>();
			btnBuy     = trans.FindChild("btn_buy").GetComponent<SUIImageButton>();
			btnBuy.onBtnClick = OnBuy;
		}
		
		public override void Finish()
		{
			GameObject.Destroy(itemObject);
			itemObject = null;
			itemData = null;
		}
		
		public override void UpdateItemData()
		{
			// Per-offer flags are reset first because the row may have shown a different offer
			// before.
			layerRewardMark.SetActive(false);
			isTiming = false;
			
			RechargeTable.Template itemData = pUIThis.GetItemData(currIndex);
			// An index past the end of the list hides the row. Forgetting the cached offer makes
			// the next valid offer repaint fully.
			if (itemData == null)
			{
				NGUITools.SetActive(itemObject, false);
				this.itemData = null;
				return;
			}
			
			NGUITools.SetActive(itemObject, true);
			layerMonthCardDetail.SetActive(false);
			labelMonthCardRemain.gameObject.SetActive (false);
			if (itemData.prototypeID == 7)
			{
				isTiming = true;
			}
			else if (!Game.GetInstance().home.logicMainChar.myOrderState.GetPayFlag(itemData.prototypeID))
			{
				if (itemData.mFirstTimeReward == 3)
				{
					layerRewardMark.SetActive(true);
				}
			}

			// The gold amount is written on every update, but the name, icon and price below are
			// written only when the offer changes.
			labelGoldNum.text = itemData.mGoldNum.ToString();
			
			if (this.itemData != null && this.itemData.prototypeID == itemData.prototypeID)
			{
				this.itemData = itemData;
				return;
			}
			
			this.itemData = itemData;
			labelName.text = this.itemData.mName;
			spIcon.spriteName = this.itemData.mIconName;
			labelNormalPrice.text = this.itemData.mPriceString;
		}
		
		public override void OnTimeRefresh()
		{
			if (isTiming)
			{
				// Both values are tick counts wrapped in DateTime so they can be compared and
				// subtracted.
				System.DateTime dateTimeExpiry = new System.DateTime(Game.GetInstance().home.logicMainChar.myOrderState.GetMonthOrderExpiryTicks());
                System.DateTime dateTimeServer = new System.DateTime(Game.GetInstance().serverTime.GetServerTicks());
                
                if (dateTimeExpiry > dateTimeServer)
                {
                	ActiveMonthCard(dateTimeExpiry, dateTimeServer);
                }
                else
           		{
					DeactiveMonthCard();
					// After expiry, isTiming is cleared, so later ticks stop checking and OnBuy no
					// longer blocks this offer.
					isTiming = false;
				}
			}
		}
		
		void ActiveMonthCard(System.DateTime _dateTimeExpiry, System.DateTime _dateTimeServer)
		{
			System.TimeSpan ts;
			ts = new System.TimeSpan();
			// TimeSpan.Days truncates. With 2 days 23 hours left, 2 is shown; anything under a
			// full day falls to the second text.
			ts = _dateTimeExpiry - _dateTimeServer;
			
			if (ts.Days > 0)
			{
				labelMonthCardRemain.text = string.Format(DataMngr.GetText("UITXT_YUEKA_LAST_DAY"), ts.Days);
			}
			else
			{
				labelMonthCardRemain.text = DataMngr.GetText("UITXT_YUEKA_LAST_DAY2");
			}
			
			labelMonthCardRemain.gameObject.SetActive (true);
			
			layerMonthCardDetail.SetActive(false);
		}
		
		void DeactiveMonthCard()
		{
			labelMonthCardRemain.gameObject.SetActive (false);
			
			// The reward value shown comes from daily quest template 1.
			labelMonthCardReward.text = DataMngr.GetDailyQuestTemplate(1).rewardNum.ToString();
			layerMonthCardDetail.SetActive(true);
		}
		
		void OnBuy(GameObject eventObj)
		{
			// isTiming is checked before itemData, so the timed offer shows a tip instead of
			// starting a purchase.
			if (isTiming)
			{
				SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_YUEKA_CANNOT_BUY"));
				return;
			}
			if (itemData != null)
			{
                //调用平台函数进行购买
                PlatformMngr.GetInstance().Recharge(itemData);
			}
		}
	}

	GameObject mContentObj = null;
	SUIImageButton btnFirstTime = null;

	SUIScrollView mScrollView = null;

	/// <summary>
	/// Offers in the order the dictionary enumerates them. The list is rebuilt by each
	/// UpdateRecharge and read by rows through GetItemData.
	/// </summary>
	List<RechargeTable.Template> rechargeTemplateList = null;

	public SUIRechargeContent(GameObject _contentObj)
	{
		mContentObj = _contentObj;

		btnFirstTime = mContentObj.transform.FindChild ("btn_first_time").GetComponent<SUIImageButton>();
		btnFirstTime.onBtnClick = OnClickBtnFirstTime;

		UIScrollView scrollView = mContentObj.transform.FindChild("scroll_view").GetComponent<UIScrollView>();
		UIGrid grid = mContentObj.transform.FindChild("scroll_view/grid").GetComponent<UIGrid>();
		
		// The number of rows comes from the scroll view, not from the offer count, and each row is
		// parented to the grid.
		mScrollView = new SUIScrollView(scrollView, grid);
		int itemCount = mScrollView.GetItemCount();
		for (int i = 0; i < itemCount; i++)
		{
			MyScrollItem item = new MyScrollItem(this, grid.gameObject, i);
			mScrollView.AddItem(item);
		}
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
		if (mContentObj.activeSelf)
		{
			mScrollView.OnRefresh();
		}
		

		return true;
	}
	
	public void OnShow()
	{
		UpdateRecharge();
		// UpdateRecharge runs before activation, so the rows already hold offer data when they
		// first appear.
		mContentObj.SetActive(true);

		UILogic.GetInstance().SendMsg(UIMsgEnum.SYNC_RECHARGE, null);
	}

	public void OnHide()
	{
		mContentObj.SetActive(false);
	}
	
	public RechargeTable.Template GetItemData(int index)
	{
		// With 5 offers, index 5 or -1 returns null, which a row treats as a signal to hide
		// itself.
		if (rechargeTemplateList.Count-1 < index  || index < 0)
		{
			return null;
		}
		return rechargeTemplateList[index];
	}
	
	public void UpdateRecharge()
	{
		SetFirstTimeBtnStatus ();

		Dictionary<int, RechargeTable.Template> templateDict = new Dictionary<int, RechargeTable.Template>();
		// The new dictionary allocated on the line above is replaced at once by the table's own
		// dictionary.
		templateDict = DataMngr.GetAllRechargeTemplate();
		rechargeTemplateList = new List<RechargeTable.Template>();

		foreach(KeyValuePair<int, RechargeTable.Template> dict in templateDict)
		{
			rechargeTemplateList.Add(dict.Value);
		}
		
		int num = rechargeTemplateList.Count;
		
        // Rows read rechargeTemplateList through GetItemData, so the list must be rebuilt before
        // this call.
        mScrollView.ShowToIndex(-1, num);
	}

	private void SetFirstTimeBtnStatus()
	{
		// The first-time button stays visible until the order state reports the first pay reward
		// as received.
		if (Game.GetInstance().home.logicMainChar.myOrderState.isGetFirstPayReward())
		{
			btnFirstTime.gameObject.SetActive(false);			
		}
		else
		{
			btnFirstTime.gameObject.SetActive(true);
		}
	}
	
	public void OnClickBtnFirstTime (GameObject _obj)
	{
		Game.GetInstance().uiFirstChargeWin.ShowSelf (); 
	}
}
