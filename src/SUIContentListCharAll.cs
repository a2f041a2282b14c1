/*
 * Shows every character template as a scrolling grid, three to a row, and opens a detail panel for
 * the one clicked. The constructor builds one row object for each slot the scroll view reports.
 * OnShow and UpdateData fetch a sorted list from the SUIManualCharSort singleton for indexNow and
 * pass the scroll view the number of rows needed. Rows then pull their characters through
 * GetItemDataCount and GetItemData. OnShow (or UpdateData) must run before those accessors,
 * because mCharList is only assigned there. A click stores the character in the singleton's
 * mNowChar, re-sorts the list, and shows one of two detail panels.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 英雄列表界面
/// </summary>
internal class SUIContentListCharAll
{
    private GameObject mContentObj = null;

    public SUIScrollView mScrollView = null;

    /// <summary>
    /// Characters per row. Each row prefab must have a ui_frame_0 to ui_frame_{frameCount-1} child
    /// for every one of them.
    /// </summary>
    public int frameCount = 3;

    private List<CharTable.Template> mCharList;

    // 所处界面
    private int indexNow = -1;

    public SUIContentListCharAll(GameObject contentObj_)
    {
        mContentObj = contentObj_;

        // Both children must exist under the content object, or FindChild returns null and
        // .gameObject throws.
        UIScrollView scrollView = mContentObj.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
        UIGrid grid = mContentObj.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();

        mScrollView = new SUIScrollView(scrollView, grid);

        // Only this many row objects are created; the scroll view reuses them as the list scrolls.
        int count = mScrollView.GetItemCount();

        for (int i = 0; i < count; ++i)
        {
            MyScrollItem item = new MyScrollItem(this, grid.gameObject, i);
            mScrollView.AddItem(item);
        }
    }
	public GameObject GetHeroFirstItem()
	{
		// Returns the detail button of the first frame in the first row, or null when there is no
		// first row.
		MyScrollItem item = (MyScrollItem)mScrollView.GetItemWithIndex (0);
		if (item != null) {
			MyFrame frame = item.GetFrameWithIndex (0);
			if (frame != null) {
				return frame.btnDetail.gameObject;
			}
		}
		return null;
	}


    /// interface
    public int GetItemDataCount()
    {
        return mCharList.Count;
    }

    public CharTable.Template GetItemData(int index)
    {
        // Rejects indexes outside 0..Count-1 with null, which MyFrame.SetInfo treats as "hide this
        // frame"; with 7 characters, index 7 gives null.
        if (mCharList.Count - 1 < index || index < 0)
            return null;
        return mCharList[index];
    }

    public void OnFinish()
    {
		mScrollView.OnFinish ();
        // After this, OnShow, OnHide and OnRefresh cannot be used, since each dereferences
        // mContentObj.
        mContentObj = null;
    }
    public void OnShow(int index)
    {
        indexNow = index;
        mCharList = SUIManualCharSort.GetInstance().CharSort(indexNow);

        mContentObj.SetActive(true);

        // The float cast avoids integer division; 7 characters at 3 per row gives CeilToInt(2.33)
        // = 3 rows.
        int count = Mathf.CeilToInt((float)mCharList.Count / (float)frameCount);
        mScrollView.ShowToIndex(-1, count);
        // Clears the clicked character and hides whichever detail panel isCharacterAttr selects;
        // UpdateData then re-fetches the list and row count with the selection cleared.
        SUIManualCharSort.GetInstance().mNowChar = null;
        if (SUIManualCharSort.GetInstance().isCharacterAttr)
        {
            SUIManualCharSort.GetInstance().contentCharacterAttr.SetActive(false);
        }
        else
        {
            SUIManualCharSort.GetInstance().contentCharacterChar.SetActive(false);
        }
        UpdateData();
    }

    public void OnRefresh()
    {
        // Row refreshes are skipped while the list is hidden.
        if (mContentObj.activeSelf)
        { 
            mScrollView.OnRefresh();
        }
    }

    public void OnHide()
    {
        mContentObj.SetActive(false);
    }

    public void UpdateData()
    {
        mCharList = SUIManualCharSort.GetInstance().CharSort(indexNow);
        int count = Mathf.CeilToInt((float)mCharList.Count / (float)frameCount);
        mScrollView.ShowToIndex(-1, count);
    }

    //////////////////////////////////////////////////////////////////////////
    /// item
    private class MyScrollItem : SUIScrollItem
    {
        public SUIContentListCharAll pUIThis = null;

        public List<MyFrame> frameList = null;

        public MyScrollItem(SUIContentListCharAll pThis_, GameObject parent, int index)
        {
            pUIThis = pThis_;
            frameList = new List< MyFrame>();

            // Each row is a fresh instance of the row prefab, parented under the grid and named by
            // its slot index.
            itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_manual/ui_manual_character_charItem", parent);
            itemObject.name = string.Format("ui_item_{0}", index);

            Transform trans = itemObject.transform;
            for(int i = 0; i < pUIThis.frameCount; ++i)
            { 
                string nameID = string.Format("ui_frame_{0}", i);
                GameObject frameObj = trans.FindChild(nameID).gameObject;
                MyFrame frame = new MyFrame(frameObj);
                frameList.Add(frame);
            }

            // pUIThis is set after all frames are built, because the MyFrame constructor does not
            // take the owner.
            foreach(MyFrame frame_ in frameList)
            { 
                frame_.pUIThis = pUIThis;
            }
        }

        override public void Finish()
        {            
            // Frames are destroyed before the row object that holds them.
            for (int i = 0; i < frameList.Count; ++i)
            {
                MyFrame frame = frameList[i];
                frame.Finish();
                frame = null;
            }
            frameList = null;
            GameObject.Destroy(itemObject);
            itemObject = null;
        }

        override public void UpdateItemData()
        {
            // currIndex times frameCount gives this row's first character. With 7 characters, row
            // 2 starts at 6 and is shown, while row 3 starts at 9 and is hidden.
            int index_ = currIndex * pUIThis.frameCount;
            if (index_ >= pUIThis.GetItemDataCount())
            { 
                itemObject.SetActive(false);
                return;
            }

            itemObject.SetActive(true);
            for(int i = 0; i < pUIThis.frameCount; ++i)
            { 
                // Indexes past the end yield null, so in row 2 above, frames 1 and 2 (indexes 7
                // and 8) are hidden.
                frameList[i].SetInfo(pUIThis.GetItemData(index_ + i));
            }
        }

        public MyFrame GetFrameWithIndex(int index_)
        {
            // Out-of-range indexes are clamped instead of rejected; with 3 frames, -1 gives frame
            // 0 and 5 gives frame 2.
            if (index_ < 0)
            {
                index_ = 0;
            }
            else if (index_ >= frameList.Count)
            {
                index_ = frameList.Count - 1;
            }
            return frameList[index_];
        }
    }
  
    //////////////////////////////////////////////////////////////////////////
    /// frame
    private class MyFrame {
        private GameObject      MyFrameObj      = null;

        private GameObject      layerStar       = null;

        private UISprite        spIcon          = null;
        private UISprite        spIconFrame     = null;
        private UISprite        spNowFrame      = null;
        private UISprite        spLvbg          = null;
        private UILabel         labelName       = null;
        private UILabel         labelType       = null;

        public SUIImageButton   btnDetail       = null;

        private CharTable.Template mCharacter   = null;

        public MyFrame(GameObject frameObj_)
        {
            MyFrameObj = frameObj_;
            Transform trans = MyFrameObj.transform;

            layerStar   = trans.FindChild("layer_star").gameObject;

            spIcon      = trans.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
            spIconFrame = trans.FindChild("sp_frame").gameObject.GetComponent<UISprite>();
            spNowFrame = trans.FindChild("sp_frameNow").gameObject.GetComponent<UISprite>();
            // The marker frame stays hidden until SetInfo decides otherwise.
            spNowFrame.gameObject.SetActive(false);
            spLvbg      = trans.FindChild("sp_lv_bg").gameObject.GetComponent<UISprite>();
            labelName   = trans.FindChild("label_name").gameObject.GetComponent<UILabel>();
            labelType   = trans.FindChild("label_type").gameObject.GetComponent<UILabel>();

            btnDetail = MyFrameObj.GetComponent<SUIImageButton>();
            // The frame object itself carries the button, so the whole frame is clickable.
            btnDetail.onBtnClick = OnDetail;
        }

        public SUIContentListCharAll pUIThis { get; set; }

        public GameObject GetFrameObject()
        {
            return MyFrameObj;
        }

        public void Finish()
        {
            GameObject.Destroy(MyFrameObj);
        }

        public void SetInfo(CharTable.Template character_)
        {
            // A null character hides the frame and clears mCharacter, so a later click on it would
            // pass null as the selection.
            if (character_ == null)
            { 
                mCharacter = null;
                MyFrameObj.SetActive(false);
                return;
            }
            MyFrameObj.SetActive(true);
            mCharacter = character_;

            SUITools.SetCharFrame (spIconFrame, mCharacter, false);
            spIcon.spriteName            = mCharacter.headID;
            labelName.text          = mCharacter.name;
            // characterType indexes the type text table directly.
            labelType.text          = DataMngr.GetText(LogicDef.CHAR_TYPE_TEXT[mCharacter.characterType]);


            // 图鉴中按钮对应的英雄是否已获得
            if (SUIManualCharSort.GetInstance().characterExist(mCharacter.prototypeID))
            {
                SUITools.SetToEnable(spIcon.gameObject, true);
            }
            else
            {
                SUITools.SetToEnable(spIcon.gameObject, false);
            }
            if (SUIManualCharSort.GetInstance().spNowFrameSetActive(mCharacter))
            {
                spNowFrame.gameObject.SetActive(true);
            }
            else
            {
                spNowFrame.gameObject.SetActive(false);
            }

            SUITools.SetCharStar(layerStar, mCharacter, true);
        }

        /// <summary>
        /// Stores the clicked character as the singleton's current selection, refreshes the grid,
        /// then enables one of the two detail panels (chosen by isCharacterAttr), disables the
        /// other and calls OnShow on the matching content.
        /// </summary>
        private void OnDetail(GameObject eventObj)
        {
            SUIManualCharSort.GetInstance().mNowChar = mCharacter;
            pUIThis.UpdateData();

            if (SUIManualCharSort.GetInstance().isCharacterAttr)
            {
                SUIManualCharSort.GetInstance().contentCharacterAttr.SetActive(true);
                SUIManualCharSort.GetInstance().contentCharacterChar.SetActive(false);
                SUIManualCharSort.GetInstance().uiContentAttr.OnShow();
            }
            else
            {
                SUIManualCharSort.GetInstance().contentCharacterAttr.SetActive(false);
                SUIManualCharSort.GetInstance().contentCharacterChar.SetActive(true);
                SUIManualCharSort.GetInstance().uiContentChar.OnShow();
            }
        }

    }
}
