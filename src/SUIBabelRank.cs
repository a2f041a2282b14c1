/*
 * Shows the tower ladder tab: a scroll list of ranked players, plus the local player's own rank,
 * score and next reward. OnShow only raises the waiting overlay and asks UILogic for the ladder.
 * When the ladder reply arrives, the owning window calls UpdateData, which pulls the list from
 * myBabel, hands its size to the scroll view and activates the content object. Each MyScrollItem
 * row asks the outer class for its entry by index through GetItemData. The number of rows is fixed
 * by the scroll view, while ladderList may be shorter.
 */
using System.Collections.Generic;
using Elvaro.Proto;
using UnityEngine;

internal class SUIBabelRank : BabelContent
{
	private GameObject mContentObj;

	private SUIScrollView mScrollView;

	private BabelContentType _contentType;

	/// <summary>
	/// Stays null until the first UpdateData. GetItemData and GetItemDataCount read it without a
	/// null check, so rows should only be refreshed after a ladder reply.
	/// </summary>
	private List<MyBabel.LadderPlayer> ladderList;

	private UILabel labelRank;

	private UILabel labelScore;

	private UILabel labelReward;

	private UILabel labelTips;

	public BabelContentType Type
	{
		get
		{
			return _contentType;
		}
		set
		{
			_contentType = value;
		}
	}

	public SUIBabelRank(GameObject _contentObj, BabelContentType _type)
	{
		Type = _type;
		mContentObj = _contentObj;
		// The row objects are built once here, before any ladder data exists.
		InitComponents();
	}

	public void OnShow()
	{
		// The content object is not activated here. That happens in UpdateData, once the ladder
		// reply has come back and the window's reply handler has hidden this overlay.
		SUIWaiting.GetInstance().ShowSelf();
		UILogic.GetInstance().QueryBabelLadder();
	}

	public void OnHide()
	{
		mContentObj.SetActive(false);
	}

	public void OnRefresh()
	{
		// Refreshes only while the tab is visible, so hidden rows are left untouched.
		if (mContentObj.activeSelf)
		{
			mScrollView.OnRefresh();
		}
	}

	public MyBabel.LadderPlayer GetItemData(int index)
	{
		// Any out-of-range index returns null, and the row then hides itself. With 7 entries,
		// index 7 or -1 gives null.
		if (ladderList.Count - 1 < index || index < 0)
		{
			return null;
		}
		return ladderList[index];
	}

	public int GetItemDataCount()
	{
		return ladderList.Count;
	}

	public void UpdateData()
	{
		ladderList = Game.GetInstance().home.logicMainChar.myBabel.GetLadderList();
		// Passes the new entry count to the scroll view before the labels below are written.
		mScrollView.ShowToIndex(-1, ladderList.Count);
		int num = Game.GetInstance().home.logicMainChar.myBabel.GetSelfRank();
		// A rank of 0 or below means the player has no ladder place, so a text from DataMngr
		// replaces the number.
		if (num < 1)
		{
			labelRank.text = DataMngr.GetText("UITXT_TOWER_WEISHANGBANG");
		}
		else
		{
			labelRank.text = num.ToString();
		}
		labelReward.text = Game.GetInstance().home.logicMainChar.myBabel.GetSelfNextGold().ToString();
		labelScore.text = Game.GetInstance().home.logicMainChar.myBabel.GetTotalScore().ToString();
		// Activated last, so the tab never appears with labels from an earlier reply.
		mContentObj.SetActive(true);
	}

	private void InitComponents()
	{
		UIScrollView scrollView = mContentObj.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
		UIGrid grid = mContentObj.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();
		mScrollView = new SUIScrollView(scrollView, grid);
		// Creates as many rows as the scroll view reports, not one per ladder entry. Each row
		// later reads its entry through currIndex.
		int itemCount = mScrollView.GetItemCount();
		for (int i = 0; i < itemCount; i++)
		{
			MyScrollItem item = new MyScrollItem(this, grid.gameObject, i);
			mScrollView.AddItem(item);
		}
		Transform transform = mContentObj.transform.FindChild("layer_info");
		labelRank = transform.FindChild("label_rank").GetComponent<UILabel>();
		labelReward = transform.FindChild("label_reward").GetComponent<UILabel>();
		labelScore = transform.FindChild("label_score").GetComponent<UILabel>();
		labelTips = transform.FindChild("label_tips").GetComponent<UILabel>();
		labelTips.text = DataMngr.GetText("UITXT_TOWER_PAIHANG");
	}

