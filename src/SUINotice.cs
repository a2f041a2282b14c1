/*
 * Shows the login notice board: a left list of notice titles made of scroll rows, and a right
 * panel with the selected notice's title and body. On each show, SetData takes the notice list
 * from the main character, tells the scroll view how many entries there are and shows the last
 * selected index again. Each row reads its notice through GetNoticeData and its highlight through
 * GetSelectedIndex. Clicking a row calls SwitchContent, which fills the right panel, sizes the
 * title background and marks the row as selected.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

// 公告欄介面
internal class SUINotice : SUIWinFull
{
    // 左側面板滑動榜
    UIScrollView leftScrollView;
    // 左側面板格挡
    UIGrid leftGrid;
    // 右側面板滑動榜
    UIScrollView rightScrollView;
    // 右側面板的內容標籤
    UILabel labelRightContent;
    // 右側面板的標題標籤
    UILabel labelRightTitle;
    // 右側面板的標題背景
    UISprite spRightTitle;

    // 捲軸 
    SUIScrollView mScrollView;

    // 右側面板的標題background寬度偏移値
    private const int mSpTitleOffset = 90;
    // 右側面板的標題background寬度最小値
    private const int mSpTitleMin = 150;
    // 右側面板的標題background寬度最大値
    private const int mSpTitleMax = 640;
    // 當前選中面板
    private int mSelectedIndex;
    // 右側面板的位置
    Vector3 mPosStart = Vector3.zero;

    // 面板資料
    List<LoginNoticeInfo> mNoticeInfoList;

    /*============================================================================================*/
    // 以下為介面生命週期

    public SUINotice()
    {
        // Created here so that GetNoticeData has a list before the first show; SetData later
        // replaces it with the character's list.
        mNoticeInfoList = new List<LoginNoticeInfo>();
    }

    protected override bool OnWinInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_notice/ui_notice", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_notice]");
            return false;
        }

        InitComponents();

        return true;
    }

    protected override void OnWinFinish()
    {
        mNoticeInfoList.Clear();
        mNoticeInfoList = null;
        mScrollView.OnFinish();
    }

    protected override bool OnWinRefresh()
    {
        if (mScrollView != null)
        { // 刷新捲軸比例
            mScrollView.OnRefresh();
        }

        return true;
    }

    protected override void OnWinShowSelf()
    {
        SetData();
    }

    protected override void OnWinHideSelf()
    {
        
    }

    protected override void OnWinBaseShowEnd()
    {
        
    }

    /*============================================================================================*/
    // 以下為初始化物件

    void InitComponents()
    {

        Transform tmpTrans = wgInstance.GetComponent<Transform>();

        Transform conMain = null;
        Transform ConleftMain = null;
        Transform leftMain = null;
        Transform conRightMain = null;


        conMain = tmpTrans.Find("content_main");
        ConleftMain = conMain.Find("layer_left");
        leftMain = ConleftMain.Find("scroll_view");
        leftScrollView = leftMain.GetComponent<UIScrollView>();
        leftGrid = leftScrollView.transform.Find("grid").GetComponent<UIGrid>();

        mScrollView = new SUIScrollView(leftScrollView, leftGrid);

        // The number of rows comes from the scroll view, not from the notice count. Each row later
        // reads its notice by its currIndex.
        int count = mScrollView.GetItemCount();
        for (int i = 0; i < count; i++)
        {
            SUIScrollItem myScrollItem = new MyScrollItem(this, leftGrid.gameObject, i);
            mScrollView.AddItem(myScrollItem);
        }

        conRightMain = conMain.Find("layer_right");
        rightScrollView = conRightMain.Find("content").transform.Find("scroll_view").GetComponent<UIScrollView>();
        labelRightContent = rightScrollView.transform.Find("label_text").GetComponent<UILabel>();
        labelRightTitle = conRightMain.Find("label_title").GetComponent<UILabel>();
        spRightTitle = conRightMain.Find("sp_title").GetComponent<UISprite>();
        // Start position of the right scroll view, which SwitchContent springs back to before
        // showing each notice.
        mPosStart = rightScrollView.transform.localPosition;

    }

    /*============================================================================================*/
    // 以下為內部邏輯

    private void SetData()
    {
        // Taken from the character on every show, so the board reflects the current notices.
        mNoticeInfoList = Game.GetInstance().home.logicMainChar.myNotice.loginNotice;

        int idx = 0;
        // Starts from index 0 for the current notice count and resets the view to its start.
        mScrollView.ShowToIndex(idx, mNoticeInfoList.Count);
        mScrollView.mScrollView.ResetPosition();

        // mSelectedIndex carries over between shows and starts at 0, so the notice last viewed is
        // shown again.
        SwitchContent(mSelectedIndex);
    }

    private void btnClick(GameObject obj)
    {
        int index = int.Parse(obj.name);
        SwitchContent(index);
    }

    // 點選左側面板的按鈕之後，切換右側面板顯示的內容
    private void SwitchContent(int index)
    {
        // Stored first; rows read it through GetSelectedIndex for their highlight.
        mSelectedIndex = index;

        // 先將右側面板的顯示位置還原成初始位置
        SpringPanel.Begin(rightScrollView.gameObject, mPosStart, 200.0f);

        // Checks the index against the character's current list rather than mNoticeInfoList.
        List<LoginNoticeInfo> loginNoticeList = Game.GetInstance().home.logicMainChar.myNotice.loginNotice;

        if (index < 0 || index >= loginNoticeList.Count)
        {
            return;
        }

        // 由 index 索引到選中的信息
        LoginNoticeInfo noticeInfo = loginNoticeList[index];

        // 根據信息更新右側面板的內容顯示,
        labelRightTitle.text = noticeInfo.title;
        // Notice text holds literal backslash-n pairs, which are replaced here with real line
        // breaks.
        labelRightContent.text = noticeInfo.content.Replace("\\n", "\n");

        // 设置标题背景框的宽度
        int titleWidth = labelRightTitle.width + mSpTitleOffset;

        // 设置标题背景框宽度的最小值为：150
        if (titleWidth < mSpTitleMin)
        {
            // The width is the label width plus 90, limited to 150..640. A 40-wide title gives
            // 130, raised to 150; a 600-wide title gives 690, cut to 640.
            titleWidth = mSpTitleMin;
        }

        // 设置标题背景框宽度的最大值为：640, 当大于该值时，截断
        else if (titleWidth > mSpTitleMax)
        {
            titleWidth = mSpTitleMax;
        }

        // 重新设置标题背景框的宽度
        spRightTitle.width = titleWidth;

        // Clamped into the list range before highlighting; for example, index 5 with three notices
        // becomes 2.
        if (mSelectedIndex < 0)
        {
            mSelectedIndex = 0;
        }
        else if (mSelectedIndex >= mNoticeInfoList.Count)
        {
            mSelectedIndex = mNoticeInfoList.Count - 1;
        }

        // The content collider is resized to fit the new text, so the right panel scrolls over all
        // of it.
        labelRightContent.transform.GetComponent<UIWidget>().ResizeCollider();
        mScrollView.SelectedItemWithIndex(mSelectedIndex);
    }
    /*============================================================================================*/

    // 返回指定 index 的资料, 如果索引错误返回 null
    public LoginNoticeInfo GetNoticeData(int index)
    {
        // Negative indexes and indexes past the end return null; with an empty list, every index
        // returns null.
        if (mNoticeInfoList.Count - 1 < index || index < 0)
        {
            return null;
        }

        return mNoticeInfoList[index];
    }

    public int GetSelectedIndex()
    {
        return mSelectedIndex;
    }

    /*============================================================================================*/

    /*============================================================================================*/

    class MyScrollItem : SUIScrollItem
    {
        /// <summary>
        /// The owning window, used to read notice data and the selected index and to switch
        /// content.
        /// </summary>
        SUINotice pUIThis;

        UISprite spBg;
        UILabel labelName;
        SUIImageButton btnSelected;

        LoginNoticeInfo noticeData;

        public MyScrollItem(SUINotice pThis_, GameObject parent, int index)
        {
            pUIThis = pThis_;

            itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_notice/ui_notice_item", parent);
            // Named by the slot it was built for.
            itemObject.name = string.Format("ui_item_{0}", index);

            Transform conMain = itemObject.transform;
            spBg = conMain.Find("sp_bg").GetComponent<UISprite>();
            labelName = conMain.Find("label_name").gameObject.GetComponent<UILabel>();
            // The button sits on the row's root, so the whole row can be clicked.
            btnSelected = conMain.gameObject.GetComponent<SUIImageButton>();
            btnSelected.onBtnClick = OnSelected;
        }

        public override void Finish()
        {
            GameObject.Destroy(itemObject);
            itemObject = null;
        }

        // 從外部獲取資料, 並格式化數據
        public override void UpdateItemData()
        {
            // currIndex comes from the scroll base class. A row without a notice is hidden and
            // keeps no data.
            LoginNoticeInfo tmpData = pUIThis.GetNoticeData(currIndex);
            if (tmpData == null)
            {
                noticeData = tmpData;
                itemObject.SetActive(false);
                return;
            }
            itemObject.SetActive(true);
            // The highlight is set before the title. The selected row uses bg_8_0 and the others
            // use bg_8.
            this.SetItemState(pUIThis.GetSelectedIndex() == currIndex);

            noticeData = tmpData;
            labelName.text = noticeData.title;
        }

        // 設定選取狀態的方法
        public override void SetItemState(bool isSelected)
        {

            if (isSelected)
            {
                spBg.spriteName = "bg_8_0";
            }
            else
            {
                spBg.spriteName = "bg_8";
            }
            // The selected row's button is disabled, so clicking it again does nothing; other rows
            // stay clickable.
            btnSelected.isEnabled = !isSelected;
        }

        void OnSelected(GameObject eventObj)
        {
            // Delegates to the window so the right panel and the row highlights change together.
            pUIThis.SwitchContent(currIndex);
        }

    }
}
