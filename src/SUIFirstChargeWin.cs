/*
 * Shows the first-charge reward window: its button, its text and up to seven reward slots. On show
 * it listens for the pay-result and order-sync messages and copies the first-pay reward rows into
 * two parallel lists, one of drop templates and one of amounts. It then sets the button label from
 * the player's order state and has the nested MyChargeItem fill the slots, which it reads back
 * through GetItemData and GetAmount. A button click either opens recharge or requests the reward,
 * and the reply shows the drops and hides the window. Hiding stops the listening and empties both
 * lists, so each show rebuilds them.
 */
using UnityEngine;
using System.Collections.Generic;

class SUIFirstChargeWin : SUIWinFull
{
	/// <summary>
	/// Number of slot widgets (ui_item0 to ui_item6) that MyChargeItem binds; rows beyond this
	/// count are never shown.
	/// </summary>
	private static int mMaxItem = 7;
	
    private Transform content_item;

	private SUIImageButton btnOK;
	private UILabel label_btn;
	private UILabel label_1;
	private UILabel label_2;
	private UILabel label_3;
	private UILabel label_4;
		
	
	//掉落物品列表
	private List<DropsObjectTable.Template> mDropList = new List<DropsObjectTable.Template>();
	/// <summary>
	/// Parallel to mDropList: index i of both lists comes from the same first-pay row.
	/// </summary>
	private List<int> mAmount = new List<int>();

	private MyChargeItem mMyItem;
	
	//特效
	SUIRenderEffect mEffectBg;
	
	/// <summary>
	/// Any index outside 0..Count-1 gives null, e.g. with 3 drops, index 3 fails 3-1 &lt; 3 and
	/// returns null.
	/// </summary>
	public DropsObjectTable.Template GetItemData(int index)
	{
		if( mDropList.Count-1 < index || index < 0 )
		{
			return null;
		}
		
		return mDropList[index];
	}
	
	public int GetItemDataCount()
	{
		return mDropList.Count;
	}
	
	/// <summary>
	/// Same bounds rule as GetItemData, but an out-of-range index gives an amount of 0.
	/// </summary>
	public int GetAmount( int index )
	{
		if( mAmount.Count-1 < index ||  index < 0 )
		{
			return 0;
		}
		
		return mAmount[index];
	}
	
	/// <summary>
	/// Fails window init if the prefab cannot be created or no instance results; components are
	/// bound only after both checks pass.
	/// </summary>
	protected override bool OnWinInit( GameObject parent )
	{
		if( !CreateByRes("UI/widgets/ui_first_charge/ui_first_charge" , parent ) )
		{	
			return false;
		}
		
		if( null == wgInstance )
		{
			Debug.LogError("not found widget profeb [ui_first_charge]");
			return false;
		}
		
		InitComponents();
		
		return true;
	}

	protected override void OnWinFinish()
	{
		mDropList.Clear();
		mAmount.Clear();
		mDropList = new List<DropsObjectTable.Template>();
		mAmount = new List<int>();
		// After this, MyChargeItem's slot list is null, so setData must not run again on this
		// instance.
		mMyItem.Finish();
	}
	
	protected override bool OnWinRefresh()
	{
		return true;
	}

	protected override void OnWinShowSelf()
	{
		// Each RegisterMsg here is matched by an UnregisterMsg in OnWinHideSelf.
		RegisterMsg(UIMsgEnum.FIRST_PAY_RESULT , OnPayGetReply);
        RegisterMsg(UIMsgEnum.ORDER_STATE_SYNC ,OnSyncPay);

		List<FirstPayResTable.Template> tempList = DataMngr.getFirstPayResList();

		// Rows are appended, not replaced, so the lists must be empty first; OnWinHideSelf empties
		// them.
		for(int i = 0;i < tempList.Count;i++)
		{
			mDropList.Add(tempList[i].objTemplate);
			mAmount.Add(tempList[i].num);
		}

		setBtnData();
		// Must follow the list fill, since setData reads its slot data back through GetItemData
		// and GetAmount.
		mMyItem.setData();
	}

	protected override void OnWinHideSelf()
	{
        UnregisterMsg(UIMsgEnum.FIRST_PAY_RESULT, OnPayGetReply);
        UnregisterMsg(UIMsgEnum.ORDER_STATE_SYNC, OnSyncPay);
		
		mDropList.Clear();	
		mDropList = new List<DropsObjectTable.Template>();
		
		mAmount.Clear();
		mAmount = new List<int>();
		
		// The effect is set up in InitComponents and enabled again in MyChargeItem.setData, so it
		// is only disabled here.
		if( mEffectBg != null )
		{
			mEffectBg.Disable();
		}
	}

	protected override void OnWinBaseShowEnd()
	{
	}
	
