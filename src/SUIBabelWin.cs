/*
 * Full-screen tower window with three tabs (fight, rank and score), each chosen by a button mapped
 * to its content object. Showing the window registers handlers for the tower and player-detail
 * reply messages, then shows the current tab; hiding it unregisters them. Each handler hides the
 * waiting overlay raised by its request and pushes fresh data into the matching tab.
 * currContentType selects the shown tab. isResearchFight and isReconnect are flags set by the show
 * entry points and cleared by the tower sync reply. A formation dialog, created once, shows
 * another player's details when a rank row asks for them.
 */
using System;
using System.Collections.Generic;
using Elvaro.Proto;
using UnityEngine;

internal class SUIBabelWin : SUIWinFull
{
	private const string activeSpriteName = "tab_com_0";

	private const string inactiveSpriteName = "tab_com_1";

	private SUIBabelFight uiFightContent;

	private SUIBabelRank uiRankContent;

	private SUIBabelScore uiScoreContent;

	private Dictionary<SUIImageButton, BabelContent> babelContentDict;

	private BabelContentType currContentType;

	private SUIImageButton btnFight;

	private SUIImageButton btnRank;

	private SUIImageButton btnScore;

	/// <summary>
	/// Label styling colours for the active and inactive tab, built from 0-255 RGB values in
	/// InitColorValue.
	/// </summary>
	private Color effectColor01;

	private Color effectColor02;

	private Color gradientBottomColor;

	private Color gradientTopColor;

	private SUIBabelFormation enemyDialog;

	private bool isResearchFight;

	private bool isReconnect;

	public BabelContentType GetContentType
	{
		get
		{
			return currContentType;
		}
	}

	/// <summary>
	/// Both entry points reset to the fight tab, hide the dialog flag and set isResearchFight. They
	/// differ only in the base show call they use.
	/// </summary>
	public void ShowFromHome()
	{
		currContentType = BabelContentType.ContentFight;
		enemyDialog.isVisible = false;
		isResearchFight = true;
		ShowWithDefaultContent();
	}

	public void ShowFromBattle()
	{
		currContentType = BabelContentType.ContentFight;
		enemyDialog.isVisible = false;
		isResearchFight = true;
		_ShowSelf();
	}

	/// <summary>
	/// The type is stored before the default check, so ContentDefault changes currContentType but
	/// restyles no tab and returns false. Otherwise one pass restyles every button and calls OnShow
	/// or OnHide on its content. For example, ContentRank starts the ladder query and hides the
	/// fight and score tabs.
	/// </summary>
	public bool SetContentType(BabelContentType _type)
	{
		currContentType = _type;
		if (currContentType == BabelContentType.ContentDefault)
		{
			return false;
		}
		foreach (KeyValuePair<SUIImageButton, BabelContent> babelContent in babelContentDict)
		{
			if (babelContent.Value.Type == _type)
			{
				ActiveBtn(babelContent.Key);
				babelContent.Value.OnShow();
			}
			else
			{
				InactiveBtn(babelContent.Key);
				babelContent.Value.OnHide();
			}
		}
		return true;
	}

	protected override bool OnWinInit(GameObject parent)
	{
		if (!CreateByRes("UI/widgets/ui_babel/ui_babel_win", parent))
		{
			return false;
		}
		// CreateByRes may succeed without setting wgInstance. In that case init fails here, before
		// any component lookup.
		if (null == wgInstance)
		{
			Debug.LogError("not found widget profeb [ui_babel_win]");
			return false;
		}
		isPopFromFirst = true;
		// The dialog is created once per window init and reused for every rank row request.
		enemyDialog = SUIMngr.GetInstance().CreateWidget<SUIBabelFormation>();
		InitColorValue();
		InitComponents();
		return true;
	}

	protected override void OnWinFinish()
	{
		uiFightContent = null;
		uiRankContent = null;
		uiScoreContent = null;
		enemyDialog = null;
	}

