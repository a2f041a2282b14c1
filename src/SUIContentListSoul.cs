/*
 * Lists the player's hero souls as a scrolling grid with frameCount souls per row, and feeds a
 * click on any frame to a separate SUICharacterSoulInfo panel. The constructor builds one
 * MyScrollItem for each slot the scroll view reports, and each item wraps frameCount frames found
 * by name in a row prefab. OnShow calls UpdateData, which re-reads heroSoulList and passes the
 * rounded-up row count to the scroll view. Each row fills its frames from GetItemData, and nulls
 * past the list's end hide the spare frames.
 */
using UnityEngine;
using System.Collections.Generic;

public class SUIContentListSoul
{
    //素材列表中项目数量每行界面
    public int frameCount = 3;

    /// <summary>
    /// The detail panel that receives frame clicks through SelectedItem; it is supplied by the
    /// creator and released in OnFinish.
    /// </summary>
    private SUICharacterSoulInfo pSoulInfo;

    //界面资源显示
    private GameObject mContentObj;
    private SUIScrollView mScrollView;

    private List<HeroSoulInfo> mSoulList;

    public SUIContentListSoul(GameObject contentObj_, SUICharacterSoulInfo pSoulInfo_)
    {
        mContentObj = contentObj_;
        pSoulInfo = pSoulInfo_;

        UIScrollView sv = mContentObj.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
        UIGrid grid = mContentObj.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();

        mScrollView = new SUIScrollView(sv, grid);

        for (int i = 0, cnt = mScrollView.GetItemCount(); i < cnt; i++)
        {
            MyScrollItem item_ = new MyScrollItem(this, grid.gameObject, i);
            mScrollView.AddItem(item_);
        }
    }

    /// <summary>
    /// The detail panel then replaces this soul with the player's own entry for the same prototype,
    /// and hides itself if there is none.
    /// </summary>
    public void SelectedItem(HeroSoulInfo hSoul_)
    {
        pSoulInfo.ShowWithInfo(hSoul_);
    }

    public int GetItemDataCount()
    {
        return mSoulList.Count;
    }

    public HeroSoulInfo GetItemData(int index)
    {
        // Indices past the end or below zero return null, which is how the last row's unused
        // frames end up hidden.
        if (mSoulList.Count - 1 < index
            || index < 0)
        {
            return null;
        }

        return mSoulList[index];
    }

    /// <summary>
    /// Both references are cleared after the scroll view is finished, so no other method may be
    /// called afterwards.
    /// </summary>
    public void OnFinish()
    {
        mScrollView.OnFinish();
        mContentObj = null;
        pSoulInfo = null;
    }

    public void OnShow()
    {
        mContentObj.SetActive(true);
        UpdateData();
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
        // Rows are the soul count divided by frameCount, rounded up. For example, 4 souls give 2
        // rows, and the second row shows one soul and two hidden frames.
        mSoulList = Game.GetInstance().home.logicMainChar.myHeroSoul.heroSoulList;
        int index_max = Mathf.CeilToInt((float)mSoulList.Count / (float)frameCount);
        mScrollView.ShowToIndex(-1, index_max);
    }

    private class MyScrollItem : SUIScrollItem
    {
        private SUIContentListSoul pUIThis;

        private List<MyFrame> frameList;

        public MyScrollItem(SUIContentListSoul pThis_, GameObject parent, int index)
        {
            pUIThis = pThis_;
            frameList = new List<MyFrame>();

            itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_character/character_list/ui_character_soulItem", parent);
            itemObject.name = string.Format("ui_item_{0}", index);
            Transform trans = itemObject.transform;

            for (int i = 0; i < pUIThis.frameCount; i++)
            {
                string name = string.Format("ui_frame_{0}", i);
                GameObject frameObj = trans.FindChild(name).gameObject;
                MyFrame frame = new MyFrame(frameObj, pUIThis);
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
            // Row r covers data indices r*frameCount through r*frameCount+frameCount-1. For
            // example, row 1 with 3 per row covers 3, 4 and 5.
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
    }

    private class MyFrame
    {
        private SUIContentListSoul pUIThis;

        private GameObject MyFrameObj;

        // UI内容
        private GameObject layerStar;
        private GameObject layerGacha;
        private UISprite spIcon;
        private UISprite spIconFrame;
        private UILabel labelName;
        private UILabel labelType;
        private UILabel labelNum;
        public SUIImageButton btnDetail;

        private HeroSoulInfo mSoul;

        public MyFrame(GameObject frameObj_, SUIContentListSoul pUIThis_)
        {
            MyFrameObj = frameObj_;
            pUIThis = pUIThis_;
            Transform trans = MyFrameObj.transform;

            layerStar = trans.FindChild("layer_star").gameObject;
            // The child named sp_enable_flag is held as layerGacha and is shown only when the soul
            // reports IsEnableGacha.
            layerGacha = trans.FindChild("sp_enable_flag").gameObject;
            spIcon = trans.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
            spIconFrame = trans.FindChild("sp_frame").gameObject.GetComponent<UISprite>();
            labelName = trans.FindChild("label_name").gameObject.GetComponent<UILabel>();
            labelType = trans.FindChild("label_type").gameObject.GetComponent<UILabel>();
            labelNum = trans.FindChild("label_num").gameObject.GetComponent<UILabel>();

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

        public void SetInfo(HeroSoulInfo soul_)
        {
            // With mSoul cleared, a later click on this frame passes null to SelectedItem, and the
            // detail panel handles that by hiding itself.
            if (soul_ == null)
            {
                mSoul = null;
                MyFrameObj.SetActive(false);
                return;
            }
            MyFrameObj.SetActive(true);

            labelNum.text = soul_.count.ToString();
            layerGacha.SetActive(soul_.IsEnableGacha());

            mSoul = soul_;
            SUITools.SetCharFrame(spIconFrame, mSoul.template.recruitChar, true);

            spIcon.spriteName = mSoul.template.recruitChar.headID;
            labelName.text = mSoul.template.recruitChar.name;
            // recruitChar.characterType must be a valid index into LogicDef.CHAR_TYPE_TEXT.
            labelType.text = DataMngr.GetText(LogicDef.CHAR_TYPE_TEXT[mSoul.template.recruitChar.characterType]);
            SUITools.SetCharStar(layerStar, mSoul.template.recruitChar, true);
        }

        private void OnDetail(GameObject eventObj)
        {
            pUIThis.SelectedItem(mSoul);
        }
    }
}
