/*
 * Drives a scrolling grid of equipment entries, three per row by default, for the list filter
 * chosen by an index. OnShow and UpdateData fetch the filtered list from the SUIManualEquipSort
 * singleton and pass the resulting row count to SUIScrollView, whose row items then pull their
 * entries back through GetItemData. Each row (MyScrollItem) owns frameCount cells (MyFrame);
 * clicking a cell stores its entry as the singleton's mNowEquip, refreshes the rows through
 * UpdateData and opens the equipment attribute panel. OnShow or UpdateData must run before any row
 * asks for data, since mCharList is only set there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class SUIContentListEquipAll
{
	private GameObject mContentObj;
	public SUIScrollView mScrollView;
	private List<EquipTable.Template> mCharList;
	/// <summary>
	/// Read when each row is built to decide how many cells it creates, and again in UpdateItemData
	/// to index them, so it must not grow after construction.
	/// </summary>
	public int frameCount = 3;
	/// <summary>
	/// Index passed to OnShow; UpdateData fetches the list again with it.
	/// </summary>
	private int indexNow = -1;

	public SUIContentListEquipAll (GameObject contentObj_)
	{
		mContentObj = contentObj_;
		UIScrollView scrollView = mContentObj.transform.FindChild ("scroll_view").gameObject.GetComponent<UIScrollView> ();
		UIGrid grid = mContentObj.transform.FindChild ("scroll_view/grid").gameObject.GetComponent<UIGrid> ();
		mScrollView = new SUIScrollView (scrollView, grid);
		// The number of rows comes from the scroll view, not from the data, which is not loaded
		// yet.
		int itemCount = mScrollView.GetItemCount ();
		for (int i = 0; i < itemCount; ++i) {
			MyScrollItem item = new MyScrollItem (this, grid.gameObject, i);
			mScrollView.AddItem (item);
		}
	}

	/// <summary>
	/// Returns the detail button of the first cell in row 0, or null when the scroll view has no
	/// such row.
	/// </summary>
	public GameObject GetHeroFirstItem ()
	{
		MyScrollItem item = (MyScrollItem)mScrollView.GetItemWithIndex (0);
		if (item != null) {
			MyFrame frame = item.GetFrameWithIndex (0);
			if (frame != null) {
				return frame.btnDetail.gameObject;
			}
		}
		return null;
	}

	public int GetItemDataCount ()
	{
		return mCharList.Count;
	}

	/// <summary>
	/// Out-of-range indices yield null instead of throwing; trailing cells past the end of the list
	/// rely on this to hide themselves.
	/// </summary>
	public EquipTable.Template GetItemData (int index)
	{
		if (mCharList.Count - 1 < index || index < 0) {
			return null;
		}
		return mCharList [index];
	}

	public void OnFinish ()
	{
		mScrollView.OnFinish ();
		mContentObj = null;
	}

	/// <summary>
	/// Also clears the current equipment selection and hides the attribute panel, so a newly shown
	/// list starts with no highlighted cell.
	/// </summary>
	public void OnShow (int index)
	{
		indexNow = index;
		mCharList = SUIManualEquipSort.GetInstance ().CharSort (indexNow);
		mContentObj.SetActive (true);
		// Example: 7 entries with frameCount 3 give CeilToInt(2.33) = 3 rows, the last holding one
		// entry.
		int rowCount = Mathf.CeilToInt ((float)mCharList.Count / (float)frameCount);
		mScrollView.ShowToIndex (-1, rowCount);
		SUIManualEquipSort.GetInstance ().mNowEquip = null;
		SUIManualEquipSort.GetInstance ().contentEquipmentAttr.SetActive (false);
		UpdateData ();
	}

	public void OnRefresh ()
	{
		if (mContentObj.activeSelf) {
			mScrollView.OnRefresh ();
		}
	}

	public void OnHide ()
	{
		mContentObj.SetActive (false);
	}

	public void UpdateData ()
	{
		mCharList = SUIManualEquipSort.GetInstance ().CharSort (indexNow);
		int rowCount = Mathf.CeilToInt ((float)mCharList.Count / (float)frameCount);
		mScrollView.ShowToIndex (-1, rowCount);
	}

	private class MyScrollItem : SUIScrollItem
	{
		public SUIContentListEquipAll pUIThis;
		public List<MyFrame> frameList;

		public MyScrollItem (SUIContentListEquipAll pThis_, GameObject parent, int index)
		{
			pUIThis = pThis_;
			frameList = new List<MyFrame> ();
			itemObject = SUIWidget.CreateChildByRes ("UI/widgets/ui_manual/ui_manual_equipment_Item", parent);
			itemObject.name = string.Format ("ui_item_{0}", index);
			Transform trItem = itemObject.transform;
			for (int i = 0; i < pUIThis.frameCount; ++i) {
				string frameName = string.Format ("ui_frame_{0}", i);
				GameObject go = trItem.FindChild (frameName).gameObject;
				MyFrame frame = new MyFrame (go);
				frameList.Add (frame);
			}
			foreach (MyFrame frame in frameList) {
				frame.pUIThis = pUIThis;
			}
		}

		public override void Finish ()
		{
			for (int i = 0; i < frameList.Count; ++i) {
				frameList [i].Finish ();
			}
			frameList = null;
			UnityEngine.Object.Destroy (itemObject);
			itemObject = null;
		}

		public override void UpdateItemData ()
		{
			// Row currIndex shows the frameCount entries starting at currIndex*frameCount: with
			// frameCount 3 and 7 entries, row 2 starts at 6, fills one cell and hides the two that
			// get null; row 3 would start at 9 and hide the whole row.
			int startIndex = currIndex * pUIThis.frameCount;
			if (startIndex >= pUIThis.GetItemDataCount ()) {
				itemObject.SetActive (false);
				return;
			}
			itemObject.SetActive (true);
			for (int i = 0; i < pUIThis.frameCount; ++i) {
				frameList [i].SetInfo (pUIThis.GetItemData (startIndex + i));
			}
		}

		public MyFrame GetFrameWithIndex (int index_)
		{
			// Out-of-range indices are clamped rather than rejected: with three cells, -1 gives
			// cell 0 and 5 gives cell 2.
			if (index_ < 0) {
				index_ = 0;
			} else if (index_ >= frameList.Count) {
				index_ = frameList.Count - 1;
			}
			return frameList [index_];
		}
	}

	private class MyFrame
	{
		private GameObject MyFrameObj;
		private UISprite spIcon;
		private UISprite spIconFrame;
		private UISprite spNowFrame;
		private UISprite spLvbg;
		private UILabel labelName;
		public SUIImageButton btnDetail;
		private EquipTable.Template mCharacter;

		public MyFrame (GameObject frameObj_)
		{
			MyFrameObj = frameObj_;
			Transform trMyFrame = MyFrameObj.transform;
			spIcon = trMyFrame.FindChild ("sp_icon").gameObject.GetComponent<UISprite> ();
			spIconFrame = trMyFrame.FindChild ("sp_frame").gameObject.GetComponent<UISprite> ();
			spNowFrame = trMyFrame.FindChild ("sp_frameNow").gameObject.GetComponent<UISprite> ();
			spNowFrame.gameObject.SetActive (false);
			spLvbg = trMyFrame.FindChild ("sp_lv_bg").gameObject.GetComponent<UISprite> ();
			labelName = trMyFrame.FindChild ("label_name").gameObject.GetComponent<UILabel> ();
			btnDetail = MyFrameObj.GetComponent<SUIImageButton> ();
			btnDetail.onBtnClick = OnDetail;
		}

		public SUIContentListEquipAll pUIThis { get; set; }

		public GameObject GetFrameObject ()
		{
			return MyFrameObj;
		}

		public void Finish ()
		{
			UnityEngine.Object.Destroy (MyFrameObj);
		}

		public void SetInfo (EquipTable.Template character_)
		{
			if (character_ == null) {
				mCharacter = null;
				MyFrameObj.SetActive (false);
				return;
			}
			MyFrameObj.SetActive (true);
			mCharacter = character_;
			spIcon.spriteName = mCharacter.iconName;
			spIconFrame.spriteName = string.Format ("frame_{0}", mCharacter.quality);
			labelName.text = mCharacter.name;
			// The highlight is reset first, then turned on again only when the singleton reports
			// this entry as the selected one.
			spNowFrame.gameObject.SetActive (false);
			// Icons of equipment the singleton reports as owned are enabled, others disabled.
			if (SUIManualEquipSort.GetInstance ().characterExist (mCharacter.prototypeID)) {
				SUITools.SetToEnable (spIcon.gameObject, true);
			} else {
				SUITools.SetToEnable (spIcon.gameObject, false);
			}
			if (SUIManualEquipSort.GetInstance ().spNowFrameSetActive (mCharacter)) {
				spNowFrame.gameObject.SetActive (true);
			} else {
				spNowFrame.gameObject.SetActive (false);
			}
		}

		private void OnDetail (GameObject eventObj)
		{
			// The selection is stored before UpdateData so cells redrawn by it compare against the
			// new entry.
			SUIManualEquipSort.GetInstance ().mNowEquip = mCharacter;
			pUIThis.UpdateData ();
			SUIManualEquipSort.GetInstance ().contentEquipmentAttr.gameObject.SetActive (true);
			SUIManualEquipSort.GetInstance ().uiContentEquipmentAttr.OnShow (mCharacter);
		}
	}
}