	protected override bool OnWinRefresh()
	{
		if (uiRankContent != null)
		{
			uiRankContent.OnRefresh();
		}
		// The fight info request runs only when both flags are set.
		if (isReconnect && isResearchFight)
		{
			RequestFightInfo();
		}
		return true;
	}

	protected override void OnWinShowSelf()
	{
		// Handlers are registered before SetContentType, so replies to requests started by a tab's
		// OnShow, such as the ladder query, are caught.
		RegisterMsg(UIMsgEnum.BABEL_UI_SYNC, OnBabelInfoReply);
		RegisterMsg(UIMsgEnum.BABEL_UI_LADDER_SYNC, OnRankInfoReply);
		RegisterMsg(UIMsgEnum.BABEL_UI_SCORE_REWARD_RESULT, OnScoreRewardReply);
		RegisterMsg(UIMsgEnum.BABEL_UI_FIGHT_RESULT, OnFightBack);
		RegisterMsg(UIMsgEnum.BABEL_UI_LEVEL_REWARD_RESULT, OnGainLevelRewardReturn);
		RegisterMsg(UIMsgEnum.BABEL_UI_RESET_RESULT, OnResetReturn);
		RegisterMsg(UIMsgEnum.ARENA_VIEW_RANK_DETAILS_REPLY, OnOpenFormationDialog);
		RegisterMsg(UIMsgEnum.VIEW_OTHER_DETAILS_REPLY, OnOtherDetailsDataReplay);
		SetContentType(currContentType);
		if (isResearchFight)
		{
			RequestFightInfo();
		}
	}

	protected override void OnWinHideSelf()
	{
		UnregisterMsg(UIMsgEnum.BABEL_UI_SYNC, OnBabelInfoReply);
		UnregisterMsg(UIMsgEnum.BABEL_UI_LADDER_SYNC, OnRankInfoReply);
		UnregisterMsg(UIMsgEnum.BABEL_UI_SCORE_REWARD_RESULT, OnScoreRewardReply);
		UnregisterMsg(UIMsgEnum.BABEL_UI_FIGHT_RESULT, OnFightBack);
		UnregisterMsg(UIMsgEnum.BABEL_UI_LEVEL_REWARD_RESULT, OnGainLevelRewardReturn);
		UnregisterMsg(UIMsgEnum.BABEL_UI_RESET_RESULT, OnResetReturn);
		UnregisterMsg(UIMsgEnum.ARENA_VIEW_RANK_DETAILS_REPLY, OnOpenFormationDialog);
		UnregisterMsg(UIMsgEnum.VIEW_OTHER_DETAILS_REPLY, OnOtherDetailsDataReplay);
		// Cleared here so the flag only holds again after one of the ShowFrom entry points sets
		// it.
		isResearchFight = false;
		if (enemyDialog.IsOpen())
		{
			enemyDialog.HideSelf();
		}
	}

	protected override void OnWinBaseShowEnd()
	{
		CheckGuide();
	}

	private void InitComponents()
	{
		Transform transform = wgInstance.GetComponent<Transform>();
		Transform mainTrans = null;
		mainTrans = transform.FindChild("content_main");
		GameObject fightObj = mainTrans.FindChild("content_fight").gameObject;
		uiFightContent = new SUIBabelFight(fightObj, BabelContentType.ContentFight);
		GameObject rankObj = mainTrans.FindChild("content_rank").gameObject;
		uiRankContent = new SUIBabelRank(rankObj, BabelContentType.ContentRank);
		GameObject scoreObj = mainTrans.FindChild("content_score").gameObject;
		uiScoreContent = new SUIBabelScore(scoreObj, BabelContentType.ContentScore);
		GameObject topObj = mainTrans.FindChild("top").gameObject;
		btnFight = topObj.transform.FindChild("btn_fight").GetComponent<SUIImageButton>();
		btnFight.onBtnClick = OnClickFight;
		btnRank = topObj.transform.FindChild("btn_rank").GetComponent<SUIImageButton>();
		btnRank.onBtnClick = OnClickRank;
		btnScore = topObj.transform.FindChild("btn_score").GetComponent<SUIImageButton>();
		btnScore.onBtnClick = OnClickScore;
		// Keyed by button, so SetContentType can restyle a button and show or hide its content in
		// the same loop.
		babelContentDict = new Dictionary<SUIImageButton, BabelContent>();
		babelContentDict.Add(btnFight, uiFightContent);
		babelContentDict.Add(btnRank, uiRankContent);
		babelContentDict.Add(btnScore, uiScoreContent);
	}

