/*
 * Shows three opponents who can be fought for one piece position and passes on the chosen fight.
 * SetPiecePos stores the piece prototype id and position, hides the opponent rows and sends an
 * enemy query while a waiting overlay is up. The PIECE_ENEMY_REPLY message then fills the rows
 * from the main character's enemy list. A row's challenge button, or the formation dialog, calls
 * FightOpponent, which hands the stored id, position and opponent id to the uiPiece window, and
 * PIECE_FIGHT_REPLY starts the replay. Both messages are handled only between show and hide, and
 * each refresh redraws the sprite count and its restore countdown.
 */
using Elvaro.Proto;
using UnityEngine;
using System;
using System.Collections.Generic;

class SUIPieceDual : SUIWinFull
{
    Transform transPlayerlist;
    UILabel titleLabel;
    UILabel refreshLabel;
    UILabel pieceSpriteIntroLabel;
    UILabel pieceSpriteCountLabel;
    UILabel pieceSpriteTimeLabel;
    SUIImageButton btnRefresh;

    /// <summary>
    /// Piece position and prototype id sent with every enemy query and fight; the id stays -1 until
    /// SetPiecePos runs and goes back to -1 in OnWinFinish.
    /// </summary>
    int piecePos;
    int pieceProtoID = -1;

    /// <summary>
    /// Last sprite and max values written to the count label, so the label is rewritten only when
    /// one of them changes.
    /// </summary>
    int spriteLast = 0;
    int spriteMaxLast = 0;

    #region override method

    protected override bool OnWinInit(GameObject parent)
    {

        // A failed prefab load aborts window init before any component lookup.
        if (false == CreateByRes("UI/widgets/ui_piece/ui_piece_dual", parent)) 
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget prefab [ui_piece_dual]");
            return false;
        }

        // Needs wgInstance to be set, because every lookup below is relative to it.
        InitComponents();

