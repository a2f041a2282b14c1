/*
 * Shows the player's characters as a scrolling grid with frameCount characters per row. The
 * constructor creates one MyScrollItem for each slot the scroll view reports, and each item
 * instantiates a row prefab and wraps its frames. OnShow and UpdateData reload the main
 * character's list and pass the row count to the scroll view. Each row maps its currIndex to a run
 * of data indices and fills its frames through GetItemData. Clicking a frame opens the character
 * screen for the character that frame last received.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SUIContentListChar
{
    //素材列表中项目数量每行界面
    public int frameCount = 3;

    //界面资源显示
    private GameObject mContentObj;
    private SUIScrollView mScrollView;

    /// <summary>
    /// Null until OnShow or UpdateData runs, so GetItemDataCount and GetItemData throw before then.
    /// The field refers to the main character's list itself, not a copy.
    /// </summary>
    private List<LogicChar> mCharList;

    public SUIContentListChar(GameObject contentObj_)
    {
        mContentObj = contentObj_;

        UIScrollView sv = mContentObj.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
        UIGrid grid = mContentObj.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();

        mScrollView = new SUIScrollView(sv, grid);

        // The number of rows created depends only on the scroll view's item count, not on how many
        // characters exist; each row is named by its slot index.
        for (int i = 0, cnt = mScrollView.GetItemCount(); i < cnt; i++)
        {
            MyScrollItem item_ = new MyScrollItem(this, grid.gameObject, i);
            mScrollView.AddItem(item_);
        }
    }

    /// <summary>
    /// Returns the detail button of the first frame in the first row, or null when the scroll view
    /// gives no row at index 0.
    /// </summary>
    public GameObject GetHeroFirstItem()
    {
        MyScrollItem item_ = (MyScrollItem)mScrollView.GetItemWithIndex(0);
        if (item_ != null)
        {
            MyFrame frame_ = item_.GetFrameWithIndex(0);
            if(frame_ != null)
            {
                return frame_.btnDetail.gameObject;
            }
        }
        return null;
    }

    public int GetItemDataCount()
    {
        return mCharList.Count;
    }

    public LogicChar GetItemData(int index)
    {
        // An out-of-range index returns null instead of throwing, and that null hides a row's
        // spare frames. For example, with 7 characters, index 8 fails 6 < 8 and returns null.
        if (mCharList.Count - 1 < index
            || index < 0)
        {
            return null;
        }

        return mCharList[index];
    }

    public void OnFinish()
    {
        mScrollView.OnFinish();
        mContentObj = null;
    }

    public void OnShow()
    { 
        mCharList = Game.GetInstance().home.logicMainChar.mCharList;
        mContentObj.SetActive(true);
        // The row count is the character count divided by frameCount, rounded up: 7 characters at
        // 3 per row gives ceil(2.33) = 3 rows.
        int index_max = Mathf.CeilToInt((float)mCharList.Count / (float)frameCount);
        mScrollView.ShowToIndex(-1, index_max);
    }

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

    public void UpdateData()
    {
        mCharList = Game.GetInstance().home.logicMainChar.mCharList;
        int index_max = Mathf.CeilToInt((float)mCharList.Count / (float)frameCount);
        mScrollView.ShowToIndex(-1, index_max);
    }

    private class MyScrollItem : SUIScrollItem
    {
        private SUIContentListChar pUIThis;

        private List<MyFrame> frameList;

        public MyScrollItem(SUIContentListChar pThis_, GameObject parent, int index)
        {
            pUIThis = pThis_;
            frameList = new List<MyFrame>();

            itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_character/character_list/ui_character_charItem", parent);
            itemObject.name = string.Format("ui_item_{0}", index);
            Transform trans = itemObject.transform;

            for (int i = 0; i < pUIThis.frameCount; i++)
            {
                string name = string.Format("ui_frame_{0}", i);
                GameObject frameObj = trans.FindChild(name).gameObject;
                MyFrame frame = new MyFrame(frameObj);
                frameList.Add(frame);
            }
        }

        public override void Finish()
        {
            for (int i = 0; i < frameList.Count; i++)
            {
                MyFrame info = frameList[i];
                info.Finish();
                info = null;
            }
            frameList = null;

            GameObject.Destroy(itemObject);
            itemObject = null;
        }

        public override void UpdateItemData()
        {
            // Multiplying currIndex by frameCount gives the data index of this row's first frame.
            // For example, with 7 characters, row 2 starts at 6 and its frames ask for 6, 7 and 8,
            // so the last two get null and hide. A row that starts at or past the end is hidden
            // whole.
            int dataIdx = currIndex * pUIThis.frameCount;
            if (dataIdx >= pUIThis.GetItemDataCount())
            {
                itemObject.SetActive(false);
                return;
            }
            itemObject.SetActive(true);

            for (int i = 0; i < pUIThis.frameCount; i++)
            {
                frameList[i].SetInfo(pUIThis.GetItemData(dataIdx + i));
            }
        }

        public MyFrame GetFrameWithIndex(int index_)
        {
            // Out-of-range indices are clamped rather than rejected: -1 gives frame 0, and 5 with
            // three frames gives frame 2.
            if (index_ < 0)
            {
                index_ = 0;
            }
            else if(index_ >= frameList.Count)
            {
                index_ = frameList.Count - 1;
            }
            return frameList[index_];
        }
    }

    private class MyFrame
    {
        private GameObject MyFrameObj;

        // UI内容
        private GameObject layerStar;
        private GameObject enableFlag;
        private UISprite spIcon;
        private UISprite spIconFrame;
        private UISprite spFormation;
        private UILabel labelName;
        private UILabel labelType;
        private UILabel labelLv;
        public SUIImageButton btnDetail;

        private LogicChar mCharacter;

        public MyFrame(GameObject frameObj_)
        {
            MyFrameObj = frameObj_;
            Transform trans = MyFrameObj.transform;

            layerStar = trans.FindChild("layer_star").gameObject;
            enableFlag = trans.FindChild("sp_enable_flag").gameObject;
            spIcon = trans.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
            spIconFrame = trans.FindChild("sp_frame").gameObject.GetComponent<UISprite>();
            spFormation = trans.FindChild("sp_formation").gameObject.GetComponent<UISprite>();
            labelName = trans.FindChild("label_name").gameObject.GetComponent<UILabel>();
            labelType = trans.FindChild("label_type").gameObject.GetComponent<UILabel>();
            labelLv = trans.FindChild("label_lv").gameObject.GetComponent<UILabel>();

            btnDetail = MyFrameObj.GetComponent<SUIImageButton>();
            btnDetail.onBtnClick = this.OnDetail;
        }

        public GameObject GetFrameObject()
        {
            return MyFrameObj;
        }

        public void Finish()
        {
            GameObject.Destroy(MyFrameObj);
        }

        public void SetInfo(LogicChar character_)
        {
            // The stored character is cleared as well, so the frame no longer holds a character
            // from an earlier row.
            if (character_ == null)
            {
                mCharacter = null;
                MyFrameObj.SetActive(false);
                return;
            }
            MyFrameObj.SetActive(true);

            labelLv.text = character_.level.ToString();
            enableFlag.SetActive(character_.IsEnableUp());
            spFormation.gameObject.SetActive(character_.IsFormationChar());
            mCharacter = character_;
            SUITools.SetCharFrame(spIconFrame, mCharacter.charTemplate, false);
            spIcon.spriteName = mCharacter.charTemplate.headID;

            labelName.text = mCharacter.charTemplate.name;
            // characterType indexes LogicDef.CHAR_TYPE_TEXT directly and must lie within that
            // array's bounds.
            labelType.text = DataMngr.GetText(LogicDef.CHAR_TYPE_TEXT[mCharacter.charTemplate.characterType]);
            SUITools.SetCharStar(layerStar, mCharacter.charTemplate, true);
        }

        private void OnDetail(GameObject eventObj)
        {
            Game.GetInstance().uiCharacter.ShowWithChar(mCharacter);
        }
    }
}