	private void ActiveBtn(SUIImageButton _btn)
	{
		// The active tab's button is disabled, so clicking the current tab again does nothing.
		_btn.isEnabled = false;
		UILabel tabLabel = _btn.transform.GetComponentInChildren<UILabel>();
		UISprite tabSprite = _btn.transform.GetComponentInChildren<UISprite>();
		// Styling is applied only when the button has both a child label and a child sprite. The
		// enabled state above is changed either way.
		if (!(tabLabel == null) && !(tabSprite == null))
		{
			tabLabel.applyGradient = true;
			tabLabel.gradientBottom = gradientBottomColor;
			tabLabel.gradientTop = gradientTopColor;
			tabLabel.effectColor = effectColor01;
			tabSprite.spriteName = "tab_com_0";
		}
	}

	private void InactiveBtn(SUIImageButton _btn)
	{
		_btn.isEnabled = true;
		UILabel tabLabel = _btn.transform.GetComponentInChildren<UILabel>();
		UISprite tabSprite = _btn.transform.GetComponentInChildren<UISprite>();
		if (!(tabLabel == null) && !(tabSprite == null))
		{
			tabLabel.applyGradient = false;
			tabLabel.effectColor = effectColor02;
			tabSprite.spriteName = "tab_com_1";
		}
	}

	private void RequestFightInfo()
	{
		isReconnect = false;
		isResearchFight = true;
	}

	private void InitColorValue()
	{
		effectColor01 = ConvertColor(119f, 43f, 28f);
		effectColor02 = ConvertColor(33f, 67f, 94f);
		gradientBottomColor = ConvertColor(255f, 197f, 12f);
		gradientTopColor = ConvertColor(254f, 244f, 45f);
	}

	private Color ConvertColor(float r, float g, float b)
	{
		// Turns 0-255 channel values into Unity's 0-1 range with full alpha. For example, (255,
		// 197, 12) becomes about (1, 0.773, 0.047, 1).
		return new Color(r / 255f, g / 255f, b / 255f, 1f);
	}

	private void OnClickFight(GameObject obj)
	{
		// Skips re-showing a tab that is already current, which would otherwise repeat its OnShow
		// request.
		if (GetContentType != BabelContentType.ContentFight)
		{
			SetContentType(BabelContentType.ContentFight);
		}
	}

	private void OnClickRank(GameObject obj)
	{
		if (GetContentType != BabelContentType.ContentRank)
		{
			SetContentType(BabelContentType.ContentRank);
		}
	}

	private void OnClickScore(GameObject obj)
	{
		if (GetContentType != BabelContentType.ContentScore)
		{
			SetContentType(BabelContentType.ContentScore);
		}
	}

	private void OnBabelInfoReply(object eventParam, Subject subject)
	{
		// Clears both flags and refreshes the score tab along with the fight tab, since the shared
		// total score may have changed.
		SUIWaiting.GetInstance().HideSelf();
		isReconnect = false;
		isResearchFight = false;
		uiFightContent.UpdateData();
		uiScoreContent.UpdateData();
	}

	private void OnFightBack(object param, Subject subject)
	{
		SUIWaiting.GetInstance().HideSelf();
		BabelFightResult babelFightResult = param as BabelFightResult;
		// Starts the fight replay first, then refreshes the fight tab with the updated state.
		UILogic.GetInstance().StartBabelReplay(babelFightResult.replay, true);
		uiFightContent.UpdateData();
	}

