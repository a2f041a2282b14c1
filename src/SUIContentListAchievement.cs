/*
 * Builds the achievement list panel on a recycled scroll view and fills its rows from the main
 * character's achievements. The constructor finds the scroll view and grid under the content
 * object, creates as many row widgets as SUIScrollView.GetItemCount reports, and registers them.
 * OnShow activates the content and rebuilds a filtered list that skips achievements whose template
 * is hidden, then shows the scroll view from index 0. Each row pulls its entry through GetItemData
 * using its currIndex whenever UpdateItemData runs, so the filtered list is the state shared
 * between the panel and its rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class SUIContentListAchievement
{

	private GameObject mContentObj;
	
	private SUIScrollView	mScrollView;


	private List<AchievementInfo> achievementInfoList;

	
	/// <summary>
	/// The number of row widgets is fixed here by the scroll view, not by the data. The loop index
	/// only names each widget; which entry a row shows is decided later by its currIndex.
	/// </summary>
	public SUIContentListAchievement(GameObject contentObj_)
	{
		mContentObj = contentObj_;
		UIScrollView scrollView_ = mContentObj.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
		UIGrid grid_ = mContentObj.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();
		
		mScrollView = new SUIScrollView(scrollView_, grid_);
		
		int count_ = mScrollView.GetItemCount();
		for( int i = 0; i < count_; ++i )
		{
			MyScrollItem item_ = new MyScrollItem(this, grid_.gameObject, i);
			mScrollView.AddItem(item_);
		}
	}
	/// <summary>
	/// Returns null for any index outside 0..Count-1. For example, with 3 entries, index 3 or -1
	/// gives null, and the row hides itself. The list exists only after UpdateData has run through
	/// OnShow.
	/// </summary>
	public AchievementInfo GetItemData(int index)
	{
		if (achievementInfoList.Count-1 < index || index < 0)
		{
			return null;
		}
		
		return achievementInfoList[index];
	}
	
	/// <summary>
	/// Finishes the scroll view before dropping the content object and the list. OnShow, OnRefresh
	/// and OnHide must not be called afterwards, because they use mContentObj.
	/// </summary>
	public void OnFinish()
	{
		mScrollView.OnFinish();
		mContentObj = null;
		if (achievementInfoList != null)
		{
			achievementInfoList.Clear();
			achievementInfoList = null;
		}
	}
	
	public void OnShow()
	{
		mContentObj.SetActive(true);
		UpdateData();
	}
	
	/// <summary>
	/// Redraws rows only while this tab's content is active. A hidden tab keeps its old rows until
	/// the next OnShow rebuilds the list.
	/// </summary>
	public void OnRefresh()
	{
		if (mContentObj.activeSelf)
		{
			mScrollView.OnRefresh();
		}
	}
	
	public void OnHide()
	{
		mContentObj.SetActive(false);
	}
		
	/// <summary>
	/// Each call replaces the list with a fresh filtered copy of the character's achievements. For
	/// example, 5 achievements with 2 hidden give 3 entries, and rows with currIndex 3 or more get
	/// null and hide.
	/// </summary>
	private void UpdateData()
	{
		List<AchievementInfo> list = Game.GetInstance().home.logicMainChar.myAchievement.GetAchievementList();
		if (achievementInfoList != null)
		{
			achievementInfoList.Clear();
			achievementInfoList = null;
		}
		achievementInfoList = new List<AchievementInfo>();
		for (int i = 0; i < list.Count; i++)
		{
			if (!list[i].m_template.isHide)
			{
				achievementInfoList.Add(list[i]);
			}
		}
		mScrollView.ShowToIndex(0, achievementInfoList.Count);
	}

	private class MyScrollItem : SUIScrollItem
	{
		private SUIContentListAchievement			pUIThis;
		private AchievementInfo			itemData;
		
		private UISprite sp_bg;
		private UISprite sp_icon;
		private UILabel label_task_name;
		private UILabel label_task_desc;
		private UILabel label_schedule_num;
		private UILabel label_reward_num;
		private SUIImageButton imgBtnReceive;
		private UILabel label_underway;
		private UILabel label_recevied;
		
		/// <summary>
		/// Loads one row prefab under the grid and names it after its creation index.
		/// </summary>
		public MyScrollItem(SUIContentListAchievement pThis_, GameObject parent, int index)
		{
			pUIThis = pThis_;
			itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_task/ui_achievement_item", parent);
			itemObject.name = string.Format("ui_item_{0}", index);

			Transform itemObjTran = itemObject.transform;
			InitItem(itemObjTran);
		}

		/// <summary>
		/// Every child named here must exist in the row prefab. The receive button is wired to
		/// SkipToReceive once, at creation.
		/// </summary>
		public void InitItem(Transform _itemObj)
		{
			sp_bg = _itemObj.FindChild("bg").GetComponent<UISprite>();
			sp_icon = _itemObj.FindChild("sp_icon").GetComponent<UISprite>();
			label_task_name = _itemObj.FindChild("label_achievement_name").GetComponent<UILabel>();
			label_task_desc = _itemObj.FindChild("label_achievement_desc").GetComponent<UILabel>();
			label_schedule_num = _itemObj.FindChild("label_schedule_num").GetComponent<UILabel>();
			label_reward_num = _itemObj.FindChild("label_reward_num").GetComponent<UILabel>();
			imgBtnReceive = _itemObj.FindChild("btn_receive").GetComponent<SUIImageButton>();
			imgBtnReceive.onBtnClick = SkipToReceive;
			label_underway = _itemObj.FindChild("label_underway").GetComponent<UILabel>();
			label_recevied = _itemObj.FindChild("label_recevied").GetComponent<UILabel>();
		}

		public override void Finish()
		{
			GameObject.Destroy(itemObject);
			itemObject = null;
		}
		
		public override void UpdateItemData()
		{
			AchievementInfo itemData_ = pUIThis.GetItemData(currIndex);

			if (itemData_ == null || itemData_.m_template.isHide)
			{//配置文件中找不到对应id模版
				itemData = itemData_;
				itemObject.SetActive(false);
				return;
			}
			
			itemObject.SetActive(true);
			itemData = itemData_;
			AchievementTable.Template _thisAchievementTemplate = itemData.m_template;
			// m_lableNum selects the achievement's current stage among its cell templates. That
			// stage supplies the icon, text, goal and reward shown below.
			AchievementTable.TemplateCell _thisCellTemplate = _thisAchievementTemplate.cellTemplates[itemData.m_lableNum];
			DropsObjectTable.Template dropTemplate = _thisCellTemplate.dropTemplate;
			
			//item状态
			bool bIsCompleted = (itemData.m_complete == 1);
			bool bIsGainAble = (itemData.m_gainAble == 1);
			// When the received count equals the number of stages, every stage has been claimed
			// and the label reads as complete. Otherwise it reads as rewards received.
			if (_thisAchievementTemplate.cellTemplates.Count == itemData_.m_gainedCount)
			{
				label_recevied.text = DataMngr.GetText("UITXT_QUEST_COMPLETE");
			}
			else
			{
				label_recevied.text = DataMngr.GetText("UITXT_HAS_RECEIVED_REWARDS");
			}
			// Exactly one of the three widgets is visible. Completed shows the received label,
			// gainable but not completed shows the receive button, and anything else shows the
			// in-progress label.
			NGUITools.SetActive(label_recevied.gameObject, bIsCompleted);
			NGUITools.SetActive(imgBtnReceive.gameObject, !bIsCompleted && bIsGainAble);
			NGUITools.SetActive(label_underway.gameObject, !bIsCompleted && !bIsGainAble);
			if (bIsCompleted)
			{
				sp_bg.spriteName = "bg_8_1";
			}
			else if (bIsGainAble)
			{
				sp_bg.spriteName = "bg_8_0";
			}
			else
			{
				sp_bg.spriteName = "bg_8";
			}

			//提示信息
			if (_thisAchievementTemplate.templateType == 1)
			{
				// For templateType 1, progress is shown as 0/1 or 1/1, taken only from the
				// gainable and completed flags.
				if (bIsGainAble || bIsCompleted)
				{
					label_schedule_num.text = "1/1";
				}
				else
				{
					label_schedule_num.text = "0/1";
				}
			}
			else
			{
				int objectNum = _thisCellTemplate.objectNum;
				// Shows the count capped at the stage goal. For example, count 12 with objectNum
				// 10 shows "10/10".
				label_schedule_num.text = string.Format("{0}/{1}", itemData.m_count > objectNum ? objectNum : itemData.m_count, objectNum);
			}
			sp_icon.spriteName = _thisCellTemplate.icon;
			label_task_name.text = _thisCellTemplate.name;
			// The description text is a format string whose {0} is filled with the stage goal.
			label_task_desc.text = string.Format(_thisCellTemplate.desc, _thisCellTemplate.objectNum);

			label_reward_num.text = string.Format("{0}x{1}", dropTemplate.GetDropName() , _thisCellTemplate.rewardNum);
		}
		
		private void SkipToReceive(GameObject eventObj)
		{
			SUIWaiting.GetInstance().ShowSelf();
			// Uses the itemData stored by the last UpdateItemData. The waiting overlay shown here
			// is hidden by SUITaskList.OnAchievementReply.
			UILogic.GetInstance().QuertAchievementReward(itemData.m_template.objectType);
		}
	}
}
