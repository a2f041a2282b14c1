/*
 * Full-screen window for collecting pieces: it lists the player's pieces in a scroll view, shows
 * the selected piece's icon, compose count and up to six part slots, and lets the player compose
 * the piece or fight for a missing part. The field curPi holds the piece on display, and both the
 * cells and the part slots read it back through Game.GetInstance().uiPiece. OnWinInit builds the
 * components and child widgets, OnWinShowSelf fills the view and registers message handlers that
 * OnWinHideSelf removes, and OnWinRefresh polls the countdown timers. Server replies for compose,
 * fight, delete, sync and item use arrive as messages and redraw the view. ShowFromBattle reopens
 * the window and reports the stored fight result in a message box.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Elvaro.Proto;

/// <summary>
/// Window built on SUIWinFull; the base supplies wgInstance, the instantiated prefab, and calls the
/// lifecycle hooks overridden below.
/// </summary>
internal class SUIPiece : SUIWinFull
{
    // components
    private Transform composeItem;

    /// <summary>
    /// piecePart is the parent of the six ui_part_N slot objects, and pieceSprite groups the sprite
    /// count and restore timer labels.
    /// </summary>
    private Transform piecePart;
    private Transform pieceSprite;
    /// <summary>
    /// UpdateShow activates this only when the player owns at least one piece.
    /// </summary>
    private GameObject contentPiece;

    private UILabel pieceCompLabel;
    private UILabel pieceCompCountLabel;
    private UILabel pieceSpriteIntroLabel;
    private UILabel pieceSpriteCountLabel;
    private UILabel pieceSpriteTimeLabel;
    private UILabel decreaseLabel;
    private UILabel decTimeLabel;
    private UILabel composeLabel;
    private UILabel guideLabel;
    private UILabel pieceLogLabel;

    private UISprite pieceIcon;
    private UISprite borderIcon;
    private UISprite pieceUnreadLogIcon;

    private SUIImageButton btnCompose;
    private SUIImageButton btnLog;

    private SUIScrollView scrollView = null;

    /// <summary>
    /// Six slot controllers; entry i is bound to ui_part_{i+1}, and UpdateCurPiece fills only the
    /// slots that suit the piece's required part count.
    /// </summary>
    private List<SUIPiecePart> partList = new List<SUIPiecePart>();

    // logic data
    private Piece curPi = null;
    /// <summary>
    /// Gates the timer updates in OnWinRefresh; FightDual clears it while a fight request is
    /// pending, and OnFightReply and UpdateShow set it again.
    /// </summary>
    private bool bUIRefresh = true;
    /// <summary>
    /// Last sprite and max sprite written to the count label, so UpdateSprite rewrites the text
    /// only when either changes; OnWinFinish resets both to 0.
    /// </summary>
    private int spriteLast = 0;
    private int spriteMaxLast = 0;
    /// <summary>
    /// Child widgets created once in InitComponents and shown on demand.
    /// </summary>
    private SUIPieceFormation uiPieceFormation = null;
    private SUIPieceDual uiPieceDual = null;
    private SUIPieceRecordDialog uiPieceRecordDialog = null;
    private SUIPieceResult uiPieceResult = null;

    public SUIPiece()
    {
        
    }

    /// <summary>
    /// Chooses which piece to display: the current selection first, then the piece the logic
    /// reports as last, then the first in the list. With an empty list nothing is selected or
    /// redrawn.
    /// </summary>
    public void UpdateShow()
    {
        LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;

        List<Piece> piList = mainChar.myPiece.GetPieceList();
        Piece piLast = mainChar.myPiece.GetPieceLast();

        if (piList.Count > 0)
        {
            contentPiece.SetActive(true);

            // Passes the piece count to the scroll view so its cells can show that many pieces.
            scrollView.ShowToIndex(-1, piList.Count);

            if (null != curPi)
            {
                ShowPiece(curPi);
            }
            else if (null != piLast)
            {
                ShowPiece(piLast);
            }
            else
            {
                ShowPiece(piList[0]);
            }
        }
       
        // Re-enables timer polling, which FightDual may have paused.
        bUIRefresh = true;
    }

    /// <summary>
    /// Shows the window, then turns the stored fight result for the last opponent into one of four
    /// messages. Nothing is shown if there is no last opponent or the piece cannot be found.
    /// </summary>
    public void ShowFromBattle()
    {
        // 显示面板
        _ShowSelf();

        // 碎片结果
        LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;

        PieceOpponentLast last = mainChar.myPiece.GetFightOpponentLast();
        if (null != last)
        {
            // 获取被抢碎片
            Piece pieceOpponent = mainChar.myPiece.getPiece(last.pieceID);

            if (null != pieceOpponent)
            {
                string pieceName = string.Empty;

                // composeType 0 takes the name from the item template and 1 from the equipment
                // template; any other value leaves the name empty.
                if (pieceOpponent.Template.composeType == 0)
                {
                    // 物品
                    pieceName = pieceOpponent.Template.itemTemplate.name;
                }
                else if (pieceOpponent.Template.composeType == 1)
                {
                    // 装备
                    pieceName = pieceOpponent.Template.equipTemplate.name;
                }

               // Part positions are zero-based, but the number text key is one-based, so position
               // 0 reads UITXT_COMMON_NUM_1.
               int pos = last.pos + 1;
               pieceName = string.Format("{0}{1}{2}", pieceName, DataMngr.GetText("UITXT_PIECE_CAN_PIAN"), DataMngr.GetText(string.Format("UITXT_COMMON_NUM_{0}", pos)));

                // dropresult is checked first, so bfresult only matters when nothing was dropped.
                PieceFightResult result = mainChar.myPiece.getPieceResult();
                if (result.dropresult)
                {
                    // After a drop, the message depends on whether the piece can now be composed.
                    if (mainChar.myPiece.IsPieceComposeable(last.pieceID))
                    {
                        // 碎片满
                        string msgContent = string.Format(DataMngr.GetText("UITXT_PIECE_QIANG_WIN1"), pieceName).Replace("\"", string.Empty).Replace("\\n", "\n");
                        SUIMessagebox.GetInstance().ShowWithJustMsg(msgContent, DataMngr.GetText("UITXT_PIECE_QUE_DING"));
                    }
                    else
                    {
                        // 碎片未满
                        string msgContent = string.Format(DataMngr.GetText("UITXT_PIECE_QIANG_WIN2"), pieceName).Replace("\"", string.Empty).Replace("\\n", "\n");
                        SUIMessagebox.GetInstance().ShowWithJustMsg(msgContent, DataMngr.GetText("UITXT_PIECE_QUE_DING"));
                    }
                }
                else if (result.bfresult)
                {
                    string msgContent = string.Format(DataMngr.GetText("UITXT_PIECE_QIANG_WIN3"), pieceName).Replace("\"", string.Empty).Replace("\\n", "\n");
                    // Both non-drop outcomes offer OnDualLast as the action, which fights the same
                    // opponent again for the same part.
                    SUIMessagebox.GetInstance().ShowWithAction(OnDualLast, msgContent, DataMngr.GetText("UITXT_PIECE_ZHUI_JI"), DataMngr.GetText("UITXT_PIECE_FAN_HUI"));
                }
                else
                {
                    string msgContent = string.Format(DataMngr.GetText("UITXT_PIECE_QIANG_FAIL"), pieceName).Replace("\"", string.Empty).Replace("\\n", "\n");
                    SUIMessagebox.GetInstance().ShowWithAction(OnDualLast, msgContent, DataMngr.GetText("UITXT_PIECE_ZHUI_JI"), DataMngr.GetText("UITXT_PIECE_FAN_HUI"));
                }
            }
        }

        // Clears the stored result once it has been read, whether or not a message was shown.
        mainChar.myPiece.setPieceResult(null);
    }

    /// <summary>
    /// Shows the decrease countdown for the current piece as hh:mm:ss; for example 3725 seconds
    /// gives 01:02:05. Hours are not capped, so 90000 gives 25:00:00. Zero or negative hides both
    /// labels, and a null curPi leaves them unchanged.
    /// </summary>
    public void updateDecreaseTime()
    {
        if (null != curPi)
        {
            int seconds = curPi.DecreaseSeconds;
            if (seconds > 0)
            {
                int intHour = seconds / 3600;
                int intMin = seconds % 3600 / 60;
                int intSec = seconds % 3600 % 60;

                string time = string.Format("{0:00}:{1:00}:{2:00}", intHour, intMin, intSec);

                decTimeLabel.text = time;

                decreaseLabel.enabled = true;
                decTimeLabel.enabled = true;
            }
            else
            {
                decreaseLabel.enabled = false;
                decTimeLabel.enabled = false;
            }
        }
    }

    /// <summary>
    /// Updates the unread-log marker, the sprite restore countdown and the sprite count label;
    /// OnWinRefresh and OnUseItemReply call it.
    /// </summary>
    public void UpdateSprite()
    {
        LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;

        if (mainChar.myPiece.GetUnreadPieceLogCount() > 0)
        {
            pieceUnreadLogIcon.enabled = true;
        }
        else
        {
            pieceUnreadLogIcon.enabled = false;
        }

        // No countdown is shown once sprite has reached its maximum.
        if (mainChar.sprite >= mainChar.maxSprite)
        {
            pieceSpriteTimeLabel.enabled = false;
        }
        else
        {

            // Whole seconds until spriteRestoreTime; for example a restore time 90 seconds ahead
            // gives 90 and the text (00:01:30) in full-width brackets. A time already past hides
            // the label.
            int seconds = (int)((mainChar.spriteRestoreTime.Ticks - DateTime.Now.Ticks) / TimeSpan.TicksPerSecond);

            if (seconds > 0)
            {
                int intHour = seconds / 3600;
                int intMin = seconds % 3600 / 60;
                int intSec = seconds % 60;

                string time = string.Format("（{0:00}:{1:00}:{2:00}）", intHour, intMin, intSec);

                pieceSpriteTimeLabel.text = time.ToString();

                pieceSpriteTimeLabel.enabled = true;
            }
            else
            {
                pieceSpriteTimeLabel.enabled = false;
            }
        }

        // The early return skips only the count label; the marker and the timer above update on
        // every call.
        if (spriteLast == mainChar.sprite && spriteMaxLast == mainChar.maxSprite)
        {
            // No need to change
            return;
        }
        spriteLast = mainChar.sprite;
        spriteMaxLast = mainChar.maxSprite;

        pieceSpriteCountLabel.text = string.Format("{0}/{1}", mainChar.sprite, mainChar.maxSprite);
    }

    /// <summary>
    /// Makes pi the current piece and draws its icon and border from the item or equipment
    /// template.
    /// </summary>
    public void ShowPiece(Piece pi)
    {
        curPi = pi;

        // The sprite name is cleared first, so a composeType other than 0 or 1 leaves the icon
        // blank instead of showing the previous piece's sprite.
        pieceIcon.spriteName = string.Empty;

        if (pi.Template.composeType == 0)
        {
            pieceIcon.atlas = SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_item/ui_atlas_icon_item");
            pieceIcon.spriteName = pi.Template.itemTemplate.iconName;
            // 物品边框颜色
            SUITools.ChangeHeadSpriteColor(borderIcon, pi.Template.itemTemplate.quality);
        }
        else if (pi.Template.composeType == 1)
        {
            pieceIcon.atlas = SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_equip/ui_atlas_icon_equip");
            pieceIcon.spriteName = pi.Template.equipTemplate.iconName;
            // 装备边框颜色
            SUITools.ChangeHeadSpriteColor(borderIcon, pi.Template.equipTemplate.quality);
        }

        // Every slot is hidden first, and UpdateCurPiece then reactivates only the slots the
        // layout uses.
        for (int i = 0; i < partList.Count; i++)
        {
            partList[i].SetActive(false);
        }

        UpdateCurPiece();
    }

    /// <summary>
    /// Redraws the compose count, the part slots and the compose button for curPi. The slot chosen
    /// for each part position depends on requireNum: 3 uses slots 0, 2 and 4; 4 uses 1, 2, 4 and 5;
    /// 5 uses all but slot 3; 6 uses all six. Any other count fills no slot. This method does not
    /// hide slots, so it relies on ShowPiece having hidden the unused ones.
    /// </summary>
    public void UpdateCurPiece()
    {
        if (null != curPi)
        {
            pieceCompCountLabel.text = curPi.ComposeNum.ToString();

            switch (curPi.Template.requireNum)
            {
                case 3:
                    partList[0].SetPiece(curPi, 0);
                    partList[2].SetPiece(curPi, 1);
                    partList[4].SetPiece(curPi, 2);
                    break;
                case 4:
                    partList[1].SetPiece(curPi, 0);
                    partList[2].SetPiece(curPi, 1);
                    partList[4].SetPiece(curPi, 2);
                    partList[5].SetPiece(curPi, 3);
                    break;
                case 5:
                    partList[0].SetPiece(curPi, 0);
                    partList[1].SetPiece(curPi, 1);
                    partList[2].SetPiece(curPi, 2);
                    partList[4].SetPiece(curPi, 3);
                    partList[5].SetPiece(curPi, 4);
                    break;
                case 6:
                    partList[0].SetPiece(curPi, 0);
                    partList[1].SetPiece(curPi, 1);
                    partList[2].SetPiece(curPi, 2);
                    partList[3].SetPiece(curPi, 3);
                    partList[4].SetPiece(curPi, 4);
                    partList[5].SetPiece(curPi, 5);
                    break;
            }

            // 是否可拼合
            if (curPi.IsComposeable())
            {
                btnCompose.isEnabled = true;
            }
            else
            {
                btnCompose.isEnabled = false;
            }
        }
    }
		
	/// <summary>
	/// Sends a fight request for part pos of the piece only while sprite is above zero, and shows
	/// the waiting widget until OnFightReply hides it. With zero sprite it calls SUIEasyPay's
	/// EasySpirit instead.
	/// </summary>
	public void FightDual(int prototypeID, int pos, int mcID)
	{
		if (Game.GetInstance().home.logicMainChar.sprite > 0)
		{
			Game.GetInstance().home.logicMainChar.myPiece.FightForPiece(prototypeID, pos, mcID);
			SUIWaiting.GetInstance().ShowSelf();

			// Pauses timer polling while the request is pending.
			bUIRefresh = false;
		}
		else
		{
			SUIEasyPay.GetInstance().EasySpirit();
		}
	}

    /// <summary>
    /// Accessors used by the inner cell and part classes through Game.GetInstance().uiPiece.
    /// </summary>
    public Piece GetCurPiece()
    {
        return curPi;
    }

    public SUIPieceFormation GetPieceFormation()
    {
        return uiPieceFormation;
    }

    public SUIPieceDual GetPieceDual()
    {
        return uiPieceDual;
    }

    public void HidePieceLog ()
    {
        if (uiPieceRecordDialog != null)
        {
            uiPieceRecordDialog.HideSelf();
        }
    }

    /// <summary>
    /// Loads the window prefab and wires its components; it returns false if the load fails or
    /// yields no instance.
    /// </summary>
    protected override bool OnWinInit (GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_piece/ui_piece", parent))
            return false;

        if (null == wgInstance)
        {
            Debug.LogError("not found widget prefab [ui_piece]");
            return false;
        }

        InitComponents();

		return true;
    }

    /// <summary>
    /// Tears down the scroll view and clears partList, so InitComponents must run again before the
    /// slots can be used, then resets the selection and sprite cache.
    /// </summary>
    protected override void OnWinFinish ()
    {
        scrollView.OnFinish();
        partList.Clear();

        curPi = null;
        bUIRefresh = true;
        spriteLast = 0;
        spriteMaxLast = 0;
    }

    /// <summary>
    /// Returns true even while the window is closed. The timers update only when bUIRefresh is set,
    /// but the scroll view is refreshed on every call while the window is open.
    /// </summary>
    protected override bool OnWinRefresh ()
    {
        if( !IsOpen())
        {
            return true;
        }

        if (bUIRefresh)
        {
            // 碎片衰减时间
            updateDecreaseTime();

            // 更新体力信息
            UpdateSprite();
        }

        scrollView.OnRefresh();

		return true;
    }

    /// <summary>
    /// Draws the view, then registers the five message handlers; OnWinHideSelf removes each one
    /// with the same delegate.
    /// </summary>
    protected override void OnWinShowSelf ()
    {
        UpdateShow();

        RegisterMsg(UIMsgEnum.PIECE_COMPOSE_REPLY, OnComposeReturn);
        RegisterMsg(UIMsgEnum.PIECE_FIGHT_REPLY, OnFightReply);
        RegisterMsg(UIMsgEnum.PIECE_DELETE, OnDelete);
        RegisterMsg(UIMsgEnum.PIECE_SYNC, onPieceSync);

        RegisterMsg(UIMsgEnum.ITEM_USE_REPLY, OnUseItemReply);
    }
		
	/// <summary>
	/// Clears the stored fight result, the opponent and the selection before the base show, so any
	/// later UpdateShow falls back to the last or first piece.
	/// </summary>
	protected override void OnShowSelf()
	{
        Game.GetInstance().home.logicMainChar.myPiece.setPieceResult(null);
        Game.GetInstance().home.logicMainChar.myPiece.ClearFightOpponent();

        curPi = null;
        base.OnShowSelf();
    }

    protected override void OnWinHideSelf ()
    {
        UnregisterMsg(UIMsgEnum.PIECE_COMPOSE_REPLY, OnComposeReturn);
        UnregisterMsg(UIMsgEnum.PIECE_FIGHT_REPLY, OnFightReply);
        UnregisterMsg(UIMsgEnum.PIECE_DELETE, OnDelete);
        UnregisterMsg(UIMsgEnum.PIECE_SYNC, onPieceSync);
        
        UnregisterMsg(UIMsgEnum.ITEM_USE_REPLY, OnUseItemReply);
    }

    #region[private]
    /// <summary>
    /// Looks up every widget by its path inside the prefab, builds the six part slots and the
    /// scroll cells, sets the fixed texts and creates the child windows.
    /// </summary>
    private void InitComponents()
    {
        // GameObject
        contentPiece = wgInstance.transform.FindChild("content_main/content_piece").gameObject;

        composeItem = contentPiece.transform.FindChild("content_compose");
        piecePart = contentPiece.transform.FindChild("content_part");
        pieceSprite = contentPiece.transform.FindChild("content_sprite");

        // Label
        pieceCompLabel = composeItem.FindChild("label_comp").GetComponent<UILabel>();
        pieceCompCountLabel = composeItem.FindChild("label_compcount").GetComponent<UILabel>();
        pieceSpriteIntroLabel = pieceSprite.FindChild("label_spritename").GetComponent<UILabel>();
        pieceSpriteCountLabel = pieceSprite.FindChild("label_spritecount").GetComponent<UILabel>();
        pieceSpriteTimeLabel = pieceSprite.FindChild("label_spritetime").GetComponent<UILabel>();
        guideLabel = composeItem.FindChild("label_intro").GetComponent<UILabel>();
        // Image
        pieceIcon = composeItem.FindChild("sp_icon").GetComponent<UISprite>();
        borderIcon = composeItem.transform.FindChild("sp_icon_frame").GetComponent<UISprite>();

        decreaseLabel = composeItem.FindChild("label_decrease").GetComponent<UILabel>();
        decTimeLabel = composeItem.FindChild("label_time").GetComponent<UILabel>();
        composeLabel = composeItem.FindChild("button/label").GetComponent<UILabel>();

        pieceLogLabel = contentPiece.transform.FindChild("content_log/btn_log/Label").gameObject.GetComponent<UILabel>();
        pieceUnreadLogIcon = contentPiece.transform.FindChild("content_log/sprite_count").gameObject.GetComponent<UISprite>();

        // button
        btnCompose = composeItem.FindChild("button").GetComponent<SUIImageButton>();
        btnCompose.onBtnClick = OnComposeClick;
        btnLog = contentPiece.transform.FindChild("content_log/btn_log").GetComponent<SUIImageButton>();
        btnLog.onBtnClick = OnShowLog;

        // Holding the icon shows the detail tips; see OnPressPreview.
        pieceIcon.gameObject.GetComponent<SUIImageButton>().onBtnPress = OnPressPreview; 

        // Slot i binds to ui_part_{i+1}; UpdateCurPiece's layouts assume exactly six slots.
        for (int i = 0; i < 6; i++)
        {
            SUIPiecePart part = new SUIPiecePart();
            part.Init(piecePart.gameObject, i);
            partList.Add(part);
        }

        UIScrollView scrollView_demo = wgInstance.transform.FindChild("content_main/content_tab/scroll_view").gameObject.GetComponent<UIScrollView>();
        UIGrid grid = wgInstance.transform.FindChild("content_main/content_tab/scroll_view/grid").gameObject.GetComponent<UIGrid>();
        scrollView = new SUIScrollView(scrollView_demo, grid);

        // One cell is created for each item the scroll view reports; each cell looks up its piece
        // by its current index.
        int MaxCount = scrollView.GetItemCount();
        for (int i = 0; i < MaxCount; i++)
        {
            SUIPieceCell cell = new SUIPieceCell(grid.gameObject, i);

            scrollView.AddItem(cell);
        }

        // 初始化文本
        composeLabel.text = DataMngr.GetText("UITXT_DUOBAO_MIX");
        decreaseLabel.text = DataMngr.GetText("UITXT_DUOBAO_CD");
        pieceCompLabel.text = DataMngr.GetText("UITXT_DUOBAO_MIXTIME");
        pieceSpriteIntroLabel.text = DataMngr.GetText("UITXT_DUOBAO_POINT");
        guideLabel.text = DataMngr.GetText("UITXT_DUOBAO_CLICK");
        pieceLogLabel.text = DataMngr.GetText("UITXT_DUOBAO_RECORD");

        uiPieceFormation = SUIMngr.GetInstance().CreateWidget<SUIPieceFormation>();
        uiPieceDual = SUIMngr.GetInstance().CreateWidget<SUIPieceDual>();
        uiPieceRecordDialog = SUIMngr.GetInstance().CreateWidget<SUIPieceRecordDialog>();
        uiPieceResult = SUIMngr.GetInstance().CreateWidget<SUIPieceResult>();
    }

    /// <summary>
    /// Sends a compose request for the current piece; the waiting widget stays up until
    /// OnComposeReturn hides it.
    /// </summary>
    void OnComposeClick(GameObject go)
    {
            UILogic.GetInstance().ComposePiece(curPi.Template.prototypeID);
            SUIWaiting.GetInstance().ShowSelf();
    }

    /// <summary>
    /// Clears the stored fight result and opponent, then opens the record dialog, or shows a tip
    /// when there are no log entries.
    /// </summary>
    void OnShowLog(GameObject go)
    {       
        Game.GetInstance().home.logicMainChar.myPiece.setPieceResult(null);
        Game.GetInstance().home.logicMainChar.myPiece.ClearFightOpponent();

        if (Game.GetInstance().home.logicMainChar.myPiece.GetPieceLogCount() == 0)
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_PIECE_NO_RECORD"));
        }
        else
        {
            uiPieceRecordDialog.ShowSelf();
        }
    }

    /// <summary>
    /// A press shows item or equipment detail tips for the current piece, depending on composeType;
    /// a release hides them if they are open.
    /// </summary>
    void OnPressPreview(GameObject evenObj, bool isPress)
    {
        if (isPress)
        {
            if (null != curPi)
            {
                if (curPi.Template.composeType == 0)
                {
                    SUIDetailTips.GetInstance().ShowItemDetailTips(pieceIcon.gameObject, Vector3.zero, curPi.Template.itemTemplate.prototypeID, DetailTipsTweenType.Auto);
                }
                else if (curPi.Template.composeType == 1)
                {
                    SUIDetailTips.GetInstance().ShowEquipDetailTips(pieceIcon.gameObject, Vector3.zero, curPi.Template.equipTemplate.prototypeID, DetailTipsTweenType.Auto);
                }
            }
        }
        else
        {
            if (SUIDetailTips.GetInstance().IsOpen())
            {
                SUIDetailTips.GetInstance().HideSelf();
            }
        }
    }

    /// <summary>
    /// Fights the last opponent again. It goes through FightDual, so the sprite check still
    /// applies.
    /// </summary>
    void OnDualLast()
    {
        PieceOpponentLast last = Game.GetInstance().home.logicMainChar.myPiece.GetFightOpponentLast();
        if (null != last)
        {
            FightDual(last.pieceID, last.pos, last.mcID);
        }
    }

    /// <summary>
    /// Handles the compose reply: it hides the waiting widget, shows the result for the composed
    /// template, clears the fight state and reselects the composed piece. If getPiece finds no such
    /// piece, curPi becomes null and UpdateShow falls back to the last or first piece.
    /// </summary>
    private void OnComposeReturn (object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        PieceComposeResult result = (PieceComposeResult)eventParam;

        PieceTable.Template pieceTemplate = DataMngr.GetPieceTemplate(result.prototypeID);
        if (null != pieceTemplate)
        {
            uiPieceResult.ShowWithResult(pieceTemplate);
        }

        Game.GetInstance().home.logicMainChar.myPiece.setPieceResult(null);
        Game.GetInstance().home.logicMainChar.myPiece.ClearFightOpponent();

        curPi = Game.GetInstance().home.logicMainChar.myPiece.getPiece(result.prototypeID);
        
        UpdateShow();
    }

    /// <summary>
    /// Redraws only the slots and the compose button for the current piece; the icon and the list
    /// are left as they are.
    /// </summary>
    private void onPieceSync (object eventParam, Subject subject)
    {
        UpdateCurPiece();
    }

    /// <summary>
    /// Handles the item use reply. Unknown items and container items return silently; any other
    /// item shows its effect text in a tip and refreshes the sprite display.
    /// </summary>
    private void OnUseItemReply (object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        ItemUseReply useResult = (ItemUseReply)eventParam;

        int nPrototypeID = useResult.prototypeID;

        ItemTable.Template itemTem = DataMngr.GetItemTemplate(nPrototypeID);
        if(null == itemTem)
        {
            return;
        }

        if (itemTem.effectType == ItemTable.eEffectType.ITEM_CONTAINER)
        {
            return;
        }

        string msg = string.Format(DataMngr.GetText("UITXT_ITEM_SHI_YONG_CHENG_GONG"), itemTem.effectText);
        SUITips.GetInstance().ShowWithMsg(msg);
        
        UpdateSprite();
    }

    /// <summary>
    /// Starts the fight replay and resumes timer polling.
    /// </summary>
    private void OnFightReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        PieceFightResult result = (PieceFightResult)eventParam;

        UILogic.GetInstance().StartPieceReplay(result.replay, true);

        bUIRefresh = true;
    }

    /// <summary>
    /// Redraws the list and the selection after a piece is deleted.
    /// </summary>
    private void OnDelete(object eventParam, Subject subject)
    {
        UpdateShow();
    }

    #endregion

    #region[Inner class]

    /// <summary>
    /// Scroll cell for one piece: UpdateItemData loads the piece at the cell's index, and the cell
    /// is highlighted when that piece's prototypeID matches the window's current piece. Clicking
    /// the cell selects its piece.
    /// </summary>
    private class SUIPieceCell : SUIScrollItem
    {
        private UISprite spIcon;
        private UISprite spBorder;
        private UISprite spSelect;

        private SUIImageButton btnSelected;

        private Piece pieceCur;

        /// <summary>
        /// Tracks the last value passed to SetActive; UpdateItemData toggles itemObject directly
        /// and does not change it.
        /// </summary>
        bool                      m_bActive = true;

        public SUIPieceCell(GameObject parent, int index)
        {
            itemObject = CreateChildByRes("UI/widgets/ui_piece/ui_piece_cell", parent);
            // The index is added to the object name so each cell has its own name.
            itemObject.name = string.Format("ui_piece_{0}", index);

            Transform itemTranform = itemObject.transform;

            spIcon = itemTranform.FindChild("head_image").gameObject.GetComponent<UISprite>();
            spBorder = itemTranform.FindChild("border").gameObject.GetComponent<UISprite>();
            spSelect = itemTranform.FindChild("light").gameObject.GetComponent<UISprite>();

            btnSelected = itemObject.GetComponent<SUIImageButton>();
            btnSelected.onBtnClick = OnSelected;

            m_bActive = true;
        }


        /// <summary>
        /// Destroys the cell's object; the cell cannot be shown again afterwards.
        /// </summary>
        public override void Finish()
        {
            UnityEngine.Object.Destroy(itemObject);
            itemObject = null;
        }

        public override void UpdateItemData()
        {
            pieceCur = Game.GetInstance().home.logicMainChar.myPiece.GetPieceByPos(currIndex);

            // Positions with no piece hide the cell.
            if (null == pieceCur)
            {
                itemObject.SetActive(false);
                return;
            }
            itemObject.SetActive(true);

            if (pieceCur.Template.composeType == 0)
            {
                spIcon.atlas = SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_item/ui_atlas_icon_item");
                spIcon.spriteName = pieceCur.Template.itemTemplate.iconName;
                SUITools.ChangeHeadSpriteColor(spBorder, pieceCur.Template.itemTemplate.quality);
            }
            else if (pieceCur.Template.composeType == 1)
            {
                spIcon.atlas = SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_equip/ui_atlas_icon_equip");
                spIcon.spriteName = pieceCur.Template.equipTemplate.iconName;
                SUITools.ChangeHeadSpriteColor(spBorder, pieceCur.Template.equipTemplate.quality);
            }

            // The highlight is reset before the match check, so a reused cell does not keep an old
            // highlight.
            spSelect.enabled = false;
            Piece curP = Game.GetInstance().uiPiece.GetCurPiece();
            if (null != curP)
            {
                if (curP.Template.prototypeID == pieceCur.Template.prototypeID)
                {
                    spSelect.enabled = true;
                }
            }
        }

        /// <summary>
        /// Repeats the highlight check from UpdateItemData, so the highlight follows selection
        /// changes; empty cells are skipped.
        /// </summary>
        public override void OnTimeRefresh()
        {
            if (null != pieceCur)
            {
                spSelect.enabled = false;
                Piece curP = Game.GetInstance().uiPiece.GetCurPiece();
                if (null != curP)
                {
                    if (curP.Template.prototypeID == pieceCur.Template.prototypeID)
                    {
                        spSelect.enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the window's current piece; other cells update their highlight on their next
        /// refresh.
        /// </summary>
        public void OnSelected(GameObject go)
        {
            Game.GetInstance().uiPiece.ShowPiece(pieceCur);
        }

        public void SetActive(bool active)
        {
            itemObject.SetActive(active);
            m_bActive = active;
        }

        public bool  IsActive()
        {
            return m_bActive;
        }
    }

    /// <summary>
    /// One part slot: Init binds it to its prefab child, SetPiece assigns a piece and a part
    /// position, and InitShow draws the collected or empty state. Clicking an empty slot opens the
    /// fight dialog for that part.
    /// </summary>
    private class SUIPiecePart
    {
        private Transform MyTransform;
        private UISprite spIcon;
        private UISprite spBorder;
        private UISprite spEmpty;
        private UISprite spFightEnable;
        private UILabel labelNULLName;
        private UILabel labelCount;
        private SUIImageButton btnSelected;
        private BoxCollider collider;

        private Piece pieceCur;
        /// <summary>
        /// Part position within the piece, used to index CollectStatus and iconList. It is not the
        /// slot index: with requireNum 3, position 1 sits in slot 2.
        /// </summary>
        private int m_nPos = 0;
        bool                      m_bActive = true;

        public SUIPiecePart()
        {
        }

        public void Init(GameObject parent, int index)
        {
            // Slot index 0 maps to ui_part_1.
            MyTransform = parent.transform.FindChild(string.Format("ui_part_{0}", index + 1));
            spIcon = MyTransform.FindChild("image/head_image").gameObject.GetComponent<UISprite>();
            spBorder = MyTransform.FindChild("image/border").gameObject.GetComponent<UISprite>();
            spFightEnable = MyTransform.FindChild("enabled").gameObject.GetComponent<UISprite>();
            spEmpty = MyTransform.FindChild("emptyimage").gameObject.GetComponent<UISprite>();
            labelNULLName = MyTransform.FindChild("label_intro").gameObject.GetComponent<UILabel>();
            labelCount = MyTransform.FindChild("label_count").gameObject.GetComponent<UILabel>();
            btnSelected = MyTransform.gameObject.GetComponent<SUIImageButton>();
            collider = MyTransform.gameObject.GetComponent<BoxCollider>();

            btnSelected.onBtnClick = OnSelected;
            // Slots start hidden until SetPiece assigns them a piece.
            SetActive(false);
        }

        public void SetPiece(Piece piIn, int pos)
        {
            pieceCur = piIn;
            m_nPos = pos;
            SetActive(true);
            InitShow();
        }

        public void InitShow()
        {
            if (null == pieceCur)
            {
                return;
            }
            // Positions beyond CollectStatus or iconList return without drawing, but SetPiece has
            // already made the slot visible.
            if (pieceCur.CollectStatus.Count <= m_nPos)
            {
                return;
            }
            if (pieceCur.Template.iconList.Count <= m_nPos)
            {
                return;
            }
            // A status above zero means this part is collected; it is also the number shown in the
            // count label.
            int status = pieceCur.CollectStatus[m_nPos];
            int quality = 0;

            if (pieceCur.Template.composeType == 0)
            {
                spIcon.atlas = SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_item/ui_atlas_icon_item");
                quality = pieceCur.Template.itemTemplate.quality;
            }
            else if (pieceCur.Template.composeType == 1)
            {
                spIcon.atlas = SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_item/ui_atlas_icon_item");
                quality = pieceCur.Template.equipTemplate.quality;
            }

            SUITools.ChangeHeadSpriteColor(spBorder, quality);

            if (status > 0)
            {
                spIcon.enabled = true;
                // The sprite name is looked up through the text table using the iconList entry for
                // this position.
                spIcon.spriteName = DataMngr.GetText(pieceCur.Template.iconList[m_nPos]);
                spBorder.enabled = true;
                // Collected slots turn off their collider, so only empty slots respond to clicks.
                collider.enabled = false;
                spEmpty.enabled = false;
                labelNULLName.enabled = false;
                labelCount.enabled = true;

                spFightEnable.gameObject.SetActive(false);
            }
            else
            {
                spIcon.enabled = false;
                // Empty slot: it shows its one-based part label and a pulsing highlight.
                collider.enabled = true;
                spBorder.enabled = false;
                labelNULLName.enabled = true;
                labelNULLName.text = string.Format("{0}{1}", DataMngr.GetText("UITXT_PIECE_CAN_PIAN_ZHI"), DataMngr.GetText(string.Format("UITXT_COMMON_NUM_{0}", m_nPos + 1)));
                
                labelCount.enabled = false;
                spEmpty.enabled = true;

                spFightEnable.gameObject.SetActive(true);
                spFightEnable.alpha = 1.0f;

                // Fades the highlight between alpha 1.0 and 0.6 over 0.5 seconds, and PingPong
                // keeps it going back and forth.
                UITweener tweener = TweenAlpha.Begin(spFightEnable.gameObject, 0.5f, 0.6f);
                tweener.style = UITweener.Style.PingPong;
                tweener.method = UITweener.Method.EaseInOut;
            }

            // The count text is set in both branches but only shows where labelCount is enabled,
            // which is the collected case.
            labelCount.text = status.ToString();
        }

        /// <summary>
        /// Clears the stored fight state, then opens the fight dialog for this piece and part when
        /// sprite is above zero; otherwise it calls EasySpirit as FightDual does.
        /// </summary>
        public void OnSelected(GameObject go)
        {
            Game.GetInstance().home.logicMainChar.myPiece.setPieceResult(null);
            Game.GetInstance().home.logicMainChar.myPiece.ClearFightOpponent();

            if (Game.GetInstance().home.logicMainChar.sprite > 0)
            {
                Game.GetInstance().uiPiece.GetPieceDual().ShowSelf();
                Game.GetInstance().uiPiece.GetPieceDual().SetPiecePos(pieceCur.Template.prototypeID, m_nPos);
            }
            else
            {
                SUIEasyPay.GetInstance().EasySpirit();
            }
        }

        /// <summary>
        /// Keeps m_bActive in step with the slot object's active state.
        /// </summary>
        public void SetActive(bool active)
        {
            MyTransform.gameObject.SetActive(active);
            m_bActive = active;
        }

        public bool  IsActive()
        {
            return m_bActive;
        }
    }
    #endregion
}