	private void OnRankInfoReply(object param, Subject subject)
	{
		SUIWaiting.GetInstance().HideSelf();
		uiRankContent.UpdateData();
	}

	private void OnScoreRewardReply(object param, Subject subject)
	{
		SUIWaiting.GetInstance().HideSelf();
		// Builds two parallel lists, with the template and count at the same index. Drops with no
		// known template are left out of both lists, so they stay aligned.
		BabelScoreRewardResult babelScoreRewardResult = (BabelScoreRewardResult)param;
		List<DropsObjectTable.Template> list = new List<DropsObjectTable.Template>();
		List<int> list2 = new List<int>();
		for (int i = 0; i < babelScoreRewardResult.drops.Count; i++)
		{
			DropsInfo dropsInfo = babelScoreRewardResult.drops[i];
			DropsObjectTable.Template dropsObjectTemplate = DataMngr.GetDropsObjectTemplate(dropsInfo.prototypeID);
			if (dropsObjectTemplate != null)
			{
				list.Add(dropsObjectTemplate);
				list2.Add(dropsInfo.dropsNum);
			}
		}
		SUIDropBox.GetInstance().showBabelWin(list, list2);
		// Redrawing the boxes moves the claimed box to its claimed layer.
		uiScoreContent.UpdateData();
	}

	private void OnOpenFormationDialog(object param, Subject subject)
	{
		SUIWaiting.GetInstance().HideSelf();
		ArenaViewRankListDetailReply arenaViewRankListDetailReply = param as ArenaViewRankListDetailReply;
		// The dialog is opened only when the payload has the expected reply type.
		if (arenaViewRankListDetailReply != null)
		{
			enemyDialog.ShowWithArenaPlayer(arenaViewRankListDetailReply.apInfo, false);
		}
	}

	private void OnOtherDetailsDataReplay(object param, Subject subject)
	{
		SUIWaiting.GetInstance().HideSelf();
		enemyDialog.OnShowOtherDetails();
	}

	private void OnGainLevelRewardReturn(object param, Subject subject)
	{
		SUIWaiting.GetInstance().HideSelf();
		BabelLevelRewardResult babelLevelRewardResult = (BabelLevelRewardResult)param;
		List<DropsObjectTable.Template> list = new List<DropsObjectTable.Template>();
		List<int> list2 = new List<int>();
		for (int i = 0; i < babelLevelRewardResult.drops.Count; i++)
		{
			DropsInfo dropsInfo = babelLevelRewardResult.drops[i];
			DropsObjectTable.Template dropsObjectTemplate = DataMngr.GetDropsObjectTemplate(dropsInfo.prototypeID);
			if (dropsObjectTemplate != null)
			{
				list.Add(dropsObjectTemplate);
				list2.Add(dropsInfo.dropsNum);
			}
		}
		// A positive money amount is added at the end as one more entry, using drop template id 4
		// with the amount as its count.
		if (babelLevelRewardResult.moneyAmount > 0)
		{
			DropsObjectTable.Template dropsObjectTemplate2 = DataMngr.GetDropsObjectTemplate(4);
			if (dropsObjectTemplate2 != null)
			{
				list.Add(dropsObjectTemplate2);
				list2.Add(babelLevelRewardResult.moneyAmount);
			}
		}
		SUIDropBox.GetInstance().showBabelWin(list, list2);
	}

	private void OnResetReturn(object param, Subject subject)
	{
		SUIWaiting.GetInstance().HideSelf();
	}

	private void OnReconnect(object eventParam, Subject subject)
	{
		isReconnect = true;
	}

	private void CheckGuide()
	{
		// The intro text is shown only when the tower guide group is not complete, the opening
		// guide step is open and the intro step is not done. In every other case the guide is
		// hidden.
		if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_BABEL) && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_通天塔开启") && !Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_介绍通天塔玩法"))
		{
			SUIGuide.GetInstance().ShowWithOnlyText("引导_介绍通天塔玩法", SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
		}
		else
		{
			SUIGuide.GetInstance().HideSelf();
		}
	}
}
