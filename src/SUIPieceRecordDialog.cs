/*
 * Dialog listing the main character's piece battle log in a pooled scroll view. Showing it queries
 * the log, marks it read and listens for PIECE_LOG_SYNC and REQUEST_REPLAY_REPLY until hidden.
 * Each sync resizes the scroll view to the current log count, and each PieceLogItem pulls its log
 * entry by its current index when asked to update. A row's record button shows the waiting overlay
 * and requests a replay by id, and the reply handler hides the overlay and starts the replay.
 */
using Elvaro.Proto;
using System;
using UnityEngine;

class SUIPieceRecordDialog : SUIDialog
{
    SUIScrollView mScrollView;

    #region override method

    protected override bool OnDialogInit(GameObject parent)
    {
        if (false == CreateByRes("UI/widgets/ui_piece/ui_piece_record_dialog", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_piece_record_dialog]");
            return false;
        }

        // Puts this dialog on the special UI layer rather than the default one.
        mThisLayer = UI_LAYER_SPECIAL;

        InitComponents();

        return true;
    }

    protected override bool OnDialogRefresh()
    {
        mScrollView.OnRefresh();

        return true;
    }

    protected override void OnDialogShowSelf()
    {
        // Query and read-marking happen on every show, not just the first.
        UILogic.GetInstance().QueryPieceLog();
        Game.GetInstance().home.logicMainChar.myPiece.TagPieceLogRead();
        RegisterMsg(UIMsgEnum.PIECE_LOG_SYNC, UpdatePieceList);
        RegisterMsg(UIMsgEnum.REQUEST_REPLAY_REPLY, RequestReplayReply);
    }

    protected override void OnDialogHideSelf()
    {
        UnregisterMsg(UIMsgEnum.PIECE_LOG_SYNC, UpdatePieceList);
        UnregisterMsg(UIMsgEnum.REQUEST_REPLAY_REPLY, RequestReplayReply);
    }

    protected override void OnDialogFinish()
    {
        mScrollView.OnFinish();
    }
    #endregion

    /// <summary>
    /// The scroll view decides how many row objects exist; one PieceLogItem is created under the
    /// grid per slot and reused for whatever log position it is given.
    /// </summary>
    void InitComponents()
    {
        UIScrollView scrollView = wgInstance.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
        UIGrid gridView = wgInstance.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();

        mScrollView = new SUIScrollView(scrollView, gridView);
        int count = mScrollView.GetItemCount();
        for (int i = 0; i < count; i++)
        {
            PieceLogItem comp = new PieceLogItem(gridView.gameObject, i);
            mScrollView.AddItem(comp);
        }
    }
    
	private void UpdatePieceList(object eventParam, Subject subject)
	{
        // Rebinds the rows to the current number of log entries each time a sync arrives.
        mScrollView.ShowToIndex(-1, Game.GetInstance().home.logicMainChar.myPiece.GetLogList().Count);
	}

	private void RequestReplayReply(object eventParam, Subject subject)
	{
		// Closes the overlay opened by OnClickRecord before the payload check, so a reply of the
		// wrong type still clears it.
		SUIWaiting.GetInstance().HideSelf();
		Elvaro.Proto.RequestReplayReply msg = eventParam as Elvaro.Proto.RequestReplayReply;
		if (msg == null)
		{
			return;
		}
        // Starts the replay with false, where a fight reply in SUIPieceDual passes true.
        UILogic.GetInstance().StartPieceReplay(msg.replay, false);
	}

	private class PieceLogItem : SUIScrollItem
	{
        PieceLog pieceLogData;

        UISprite spIcon;
        UILabel labelText;
        UILabel labelName;
        UILabel labelTime;
        SUIImageButton btnRecord;

		public PieceLogItem(GameObject parent, int index)
		{
			itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_piece/ui_piece_record_list_item", parent);
			spIcon = itemObject.transform.FindChild("sp_icon").GetComponent<UISprite>();
			labelText = itemObject.transform.FindChild("label_text").GetComponent<UILabel>();
            labelName = itemObject.transform.FindChild("label_name").GetComponent<UILabel>();
            labelTime = itemObject.transform.FindChild("label_time").GetComponent<UILabel>();
            btnRecord = itemObject.transform.FindChild("btn_record").GetComponent<SUIImageButton>();
            btnRecord.onBtnClick = OnClickRecord;
		}

