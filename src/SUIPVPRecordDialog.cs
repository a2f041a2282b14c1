/*
 * Lists a player's arena fight records in a scroll view whose rows are MyScrollItem instances. The
 * number of rows comes from the scroll view at init. Each row asks the dialog for the record at
 * its current index through GetItemData and hides itself when there is none. UpdateDataList swaps
 * in new records and resets the scroll view. A row's record button shows the waiting indicator and
 * requests that fight's replay. The REQUEST_REPLAY_REPLY handler, subscribed only while the dialog
 * is shown, then starts the replay.
 */
using Elvaro.Proto;
using UnityEngine;
using System.Collections.Generic;
using System;

class SUIPVPRecordDialog : SUIDialog
{
    /// <summary>
    /// One row of the list; it keeps the record it last showed so the record button knows which
    /// replay to request.
    /// </summary>
    private class MyScrollItem : SUIScrollItem
    {
        private static string winSpName = "sp_win";
        private static string loseSpName = "sp_lose";

        private SUIPVPRecordDialog pUIThis = null;
        private ArenaLog itemData = null;

        private UISprite spIcon;
        private UILabel labelScore;
        private UILabel labelRank;
        private UILabel labelName;
        private UILabel labelTime;
        private SUIImageButton btnRecord;

        /// <summary>
        /// Creates the row widget under the grid and names it with its index.
        /// </summary>
        public MyScrollItem(SUIPVPRecordDialog pThis_, GameObject parent, int index)
        {
            pUIThis = pThis_;
            this.itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_pvp/ui_record_list_item", parent);
            this.itemObject.name = string.Format("ui_record_list_item{0}", index);
            InitComponents(itemObject.transform);
        }

        public override void Finish()
        {
            itemData = null;
            GameObject.Destroy(itemObject);
            this.itemObject = null;
        }

        public override void UpdateItemData()
        {
            // currIndex is the data index held by this row; an index outside the list yields null,
            // which hides the row.
            SetInfo(pUIThis.GetItemData(currIndex));
        }

        private void InitComponents(Transform trans)
        {
            spIcon = trans.FindChild("sp_icon").GetComponent<UISprite>();
            labelScore = trans.FindChild("label_score").GetComponent<UILabel>();
            labelRank = trans.FindChild("label_rank").GetComponent<UILabel>();
            labelName = trans.FindChild("label_name").GetComponent<UILabel>();
            labelTime = trans.FindChild("label_time").GetComponent<UILabel>();
            btnRecord = trans.FindChild("btn_record").GetComponent<SUIImageButton>();

            btnRecord.onBtnClick = OnClickRecord;
        }

        private void SetInfo(ArenaLog _itemData)
        {
            // A null record hides the row and clears itemData, so the next record always rewrites
            // the name label.
            if (_itemData == null)
            {
                itemData = _itemData;
                itemObject.SetActive(false);
                return;
            }

            itemObject.SetActive(true);
            spIcon.spriteName = _itemData.isWin ? winSpName : loseSpName;
            string rankSampleString = string.Empty;
            // A larger newRank uses the drop text and a smaller one the rise text, each with the
            // absolute difference: old 5 and new 8 give the drop text with 3; old 8 and new 5 give
            // the rise text with 3.
            if (_itemData.newRank == _itemData.oldRank)
            {
                rankSampleString = DataMngr.GetText("UITXT_ARENA_RANK_NO_CHANGES_TIP");
            }
            else if (_itemData.newRank > _itemData.oldRank)
            {
                rankSampleString = string.Format(DataMngr.GetText("UITXT_ARENA_RANK_DROP_TIP"), _itemData.newRank - _itemData.oldRank);
            }
            else if (_itemData.newRank < _itemData.oldRank)
            {
                rankSampleString = string.Format(DataMngr.GetText("UITXT_ARENA_RANK_RISEN_TIP"), _itemData.oldRank - _itemData.newRank);
            }
                        
            // Quote characters in the localized text are stripped before display.
            this.labelRank.text = rankSampleString.Replace("\"", string.Empty); ;
            // A non-negative score change gets a plus sign and one color tag; a negative one keeps
            // its minus sign under another color tag. For example, 12 becomes "+12" and -7 stays
            // "-7".
            labelScore.text = (_itemData.scoreDiff >= 0) ? string.Format("[3be40f]+{0}", _itemData.scoreDiff) : string.Format("[eb423b]{0}", _itemData.scoreDiff);
            labelTime.text = InitTimeStr(_itemData.minutesFromFight);
            // The name label is rewritten only when the target name differs from the record this
            // row last showed.
            if (itemData != null && itemData.targetName == _itemData.targetName)
            {
                this.itemData = _itemData;
                return;
            }
            this.itemData = _itemData;
            labelName.text = string.Format("{0}", this.itemData.targetName);

        }

