/*
 * Builds the daily quest list panel the same way as the achievement panel. The difference is that
 * UpdateData keeps the list returned by myDailyQuest as is, without filtering it. Rows are pooled
 * widgets filled by UpdateItemData from GetItemData(currIndex). A row always refreshes its state
 * and progress, but it reloads icon, name, description and reward only when the quest's
 * prototypeID differs from the one it showed last. Each row has a receive button and a go-to-task
 * button.
 */
using UnityEngine;
using System.Collections.Generic;

public class SUIContentListDailyTask
{

	private GameObject	mContentObj;
	
	private SUIScrollView	mScrollView;


	private List<DailyQuestInfo> dailyTaskInfoList;

	
	/// <summary>
	/// Creates a fixed number of row widgets from GetItemCount. The data is bound later, in OnShow.
	/// </summary>
	public SUIContentListDailyTask(GameObject contentObj_)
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
	/// Returns null outside 0..Count-1. The list is set only once UpdateData has run.
	/// </summary>
	public DailyQuestInfo GetItemData(int index)
	{
		if (dailyTaskInfoList.Count-1 < index || index < 0)
		{
			return null;
		}
		
		return dailyTaskInfoList[index];
	}
	
	/// <summary>
	/// After this call mContentObj is null, so the show, hide and refresh methods must not be
	/// called again.
	/// </summary>
	public void OnFinish()
	{
		mScrollView.OnFinish();
		mContentObj = null;
	}
	
	public void OnShow()
	{
		mContentObj.SetActive(true);
		UpdateData();
	}
	
	public void OnRefresh()
	{
		// Redraws only while active. A hidden tab updates at its next OnShow.
		if (mContentObj.activeSelf)
		{
			mScrollView.OnRefresh();
		}
	}
	
	public void OnHide()
	{
		mContentObj.SetActive(false);
	}
		
	private void UpdateData()
	{
		// Keeps the list object returned by myDailyQuest, then shows it from index 0.
		dailyTaskInfoList = Game.GetInstance().home.logicMainChar.myDailyQuest.GetDailyQuestList();
		mScrollView.ShowToIndex(0, dailyTaskInfoList.Count);
	}
	
	private class MyScrollItem : SUIScrollItem
	{
		private SUIContentListDailyTask			pUIThis;
		private DailyQuestInfo			itemData;
		
		private UISprite sp_bg;
		private UISprite sp_icon;
		private UILabel label_task_name;
		private UILabel label_task_desc;
		private UILabel label_schedule_num;
		private UILabel label_reward_num;
		private SUIImageButton imgBtnReceive;
		private SUIImageButton imgBtnToComplete;
		private UILabel label_recevied;
		

		public MyScrollItem(SUIContentListDailyTask pThis_, GameObject parent, int index)
		{
			pUIThis = pThis_;
			itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_task/ui_dailytask_item", parent);
			itemObject.name = string.Format("ui_item_{0}", index);
			
			Transform itemObjTran = itemObject.transform;
			InitItem(itemObjTran);
		}
		public void InitItem(Transform _itemObj)
		{
			sp_bg = _itemObj.FindChild("bg").GetComponent<UISprite>();
			sp_icon = _itemObj.FindChild("sp_icon").GetComponent<UISprite>();
			label_task_name = _itemObj.FindChild("label_task_name").GetComponent<UILabel>();
			label_task_desc = _itemObj.FindChild("label_task_desc").GetComponent<UILabel>();
			label_schedule_num = _itemObj.FindChild("label_schedule_num").GetComponent<UILabel>();
			label_reward_num = _itemObj.FindChild("label_reward_num").GetComponent<UILabel>();
			imgBtnReceive = _itemObj.FindChild("btn_receive").GetComponent<SUIImageButton>();
			imgBtnReceive.onBtnClick = SkipToReceive;
			imgBtnToComplete = _itemObj.FindChild("btn_tocomplete").GetComponent<SUIImageButton>();
			imgBtnToComplete.onBtnClick = SkipToComplete;
			label_recevied = _itemObj.FindChild("label_recevied").GetComponent<UILabel>();
		}

		public override void Finish()
		{
			GameObject.Destroy(itemObject);
			itemObject = null;
		}
		
		public override void UpdateItemData()
		{
			DailyQuestInfo itemData_ = pUIThis.GetItemData(currIndex);
			
			if (itemData_ == null)
			{
				//配置文件中找不到对应id模版
				itemData = itemData_;
				// Setting itemData to null here makes the next non-null entry take the full path
				// below, including the static text.
				itemObject.SetActive(false);
				return;
			}
			
			itemObject.SetActive(true);

			//item状态
			bool bIsReceive = (itemData_.m_gain == 1);
			bool bIsComplete = (itemData_.m_complete == 1);
			// Exactly one of the three widgets shows. A claimed quest shows the received label, a
			// completed but unclaimed quest shows the receive button, and otherwise the go-to-task
			// button shows.
			NGUITools.SetActive(label_recevied.gameObject, bIsReceive);
			NGUITools.SetActive(imgBtnReceive.gameObject, !bIsReceive && bIsComplete);
			NGUITools.SetActive(imgBtnToComplete.gameObject, !bIsReceive && !bIsComplete);
			if (bIsReceive)
			{
				sp_bg.spriteName = "bg_8_1";
			}
			else if (bIsComplete)
			{
				sp_bg.spriteName = "bg_8_0";
			}
			else
			{
				sp_bg.spriteName = "bg_8";
			}

			//提示信息
			label_schedule_num.text = string.Format("{0}/{1}", itemData_.m_count > itemData_.m_template.objectNum ? itemData_.m_template.objectNum : itemData_.m_count, itemData_.m_template.objectNum);

			// If this row last showed the same quest, only progress and state change, so the icon,
			// name, description and reward are left as they are. A new prototypeID, or a null
			// previous entry, falls through and reloads them.
			if (itemData != null && itemData.m_template.prototypeID == itemData_.m_template.prototypeID)
			{//数值刷新，终止剩下赋值刷新
				itemData = itemData_;
				return;
			}
			itemData = itemData_;
			
			sp_icon.spriteName = itemData.m_template.icon;
			label_task_name.text = itemData.m_template.name;
			// Fills {0} with the goal, then turns each literal backslash-n in the template text
			// into a real line break.
			label_task_desc.text = string.Format(itemData.m_template.desc, itemData.m_template.objectNum).Replace("\\n","\n");

			label_reward_num.text = string.Format("{0}x{1}", itemData.m_template.dropTemplate.GetDropName() , itemData.m_template.rewardNum);
		}
		
		private void SkipToComplete(GameObject eventObj)
		{
			// Passes the template's gotoIdx to UILogic to jump to where the quest can be done.
			UILogic.GetInstance().OnClickGoTask(itemData.m_template.gotoIdx);
		}
		
		private void SkipToReceive(GameObject eventObj)
		{
			SUIWaiting.GetInstance().ShowSelf();
			// Requests the reward by prototypeID. SUITaskList.OnTaskReply hides the waiting
			// overlay.
			UILogic.GetInstance().QueryDailyQuestReward(itemData.m_template.prototypeID);
		}
	}
}
