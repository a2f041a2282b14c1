/*
 * Drives the home-screen overlay: a header with the player's name, level, VIP tier, summed fight
 * score and experience bar, shortcut buttons, and a bottom row of seven function buttons that fold
 * and unfold with staggered tweens. InitComponents binds every widget and click handler once,
 * after the prefab is created; the later update and animation methods only use those cached
 * references. While the window is refreshed, the character info, button visibility and red-dot
 * badges are recomputed at most about once per second. Showing the window turns on home-scene
 * touch, runs the tutorial-guide check and subscribes to guide notifications; hiding it reverses
 * each of these steps.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Window subclass whose base calls the OnWinBase* hooks below; every widget field stays null until
/// OnWinBaseInit succeeds.
/// </summary>
internal class SUIMain : SUIWindow {
	UILabel					labelName;
	UILabel					labelLevel;
	UILabel					labelVip;
	UILabel					labelFightValue;
	UIProgressBar			barExp;
	UISprite				spHead;
	SUIImageButton			btnRecharge;
	SUIImageButton			btnSign;
	SUIImageButton			btnGift;
	SUIImageButton			btnMail;
	SUIImageButton			btnFirst;
	SUIImageButton			btnGM;
	//
	GameObject				layerButton;
	SUIImageButton			btnControl;
	SUIImageButton			btnSetting;
	SUIImageButton			btnTalent;
	SUIImageButton			btnFormation;
	SUIImageButton			btnChar;
	SUIImageButton			btnPack;
	SUIImageButton			btnTask;
	SUIImageButton			btnEquip;
	//
	GameObject				layerTalentNum;
	GameObject				layerCharNum;
	GameObject				layerEquipNum;
	GameObject				layerFormationNum;
	GameObject				layerPackNum;
	GameObject				layerMailNum;
	GameObject				layerTaskNum;
	GameObject				layer7DayGiftNum;
	GameObject				layerSignNum;
	GameObject				layerVipNum;
	GameObject				layerFirstNum;
	UILabel					labelMailNum;

	/// <summary>
	/// Row containers of the seven bottom buttons, in the order task, talent, char, equip,
	/// formation, pack, setting; index order sets the stagger of the show and hide tweens.
	/// </summary>
	List<GameObject>		listBtn;
	/// <summary>
	/// Starts true because the bottom row begins unfolded; OnButtonControl flips it before
	/// animating, and OnBtnShowEnd reads it afterward.
	/// </summary>
	bool					isShowBtn = true;
	/// <summary>
	/// Vertical offset added to mBtnStartPos for the folded position, so folded buttons sit 30
	/// units below their shown height.
	/// </summary>
	float					mBtnOffsetPos = -30.0f;
	float					mBtnShowTime = 0.2f;
	/// <summary>
	/// Per-button delay step. With seven buttons, the seventh starts 6 * 0.08 = 0.48 s late and
	/// ends at 0.48 + 0.2 = 0.68 s.
	/// </summary>
	float					mBtnWaitTime = 0.08f;
	/// <summary>
	/// Shown y-position, read from the first row in InitComponents and reused as the target height
	/// for every button.
	/// </summary>
	float					mBtnStartPos = 0;
	/// <summary>
	/// Scale the buttons shrink to when folded: wide and flat, not zero.
	/// </summary>
	Vector3					mBtnScaleFrom = new Vector3(1.3f, 0.1f, 1);
	// for update
	long					lastUpdateTicks = 0;

	public SUIMain() {
		// Created here, not in InitComponents, so the list exists before InitComponents adds to
		// it.
		listBtn = new List<GameObject>();
	}


	protected override bool OnWinBaseInit(GameObject parent) {
        // The prefab must be instantiated before InitComponents, which reads every widget from
        // wgInstance.
        if (!CreateByRes("UI/widgets/ui_main/ui_main", parent))
        {
            return false;
        }

		// Covers creation that reports success but leaves no instance; returning false keeps
		// InitComponents from running on null.
		if (null == wgInstance) {
			Debug.LogError("not found widget profeb [ui_main]");
			return false;
		}

		InitComponents();
		return true;
	}


	protected override void OnWinBaseFinish() {
	}


	protected override bool OnWinBaseRefresh() {
		long curTick = System.DateTime.Now.Ticks;
		// Ticks are 100 ns units, so this runs when more than 10,000,000 ticks (one second) have
		// passed. Since lastUpdateTicks starts at 0, the first refresh always updates. A clock set
		// backward (curTick < lastUpdateTicks) also forces an update, so the throttle cannot
		// stall.
		if (curTick - lastUpdateTicks > System.TimeSpan.TicksPerSecond || curTick < lastUpdateTicks) {
			UpdateCharInfo();
			UpdateBtnShow();
			UpdateMsgNum();
			lastUpdateTicks = curTick;
		}
		return true;
	}


	protected override void OnWinBaseShowSelf() {
		// Header values are filled at once so the window never shows stale text until the next
		// throttled refresh.
		UpdateCharInfo();
		Game.GetInstance().home.touchEnable = true;
		CheckGuide();
		// Registered only while shown and removed in OnWinBaseHideSelf, so OnGuide runs only for a
		// visible main window.
		RegisterMsg(UIMsgEnum.GUIDE_TO_NEXT, OnGuide);
		SUIMarquee.GetInstance().showWin();
	}


	protected override void OnWinBaseHideSelf() {
		// Mirrors OnWinBaseShowSelf step for step, leaving home-scene input off while this window
		// is hidden.
		Game.GetInstance().home.touchEnable = false;
		UnregisterMsg(UIMsgEnum.GUIDE_TO_NEXT, OnGuide);
		SUIMarquee.GetInstance().hideWin();
	}


	private void InitComponents() {
		Transform trans = wgInstance.transform;

		// 头像信息层
		Transform layerHeadDummy = trans.FindChild("content_top/layerHead");
		// 顶部左侧按钮
		this.btnRecharge = layerHeadDummy.FindChild("btn_recharge").gameObject.GetComponent<SUIImageButton>();
		// Each lookup below dereferences FindChild directly, so a renamed or missing child in the
		// prefab throws here instead of returning false.
		this.btnRecharge.onBtnClick = this.OnRecharge;
		this.btnSign = layerHeadDummy.FindChild("btn_sign").gameObject.GetComponent<SUIImageButton>();
		this.btnSign.onBtnClick = this.OnSign;
		this.btnMail = layerHeadDummy.FindChild("btn_mail").gameObject.GetComponent<SUIImageButton>();
		this.btnMail.onBtnClick = this.OnMail;
		this.btnGift = layerHeadDummy.FindChild("btn_gift").gameObject.GetComponent<SUIImageButton>();
		this.btnGift.onBtnClick = this.OnGift;
		this.btnFirst = layerHeadDummy.FindChild("btn_first").gameObject.GetComponent<SUIImageButton>();
		this.btnFirst.onBtnClick = this.OnFirst;
		// Each "layerNum" child is the red-dot badge on its button; UpdateMsgNum toggles it, and
		// for mail it also carries the count label.
		this.layerMailNum = this.btnMail.gameObject.transform.FindChild("layerNum").gameObject;
		this.labelMailNum = this.layerMailNum.transform.FindChild("Label").GetComponent<UILabel>();

		this.layer7DayGiftNum = this.btnGift.gameObject.transform.FindChild("layerNum").gameObject;
		this.layerFirstNum = this.btnFirst.gameObject.transform.FindChild("layerNum").gameObject;

		Transform layerInfoDummy = trans.FindChild("content_top/layerHead/layerMainChar");
		labelName			= layerInfoDummy.FindChild("label_name").gameObject.GetComponent<UILabel>();
		labelLevel			= layerInfoDummy.FindChild("label_level").gameObject.GetComponent<UILabel>();
		labelVip			= layerInfoDummy.FindChild("label_vip").gameObject.GetComponent<UILabel>();
		labelFightValue		= layerInfoDummy.FindChild("label_fightValue").gameObject.GetComponent<UILabel>();
		barExp				= layerInfoDummy.FindChild("bar_exp").gameObject.GetComponent<UIProgressBar>();
		spHead				= layerInfoDummy.FindChild("head_image").gameObject.GetComponent<UISprite>();

		// chat button
		btnGM = trans.FindChild("btn_gm").gameObject.GetComponent<SUIImageButton>();
		btnGM.onBtnClick = this.OnChat;

		// The chat button opens the GM command window; it is deactivated when the platform check
		// reports an open platform.
		if (PlatformMngr.GetInstance().IsOpenPlatform())
			btnGM.gameObject.SetActive(false);

		// 底部区域.
		GameObject buttomLayer = trans.FindChild("layerBottom").gameObject;
		UIAnchor anchor = buttomLayer.GetComponent<UIAnchor>();
		// Places the bottom layer from the anchor offset and full screen size. For example, width
		// 1136 with relativeOffset.x = -0.5 gives x = 1136 * 0 = 0, and height 640 with
		// relativeOffset.y = 0 gives y = 640 * -0.5 = -320.
		float x = SUIMngr.GetInstance().GetFullWidth() * (0.5f + anchor.relativeOffset.x);
		float y = SUIMngr.GetInstance().GetFullHeight() * (-0.5f + anchor.relativeOffset.y);
		buttomLayer.transform.localPosition = new Vector3(x, y, 0);
		UISprite bg = trans.FindChild("layerBottom/sp_bottom_bg").gameObject.GetComponent<UISprite>();
		// The background is 50 units wider than the screen (1186 for width 1136), so it covers the
		// full width.
		bg.width = (int)(SUIMngr.GetInstance().GetFullWidth() + 50);

		btnControl = trans.FindChild("layerBottom/btn_control").gameObject.GetComponent<SUIImageButton>();
		btnControl.setSoundIndex("ui/ui_base_tab");
		btnControl.onBtnClick = this.OnButtonControl;

		Transform layerButtonDummy = trans.FindChild("layerBottom/layerButton");
		this.layerButton = layerButtonDummy.gameObject;

		// button 1.
		btnTask = trans.FindChild("layerBottom/layerButton/layer_task").FindChild("btn_task").gameObject.GetComponent<SUIImageButton>();
		btnTask.onBtnClick = this.OnTask;
		// The row container is stored, not the button, so the tweens move the button together with
		// its badge.
		listBtn.Add(trans.FindChild("layerBottom/layerButton/layer_task").gameObject);
		// for item have reward
		this.layerTaskNum = this.btnTask.gameObject.transform.FindChild("layerNum").gameObject;

		// button 2.
		btnTalent = trans.FindChild("layerBottom/layerButton/layer_talent").FindChild("btn_talent").gameObject.GetComponent<SUIImageButton>();
		btnTalent.onBtnClick = this.OnTalent;
		listBtn.Add(trans.FindChild("layerBottom/layerButton/layer_talent").gameObject);

		// button 3.
		btnChar = trans.FindChild("layerBottom/layerButton/layer_char").FindChild("btn_char").gameObject.GetComponent<SUIImageButton>();
		btnChar.onBtnClick = this.OnChar;
		listBtn.Add(trans.FindChild("layerBottom/layerButton/layer_char").gameObject);

		// button 4.
		btnEquip = trans.FindChild("layerBottom/layerButton/layer_equip").FindChild("btn_equip").gameObject.GetComponent<SUIImageButton>();
		btnEquip.onBtnClick = this.OnEquip;
		listBtn.Add(trans.FindChild("layerBottom/layerButton/layer_equip").gameObject);

		// button 5.
		btnFormation = trans.FindChild("layerBottom/layerButton/layer_formation").FindChild("btn_formation").gameObject.GetComponent<SUIImageButton>();
		btnFormation.onBtnClick = this.OnFormation;
		listBtn.Add(trans.FindChild("layerBottom/layerButton/layer_formation").gameObject);

		// button 6.
		btnPack = trans.FindChild("layerBottom/layerButton/layer_pack").FindChild("btn_pack").gameObject.GetComponent<SUIImageButton>();
		btnPack.onBtnClick = this.OnPack;
		listBtn.Add(trans.FindChild("layerBottom/layerButton/layer_pack").gameObject);

		// button 7.
		btnSetting = trans.FindChild("layerBottom/layerButton/layer_setting").FindChild("btn_setting").gameObject.GetComponent<SUIImageButton>();
		btnSetting.onBtnClick = this.OnSetting;
		listBtn.Add(trans.FindChild("layerBottom/layerButton/layer_setting").gameObject);

		//
		this.mBtnStartPos = this.listBtn[0].transform.localPosition.y;

		// for item open
		this.layerTalentNum = this.btnTalent.gameObject.transform.FindChild("layerNum").gameObject;
		this.layerCharNum = this.btnChar.gameObject.transform.FindChild("layerNum").gameObject;
		this.layerEquipNum = this.btnEquip.gameObject.transform.FindChild("layerNum").gameObject;
		this.layerFormationNum = this.btnFormation.gameObject.transform.FindChild("layerNum").gameObject;
		this.layerPackNum = this.btnPack.gameObject.transform.FindChild("layerNum").gameObject;
		this.layerSignNum = this.btnSign.gameObject.transform.FindChild("layerNum").gameObject;
		this.layerVipNum = this.btnRecharge.gameObject.transform.FindChild("layerNum").gameObject;

	}


	// ******************************************************************** //
	// 数据与界面逻辑
	// ******************************************************************** //

	/**
	 * @brief 角色信息界面显示.
	 */
	private void UpdateCharInfo() {
		// Everything below reads live values from the home logic character, so UpdateCharInfo can
		// run on every show or refresh.
		LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;

		// 玩家角色基本信息
		this.labelName.text = mainChar.charName;
		this.labelVip.text = string.Format("VIP{0}", mainChar.VIPLevel);
		this.labelLevel.text = mainChar.character.level.ToString();

		// 玩家战斗力
		int fightvalue = 0;
		// Fight value is the sum of fightScore over the formation characters; an empty formation
		// yields 0.
		foreach (FormationChar formationChar in mainChar.formationCharList) {
			fightvalue += formationChar.character.fightScore;
		}
		this.labelFightValue.text = fightvalue.ToString();

		//设置角色图片
		string headSpName = string.Format("main_{0}", mainChar.character.charTemplate.headID);
		this.spHead.spriteName = headSpName;

		// 玩家经验信息
		float barValue = 0;
		// A levelUpExp of 0 leaves the bar at 0 and avoids a division by zero. Otherwise exp 30 of
		// 120 gives 0.25.
		if (mainChar.character.levelUpExp != 0) {
			barValue = (float)mainChar.character.exp / (float)mainChar.character.levelUpExp;
		}
		this.barExp.value = barValue;
	}


	private void UpdateBtnShow() {
		// check activity
		ActivityTable.Template actTemp = DataMngr.GetActivityTemplate(1);
		if ( null != actTemp) {
            if (!Game.GetInstance().home.logicMainChar.myActivity.IsActivityEnabled(actTemp)) {
				// Only ever hides these buttons; nothing in this class turns them back on once
				// hidden.
				this.btnGift.gameObject.SetActive(false);
			}
		}

		if (Game.GetInstance().home.logicMainChar.myOrderState.isGetFirstPayReward())
			this.btnFirst.gameObject.SetActive(false);
	}


	/**
	 * @brief 消息提示小红点显示.
	 */
	private void UpdateMsgNum() {
		// One flag is reused for several building spots; each is reset or reassigned before use.
		bool bShowNum = false;


		// 征战建筑.
		bShowNum = false;
		// The campaign building's spot is always passed false, so it never shows a dot.
		Game.GetInstance().home.ShowBuildingSpot("home_zhen_zhan", bShowNum);

		// 试炼建筑.
		bShowNum = MyUnreadTip.CheckPiece() || MyUnreadTip.CheckDailyMission();
		Game.GetInstance().home.ShowBuildingSpot("home_shi_lian", bShowNum);

		// 商城建筑.
		int allCount = Game.GetInstance().home.logicMainChar.myShop.GetItemsOnSaleCount(LogicDef.SHOP_ITEM_TYPE_PACKAGE);
		// The shop building shows a dot while at least one package-type item is on sale.
		Game.GetInstance().home.ShowBuildingSpot("home_shang_chen", 0 < allCount);

		// 名将建筑.
		Game.GetInstance().home.ShowBuildingSpot("home_lei_tai", MyUnreadTip.CheckArena());

		// 招将建筑.
		Game.GetInstance().home.ShowBuildingSpot("home_zhao_jiang", MyUnreadTip.CheckGacha());

		// 活动建筑
		Game.GetInstance().home.ShowBuildingSpot("home_huo_dong", MyUnreadTip.CheckActivity());

		// 邮箱提示.
		int mailUnread = Game.GetInstance().home.logicMainChar.myMail.GetMailUnReadCount();
		// Zero unread hides the badge; otherwise the badge shows the exact count, e.g. "3".
		if (mailUnread == 0) {
			this.layerMailNum.SetActive(false);
		}
		else {
			this.layerMailNum.SetActive(true);
			this.labelMailNum.text = mailUnread.ToString();
		}

		// 任务奖励提示
		int availableMissionCount = Game.GetInstance().home.logicMainChar.myDailyQuest.GetDailyQuestRewardGainAbleCount() + Game.GetInstance().home.logicMainChar.myAchievement.GetAchievementRewardGainAbleCount();
		// Daily-quest and achievement rewards are summed, so one claimable reward from either
		// source shows the task badge.
		this.layerTaskNum.SetActive(0 < availableMissionCount);

		// 7活动提示.
		if (Game.GetInstance().home.logicMainChar.myLoginReward.IsTodayGained())
			this.layer7DayGiftNum.SetActive(false);
		else
			this.layer7DayGiftNum.SetActive(true);

		// 派发金盒子
		if (Game.GetInstance().home.logicMainChar.myOrderState.IsFirstPayRewardGainable())
			this.layerFirstNum.SetActive(true);
		else
			this.layerFirstNum.SetActive(false);

		// 武将、技将升级/更换/升阶提示红点提示.
		bShowNum = MyUnreadTip.CheckCharTip() || MyUnreadTip.CheckSoulTip();
		// The character badge is lit if either the character check or the soul check reports a
		// pending upgrade.
		this.layerCharNum.SetActive(bShowNum);

		// 背包武器升级/进阶/更换/背包容量满等提示红点提示.
		this.layerPackNum.SetActive(Game.GetInstance().home.logicMainChar.myItem.IsItemContainerOpenable());

		// 阵形上阵位置等红点提示.
		this.layerFormationNum.SetActive(MyUnreadTip.CheckFormation());

		// 天命升级提示.
		this.layerTalentNum.SetActive(MyUnreadTip.CheckMainCharTalent());

		// 每日签到提示.
		this.layerSignNum.SetActive(MyUnreadTip.CheckSign());

		// VIP 礼包.
		this.layerVipNum.SetActive(MyUnreadTip.CheckVIPGift());

		// 装备.
		this.layerEquipNum.SetActive(false);
	}


	// ******************************************************************** //
	// 动画处理
	// ******************************************************************** //


	private void ShowButton() {
		// The row is activated before tweening so hidden buttons are visible while they move back
		// up.
		this.layerButton.SetActive(true);

		Quaternion targetRot = Quaternion.Euler(new Vector3(0, 0, 0));
		// The control button rotates back to 0 degrees as the row opens.
		TweenRotation rot = TweenRotation.Begin(this.btnControl.gameObject, this.mBtnShowTime, targetRot);
		rot.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);

		for (int i = 0; i < this.listBtn.Count; ++i) {

			Vector3 curPos = this.listBtn[i].transform.localPosition;
			Vector3 targetPos = new Vector3(curPos.x, this.mBtnStartPos, curPos.z);
			TweenPosition pos = TweenPosition.Begin(this.listBtn[i], this.mBtnShowTime, targetPos);
			pos.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_POP_IN);
			// Each row i starts i * 0.08 s later, so the task row rises first and the setting row
			// last.
			pos.delay = i * this.mBtnWaitTime;

			TweenScale scale = TweenScale.Begin(this.listBtn[i], this.mBtnShowTime, Vector3.one);
			scale.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_POP_IN);
			scale.delay = i * this.mBtnWaitTime;

			// Clearing onFinished before adding keeps callbacks from earlier toggles off this
			// reused tween; the one-shot flag on Add drops the callback after it fires.
			scale.onFinished.Clear();
			// Only the last row to finish gets OnBtnShowEnd, which sets layerButton to match
			// isShowBtn; the others only play a click.
			if (i == this.listBtn.Count - 1) {
				EventDelegate.Add(scale.onFinished, this.OnBtnShowEnd, true);
			}
			else {
				EventDelegate.Add(scale.onFinished, this.OnBtnPopEnd, true);
			}
		}

	}


	private void HideButton() {
		// Kept active during the fold so the tweens can be seen; OnBtnShowEnd deactivates the row
		// when the last tween ends.
		this.layerButton.SetActive(true);

		// The control button turns to 89.9 degrees about z while folding.
		Quaternion targetRot = Quaternion.Euler(new Vector3(0, 0, 89.9f));
		TweenRotation rot = TweenRotation.Begin(this.btnControl.gameObject, this.mBtnShowTime, targetRot);
		rot.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_OUT);

		for (int i = this.listBtn.Count - 1; i >= 0; --i) {
			// The loop runs backward, so the setting row (i = 6) gets waitIndex 0 and the task row
			// (i = 0) gets waitIndex 6, a delay of 0.48 s.
			int waitIndex = (this.listBtn.Count - 1) - i;
			Vector3 curPos = this.listBtn[i].transform.localPosition;
			// The target is mBtnStartPos - 30, below the shown height.
			Vector3 targetPos = new Vector3(curPos.x, this.mBtnStartPos + this.mBtnOffsetPos, curPos.z);
			TweenPosition pos = TweenPosition.Begin(this.listBtn[i], this.mBtnShowTime, targetPos);
			pos.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_POP_OUT);
			pos.delay = waitIndex * this.mBtnWaitTime;

			TweenScale scale = TweenScale.Begin(this.listBtn[i], this.mBtnShowTime, mBtnScaleFrom);
			scale.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_POP_OUT);
			scale.delay = waitIndex * this.mBtnWaitTime;

			scale.onFinished.Clear();
			// Row 0 moves last in this order, so its scale tween carries the final OnBtnShowEnd
			// callback.
			if (i == 0) {
				EventDelegate.Add(scale.onFinished, this.OnBtnShowEnd, true);
			}
			else {
				EventDelegate.Add(scale.onFinished, this.OnBtnPopEnd, true);
			}
		}
	}


	// ******************************************************************** //
	// 按钮回调
	// ******************************************************************** //

	private void OnSign(GameObject button) {
		Game.GetInstance().uiSignWin.ShowSelf();
	}


	private void OnChat(GameObject button) {
		Game.GetInstance().uiGmCmd.ShowSelf();
	}


	private void OnMail(GameObject button) {
		// Opens the mailbox only when there is mail; otherwise it shows a localized "no mail" tip
		// instead of an empty box.
		if (Game.GetInstance().home.logicMainChar.myMail.GetMailCount() > 0) {
			Game.GetInstance().uiMailBox.ShowSelf();
		}
		else {
			SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_MAIL_NO_HAVE"));
		}
	}


	private void OnGift(GameObject button)
	{
		Game.GetInstance().uiday7Activity.ShowSelf();
	}


	private void OnFirst(GameObject button)
	{
		Game.GetInstance().uiFirstChargeWin.ShowSelf();
	}


	private void OnPack(GameObject button) {
		Game.GetInstance().uiPackage.ShowFromHome();
	}


	private void OnEquip(GameObject button) {
		Game.GetInstance().uiEquipment.ShowFromHome();
	}


	private void OnChar(GameObject button) {
		Game.GetInstance().uiCharacterList.ShowFromHome();
	}


	private void OnFormation(GameObject button) {
		Game.GetInstance().uiSetFormationWin.ShowWithDefaultContent();
	}


	private void OnTalent(GameObject button) {
		Game.GetInstance().uiMainCharTalent.ShowSelf();
	}


	private void OnSetting(GameObject button) {
		SUISetings.GetInstance().ShowSelf();
	}


	private void OnTask(GameObject button) {
		SUITaskList taskList = Game.GetInstance().uiTask;
		// The task window reference is checked for null, so a click before it exists does nothing.
		if (taskList != null)
			taskList.ShowFromHome();
	}


	/// <summary>
	/// Opens the store on its item tab; no button in InitComponents is bound to this handler.
	/// </summary>
	private void OnStore(GameObject button) {
		Game.GetInstance().uiStore.ShowWithItemContent();
	}


	// 按钮界面控制相关

	private void OnButtonControl(GameObject button) {
		// The flag is toggled before animating so OnBtnShowEnd reads the new state. A click during
		// a running animation restarts the tweens from the buttons' current positions toward the
		// new target.
		this.isShowBtn = !this.isShowBtn;

		if (this.isShowBtn) {
			this.ShowButton();
		}
		else {
			this.HideButton();
		}
	}


	/// <summary>
	/// Final callback for both directions: it sets layerButton to isShowBtn, so a hide leaves the
	/// row inactive and a show leaves it active.
	/// </summary>
	private void OnBtnShowEnd() {

		SUISound.PlaySound("ui/ui_base_click");

		this.layerButton.SetActive(this.isShowBtn);
	}


	private void OnBtnPopEnd() {
		SUISound.PlaySound("ui/ui_base_click");
	}

	// ******************************************************************** //

	void CheckGuide() {

        // While the beginner guide group is incomplete, the steps are checked in a fixed order,
        // and only the first incomplete step is shown on each call.
        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH)) {

            // Until the opening battle guide is done, nothing is shown or hidden, and any guide
            // already on screen stays.
            if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_梦境战斗"))
            {
                return;
            }
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_介绍主城"))
            {
                // Records the battle guide as complete, then shows the city introduction as text
                // only, with no touch target. OnGuide calls CheckGuide again when that step
                // reports progress.
                Game.GetInstance().home.logicMainChar.myGuide.SetGuideComplete("引导_梦境战斗");
                SUIGuide.GetInstance().ShowWithOnlyText("引导_介绍主城", SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
            }
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击招将建筑"))
            {
                // Building steps first move the camera to the target building so the touch hint
                // points at something visible.
                Game.GetInstance().home.CameraShowBuilding("home_zhao_jiang");
                SUIGuide.GetInstance().ShowWithTouchBuilding("引导_点击招将建筑", "home_zhao_jiang", SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
            }
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击布阵按钮"))
            {
                // UI steps highlight a bottom-row button. If the row is folded, that button sits
                // at its folded position and scale.
                SUIGuide.GetInstance().ShowWithTouchUI("引导_点击布阵按钮", btnFormation.gameObject, SUIGuide.GUIDE_TEXT_POS.TOP_LEFT);
            }
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击主界面征战按钮"))
            {
                Game.GetInstance().home.CameraShowBuilding("home_zhen_zhan");
                SUIGuide.GetInstance().ShowWithTouchBuilding("引导_点击主界面征战按钮", "home_zhen_zhan", SUIGuide.GUIDE_TEXT_POS.BOTTOM_RIGHT);
            }
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击主界面武将按钮1"))
            {
                SUIGuide.GetInstance().ShowWithTouchUI("引导_点击主界面武将按钮1", btnChar.gameObject, SUIGuide.GUIDE_TEXT_POS.TOP_LEFT);
            }
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击征战建筑1"))
            {
                Game.GetInstance().home.CameraShowBuilding("home_zhen_zhan");
                SUIGuide.GetInstance().ShowWithTouchBuilding("引导_点击征战建筑1", "home_zhen_zhan", SUIGuide.GUIDE_TEXT_POS.BOTTOM_RIGHT);
            }
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击主界面武将按钮2"))
            {
                SUIGuide.GetInstance().ShowWithTouchUI("引导_点击主界面武将按钮2", btnChar.gameObject, SUIGuide.GUIDE_TEXT_POS.TOP_LEFT);
            }
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击征战建筑2"))
            {
                Game.GetInstance().home.CameraShowBuilding("home_zhen_zhan");
                SUIGuide.GetInstance().ShowWithTouchBuilding("引导_点击征战建筑2", "home_zhen_zhan", SUIGuide.GUIDE_TEXT_POS.BOTTOM_RIGHT);
            }
            else
                SUIGuide.GetInstance().HideSelf();
            
        }
        else {
			LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
			// Reads the last pending level-up reward template, treating an empty collection as
			// null.
			LevupRewardTable.Template lastTemplate = mainChar.myLevelupReward.levupRewardTemplates.Last == null ? null : mainChar.myLevelupReward.levupRewardTemplates.Last.Value;
			// Any pending level-up reward hides the guide and skips all feature-unlock guides for
			// this call.
			if (lastTemplate != null) {
				SUIGuide.GetInstance().HideSelf();
				return;
			}

			// 奇遇馆开启
            if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_ACTIVITY) && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_奇遇馆开启"))
			{
                Game.GetInstance().home.CameraShowBuilding("home_huo_dong");
                SUIGuide.GetInstance().ShowWithTouchBuilding("引导_奇遇馆开启", "home_huo_dong", SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
			}
			// 竞技场开启
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_PVP) && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_竞技场开启"))
            {
                Game.GetInstance().home.CameraShowBuilding("home_lei_tai");
                SUIGuide.GetInstance().ShowWithTouchBuilding("引导_竞技场开启", "home_lei_tai", SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
			}
			// 变身开启
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_MAIN_TALENT) && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_变身开启"))
			{
                SUIGuide.GetInstance().ShowWithTouchUI("引导_变身开启", btnTalent.gameObject, SUIGuide.GUIDE_TEXT_POS.TOP_LEFT);
			}
			// 试练开启
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_DIALY_MISSION) && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_试练开启"))
            {
                Game.GetInstance().home.CameraShowBuilding("home_shi_lian");
                SUIGuide.GetInstance().ShowWithTouchBuilding("引导_试练开启", "home_shi_lian", SUIGuide.GUIDE_TEXT_POS.BOTTOM_RIGHT);
			}
			// 占星开启
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_CHAR_STAR) && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_占星开启"))
			{
                SUIGuide.GetInstance().ShowWithTouchUI("引导_占星开启", btnChar.gameObject, SUIGuide.GUIDE_TEXT_POS.TOP_LEFT);
			}
			// 通天塔开启
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_BABEL) && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_通天塔开启"))
			{
                // The tower guide reuses the trial building as its touch target.
                Game.GetInstance().home.CameraShowBuilding("home_shi_lian");
                SUIGuide.GetInstance().ShowWithTouchBuilding("引导_通天塔开启", "home_shi_lian", SUIGuide.GUIDE_TEXT_POS.BOTTOM_RIGHT);
			}
			else
				SUIGuide.GetInstance().HideSelf();
		}
	}

	private void OnGuide(object eventParam, Subject subject) {
		// The notification parameter is cast without a type check, so any other payload on
		// GUIDE_TO_NEXT throws here.
		MyGuide.GuideNotify info = (MyGuide.GuideNotify)eventParam;
		// Only progress from the city introduction step triggers CheckGuide again, which then
		// moves on to the next beginner step.
		if (info.m_curGuideIdx == "引导_介绍主城")
			CheckGuide();
	}
}
