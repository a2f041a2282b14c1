/*
 * Runs the three-tier gacha window: copper, silver and gold are gacha types 0, 1 and 2, in that
 * order. InitComponents fills parallel per-type lists of price labels, timer labels and paid and
 * free buttons, so list index i matches type i everywhere. Showing the window fills prices,
 * free-draw timers and first-draw banners and registers the reply and guide message handlers;
 * hiding it unregisters them. A click checks gold for paid draws, sends the request and shows a
 * waiting overlay. The reply hides the overlay, refreshes the banners and hands the result to the
 * result widget. Refresh ticks recompute the countdown labels while the window is open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Elvaro.Proto;

/// <summary>
/// 转蛋
/// </summary>
class SUIGacha : SUIWinFull
{
	/// <summary>
	/// Result widget created in InitComponents and finished in OnWinFinish.
	/// </summary>
	SUIGachaResult uiGachaResult;

	SUIImageButton btnGachaCopper;
	SUIImageButton btnGachaSilver;
	SUIImageButton btnGachaGold;
	SUIImageButton btnFreeGachaCopper;
	SUIImageButton btnFreeGachaSilver;
	SUIImageButton btnFreeGachaGold;

	UILabel labelNumCopper;
	UILabel labelNumSilver;
	UILabel labelNumGold;
	UILabel labelTimeCopper;
	UILabel labelTimeSilver;
	UILabel labelTimeGold;
	UILabel labelFirstSilver;
	UILabel labelFirstGold;
	GameObject layerFirstSilver;
	GameObject layerFirstGold;

	/// <summary>
	/// These four lists are indexed by gacha type. Their order comes from the Add calls in
	/// InitComponents: copper, silver, gold.
	/// </summary>
	List<UILabel> listLabelNum;
	List<UILabel> listLabelTime;
	List<SUIImageButton> listBtn;
	List<SUIImageButton> listFreeBtn;

	public SUIGacha()
	{
		// The lists are created here, before OnWinInit calls InitComponents to fill them.
		listLabelNum = new List<UILabel>();
		listLabelTime = new List<UILabel>();
		listBtn = new List<SUIImageButton>();
		listFreeBtn = new List<SUIImageButton>();
	}

	//+virtual
	protected override bool OnWinInit(GameObject parent)
	{
		// Fails if the resource cannot be created or no widget instance results. In either case
		// InitComponents is not run.
		if (CreateByRes("UI/widgets/ui_gacha/ui_gacha", parent) == false)
		{
			return false;
		}
		if (null == wgInstance)
		{
			Debug.LogError("not found widget profeb [" + "ui_gacha" + "]");
			return false;
		}

		InitComponents();

		return true;
	}
    protected override void OnWinFinish()
	{
		listLabelNum.Clear();
		listLabelNum = null;
		listLabelTime.Clear();
		listLabelTime = null;
		listBtn.Clear();
		listBtn = null;
		listFreeBtn.Clear();
		listFreeBtn = null;

		uiGachaResult.Finish();
		uiGachaResult = null;
	}
    protected override bool OnWinRefresh()
	{
		// Called repeatedly. While closed it skips work but still reports success. While open it
		// redraws the countdowns so the timers tick.
		if (IsOpen() == false)
			return true;

		UpdateGachaTime();
		
		return true;
	}
	protected override void OnWinShowSelf()
	{
		btnGachaCopper.gameObject.SetActive(true);
		btnGachaSilver.gameObject.SetActive(true);
		btnGachaGold.gameObject.SetActive(true);

		for (int i = 0; i < listLabelNum.Count; ++i)
		{
			// The loop index is used directly as the gacha type to fetch each type's gold price.
			GachaInfo info = Game.GetInstance().home.logicMainChar.myGacha.GetGachaWithType(i);
			listLabelNum[i].text = info.payGold.ToString();
		}

		UpdateGachaTime();
		UpdateIsFirst();

		// Handlers are registered on show and removed in OnWinHideSelf, so replies and guide
		// notifications reach this window only while it is shown.
		RegisterMsg(UIMsgEnum.GACHA_REPLY, this.OnGachaReply);
		RegisterMsg(UIMsgEnum.GUIDE_TO_NEXT, this.OnGuide);
		//引导note(不要删):NewerGuideProc (Word+XML) 自动引在做，不要改动！！！
		SUIGuide.GetInstance().ReadyToShow();
		//引导note(不要删):NewerGuideProc (Word+XML) 自动引在做，不要改动！！！
	}
	protected override void OnWinHideSelf()
	{
		UnregisterMsg(UIMsgEnum.GACHA_REPLY, this.OnGachaReply);
		UnregisterMsg(UIMsgEnum.GUIDE_TO_NEXT, this.OnGuide);
	}
	protected override void OnWinBaseShowEnd()
	{
		//引导note(不要删):NewerGuideProc (Word+XML) 自动引在做，不要改动！！！
		CheckGuide();
		//引导note(不要删):NewerGuideProc (Word+XML) 自动引在做，不要改动！！！
	}
	//-virtual

	void InitComponents()
	{
		// All lookups are relative to content_main. Each tier object holds the same child names.
		Transform root = wgInstance.GetComponent<Transform>().FindChild("content_main");

		Transform palCopper = root.FindChild("obj_copper");
		btnGachaCopper = (palCopper.FindChild("btn_gacha")).gameObject.GetComponent<SUIImageButton>();
		btnGachaCopper.onBtnClick = this.OnClick;
		btnFreeGachaCopper = palCopper.FindChild("btn_freeGacha").gameObject.GetComponent<SUIImageButton>();
		btnFreeGachaCopper.onBtnClick = this.OnClick;
		labelNumCopper = palCopper.FindChild("btn_gacha/label_goldNum").gameObject.GetComponent<UILabel>();
		// The Add calls for each tier must stay in copper, silver, gold order to keep list indices
		// equal to gacha types.
		listLabelNum.Add(labelNumCopper);
		labelTimeCopper = palCopper.FindChild("label_gachaTime").gameObject.GetComponent<UILabel>();
		listLabelTime.Add(labelTimeCopper);
		listBtn.Add(btnGachaCopper);
		listFreeBtn.Add(btnFreeGachaCopper);


		Transform palSilver = root.FindChild("obj_silver");
		btnGachaSilver = palSilver.FindChild("btn_gacha").gameObject.GetComponent<SUIImageButton>();
		btnGachaSilver.onBtnClick = this.OnClick;
		btnFreeGachaSilver = palSilver.FindChild("btn_freeGacha").gameObject.GetComponent<SUIImageButton>();
		btnFreeGachaSilver.onBtnClick = this.OnClick;
		labelNumSilver = palSilver.FindChild("btn_gacha/label_goldNum").gameObject.GetComponent<UILabel>();
		listLabelNum.Add(labelNumSilver);
		labelTimeSilver = palSilver.FindChild("label_gachaTime").gameObject.GetComponent<UILabel>();
		listLabelTime.Add(labelTimeSilver);
		listBtn.Add(btnGachaSilver);
		listFreeBtn.Add(btnFreeGachaSilver);
		layerFirstSilver = palSilver.FindChild("layer_first").gameObject;
		labelFirstSilver = palSilver.FindChild("layer_first/label_first").gameObject.GetComponent<UILabel>();
		labelFirstSilver.text = DataMngr.GetText("UITXT_GACHA_FIRST_1");

		Transform palGold = root.FindChild("obj_gold");
		btnGachaGold = palGold.FindChild("btn_gacha").gameObject.GetComponent<SUIImageButton>();
		btnGachaGold.onBtnClick = this.OnClick;
		btnFreeGachaGold = palGold.FindChild("btn_freeGacha").gameObject.GetComponent<SUIImageButton>();
		btnFreeGachaGold.onBtnClick = this.OnClick;
		labelNumGold = palGold.FindChild("btn_gacha/label_goldNum").gameObject.GetComponent<UILabel>();
		listLabelNum.Add(labelNumGold);
		labelTimeGold = palGold.FindChild("label_gachaTime").gameObject.GetComponent<UILabel>();
		listLabelTime.Add(labelTimeGold);
		listBtn.Add(btnGachaGold);
		listFreeBtn.Add(btnFreeGachaGold);
		layerFirstGold = palGold.FindChild("layer_first").gameObject;
		labelFirstGold = palGold.FindChild("layer_first/label_first").gameObject.GetComponent<UILabel>();
		labelFirstGold.text = DataMngr.GetText("UITXT_GACHA_FIRST_2");

		uiGachaResult = SUIMngr.GetInstance().CreateWidget<SUIGachaResult>();
	}

	void UpdateIsFirst()
	{
		GachaInfo info = Game.GetInstance().home.logicMainChar.myGacha.GetGachaWithType(1);
		// The silver first-draw banner shows only until that type has been paid for once.
		layerFirstSilver.SetActive(!info.hasPaid);

		info = Game.GetInstance().home.logicMainChar.myGacha.GetGachaWithType(2);
		// Gold banner: unpaid shows the first-draw text; a rewardCount of 1 shows the "this time"
		// text; a higher count, such as 3, is formatted into the "next" text; 0 or below hides the
		// banner.
		int count = info.rewardCount;
		if (!info.hasPaid)
		{
			layerFirstGold.SetActive(true);
			labelFirstGold.text = DataMngr.GetText("UITXT_GACHA_FIRST_2");
		}
		else if (count == 1)
		{
			layerFirstGold.SetActive(true);
			labelFirstGold.text = DataMngr.GetText("UITXT_GACHA_THISTIME");
		}
		else if (count > 1)
		{
			layerFirstGold.SetActive(true);
			labelFirstGold.text = string.Format(DataMngr.GetText("UITXT_GACHA_NEXT_1"), count);
		}
		else
		{
			layerFirstGold.SetActive(false);
		}
	}

	void UpdateGachaTime()
	{
		for (int i = 0; i < listLabelTime.Count; ++i)
		{
			GachaInfo info = Game.GetInstance().home.logicMainChar.myGacha.GetGachaWithType(i);
			// Type 0 checks for no remaining free draws before the cooldown. The other types check
			// the cooldown first, so a running cooldown wins over an exhausted count for them. Any
			// case that does not continue falls through to the free-draw display.
			if (i == 0)
			{
				if (info.freeCount == 0)
				{
					listLabelTime[i].text = DataMngr.GetText("UITXT_GACHA_FREE_NUMBER_NULL");
					listBtn[i].gameObject.SetActive(true);
					listFreeBtn[i].gameObject.SetActive(false);
					continue;
				}
				else if (info.freeCDSecond > 0)
				{
					// The remaining time is the target date minus now, clamped to zero if already
					// passed.
					TimeSpan span = info.freeCDDate - System.DateTime.Now;
					span = TimeSpan.FromSeconds(span.TotalSeconds);
					if (span.TotalSeconds < 0)
						span = TimeSpan.Zero;
					// Days are folded into hours so the label can exceed 24 hours. For example, 1
					// day 2 h 5 m 9 s formats as 26:05:09.
					int hour = span.Days * 24 + span.Hours;
					string value = string.Format("{0:00}:{1:00}:{2:00}", hour, span.Minutes, span.Seconds);
					listLabelTime[i].text = string.Format(DataMngr.GetText("UITXT_GACHA_CD_TIME"), value);
					listBtn[i].gameObject.SetActive(true);
					listFreeBtn[i].gameObject.SetActive(false);
					continue;
				}
			}
			else
			{
				if (info.freeCDSecond > 0)
				{
					TimeSpan span = info.freeCDDate - System.DateTime.Now;
					span = TimeSpan.FromSeconds(span.TotalSeconds);
					if (span.TotalSeconds < 0)
						span = TimeSpan.Zero;
					int hour = span.Days * 24 + span.Hours;
					string value = string.Format("{0:00}:{1:00}:{2:00}", hour, span.Minutes, span.Seconds);
					listLabelTime[i].text = string.Format(DataMngr.GetText("UITXT_GACHA_CD_TIME"), value);
					listBtn[i].gameObject.SetActive(true);
					listFreeBtn[i].gameObject.SetActive(false);
					continue;
				}
				else if (info.freeCount == 0)
				{
					listLabelTime[i].text = DataMngr.GetText("UITXT_GACHA_FREE_NUMBER_NULL");
					listBtn[i].gameObject.SetActive(true);
					listFreeBtn[i].gameObject.SetActive(false);
					continue;
				}
			}

			// A free draw is available: the label shows the free count against the maximum, and
			// the free button replaces the paid one.
			listLabelTime[i].text = string.Format(DataMngr.GetText("UITXT_GACHA_FREE_NUMBER"), info.freeCount, info.maxCount);
			listBtn[i].gameObject.SetActive(false);
			listFreeBtn[i].gameObject.SetActive(true);
		}
	}

	void OnClick(GameObject button)
	{
		// Paid buttons compare the character's gold with the type's price and open the recharge
		// prompt instead of sending a request when gold is short. Free buttons skip this check.
		int gold = Game.GetInstance().home.logicMainChar.gold;
		if (button == btnGachaCopper.gameObject)
		{
			GachaInfo info = Game.GetInstance().home.logicMainChar.myGacha.GetGachaWithType(0);
			if (gold < info.payGold)
			{
				SUIMessagebox.GetInstance().ShowRechargeGold();
				return;
			}
			OnGacha(0);
		}
		else if (button == btnGachaSilver.gameObject)
		{
			GachaInfo info = Game.GetInstance().home.logicMainChar.myGacha.GetGachaWithType(1);
			if (gold < info.payGold)
			{
				SUIMessagebox.GetInstance().ShowRechargeGold();
				return;
			}
			OnGacha(1);
		}
		else if (button == btnGachaGold.gameObject)
		{
			GachaInfo info = Game.GetInstance().home.logicMainChar.myGacha.GetGachaWithType(2);
			if (gold < info.payGold)
			{
				SUIMessagebox.GetInstance().ShowRechargeGold();
				return;
			}
			OnGacha(2);
		}
		else if (button == btnFreeGachaCopper.gameObject)
		{
			OnGacha(0);
		}
		else if (button == btnFreeGachaSilver.gameObject)
		{
			OnGacha(1);
		}
		else if (button == btnFreeGachaGold.gameObject)
		{
			OnGacha(2);
		}
	}

	/// <summary>
	/// 转蛋请求
	/// </summary>
	void OnGacha(int gachaType)
	{
		// The waiting overlay shown here is hidden in OnGachaReply.
		UILogic.GetInstance().GachaRequest(gachaType);
		SUIWaiting.GetInstance().ShowSelf();
	}
	void OnGachaReply(object eventParam, Subject subject)
	{
		SUIWaiting.GetInstance().HideSelf();
		UpdateIsFirst();

		// The reply is cast to GachaReply. Its character instance, soul count, soul ID and split
		// flag are passed unchanged to the result widget.
		GachaReply reply = (GachaReply)eventParam;
		int soulCount = reply.heroSoulCount;
		int soulPID = reply.heroSoulPID;
		long charInstanceID = reply.charInstanceID;
		bool bSplit = reply.heroSplit;

		uiGachaResult.ShowWithResult(charInstanceID, soulCount, soulPID, bSplit);
	}
	// ---
	// 引导相关：
	// 引导note(不要删):NewerGuideProc (Word+XML) 自动引在做，不要改动！！！
	void CheckGuide()
	{
		// Once the fresh guide group is complete, the guide overlay is hidden. Otherwise the first
		// unfinished step of the two is shown: first pointing at the free gold button, then at the
		// close button.
		if (Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH))
		{
			SUIGuide.GetInstance().HideSelf();
			return;
		}

		if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击招将按钮"))
		{
			SUIGuide.GetInstance().ShowWithTouchUI("引导_点击招将按钮", btnFreeGachaGold.gameObject, SUIGuide.GUIDE_TEXT_POS.TOP_LEFT);
		}
		else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_关闭招将界面"))
		{
			SUIGuide.GetInstance().ShowWithTouchUI("引导_关闭招将界面", btnWinClose.gameObject, SUIGuide.GUIDE_TEXT_POS.TOP_LEFT);
		}
		else
		{
			SUIGuide.GetInstance().HideSelf();
		}
	}
	void OnGuide(object eventParam, Subject subject)
	{
		MyGuide.GuideNotify notify = (MyGuide.GuideNotify)eventParam;
		// Guide progress is re-evaluated only when the notified step is the named return-button
		// step.
		if (notify.m_curGuideIdx == "引导_点击返回按钮")
		{
			CheckGuide();
		}		
	}
	// 引导note(不要删):NewerGuideProc (Word+XML) 自动引在做，不要改动！！！
}
