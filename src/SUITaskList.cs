/*
 * Half-window with two tabs, daily quests at index 0 and achievements at any other index.
 * InitComponents builds the tab group and both list controllers, and tab selection calls
 * SetTabIndex, which shows one list and hides the other. While the window is shown it listens for
 * the two reward reply messages. Each handler hides the waiting overlay, updates the tab red-dot
 * marks, reselects the current tab and opens the reward popup. Handlers are registered in
 * OnWinShowSelf and removed in OnWinHideSelf.
 */
using UnityEngine;
using Elvaro.Proto;

internal class SUITaskList : SUIWinHalf
{
	#region data
	private SUIContentListDailyTask		uiDailyTaskList;

	private SUIContentListAchievement		uiAchievementList;
	
	private GameObject		contentList;
	private SUITabGroup		tabGroup;
	private UISprite		sp_DailyTask_mark;
	private UISprite		sp_Achievement_mark;

	/// <summary>
	/// Stays at -1 until ShowFromHome or a tab selection sets it.
	/// </summary>
	private int				currTabIndex = -1;
	#endregion;

	public SUITaskList()
	{
	}
	
	/// <summary>
	/// Opening from home always starts on the daily quest tab.
	/// </summary>
	public void ShowFromHome()
	{
		currTabIndex = 0;
		ShowWithDefaultContent();
	}
	
	/// <summary>
	/// Fails if the prefab cannot be created or no widget instance results. Components are looked
	/// up only after both checks pass.
	/// </summary>
	protected override bool OnWinInit(GameObject parent)
	{
		if (!this.CreateByRes("UI/widgets/ui_task/ui_task_list", parent))
		{
			return false;
		}
		
		if (null == wgInstance)
		{
			Debug.LogError("not found widget profeb [ui_task_list]");
			return false;
		}
		
		InitComponents();
		
		return true;
	}
	
	protected override void OnWinFinish()
	{
		uiDailyTaskList.OnFinish();
		uiDailyTaskList = null;

		uiAchievementList.OnFinish();
		uiAchievementList = null;
		
		tabGroup.OnFinish();
	}
	
	protected override bool OnWinRefresh()
	{
		if (uiDailyTaskList != null)
		{
			uiDailyTaskList.OnRefresh();
		}
		
		if (uiAchievementList != null)
		{
			uiAchievementList.OnRefresh();
		}
		return true;
	}
	
	/// <summary>
	/// Registers the handlers before reselecting the stored tab, so replies can be received while
	/// the window is visible.
	/// </summary>
	protected override void OnWinShowSelf()
	{
		RegisterMsg(UIMsgEnum.DAILY_TASK_REWARD_RECEIVE_REPLY, OnTaskReply);
		RegisterMsg(UIMsgEnum.ACHIEVEMENT_REWARD_RECEIVE_REPLY, OnAchievementReply);
		tabGroup.SetIndex(currTabIndex);
		UpdateAwardTip();	//需要刷新主界面红点，所以此处添加
	}
	
	protected override void OnWinHideSelf()
	{
		UnregisterMsg(UIMsgEnum.DAILY_TASK_REWARD_RECEIVE_REPLY, OnTaskReply);
		UnregisterMsg(UIMsgEnum.ACHIEVEMENT_REWARD_RECEIVE_REPLY, OnAchievementReply);
	}
	
	protected override void OnWinBaseShowEnd()
	{
	}
	
	protected override void OnUpdateLeftContent(GameObject targetContent)
	{
	}

	private void InitComponents()
	{
		Transform tCacheTransform = wgInstance.GetComponent<Transform>();

		Transform content_right_tran = null;
		content_right_tran = tCacheTransform.FindChild("content_right");
		contentList = content_right_tran.FindChild("content_list").gameObject;
		AddRightContent(contentList);
		SetRightDefaultContent(contentList);
		
		//tab group

		GameObject tabRoot = contentList.transform.FindChild("layer_tab").gameObject;
		// The tab group is drawn at one depth below the content panel.
		int depth = contentList.GetComponent<UIPanel>().depth - 1;
		tabGroup = new SUITabGroup(tabRoot, SetTabIndex, depth, UI_TAB_GROUP_TYPE.OUT_RIGHT);
		// The red-dot marks sit on tab_0 (daily quests) and tab_1 (achievements), matching the
		// indexes used by SetTabIndex.
		sp_DailyTask_mark = tabRoot.transform.FindChild("tab_0/sp_mark").GetComponent<UISprite>();
		sp_Achievement_mark = tabRoot.transform.FindChild("tab_1/sp_mark").GetComponent<UISprite>();

		GameObject tContentDailyTaskListRoot = contentList.transform.FindChild("content_DailyTask_list").gameObject;
		uiDailyTaskList = new SUIContentListDailyTask(tContentDailyTaskListRoot);

		GameObject tContentAchievementListRoot = contentList.transform.FindChild("content_Achievement_list").gameObject;
		uiAchievementList = new SUIContentListAchievement(tContentAchievementListRoot);
	}

	/// <summary>
	/// Index 0 shows daily quests, and any other index shows achievements. It always returns true.
	/// </summary>
	private bool SetTabIndex(int index)
	{
		currTabIndex = index;

		if (currTabIndex == 0)
		{
			uiDailyTaskList.OnShow();
			uiAchievementList.OnHide();
		} 
		else
		{
			uiDailyTaskList.OnHide();
			uiAchievementList.OnShow();
		}
		return true;
	}

	private void UpdateAwardTip()
	{
		LogicMainChar _mainChar = Game.GetInstance().home.logicMainChar;

		// Each mark shows only when at least one reward of its kind can be claimed.
		NGUITools.SetActive(sp_DailyTask_mark.gameObject, (_mainChar.myDailyQuest.GetDailyQuestRewardGainAbleCount() > 0));
		NGUITools.SetActive(sp_Achievement_mark.gameObject, (_mainChar.myAchievement.GetAchievementRewardGainAbleCount() > 0));
	}
	
	private void OnTaskReply(object eventParam, Subject subject)
	{
		SUIWaiting.GetInstance().HideSelf();

		UpdateAwardTip();
		tabGroup.SetIndex(currTabIndex);

		DailyQuestRewardResult _rr = (DailyQuestRewardResult)eventParam;
		DailyQuestTable.Template _thisdailyQuestTemplate = DataMngr.GetDailyQuestTemplate(_rr.questid);

		Game.GetInstance().uiObtain.ShowWithItemTemp(_thisdailyQuestTemplate.dropTemplate, _thisdailyQuestTemplate.rewardNum,SUIObtainType.HUODE_JIANGLI_RENWU);
	}
	
	private void OnAchievementReply(object eventParam, Subject subject)
	{
		SUIWaiting.GetInstance().HideSelf();
		
		UpdateAwardTip();
		tabGroup.SetIndex(currTabIndex);

		AchievementRewardResult _ar = (AchievementRewardResult)eventParam;
		// The reply's count is a 1-based stage number. For example, count 2 reads
		// cellTemplates[1].
		AchievementTable.TemplateCell _thisCellTemplate = DataMngr.GetAchievementTemplate(_ar.type).cellTemplates[_ar.count-1];
		Game.GetInstance().uiObtain.ShowWithItemTemp(_thisCellTemplate.dropTemplate, _thisCellTemplate.rewardNum, SUIObtainType.HUODE_JIANGLI_CHENGJIU);
	}
}