	private void InitComponents()
	{
		// Each FindChild path must exist in the prefab, or the chained GetComponent call throws.
		Transform tf = wgInstance.GetComponent<Transform>();
		Transform tfContentMain = tf.FindChild("content_main");
		content_item = tfContentMain.FindChild("content_item");
		label_1 = content_item.FindChild("label_1").GetComponent<UILabel>();
		label_2 = content_item.FindChild("label_2").GetComponent<UILabel>();
		label_3 = content_item.FindChild("label_3").GetComponent<UILabel>();
		label_4 = content_item.FindChild("label_4").GetComponent<UILabel>();
		label_1.text = DataMngr.GetText( "UITXT_SHOUCHONG_TEXT1" );
		label_2.text = DataMngr.GetText( "UITXT_SHOUCHONG_TEXT2" );
		label_3.text = DataMngr.GetText( "UITXT_SHOUCHONG_TEXT3" );
		label_4.text = DataMngr.GetText( "UITXT_SHOUCHONG_TEXT4" );

		btnOK = content_item.FindChild("btn_ok").GetComponent<SUIImageButton>();
		label_btn = btnOK.transform.FindChild("Label").GetComponent<UILabel>();

		btnOK.onBtnClick = onClickReset;

        mEffectBg = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_item_frame_reward");

		// Built last because its constructor reads content_item.
		mMyItem = new MyChargeItem(this);
	}

	void setBtnData()
	{
		// Gainable is checked first; if neither state holds, the label keeps its previous text.
		if(Game.GetInstance().home.logicMainChar.myOrderState.IsFirstPayRewardGainable())
		{
			label_btn.text = DataMngr.GetText( "UITXT_SHOUCHONG_TEXT6" );
		}
		else if(Game.GetInstance().home.logicMainChar.myOrderState.isNotFirstPay())
		{
			label_btn.text = DataMngr.GetText( "UITXT_SHOUCHONG_TEXT5" );
		}

	}

	private void OnPayGetReply(object eventParam , Subject subject)
	{
		SUIWaiting.GetInstance().HideSelf();
		// Called before HideSelf because hiding clears both lists.
		SUIDropBox.GetInstance().showBabelWin(mDropList , mAmount);
		
		HideSelf();
	}

	void OnSyncPay(object eventParam, Subject subject)
	{
		// An order sync can change the pay state, so the label and slots are redrawn.
		setBtnData();
		mMyItem.setData();
	}

	private void onClickReset(GameObject o)
	{
		// With no first pay yet, the button opens recharge. With a reward to claim, it shows the
		// waiting overlay and queries; OnPayGetReply later hides the overlay.
		if(Game.GetInstance().home.logicMainChar.myOrderState.isNotFirstPay())
		{
			Game.GetInstance().uiRecharge.ShowWithRechargeContent();
		}
		else if(Game.GetInstance().home.logicMainChar.myOrderState.IsFirstPayRewardGainable())
		{
			SUIWaiting.GetInstance().ShowSelf();
			UILogic.GetInstance().QueryFirstPayReward();
		}
	}

	/// <summary>
	/// Owns the fixed set of reward slot widgets and fills them from the owning window's lists.
	/// </summary>
	class MyChargeItem
	{
		private SUIFirstChargeWin pUIThis;

		private List<SUITooltipItemWidget> dropItemList = null;

		private Transform mItem;

		public MyChargeItem(SUIFirstChargeWin pui)
		{
			pUIThis = pui;
			dropItemList = new List<SUITooltipItemWidget>();

			// Expects children named ui_item0 to ui_item6 under "items"; a missing one makes the
			// loop throw.
			mItem = pUIThis.content_item.FindChild("items");

			for( int i = 0; i < mMaxItem; ++i )
			{		
				string itemname = string.Format( "ui_item{0}" , i );

				GameObject obj = mItem.FindChild(itemname).gameObject;

				SUITooltipItemWidget drop = new SUITooltipItemWidget(obj);

				dropItemList.Add(drop);
			}


		}

		public void Finish()
		{
			if ( null != dropItemList)
			{
				dropItemList.Clear();
				dropItemList = null;
			}
		}

		public void setData()
		{
			int count = pUIThis.GetItemDataCount();

			// With no rows, the slots keep whatever they showed before.
			if(count == 0)
			{
					return;
			}
	
			// Clamps to the slot count: 9 rows show 7, while 4 rows show slots 0-3 and hide slots
			// 4-6.
			if( count > mMaxItem )
			{
				count = mMaxItem;
			}

			for(int i = 0; i < mMaxItem; ++i )
			{
				if(i < count)
				{
					dropItemList[i].widgetObj.SetActive(true);
					dropItemList[i].ShowWithDropTemplate( pUIThis.GetItemData(i), pUIThis.GetAmount(i) );
				}
				else
				{
					dropItemList[i].widgetObj.SetActive(false);
				}

				// Slots 0 and 1 each get the effect's texture on their texture_eff child. The
				// effect is stopped before the texture is assigned and played again afterwards.
				if( null != pUIThis.mEffectBg)
				{
					if( i == 0)
					{
						pUIThis.mEffectBg.Enable();		
						pUIThis.mEffectBg.Stop();
						dropItemList[i].widgetObj.transform.FindChild("texture_eff").GetComponent<UITexture>().mainTexture = pUIThis.mEffectBg.texture;
						pUIThis.mEffectBg.Play();	
					}
					
					if( i == 1)
					{
						pUIThis.mEffectBg.Enable();		
						pUIThis.mEffectBg.Stop();
						dropItemList[i].widgetObj.transform.FindChild("texture_eff").GetComponent<UITexture>().mainTexture = pUIThis.mEffectBg.texture;
						pUIThis.mEffectBg.Play();	
					}
				}
			}

			
		}


	}

}