        /// <summary>
        /// Turns minutes since the fight into text. Zero or less uses a fixed text. More than 1440
        /// minutes shows whole days (3000 gives 2), and more than 60 shows whole hours (150 gives
        /// 2). Anything else shows minutes, so exactly 60 falls through and shows 60.
        /// </summary>
        private string InitTimeStr(int time)
        {
            int minuteTime = 60;
            int hourTime = minuteTime * 24;
            if (0 >= time)
            {
                return DataMngr.GetText("UITXT_ZHAN_BAO_GANG_GANG");
            }
            else if (time > hourTime)
            {
                return string.Format(DataMngr.GetText("UITXT_ZHAN_BAO_TIAN"), time / hourTime);
            }
            else if(time > minuteTime)
            {
                return string.Format(DataMngr.GetText("UITXT_ZHAN_BAO_SHI"), time / minuteTime);
            }
            return string.Format(DataMngr.GetText("UITXT_ZHAN_BAO_FEN"), time);
        }

        private void OnClickRecord(GameObject _obj)
        {
            SUIWaiting.GetInstance().ShowSelf();
            // Uses the record this row last showed; RequestReplayReply handles the reply while the
            // dialog is shown.
            UILogic.GetInstance().RequestReplay(itemData.replaySaveID);
            pUIThis.isVisible = true;
        }
    }

    private SUIScrollView mScrollView;

    /// <summary>
    /// Created empty in OnDialogInit and replaced by UpdateDataList; rows read it by index.
    /// </summary>
    public List<ArenaLog> recordList = null;

    private UILabel labelPlayerName;
    private UILabel labelPower;

    public bool isVisible = false;

    public SUIPVPRecordDialog()
    {

    }

    public void ShowWithEnemyData()
    {
        ShowSelf();
    }

    /// <summary>
    /// Returns null for any index outside 0 to Count-1 (e.g. index 5 in a five-record list), which
    /// tells the row to hide.
    /// </summary>
    public ArenaLog GetItemData(int index)
    {
        if (recordList.Count - 1 < index || index < 0)
        {
            return null;
        }
        return recordList[index];
    }

    /// <summary>
    /// Clears the current list before replacing it with the caller's list, then passes the new
    /// record count to the scroll view.
    /// </summary>
    public void UpdateDataList(List<ArenaLog> logs)
    {
        recordList.Clear();
        recordList = new List<ArenaLog>();
        recordList = logs;
        mScrollView.ShowToIndex(-1, recordList.Count);
    }

    //////////////////////////////////////////////////////////
    //
    //	SUIDialog Overrides
    //

    protected override bool OnDialogInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_pvp/ui_record_dialog", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_record_dialog]");
            return false;
        }

        this.mThisLayer = SUIWidget.UI_LAYER_SPECIAL;

        isVisible = false;
        // The list is created before InitComponents builds the rows, so GetItemData has a list to
        // read from the start.
        recordList = new List<ArenaLog>();

        InitComponents();

        return true;
    }

    protected override bool OnDialogRefresh()
    {
        // Rows are refreshed only while the dialog is open.
        if (IsOpen())
        {
            mScrollView.OnRefresh();
        }
        return true;
    }

    /// <summary>
    /// The replay reply handler is registered on show and removed on hide, so replies start a
    /// replay only while this dialog is shown.
    /// </summary>
    protected override void OnDialogShowSelf()
    {
        Game.GetInstance().uiPvp.RefreshRecordBtnStatus();
        RegisterMsg(UIMsgEnum.REQUEST_REPLAY_REPLY, RequestReplayReply);
    }

    protected override void OnDialogHideSelf()
    {
        UnregisterMsg(UIMsgEnum.REQUEST_REPLAY_REPLY, RequestReplayReply);
    }

    protected override void OnDialogFinish()
    {
    }

    private void InitComponents()
    {
        // Scroll:ScrollView 
        SUIScrollView sView = null;
        UIGrid _grid = null;
        {
            UIScrollView uiScrollView = wgInstance.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
            _grid = wgInstance.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();
            sView = new SUIScrollView(uiScrollView, _grid);
            mScrollView = sView;
        }

        // Builds as many rows as the scroll view reports. This count need not match the record
        // count, since rows without a record hide themselves.
        int count = mScrollView.GetItemCount();
        for (int i = 0; i < count; i++)
        {
            MyScrollItem qItem = new MyScrollItem(this, _grid.gameObject, i);
            sView.AddItem(qItem);
        }
    }

    private void OnClickCharDetail(GameObject _obj)
    {
        
    }

    /// <summary>
    /// The waiting indicator is hidden first, so it clears even when the payload is not a
    /// RequestReplayReply.
    /// </summary>
    private void RequestReplayReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        RequestReplayReply replyArenaReport = eventParam as RequestReplayReply;
        if (replyArenaReport == null)
        {
            return;
        }

        UILogic.GetInstance().StartArenaReplay(replyArenaReport.replay, false);       
    }
}