		/// <summary>
		/// Destroys this row's instantiated object and drops the reference.
		/// </summary>
		public override void Finish()
		{
			UnityEngine.Object.Destroy(itemObject);
			itemObject = null;
		}

		public override void UpdateItemData()
		{
            // currIndex comes from the scroll item base; a position with no log hides the row,
            // which covers slots past the end of the list.
            PieceLog log = Game.GetInstance().home.logicMainChar.myPiece.GetLogByPos(currIndex);
            if (log == null)
            {
                itemObject.SetActive(false);
                return;
            }

            itemObject.SetActive(true);
            pieceLogData = log;
            spIcon.spriteName = log.m_bfresult ? "sp_win" : "sp_lose";
            labelName.text = String.Format("[ffd568]{0}[-] Lv.{1}", log.m_attackerName, log.m_attackerLv);
            // A win uses the WIN text. A loss uses LOSE1 when m_dropresult is true and LOSE2
            // otherwise.
            String textTemplate = "UITXT_PIECE_REPORT_TIP_WIN";
            if (!log.m_bfresult )
            {
                textTemplate = log.m_dropresult ? "UITXT_PIECE_REPORT_TIP_LOSE1" : "UITXT_PIECE_REPORT_TIP_LOSE2";
            }
            String textQuhao = DataMngr.GetText(textTemplate);
            // m_pos is zero-based while the number text keys start at 1; for example m_pos 2 reads
            // UITXT_COMMON_NUM_3.
            String posNum = DataMngr.GetText(String.Format("UITXT_COMMON_NUM_{0}", log.m_pos + 1));
            String composName = String.Empty;
            // composeType 0 names the item template and 1 the equipment template; any other value
            // leaves the name empty. A missing piece template throws here.
            PieceTable.Template pTemplate = DataMngr.GetPieceTemplate(log.m_protoID);
            if ( pTemplate.composeType == 0 ){
                composName = String.Format("{0}{1}{2}", pTemplate.itemTemplate.name,
                    DataMngr.GetText("UITXT_PIECE_CAN_PIAN"), posNum);
            }
            else if ( pTemplate.composeType == 1 ){
                composName = String.Format("{0}{1}{2}", pTemplate.equipTemplate.name,
                    DataMngr.GetText("UITXT_PIECE_CAN_PIAN"), posNum);
            }
            // The chosen text is used as a format string with the piece name as {0}, and any
            // double quotes are then removed.
            textQuhao = String.Format(textQuhao, composName).Replace("\"", String.Empty);
            labelText.text = textQuhao;
            labelTime.text = InitTimeStr((int)log.m_tickDiffer);
            // The replay button is shown only when a replay id is present, meaning not -1.
            btnRecord.gameObject.SetActive(!(pieceLogData.m_replayid == -1));
		}

        /// <summary>
        /// Picks a text by the size of time against 60 and 1440 (the local values minute and hour).
        /// Examples: 0 or below uses GANG_GANG; 3000 uses TIAN with 3000/1440 = 2; exactly 1440
        /// falls to SHI with 24; 90 uses SHI with 1; 45 uses FEN with 45.
        /// </summary>
        String InitTimeStr(int time)
        {
            int minute = 60;
            int hour = minute * 24;
            if (0 >= time)
            {
                return DataMngr.GetText("UITXT_ZHAN_BAO_GANG_GANG");
            }
            else if (time > hour)
            {
                return String.Format(DataMngr.GetText("UITXT_ZHAN_BAO_TIAN"), time / hour);
            }
            else if (time > minute)
            {
                return String.Format(DataMngr.GetText("UITXT_ZHAN_BAO_SHI"), time / minute);
            }
            else
            {
                return String.Format(DataMngr.GetText("UITXT_ZHAN_BAO_FEN"), time);
            }
        }

        /// <summary>
        /// The reply is handled by the dialog's RequestReplayReply, which hides this waiting
        /// overlay again.
        /// </summary>
        void OnClickRecord(GameObject _obj)
        {
            SUIWaiting.GetInstance().ShowSelf();
            UILogic.GetInstance().RequestReplay(pieceLogData.m_replayid);
        }
	}
}