	private class MyScrollItem : SUIScrollItem
	{
		private SUIBabelRank pUIThis;

		private MyBabel.LadderPlayer itemData;

		private UILabel labelLevel;

		private UILabel labelName;

		private UILabel labelRank;

		private UILabel labelReward;

		private UILabel labelScore;

		private UISprite spRankIcon;

		private SUIImageButton btnFormation;

		/// <summary>
		/// The index in the object name keeps each created row distinct under the grid.
		/// </summary>
		public MyScrollItem(SUIBabelRank pThis_, GameObject parent, int index)
		{
			pUIThis = pThis_;
			itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_babel/ui_babel_rank_item", parent);
			itemObject.name = string.Format("ui_babel_rank_item_{0}", index);
			InitComponents(itemObject.transform);
		}

		public override void Finish()
		{
			itemData = null;
			Object.Destroy(itemObject);
			itemObject = null;
		}

		public override void UpdateItemData()
		{
			// currIndex comes from the base class. Out-of-range values reach SetInfo as null.
			SetInfo(pUIThis.GetItemData(currIndex));
		}

		private void InitComponents(Transform trans)
		{
			labelLevel = trans.FindChild("label_level").GetComponent<UILabel>();
			labelName = trans.FindChild("label_name").GetComponent<UILabel>();
			labelRank = trans.FindChild("label_rank").GetComponent<UILabel>();
			labelReward = trans.FindChild("label_reward").GetComponent<UILabel>();
			labelScore = trans.FindChild("label_score").GetComponent<UILabel>();
			spRankIcon = trans.FindChild("sp_rank_icon").GetComponent<UISprite>();
			btnFormation = trans.FindChild("btn_formation").GetComponent<SUIImageButton>();
			btnFormation.onBtnClick = ClickBtnFormation;
		}

		private void SetInfo(MyBabel.LadderPlayer _itemData)
		{
			// A null entry hides the row and clears itemData, so the next real entry is treated as
			// new and all labels are written.
			if (_itemData == null)
			{
				itemData = _itemData;
				itemObject.SetActive(false);
				return;
			}
			itemObject.SetActive(true);
			// Ranks 1 to 3 show the sprites "sp_num_1" to "sp_num_3". Rank 4 and above shows text
			// such as "4.".
			if (_itemData.rank > 3)
			{
				NGUITools.SetActive(labelRank.gameObject, true);
				NGUITools.SetActive(spRankIcon.gameObject, false);
				labelRank.text = string.Format("{0}.", _itemData.rank);
			}
			else
			{
				NGUITools.SetActive(labelRank.gameObject, false);
				NGUITools.SetActive(spRankIcon.gameObject, true);
				spRankIcon.spriteName = string.Format("sp_num_{0}", _itemData.rank);
			}
			// When the row is redrawn with the same entry, only the rank is redrawn; a new ladder
			// reply brings new entries, so name, reward, score and level are rewritten.
			if (itemData == _itemData)
			{
				itemData = _itemData;
				return;
			}
			itemData = _itemData;
			labelName.text = itemData.playerName;
			labelRank.text = itemData.rank.ToString();
			labelReward.text = itemData.gold.ToString();
			labelScore.text = itemData.score.ToString();
			labelLevel.text = string.Format("Lv.{0}", itemData.level);
		}

		private void ClickBtnFormation(GameObject _obj)
		{
			SUIWaiting.GetInstance().ShowSelf();
			// Uses the playerID of the entry shown in this row. The reply is handled by the
			// window's OnOpenFormationDialog, which also hides the overlay.
			UILogic.GetInstance().ViewArenaRankDetailsList(itemData.playerID);
		}
	}
}