        return true;
    }

    /// <summary>
    /// Clears the opponent rows along with the piece state, so a later OnWinInit builds a fresh set
    /// of three instead of adding three more.
    /// </summary>
    protected override void OnWinFinish()
    {
        pieceProtoID = -1;
        piecePos = 0;
        spriteLast = 0;
        spriteMaxLast = 0;
        listOps.Clear();
    }

    /// <summary>
    /// Each refresh recomputes the restore countdown, even when the sprite count has not changed.
    /// </summary>
    protected override bool OnWinRefresh()
    {
        ShowSprite();
        return true;
    }

    /// <summary>
    /// Reply handlers stay registered only while the window is shown; OnWinHideSelf removes the
    /// same pairs.
    /// </summary>
    protected override void OnWinShowSelf()
    {
        RegisterMsg(UIMsgEnum.PIECE_ENEMY_REPLY, OnEnemyReply);
        RegisterMsg(UIMsgEnum.PIECE_FIGHT_REPLY, OnFightReply);
    }

    protected override void OnWinHideSelf()
    {
        // Hiding the list keeps the previous opponents out of view on the next show until a new
        // enemy reply turns it back on.
        transPlayerlist.gameObject.SetActive(false);
        UnregisterMsg(UIMsgEnum.PIECE_ENEMY_REPLY, OnEnemyReply);
        UnregisterMsg(UIMsgEnum.PIECE_FIGHT_REPLY, OnFightReply);
    }

    #endregion

    #region Components

    /// <summary>
    /// Binds labels and buttons by fixed prefab paths; a path that does not exist fails with a null
    /// reference on the GetComponent call.
    /// </summary>
    void InitComponents()
    {
        transPlayerlist = wgInstance.transform.FindChild("content_main/content_enemy");
        titleLabel = wgInstance.transform.FindChild("content_main/content_bg/label_title").GetComponent<UILabel>();
        refreshLabel = wgInstance.transform.FindChild("content_main/content_search/btn_search/Label").GetComponent<UILabel>();
        pieceSpriteIntroLabel = wgInstance.transform.FindChild("content_main/content_sprite/label_spritename").GetComponent<UILabel>();
        pieceSpriteCountLabel = wgInstance.transform.FindChild("content_main/content_sprite/label_spritecount").GetComponent<UILabel>();
        pieceSpriteTimeLabel = wgInstance.transform.FindChild("content_main/content_sprite/label_spritetime").GetComponent<UILabel>();
        btnRefresh = wgInstance.transform.FindChild("content_main/content_search/btn_search").gameObject.GetComponent<SUIImageButton>();
        btnRefresh.onBtnClick = OnRefreshClick;

        // Builds three rows bound to children ui_piece_enemy_0 to ui_piece_enemy_2, all hidden at
        // first; OnEnemyReply's modulo 3 depends on there being exactly three.
        for (int i = 0; i < 3;i++ )
        {
            SUIOpponent opNew = new SUIOpponent();
            opNew.InitOpponent(this, transPlayerlist, i);
            opNew.SetActive(false);
            listOps.Add(opNew);
        }
        titleLabel.text = DataMngr.GetText("UITXT_DUOBAO_CHOOSE");
        refreshLabel.text = DataMngr.GetText("UITXT_DUOBAO_CHANGE");
        pieceSpriteIntroLabel.text = DataMngr.GetText("UITXT_DUOBAO_POINT");
    }

    void ShowSprite()
    {
        // Shows the restore countdown only while sprite is below maxSprite.
        LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
        if (mainChar.sprite >= mainChar.maxSprite)
        {
            pieceSpriteTimeLabel.enabled = false;
        }
        else
        {
            // Remaining whole seconds until spriteRestoreTime. Example: 3725 s gives hour 1,
            // minute 125/60 = 2, second 5, shown as (01:02:05); the hour is not wrapped at 24.
            var passTicks = (int)((mainChar.spriteRestoreTime.Ticks - DateTime.Now.Ticks) / TimeSpan.TicksPerSecond);
            // Zero or negative means the restore time has already passed, so the countdown is
            // hidden.
            if (passTicks > 0)
            {
                int hour = passTicks / 3600;
                int minute = passTicks % 3600 / 60;
                int second = passTicks % 60;
                String timeTemp = String.Format("（{0:00}:{1:00}:{2:00}）", hour, minute, second);
                pieceSpriteTimeLabel.text = timeTemp.ToString();
                pieceSpriteTimeLabel.enabled = true;
            }
            else
            {
                pieceSpriteTimeLabel.enabled = false;
            }
        }
        // Skips the label write when both values match the cached ones.
        if (spriteLast == mainChar.sprite && spriteMaxLast == mainChar.maxSprite)
        {
            return;
        }
        spriteLast = mainChar.sprite;
        spriteMaxLast = mainChar.maxSprite;
        String text = String.Format("{0}/{1}", mainChar.sprite, mainChar.maxSprite);
        pieceSpriteCountLabel.text = text;
    }

    #endregion

    /// <summary>
    /// Hides the current rows and queries again with the stored piece id and position; the rows
    /// come back only through OnEnemyReply.
    /// </summary>
    void OnRefreshClick(GameObject go)
    {
        for (int i = 0; i < listOps.Count;i++ )
        {
            listOps[i].SetActive(false);
        }
        UILogic.GetInstance().QueryPieceEnemy(pieceProtoID, piecePos);
		SUIWaiting.GetInstance().ShowSelf();
    }

    /// <summary>
    /// Entry point from outside the window. It must run before the refresh button is used, or the
    /// query goes out with id -1.
    /// </summary>
    public void SetPiecePos(int id, int pos)
    {
        pieceProtoID = id;
        piecePos = pos;
        for (int i = 0; i < listOps.Count; i++)
        {
            listOps[i].SetActive(false);
        }
        UILogic.GetInstance().QueryPieceEnemy(pieceProtoID, piecePos);
        SUIWaiting.GetInstance().ShowSelf();
    }

	/// <summary>
	/// Fills the rows only when the enemy list has at least as many entries as there are rows. If
	/// there are fewer, every row stays hidden behind an active list.
	/// </summary>
	public void OnEnemyReply(object eventParam, Subject subject)
    {
		SUIWaiting.GetInstance().HideSelf();
        transPlayerlist.gameObject.SetActive(true);

        LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
        List<PlayerSnapshot> lps = mainChar.myPiece.getEnemyList();
        if (lps.Count >= listOps.Count)
        {
            // Random.Range with ints excludes the upper bound, so the start is 0 to 2 and the step
            // is 1 or 2 (a 0 becomes 2). Both steps are coprime with 3, so each of lps[0], lps[1]
            // and lps[2] goes to exactly one row. Example: start 1, step 2 gives indices 1, 0, 2.
            // Entries after the third are never shown.
            int random = UnityEngine.Random.Range(0, 3);
            int next = UnityEngine.Random.Range(0, 2);
            if (next == 0)
            {
                next = 2;
            }
            for (int i = 0; i < listOps.Count; i++)
            {
                int index = random;
                random = (random + next) % 3;
                // The row is activated first; SetPlayerSnapShot hides it again if the snapshot has
                // no main-character cell.
                listOps[i].SetActive(true);
                listOps[i].SetPlayerSnapShot(lps[index]);
            }
        }
    }

    /// <summary>
    /// Called by a row's challenge button and by SUIPieceFormation.OnFight. It does nothing when
    /// the uiPiece window is null.
    /// </summary>
    public void FightOpponent(int mcID)
    {
        SUIPiece pwin = Game.GetInstance().uiPiece;
        if (pwin != null)
        {
            pwin.FightDual(pieceProtoID, piecePos, mcID);
        }
    }

    public void CloseWindow()
    {
        HideSelf();
    }

    /// <summary>
    /// The payload is cast directly, so anything other than a PieceFightResult throws here, after
    /// the waiting overlay has already been hidden.
    /// </summary>
    void OnFightReply(object eventParam, Subject subject)
	{
		SUIWaiting.GetInstance().HideSelf();
		PieceFightResult pfr = (PieceFightResult)eventParam;
        UILogic.GetInstance().StartPieceReplay(pfr.replay, true);
	}

    /// <summary>
    /// Opponent rows in display order; filled by InitComponents and emptied by OnWinFinish.
    /// </summary>
    List<SUIOpponent> listOps = new List<SUIOpponent>();

    /// <summary>
    /// One opponent row bound to a ui_piece_enemy_{index} child. It keeps the last snapshot so its
    /// detail and challenge buttons act on that player.
    /// </summary>
    class SUIOpponent
    {
        SUIPieceDual m_nUIMain;
        PlayerSnapshot m_pss;
        Transform m_root;
        UILabel m_NameLabel;
        UILabel m_LevelLabel;
        UILabel m_PowerLabel;
        UILabel m_PowerIndexLabel;
        UILabel m_DualIndexLabel;
        UISprite m_IconHero;
        UISprite m_BorderHero;
        SUIImageButton btnDetail;
        SUIImageButton btnDual;
        /// <summary>
        /// Mirrors the last SetActive call; it starts true even though InitComponents hides every
        /// row right after creation.
        /// </summary>
        bool m_bActive = true;

        public SUIOpponent()
        {

        }

        public void InitOpponent(SUIPieceDual uiMain, Transform transRoot, int index)
        {
            m_nUIMain = uiMain;
            String strRoot = String.Format("ui_piece_enemy_{0}", index);
            m_root = transRoot.FindChild(strRoot);
            m_NameLabel = m_root.FindChild("label_name").gameObject.GetComponent<UILabel>();
            m_LevelLabel = m_root.FindChild("label_level").gameObject.GetComponent<UILabel>();
            m_PowerLabel = m_root.FindChild("label_power").gameObject.GetComponent<UILabel>();
            m_PowerIndexLabel = m_root.FindChild("label_power_title").gameObject.GetComponent<UILabel>();
            m_DualIndexLabel = m_root.FindChild("btn_challenge/label").gameObject.GetComponent<UILabel>();
            m_IconHero = m_root.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
            m_BorderHero = m_root.FindChild("sp_frame").gameObject.GetComponent<UISprite>();
            btnDetail = m_root.FindChild("btn_detail").gameObject.GetComponent<SUIImageButton>();
            btnDetail.onBtnClick = OnClick;
            btnDual = m_root.FindChild("btn_challenge").gameObject.GetComponent<SUIImageButton>();
            btnDual.onBtnClick = OnDual;

            m_PowerIndexLabel.text = DataMngr.GetText("UITXT_DUOBAO_FP");
            m_DualIndexLabel.text = DataMngr.GetText("UITXT_DUOBAO_FIGHT");
        }

        /// <summary>
        /// Takes the leader cell as the one whose prototype matches leaderPrototypeID (if several
        /// match, the last one wins) and the self cell as the one flagged isMainChar. With no self
        /// cell the row hides and keeps its previous snapshot. Without a leader cell it falls back
        /// to the self cell.
        /// </summary>
        public void SetPlayerSnapShot(PlayerSnapshot pss)
        {
            PlayerSnapshot.CellInfo pciLeader = null;
            PlayerSnapshot.CellInfo pciSelf = null;
            foreach (PlayerSnapshot.CellInfo info in pss.cellInfo)
            {
                if (info.charPrototypeID == pss.leaderPrototypeID)
                {
                    pciLeader = info;
                }
                if (info.isMainChar == true)
                {
                    pciSelf = info;
                }
            }
            if (pciSelf == null)
            {
                SetActive(false);
                return;
            }
            if (pciLeader == null)
            {
                pciLeader = pciSelf;
            }

            m_pss = pss;
            if (pciLeader != null)
            {
                // Icon and frame change only when a template exists for the leader's prototype;
                // level, name and power are written either way.
                CharTable.Template charTemplate = DataMngr.GetCharTemplate(pciLeader.charPrototypeID);
                if (charTemplate != null)
                {
                    m_IconHero.spriteName = charTemplate.headID;
                    SUITools.SetCharFrame(m_BorderHero, charTemplate, false);
                }

                m_LevelLabel.text = pciLeader.level.ToString();
            }
            m_NameLabel.text = pss.playerName;
            m_PowerLabel.text = pss.fightPower.ToString();
        }

        /// <summary>
        /// Opens the formation dialog for this row's snapshot; ShowSelf runs before Show fills it.
        /// </summary>
        void OnClick(GameObject go)
        {
            SUIPieceFormation form = Game.GetInstance().uiPiece.GetPieceFormation();
            if (form != null)
            {
                form.ShowSelf();
                form.Show(m_pss);
            }
        }

        void OnDual(GameObject go)
        {
            // Uses the snapshot stored by the last successful SetPlayerSnapShot.
            m_nUIMain.FightOpponent(m_pss.mcID);
        }

        public void SetActive(bool active)
        {
            m_root.gameObject.SetActive(active);
            m_bActive = active;
        }

        public bool IsActive()
        {
            return m_bActive;
        }
    }
}
