/*
 * Runs the battle overlay window: the formation screen with the fight, give-up and option buttons,
 * the replay HUD with both sides' HP bars, round counter and damage bubbles, plus the story,
 * skill, start and end sub-panels. A controller calls the At* methods to switch phases, and each
 * one starts from HideAll and then turns on only the layers that phase needs. OnFight asks UILogic
 * to start a battle and shows a waiting panel. The BATTLE_START_REPLY message then plays the start
 * panel and changes the game state. Header visibility, speed and auto-fight are saved to
 * PlayerPrefs, read back when the window is shown, and reapplied by ResetInfo. Each refresh moves
 * a trailing "later" HP sprite toward the real HP bar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fields hold widget references found in InitComponents, plus the HP, name and round state that
/// ResetInfo redraws after panels hide and show the HUD.
/// </summary>
internal class SUIBattle : SUIWindow
{
	private const int mMaxBubbleNum = 20;

	private const int mPVPSkipNum = 4;

	private const float mShakeFrom = 1.05f;

	private const float mShakeTime = 0.15f;

	private const string PLAYERPREFS_FAST = "battleSpeed";

	private const string PLAYERPREFS_FAST_FIRST_X2 = "battleSpeedFirstX2";

	private const string PLAYERPREFS_FAST_FIRST_X4 = "battleSpeedFirstX4";

	private const string PLAYERPREFS_SHOW_HEADER = "isShow";

	private const string PLAYEROREFS_AUTO_FIGHT = "isAutoFight";

	public bool isSkillPlay;

	private SUIBattleSkill mUIBattleSkill;

	private SUIBattleStory mUIBattleStory;

	private SUIBattleStart mUIBattleStart;

	private SUIBattleEnd mUIBattleEnd;

	private UIEventListener btnScreen;

	private GameObject layerButton;

	private SUIImageButton btnFight;

	private SUIImageButton btnSkip;

	private SUIImageButton btnGiveUp;

	private GameObject layerOption;

	private UISprite spHideBtn;

	private UISprite spSpeedBtn;

	private UISprite spAutoBtn;

	private bool isShow;

	private UI_BATTLE_SPEED battleSpeed;

	private bool isAutoFight;

	private GameObject layerTop;

	private GameObject layerLeft;

	private GameObject layerRight;

	private UILabel labelBattleNum;

	private UILabel labelHP_0;

	private UILabel labelHP_1;

	private UILabel labelName_0;

	private UILabel labelName_1;

	private UIProgressBar barHP_0;

	private UIProgressBar barHP_1;

	private UISprite spHPLater_0;

	private UISprite spHPLater_1;

	/// <summary>
	/// Step scale for the trailing HP sprite; GetHPLaterChange divides it by 0.2, so one refresh
	/// moves 0.045 of the drop distance.
	/// </summary>
	private float hpLaterChangeBase = 0.009f;

	/// <summary>
	/// int.MaxValue marks a side whose HP is not yet known; SetMaxHp and ResetInfo then show a full
	/// bar and an empty label.
	/// </summary>
	private int maxHP_0 = int.MaxValue;

	private int maxHP_1 = int.MaxValue;

	private int currHP_0 = int.MaxValue;

	private int currHP_1 = int.MaxValue;

	private float hpLaterChange_0;

	private float hpLaterChange_1;

	private string strName_0;

	private string strName_1;

	private int nBattleNum;

	private int mMissionStar;

	/// <summary>
	/// Next slot in the bubble pool, wrapped to 0 in ShowBubbleWithInfo.
	/// </summary>
	private int mCurrBubbleIndex;

	private List<SUIBattleBubble> listBubble;

	/// <summary>
	/// Set while a start-battle request waits for its reply; together with isReconnect it lets
	/// OnWinBaseRefresh resend the request once after a reconnect.
	/// </summary>
	private bool isRequestFight;

	private bool isReconnect;

	public SUIBattle()
		: base()
	{
		// Capacity matches the 20 bubbles InitComponents creates.
		listBubble = new List<SUIBattleBubble>(20);
	}

	public void AtBgStory()
	{
		HideAll();
		mUIBattleStory.ShowToState(STORY_BG_STATE.STORY_BG_FULL, null, false);
		UILogic.GetInstance().NameBoardControl(false);
		UILogic.GetInstance().ReplaySpeedControl(UI_BATTLE_SPEED.NORMAL);
	}

	public void AtStory()
	{
		HideAll();
		mUIBattleStory.Show();
		SUIGuide.GetInstance().HideSelf();
		UILogic.GetInstance().NameBoardControl(false);
		UILogic.GetInstance().ReplaySpeedControl(UI_BATTLE_SPEED.NORMAL);
	}

	/// <summary>
	/// Pre-battle setup screen: no HP header, and the give-up and auto buttons appear only once the
	/// fresh-player guide group is done. If auto-fight is on, the fight request goes out at once,
	/// after ResetInfo has applied the saved options.
	/// </summary>
	public void AtBattleFormation()
	{
		HideAll();
		layerTop.SetActive(false);
		layerOption.SetActive(true);
		layerButton.SetActive(true);
		btnFight.gameObject.SetActive(true);
		btnGiveUp.gameObject.SetActive(Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH));
		btnSkip.gameObject.SetActive(false);
		spHideBtn.gameObject.SetActive(true);
		spSpeedBtn.gameObject.SetActive(true);
		spAutoBtn.gameObject.SetActive(Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH));
		SUIBattleHeader.IsFight = false;
		ResetInfo();
		CheckGuide();
		if (isAutoFight)
		{
			OnFight(null);
		}
	}

	/// <summary>
	/// Replay HUD; the battle type picks which of skip and auto are visible and whether the start
	/// panel plays. SetBattleNum(1) runs before the branches, so for the PvP-style types the
	/// branch's skipFight value is what finally applies.
	/// </summary>
	public void AtBattleReplay()
	{
		HideAll();
		layerTop.SetActive(true);
		layerOption.SetActive(true);
		layerButton.SetActive(true);
		btnFight.gameObject.SetActive(false);
		btnGiveUp.gameObject.SetActive(false);
		btnScreen.gameObject.SetActive(true);
		spHideBtn.gameObject.SetActive(true);
		spSpeedBtn.gameObject.SetActive(true);
		SetBattleNum(1);
		SUIBattleHeader.IsFight = true;
		ResetInfo();
		mCurrBubbleIndex = 0;
		// For missions tied to an activity template, skip follows the skipFight flag and auto is
		// always shown, overriding the guide-based values set just above.
		if (Game.GetInstance().battle.type == BattleTypeEnum.MISSION)
		{
			btnSkip.gameObject.SetActive(Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH));
			spAutoBtn.gameObject.SetActive(Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH));
			if (Game.GetInstance().battle.levelInfo != null && Game.GetInstance().battle.levelInfo.relateActivityTemplate != null)
			{
				btnSkip.gameObject.SetActive(RunParam.GetInstance().skipFight);
				spAutoBtn.gameObject.SetActive(true);
			}
		}
		else if (Game.GetInstance().battle.type == BattleTypeEnum.GIRL)
		{
			btnSkip.gameObject.SetActive(RunParam.GetInstance().skipFight);
			spAutoBtn.gameObject.SetActive(false);
		}
		else if (Game.GetInstance().battle.type == BattleTypeEnum.LOCAL)
		{
			btnSkip.gameObject.SetActive(false);
			spAutoBtn.gameObject.SetActive(false);
			spSpeedBtn.gameObject.SetActive(false);
			spHideBtn.gameObject.SetActive(false);
			mUIBattleStart.showWithDelegate(OnDreamBattleStart);
		}
		else if (Game.GetInstance().battle.type == BattleTypeEnum.ARENA)
		{
			btnSkip.gameObject.SetActive(RunParam.GetInstance().skipFight);
			spAutoBtn.gameObject.SetActive(false);
			mUIBattleStart.showWithDelegate(OnPvpBattleStart);
		}
		else if (Game.GetInstance().battle.type == BattleTypeEnum.PIECE)
		{
			btnSkip.gameObject.SetActive(RunParam.GetInstance().skipFight);
			spAutoBtn.gameObject.SetActive(false);
			mUIBattleStart.showWithDelegate(OnPvpBattleStart);
		}
		else if (Game.GetInstance().battle.type == BattleTypeEnum.BABEL)
		{
			btnSkip.gameObject.SetActive(RunParam.GetInstance().skipFight);
			spAutoBtn.gameObject.SetActive(false);
			mUIBattleStart.showWithDelegate(OnPvpBattleStart);
		}
		else
		{
			btnSkip.gameObject.SetActive(RunParam.GetInstance().skipFight);
			spAutoBtn.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// A local battle also marks its guide step complete and closes straight away. With showreplay,
	/// both end-panel callbacks close the window, and otherwise it closes directly.
	/// </summary>
	public void AtBattleEnd(bool showreplay)
	{
		SUIWaiting.GetInstance().HideSelf();
		HideAll();
		UILogic.GetInstance().NameBoardControl(false);
		if (Game.GetInstance().battle.type == BattleTypeEnum.LOCAL)
		{
			Game.GetInstance().home.isShowRepaly = false;
			Game.GetInstance().home.logicMainChar.myGuide.SetGuideComplete("引导_梦境战斗");
			OnClose();
		}
		else if (showreplay)
		{
			mUIBattleEnd.ShowWithCloseFun(OnClose, OnClose);
		}
		else
		{
			Game.GetInstance().home.isShowRepaly = false;
			OnClose();
		}
	}

	public void AtSkillShow(int charPID_, string skillName_, bool isSelf_)
	{
		mUIBattleSkill.ShowWithSkillInfo(charPID_, skillName_, isSelf_);
	}

	/// <summary>
	/// While a skill animation plays, every HUD layer and the name boards are hidden; AtSkillEnd
	/// restores them and redraws through ResetInfo.
	/// </summary>
	public void AtSkillStart()
	{
		isSkillPlay = true;
		layerTop.SetActive(false);
		layerOption.SetActive(false);
		layerButton.SetActive(false);
		btnScreen.gameObject.SetActive(false);
		UILogic.GetInstance().NameBoardControl(false);
	}

	public void AtSkillEnd()
	{
		isSkillPlay = false;
		layerTop.SetActive(true);
		layerOption.SetActive(true);
		layerButton.SetActive(true);
		btnScreen.gameObject.SetActive(true);
		UILogic.GetInstance().NameBoardControl(isShow);
		ResetInfo();
	}

	public void ShakeHPBar(int index)
	{
		if (index == 0)
		{
			ShakeObject(layerLeft);
		}
		else
		{
			ShakeObject(layerRight);
		}
	}

	/// <summary>
	/// Bubbles are reused round-robin: the 21st call reuses slot 0, so at most 20 are on screen at
	/// once. This relies on InitComponents having filled the pool.
	/// </summary>
	public void ShowBubbleWithInfo(Vector3 pos, int buType, int num)
	{
		if (mCurrBubbleIndex >= listBubble.Count)
		{
			mCurrBubbleIndex = 0;
		}
		listBubble[mCurrBubbleIndex].ShowWithInfo(pos, buType, num);
		mCurrBubbleIndex++;
	}

	/// <summary>
	/// The flag is saved as "True"/"False" through bool.ToString, which bool.Parse in
	/// OnWinBaseShowSelf reads back.
	/// </summary>
	public void SetIsShowHeader(bool isShow_)
	{
		isShow = isShow_;
		PlayerPrefs.SetString("isShow", isShow.ToString());
		UILogic.GetInstance().NameBoardControl(isShow);
		spHideBtn.spriteName = ((!isShow) ? "btn_hp_hide" : "btn_hp_show");
	}

	/// <summary>
	/// Saves the speed as an int, applies it to the replay and picks the 1x/2x/4x sprite; any value
	/// other than NORMAL and FAST shows the 4x sprite.
	/// </summary>
	public void SetIsFastSpeed(UI_BATTLE_SPEED battleSpeed_)
	{
		battleSpeed = battleSpeed_;
		PlayerPrefs.SetInt("battleSpeed", (int)battleSpeed);
		UILogic.GetInstance().ReplaySpeedControl(battleSpeed);
		if (battleSpeed == UI_BATTLE_SPEED.NORMAL)
		{
			spSpeedBtn.spriteName = "btn_1x";
		}
		else if (battleSpeed == UI_BATTLE_SPEED.FAST)
		{
			spSpeedBtn.spriteName = "btn_2x";
		}
		else
		{
			spSpeedBtn.spriteName = "btn_4x";
		}
	}

	public void SetIsAuto(bool isAuto_)
	{
		isAutoFight = isAuto_;
		PlayerPrefs.SetString("isAutoFight", isAutoFight.ToString());
		spAutoBtn.spriteName = ((!isAutoFight) ? "btn_auto_0" : "btn_auto");
	}

	public void SetName(int index, string name)
	{
		if (index == 0)
		{
			strName_0 = name;
			labelName_0.text = strName_0;
		}
		else
		{
			strName_1 = name;
			labelName_1.text = strName_1;
		}
	}

	/// <summary>
	/// If the current HP is still int.MaxValue when a real max arrives, the bar is computed from
	/// that, so callers set the current HP as well.
	/// </summary>
	public void SetMaxHp(int index, int v)
	{
		if (index == 0)
		{
			maxHP_0 = v;
			if (maxHP_0 == int.MaxValue)
			{
				barHP_0.value = 1f;
				labelHP_0.text = string.Empty;
			}
			else
			{
				barHP_0.value = (float)currHP_0 / (float)maxHP_0;
				labelHP_0.text = string.Format("{0}/{1}", currHP_0, maxHP_0);
			}
		}
		else
		{
			maxHP_1 = v;
			if (maxHP_1 == int.MaxValue)
			{
				barHP_1.value = 1f;
				labelHP_1.text = string.Empty;
			}
			else
			{
				barHP_1.value = (float)currHP_1 / (float)maxHP_1;
				labelHP_1.text = string.Format("{0}/{1}", currHP_1, maxHP_1);
			}
		}
	}

	/// <summary>
	/// After the bar moves, the per-refresh step for the trailing sprite is recomputed from the new
	/// gap. A rise snaps the sprite up at once.
	/// </summary>
	public void SetCurrHp(int index, int v)
	{
		if (index == 0)
		{
			currHP_0 = v;
			barHP_0.value = (float)currHP_0 / (float)maxHP_0;
			labelHP_0.text = string.Format("{0}/{1}", currHP_0, maxHP_0);
			hpLaterChange_0 = GetHPLaterChange(barHP_0, spHPLater_0);
		}
		else
		{
			currHP_1 = v;
			barHP_1.value = (float)currHP_1 / (float)maxHP_1;
			labelHP_1.text = string.Format("{0}/{1}", currHP_1, maxHP_1);
			hpLaterChange_1 = GetHPLaterChange(barHP_1, spHPLater_1);
		}
	}

	public void SetIsIntroAnim(bool isIntroAnim_)
	{
		mUIBattleStory.isIntroAnim = isIntroAnim_;
	}

	public void SetStoryTextIndex(string storyTextIndex)
	{
		mUIBattleStory.SetTextIndex(storyTextIndex);
	}

	public void SetBgStoryTextIndex(string storyTextIndex)
	{
		mUIBattleStory.SetBgTextIndex(storyTextIndex);
	}

	/// <summary>
	/// For arena, piece and babel battles, skip becomes visible only from round 5 on (more than
	/// mPVPSkipNum rounds), matching IsEnableSkip.
	/// </summary>
	public void SetBattleNum(int num)
	{
		nBattleNum = num;
		labelBattleNum.text = string.Format(DataMngr.GetText("UITXT_MISSION_HUI_HE"), nBattleNum);
		if (Game.GetInstance().battle.type == BattleTypeEnum.ARENA || Game.GetInstance().battle.type == BattleTypeEnum.PIECE || Game.GetInstance().battle.type == BattleTypeEnum.BABEL)
		{
			btnSkip.gameObject.SetActive(nBattleNum > 4);
		}
	}

	/// <summary>
	/// The order matters here: InitComponents must find the widgets and the four sub-panels must
	/// exist before HideAll, which touches all of them.
	/// </summary>
	protected override bool OnWinBaseInit(GameObject parent)
	{
		if (!CreateByRes("UI/widgets/ui_battle/ui_battle", parent))
		{
			return false;
		}
		if (null == wgInstance)
		{
			Debug.LogError("not found widget profeb [ui_battle]");
			return false;
		}
		InitComponents();
		mUIBattleSkill = SUIMngr.GetInstance().CreateWidget<SUIBattleSkill>();
		mUIBattleStory = SUIMngr.GetInstance().CreateWidget<SUIBattleStory>();
		mUIBattleStart = SUIMngr.GetInstance().CreateWidget<SUIBattleStart>();
		mUIBattleEnd = SUIMngr.GetInstance().CreateWidget<SUIBattleEnd>();
		HideAll();
		return true;
	}

	/// <summary>
	/// Releases every pooled bubble and drops the list. After this, ShowBubbleWithInfo cannot be
	/// used.
	/// </summary>
	protected override void OnWinBaseFinish()
	{
		for (int i = 0; i < listBubble.Count; i++)
		{
			listBubble[i].Finish();
			listBubble[i] = null;
		}
		listBubble.Clear();
		listBubble = null;
	}

	/// <summary>
	/// Does nothing while closed. A pending fight request after a reconnect is resent here; OnFight
	/// clears isReconnect, so it is resent once per reconnect message.
	/// </summary>
	protected override bool OnWinBaseRefresh()
	{
		if (!IsOpen())
		{
			return true;
		}
		if (isReconnect && isRequestFight)
		{
			OnFight(null);
		}
		SetHPLaterValue(barHP_0, spHPLater_0, hpLaterChange_0);
		SetHPLaterValue(barHP_1, spHPLater_1, hpLaterChange_1);
		return true;
	}

	/// <summary>
	/// Loads saved speed and clamps it to what the player has unlocked: a VIP level below
	/// speedX4VIPLev lowers 4x to 2x, then a level below speedX2Lev lowers 2x to 1x. So 4x with
	/// neither unlock ends at 1x.
	/// </summary>
	protected override void OnWinBaseShowSelf()
	{
		battleSpeed = (UI_BATTLE_SPEED)PlayerPrefs.GetInt("battleSpeed", 0);
		int vIPLevel = Game.GetInstance().home.logicMainChar.VIPLevel;
		int speedX4VIPLev = Game.GetInstance().home.logicMainChar.myParams.speedX4VIPLev;
		if (battleSpeed == UI_BATTLE_SPEED.VERY_FAST && vIPLevel < speedX4VIPLev)
		{
			battleSpeed = UI_BATTLE_SPEED.FAST;
		}
		int level = Game.GetInstance().home.logicMainChar.character.level;
		int speedX2Lev = Game.GetInstance().home.logicMainChar.myParams.speedX2Lev;
		if (battleSpeed == UI_BATTLE_SPEED.FAST && level < speedX2Lev)
		{
			battleSpeed = UI_BATTLE_SPEED.NORMAL;
		}
		// The first show after each unlock forces that speed once and records it. The 4x check
		// runs last, so if both unlocks are new, 4x wins.
		if (level >= speedX2Lev && !bool.Parse(PlayerPrefs.GetString("battleSpeedFirstX2", "false")))
		{
			battleSpeed = UI_BATTLE_SPEED.FAST;
			PlayerPrefs.SetString("battleSpeedFirstX2", "true");
		}
		if (vIPLevel >= speedX4VIPLev && !bool.Parse(PlayerPrefs.GetString("battleSpeedFirstX4", "false")))
		{
			battleSpeed = UI_BATTLE_SPEED.VERY_FAST;
			PlayerPrefs.SetString("battleSpeedFirstX4", "true");
		}
		isShow = bool.Parse(PlayerPrefs.GetString("isShow", "false"));
		// Auto-fight stays off until the fresh-player guide group is complete, whatever was saved.
		isAutoFight = false;
		if (Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH))
		{
			isAutoFight = bool.Parse(PlayerPrefs.GetString("isAutoFight", "false"));
		}
		HideAll();
		SetIsShowHeader(isShow);
		SetIsFastSpeed(battleSpeed);
		SetIsAuto(isAutoFight);
		int curLevelId = Game.GetInstance().battle.curLevelId;
		MissionInfo mission = Game.GetInstance().home.logicMainChar.myMission.GetMission(curLevelId);
		if (mission != null)
		{
			mMissionStar = mission.star;
		}
		// Handlers are registered on every show and removed in OnWinBaseHideSelf, so show and hide
		// must stay paired.
		RegisterMsg(UIMsgEnum.BATTLE_START_REPLY, OnBattleStartReply);
		RegisterMsg(UIMsgEnum.GUIDE_TO_NEXT, OnGuide);
		RegisterMsg(UIMsgEnum.NET_MSG_RECONNECT, OnReconnect);
	}

	/// <summary>
	/// Clears per-battle names and the mission star count, so IsEnableSkip sees 0 stars until the
	/// next show. Until that guide step is complete, the header is forced hidden and saved that
	/// way.
	/// </summary>
	protected override void OnWinBaseHideSelf()
	{
		UnregisterMsg(UIMsgEnum.GUIDE_TO_NEXT, OnGuide);
		UnregisterMsg(UIMsgEnum.BATTLE_START_REPLY, OnBattleStartReply);
		UnregisterMsg(UIMsgEnum.NET_MSG_RECONNECT, OnReconnect);
		HideAll();
		strName_0 = null;
		strName_1 = null;
		mMissionStar = 0;
		if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_战斗胜利点继续"))
		{
			SetIsShowHeader(false);
		}
	}

	/// <summary>
	/// Looks up every widget by child path in the prefab; a renamed child makes FindChild return
	/// null and this setup fails.
	/// </summary>
	private void InitComponents()
	{
		Transform transform = base.wgInstance.transform;
		btnScreen = transform.FindChild("btnScreen").gameObject.GetComponent<UIEventListener>();
		btnScreen.onClick = OnScreen;
		UIWidget screenWidget = btnScreen.gameObject.GetComponent<UIWidget>();
		// The invisible screen button covers the full screen plus 10 units so no edge is left
		// uncovered.
		screenWidget.width = (int)(SUIMngr.GetInstance().GetFullWidth() + 10f);
		screenWidget.height = (int)(SUIMngr.GetInstance().GetFullHeight() + 10f);
		Transform btnLayerTrans = transform.FindChild("layer_btn");
		layerButton = btnLayerTrans.gameObject;
		btnFight = btnLayerTrans.FindChild("btn_fight").gameObject.GetComponent<SUIImageButton>();
		btnFight.onBtnClick = OnFight;
		UIAnchor fightAnchor = btnFight.gameObject.GetComponent<UIAnchor>();
		// Places the fight button from its anchor's relative offset. For example, a width of 1280
		// with offset.x 0.4 gives x = 1280 × 0.9 = 1152, and a height of 720 with offset.y 0.1
		// gives y = 720 × -0.4 = -288.
		float fightX = SUIMngr.GetInstance().GetFullWidth() * (0.5f + fightAnchor.relativeOffset.x);
		float fightY = SUIMngr.GetInstance().GetFullHeight() * (-0.5f + fightAnchor.relativeOffset.y);
		btnFight.gameObject.transform.localPosition = new Vector3(fightX, fightY, 0f);
		btnSkip = btnLayerTrans.FindChild("btn_skip").gameObject.GetComponent<SUIImageButton>();
		btnSkip.onBtnClick = OnSkip;
		btnGiveUp = btnLayerTrans.FindChild("btn_give_up").gameObject.GetComponent<SUIImageButton>();
		btnGiveUp.onBtnClick = OnGiveUp;
		Transform optionLayerTrans = transform.FindChild("layer_option");
		layerOption = optionLayerTrans.gameObject;
		SUIImageButton headerCtrlBtn = optionLayerTrans.FindChild("btn_headerCtrl").gameObject.GetComponent<SUIImageButton>();
		headerCtrlBtn.onBtnClick = OnHide;
		// The same child carries both the button and the sprite; the sprite is kept so its image
		// can show the current state.
		spHideBtn = optionLayerTrans.FindChild("btn_headerCtrl").gameObject.GetComponent<UISprite>();
		SUIImageButton speedCtrlBtn = optionLayerTrans.FindChild("btn_speedCtrl").gameObject.GetComponent<SUIImageButton>();
		speedCtrlBtn.onBtnClick = OnSpeed;
		spSpeedBtn = optionLayerTrans.FindChild("btn_speedCtrl").gameObject.GetComponent<UISprite>();
		SUIImageButton autoCtrlBtn = optionLayerTrans.FindChild("btn_autoCtrl").gameObject.GetComponent<SUIImageButton>();
		autoCtrlBtn.onBtnClick = OnAuto;
		spAutoBtn = optionLayerTrans.FindChild("btn_autoCtrl").gameObject.GetComponent<UISprite>();
		Transform topLayerTrans = transform.FindChild("layer_top");
		layerTop = topLayerTrans.gameObject;
		Transform leftBarTrans = layerTop.transform.FindChild("layer_left_bar");
		layerLeft = leftBarTrans.gameObject;
		labelHP_0 = leftBarTrans.FindChild("bar_hp/label_num").gameObject.GetComponent<UILabel>();
		labelName_0 = leftBarTrans.FindChild("label_name").gameObject.GetComponent<UILabel>();
		barHP_0 = leftBarTrans.FindChild("bar_hp").GetComponent<UIProgressBar>();
		spHPLater_0 = leftBarTrans.FindChild("bar_hp/fg_1").GetComponent<UISprite>();
		Transform rightBarTrans = layerTop.transform.FindChild("layer_right_bar");
		layerRight = rightBarTrans.gameObject;
		labelHP_1 = rightBarTrans.FindChild("bar_hp/label_num").gameObject.GetComponent<UILabel>();
		labelName_1 = rightBarTrans.FindChild("label_name").gameObject.GetComponent<UILabel>();
		barHP_1 = rightBarTrans.FindChild("bar_hp").GetComponent<UIProgressBar>();
		spHPLater_1 = rightBarTrans.FindChild("bar_hp/fg_1").GetComponent<UISprite>();
		labelBattleNum = layerTop.transform.FindChild("layer_battle_num/label_battle_num").gameObject.GetComponent<UILabel>();
		// Fills the bubble pool that ShowBubbleWithInfo cycles through.
		for (int i = 0; i < 20; i++)
		{
			SUIBattleBubble sUIBattleBubble = SUIMngr.GetInstance().CreateWidget<SUIBattleBubble>();
			listBubble.Add(sUIBattleBubble);
		}
	}

	/// <summary>
	/// The skipFight flag allows skipping always. PvP-style battles allow it after round 4. Other
	/// battles need the stored mission star count to reach nTargetStarNum, and otherwise show a tip
	/// and refuse.
	/// </summary>
	private bool IsEnableSkip(int nTargetStarNum)
	{
		if (RunParam.GetInstance().skipFight)
		{
			return true;
		}
		if (Game.GetInstance().battle.type == BattleTypeEnum.ARENA || Game.GetInstance().battle.type == BattleTypeEnum.PIECE || Game.GetInstance().battle.type == BattleTypeEnum.BABEL)
		{
			return nBattleNum > 4;
		}
		if (mMissionStar < nTargetStarNum)
		{
			SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_MISSION_TIAO_GUO"));
			return false;
		}
		return true;
	}

	/// <summary>
	/// Common reset for every phase switch: hides all HUD layers and the four sub-panels, and the
	/// caller re-enables what it needs.
	/// </summary>
	private void HideAll()
	{
		SUIDetailTips.GetInstance().HideSelf();
		layerTop.SetActive(false);
		layerOption.SetActive(false);
		layerButton.SetActive(false);
		btnScreen.gameObject.SetActive(false);
		mUIBattleSkill.HideSelf();
		mUIBattleStory.HideSelf();
		mUIBattleStart.Hide();
		mUIBattleEnd.HideSelf();
	}

	/// <summary>
	/// Reapplies saved options and restores HUD state after layers were hidden. Any running shake
	/// tween is stopped and the scale is put back to 1, otherwise ShakeObject would refuse to shake
	/// again.
	/// </summary>
	private void ResetInfo()
	{
		SetIsShowHeader(isShow);
		SetIsFastSpeed(battleSpeed);
		SetIsAuto(isAutoFight);
		UITweener component = layerLeft.GetComponent<UITweener>();
		if (null != component)
		{
			component.enabled = false;
		}
		component = layerRight.GetComponent<UITweener>();
		if (null != component)
		{
			component.enabled = false;
		}
		layerLeft.transform.localScale = Vector3.one;
		layerRight.transform.localScale = Vector3.one;
		labelName_0.text = strName_0;
		labelName_1.text = strName_1;
		// Redrawing also snaps the trailing sprite to the real bar, so no leftover animation stays
		// after a panel change.
		if (maxHP_0 == int.MaxValue)
		{
			barHP_0.value = 1f;
			spHPLater_0.fillAmount = 1f;
			labelHP_0.text = string.Empty;
		}
		else
		{
			barHP_0.value = (float)currHP_0 / (float)maxHP_0;
			spHPLater_0.fillAmount = barHP_0.value;
			labelHP_0.text = string.Format("{0}/{1}", currHP_0, maxHP_0);
		}
		if (maxHP_1 == int.MaxValue)
		{
			barHP_1.value = 1f;
			labelHP_1.text = string.Empty;
			spHPLater_1.fillAmount = 1f;
		}
		else
		{
			barHP_1.value = (float)currHP_1 / (float)maxHP_1;
			spHPLater_1.fillAmount = barHP_1.value;
			labelHP_1.text = string.Format("{0}/{1}", currHP_1, maxHP_1);
		}
		labelBattleNum.text = string.Format(DataMngr.GetText("UITXT_MISSION_HUI_HE"), nBattleNum);
	}

	/// <summary>
	/// Runs each refresh. If the trailing sprite overshoots below the bar, the next call snaps it
	/// up to the bar.
	/// </summary>
	private void SetHPLaterValue(UIProgressBar barHp, UISprite spHpLater, float hpLaterChange)
	{
		if (barHp.value == spHpLater.fillAmount)
		{
			return;
		}
		float num = barHp.value - spHpLater.fillAmount;
		if (num > 0f)
		{
			spHpLater.fillAmount = barHp.value;
		}
		else
		{
			spHpLater.fillAmount += hpLaterChange;
		}
	}

	/// <summary>
	/// Returns a negative step for a drop. For example, with the bar at 0.6 and the sprite at 1.0,
	/// the gap is -0.4 and the step is 0.009 × -0.4 / 0.2 = -0.018. After 23 refreshes the sprite
	/// is at 0.586, and the next refresh snaps it to 0.6, so any drop takes about 23 refreshes.
	/// </summary>
	private float GetHPLaterChange(UIProgressBar barHp, UISprite spHpLater)
	{
		if (barHp.value == spHpLater.fillAmount)
		{
			return 0f;
		}
		float num = barHp.value - spHpLater.fillAmount;
		if (num > 0f)
		{
			spHpLater.fillAmount = barHp.value;
			return 0f;
		}
		return hpLaterChangeBase * num / 0.2f;
	}

	/// <summary>
	/// A scale other than 1 means a shake is still running, so repeated hits don't stack. Otherwise
	/// it pops to 1.05 and eases back to 1 over 0.15 seconds.
	/// </summary>
	private void ShakeObject(GameObject objTarget_)
	{
		if (objTarget_.transform.localScale.x != 1f)
		{
			return;
		}
		objTarget_.transform.localScale = new Vector3(1.05f, 1.05f, 1f);
		Vector3 to = Vector3.one;
		UITweener uITweener = TweenScale.Begin(objTarget_, 0.15f, to);
		uITweener.method = UITweener.Method.EaseIn;
		uITweener.style = UITweener.Style.Once;
	}

	/// <summary>
	/// Hides the window and removes it from the layer stack before going back to the home scene.
	/// </summary>
	private void OnClose()
	{
		_HideSelf();
		SUIMngr.GetInstance().PopLayer(this);
		UILogic.GetInstance().ToHomeScene();
	}

	/// <summary>
	/// Marks the request pending and blocks input with the waiting panel until OnBattleStartReply
	/// arrives.
	/// </summary>
	private void OnFight(GameObject button)
	{
		isReconnect = false;
		isRequestFight = true;
		SUIWaiting.GetInstance().ShowSelf();
		UILogic.GetInstance().StartBattle();
	}

	/// <summary>
	/// Passing 1 means a mission needs at least one star before skip is allowed.
	/// </summary>
	private void OnSkip(GameObject button)
	{
		if (IsEnableSkip(1))
		{
			UILogic.GetInstance().SkipBattleReplay();
		}
	}

	private void OnScreen(GameObject button)
	{
	}

	private void OnGiveUp(GameObject button)
	{
		OnClose();
	}

	private void OnHide(GameObject button)
	{
		SetIsShowHeader(!isShow);
	}

	/// <summary>
	/// Cycles 1x → 2x → 4x → 1x. A locked step shows an unlock tip: at 1x it stays 1x, and at 2x
	/// without the VIP level it ends at 1x.
	/// </summary>
	private void OnSpeed(GameObject button)
	{
		if (battleSpeed == UI_BATTLE_SPEED.NORMAL)
		{
			int level = Game.GetInstance().home.logicMainChar.character.level;
			int speedX2Lev = Game.GetInstance().home.logicMainChar.myParams.speedX2Lev;
			if (level < speedX2Lev)
			{
				SetIsFastSpeed(UI_BATTLE_SPEED.NORMAL);
				SUITips.GetInstance().ShowWithOpenLevel(speedX2Lev);
			}
			else
			{
				SetIsFastSpeed(UI_BATTLE_SPEED.FAST);
			}
		}
		else if (battleSpeed == UI_BATTLE_SPEED.FAST)
		{
			int vIPLevel = Game.GetInstance().home.logicMainChar.VIPLevel;
			int speedX4VIPLev = Game.GetInstance().home.logicMainChar.myParams.speedX4VIPLev;
			if (vIPLevel < speedX4VIPLev)
			{
				SetIsFastSpeed(UI_BATTLE_SPEED.FAST);
				string msg = string.Format(DataMngr.GetText("UITXT_FOUR_SPEED_OPEN"), speedX4VIPLev);
				SUITips.GetInstance().ShowWithMsg(msg);
				SetIsFastSpeed(UI_BATTLE_SPEED.NORMAL);
			}
			else
			{
				SetIsFastSpeed(UI_BATTLE_SPEED.VERY_FAST);
			}
		}
		else
		{
			SetIsFastSpeed(UI_BATTLE_SPEED.NORMAL);
		}
	}

	private void OnAuto(GameObject button)
	{
		SetIsAuto(!isAutoFight);
	}

	/// <summary>
	/// The reply clears the pending-request state, so a later reconnect does not resend, and plays
	/// the start panel before the state change.
	/// </summary>
	private void OnBattleStartReply(object eventParam, Subject subject)
	{
		isReconnect = false;
		isRequestFight = false;
		SUIWaiting.GetInstance().HideSelf();
		mUIBattleStart.showWithDelegate(OnBattleStart);
	}

	private void OnBattleStart()
	{
		mUIBattleStart.HideSelf();
		Game.GetInstance().ChangeState(8);
	}

	private void OnPvpBattleStart()
	{
		mUIBattleStart.HideSelf();
	}

	private void OnDreamBattleStart()
	{
		mUIBattleStart.HideSelf();
	}

	private void OnReconnect(object eventParam, Subject subject)
	{
		isReconnect = true;
	}

	/// <summary>
	/// Before the fresh-player group is done, shows the start-battle guide on the fight button
	/// until that step is complete.
	/// </summary>
	private void CheckGuide()
	{
		if (Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH))
		{
			return;
		}
		if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_开战"))
		{
			SUIGuide.GetInstance().ShowWithTouchUI("引导_开战", btnFight.gameObject, SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
			return;
		}
	}

	private void OnGuide(object eventParam, Subject subject)
	{
	}
}
