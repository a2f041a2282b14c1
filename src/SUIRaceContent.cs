/*
 * Drives the arena main panel: labels for the player's arena level, score progress, fight power,
 * rank, honor and remaining daily fights, plus up to three opponent slots. UpdateEnmeyData fills
 * the slots from the latest search reply and records, in two dictionaries, which player belongs to
 * each slot's challenge and detail buttons. The click handlers look up the pressed button in those
 * dictionaries before asking UILogic for a fight or a detail view. The other buttons forward to
 * UILogic or open other windows. The constructor runs InitComponents, which must happen before any
 * update call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SUIRaceContent : IPvpContent
{
    GameObject mContentObj;
    PvpContentType _contentType;
    LogicMainChar mainChar;

    public UIGrid grid;
    UISprite spPvpLevelIcon;
    public UISprite spMark;
    UILabel labelPvpLevel;
    UIProgressBar scoreSlider;
    UILabel labelPower;
    UILabel labelRank;
    UILabel labelHonor;
    UILabel labelChallengeAmount;
    SUIImageButton btnRefresh;
    SUIImageButton btnRecord;
    SUIImageButton btnFormation;
    SUIImageButton btnAddChallengeCount;
    SUIImageButton btnStore;

    /// <summary>
    /// Keyed by the challenge or detail button object of each filled slot, so one shared handler
    /// can tell which opponent was clicked; both dictionaries are rebuilt on every search reply.
    /// </summary>
    Dictionary<GameObject, Elvaro.Proto.ArenaPlayer> enemyChallengeDict;
    Dictionary<GameObject, Elvaro.Proto.ArenaPlayer> enemyDetailDict;

    public SUIRaceContent(GameObject _contentObj, PvpContentType _type)
    {
        Type = _type;
        mContentObj = _contentObj;
        mainChar = Game.GetInstance().home.logicMainChar;
        InitComponents();
    }

    public PvpContentType Type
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


    /// <summary>
    /// Only toggles visibility; label and slot data are refreshed through UpdateLabelData and
    /// UpdateEnmeyData.
    /// </summary>
    public void OnShow()
    {
        mContentObj.SetActive(true);
    }


    public void OnHide()
    {
        mContentObj.SetActive(false);
    }


    /// <summary>
    /// Reads everything from mainChar's arena, VIP and formation data at call time. The challenge
    /// label shows remaining fights over the limit, e.g. a limit of 10 with 7 fights used shows
    /// 3/10.
    /// </summary>
    public void UpdateLabelData()
    {
        //pvp等级和等级图片
        ArenaLevelTable.Template levelInfo = DataMngr.GetArenaLevelTemplete(mainChar.myArena.arenaLev);
        if (levelInfo != null)
        {
            // rankSign is read at grade - 1, so grade 1 picks rankSign[0].
            spPvpLevelIcon.spriteName = LogicDef.rankSign[levelInfo.grade - 1];
        }
        labelPvpLevel.text = string.Format("PVP {0}", mainChar.myArena.arenaLev);

        //pvp积分条
        ArenaLevelTable.Template levelTemplate = DataMngr.GetArenaLevelTemplete(mainChar.myArena.arenaLev);
        if (levelTemplate != null)
        {
            // Gives the fraction of the way from this level's score to the next, e.g. a score of
            // 150 with a level score of 100 and a next score of 200 gives 0.5. Without a table
            // entry, the bar shows full.
            scoreSlider.value = (mainChar.myArena.score - levelTemplate.score) / (float)(levelTemplate.nextLevScore - levelTemplate.score);
        }
        else
        {
            scoreSlider.value = 1.0f;
        }
        
        //战力
        int power = 0;
        // Fight power is the sum of fightScore over every character in the current formation.
        foreach (FormationChar _char in mainChar.formationCharList)
        {
            power += _char.character.fightScore;
        }
        labelPower.text = power.ToString();

        //排行
        int maxRankListAmount = Game.GetInstance().home.logicMainChar.myParams.arenaRanklistCapacity;
        string infinite = maxRankListAmount + "+";
        // A rank of -1 is shown as the ranking capacity with a plus sign, e.g. a capacity of 50
        // shows 50+.
        string rankAmount = mainChar.myArena.rank == -1 ? infinite : mainChar.myArena.rank.ToString();
        labelRank.text = rankAmount;

        //荣誉点
        labelHonor.text = mainChar.myArena.honor.ToString();

        //今日挑战次数
        labelChallengeAmount.text = string.Format("{0}/{1}", mainChar.vipTemplate.arenaFightLimit - mainChar.myArena.dailyFightCount, mainChar.vipTemplate.arenaFightLimit);
    }


    public void UpdateEnmeyData()
    {
        grid.gameObject.SetActive(true);
        Elvaro.Proto.ArenaSearchReply replay = mainChar.myArena.searchReplay;
        if (replay != null)
        {
            // Fresh dictionaries replace the previous search's mappings, so a click resolves only
            // to an opponent from this reply.
            enemyChallengeDict = new Dictionary<GameObject, Elvaro.Proto.ArenaPlayer>();
            enemyDetailDict = new Dictionary<GameObject, Elvaro.Proto.ArenaPlayer>();

            // Only three slots exist, e.g. with two players, slots 0 and 1 are filled and slot 2
            // is hidden. A null player entry leaves its slot's active state unchanged, and a null
            // reply leaves everything as before, including the dictionaries.
            int enemyAmount = Mathf.Min(replay.players.Count, 3);
            for (int i = 0; i < 3; i++)
            {
                if (i < enemyAmount)
                {
                    Elvaro.Proto.ArenaPlayer player = replay.players[i];
                    if (player != null)
                    {
                        GameObject enemyItem = grid.transform.FindChild(string.Format("ui_enemy_item{0}", i)).gameObject;
                        enemyItem.SetActive(true);
                        SetEnemyInfo(player, enemyItem);
                    }
                }
                else
                {
                    GameObject enemyItem = grid.transform.FindChild(string.Format("ui_enemy_item{0}", i)).gameObject;
                    enemyItem.SetActive(false);
                }
            }
        }
    }


    void InitComponents()
    {
        Transform contentT = mContentObj.transform;
        labelPvpLevel = contentT.FindChild("label_pvp_level").GetComponent<UILabel>();
        spPvpLevelIcon = contentT.FindChild("sp_pvp_level_icon").GetComponent<UISprite>();
        scoreSlider = contentT.FindChild("score_slider").gameObject.GetComponent<UIProgressBar>();
        labelPower = contentT.FindChild("label_power").GetComponent<UILabel>();
        labelRank = contentT.FindChild("label_rank").GetComponent<UILabel>();
        labelHonor = contentT.FindChild("label_honor").GetComponent<UILabel>();
        labelChallengeAmount = contentT.FindChild("label_challenge_amount").GetComponent<UILabel>();
        grid = contentT.FindChild("grid").GetComponent<UIGrid>();

        btnRefresh = contentT.FindChild("btn_refresh").GetComponent<SUIImageButton>();
        btnRefresh.onBtnClick = OnRefreshEnemyGroup;

        btnRecord = contentT.FindChild("btn_record").GetComponent<SUIImageButton>();
        btnRecord.onBtnClick = OnClickRecordBtn;

        btnFormation = contentT.FindChild("btn_formation").GetComponent<SUIImageButton>();
        btnFormation.onBtnClick = OnClickFormationBtn;

        btnAddChallengeCount = contentT.FindChild("btn_Add_challenge_amount").GetComponent<SUIImageButton>();
        btnAddChallengeCount.onBtnClick = OnClickAddChallengeBtn;

        btnStore = contentT.FindChild("btn_store").GetComponent<SUIImageButton>();
        btnStore.onBtnClick = OnClickHonorStore;

        // The mark sprite is a child of the record button rather than of the content root.
        spMark = btnRecord.transform.FindChild("sp_mark").GetComponent<UISprite>();
    }


    void SetEnemyInfo(Elvaro.Proto.ArenaPlayer ap, GameObject enemyItem)
    {
        // The leader's character template supplies the frame and head icon for the slot.
        CharTable.Template charT = DataMngr.GetCharTemplate(ap.playerSP.leaderPrototypeID);
        if(null != enemyItem)
        {
            Transform enemyT = enemyItem.transform;

            UISprite spFrame = enemyT.FindChild("sp_frame").GetComponent<UISprite>();
            SUITools.SetCharFrame(spFrame, charT, false);

            UISprite spIcon = enemyT.FindChild("sp_icon").GetComponent<UISprite>();
            spIcon.spriteName = charT.headID;

            UILabel labelName = enemyT.FindChild("label_name").GetComponent<UILabel>();
            labelName.text = ap.playerSP.playerName;

            UILabel labelPower = enemyT.FindChild("label_power").GetComponent<UILabel>();
            labelPower.text = ap.playerSP.fightPower.ToString();

            UILabel labelRank = enemyT.FindChild("label_rank").GetComponent<UILabel>();
            labelRank.text = string.Format("{0}", ap.rank);

            SUIImageButton btnChallenge = enemyT.FindChild("btn_challenge").GetComponent<SUIImageButton>();
            SUIImageButton btnDetail = enemyT.FindChild("btn_detail").GetComponent<SUIImageButton>();
            // Add throws on a repeated key; each button is added once into a freshly created
            // dictionary, so repeated searches do not collide.
            enemyChallengeDict.Add(btnChallenge.gameObject, ap);
            enemyDetailDict.Add(btnDetail.gameObject, ap);
            btnChallenge.onBtnClick = PVPStartFight;
            btnDetail.onBtnClick = OpenCharDetail;
        }
    }


    void OnRefreshEnemyGroup(GameObject _obj)
    {
        UILogic.GetInstance().ArenaSearchEnemy();
    }


    void OnClickRecordBtn(GameObject _obj)
    {
        UILogic.GetInstance().RequestArenaLog();
    }


    void OnClickFormationBtn(GameObject _obj)
    {
        Game.GetInstance().uiSetFormationWin.ShowWithDefaultContent();
    }


    void OnClickAddChallengeBtn(GameObject _obj)
    {
        Debug.Log("ClickAddChallengeBtn");
    }


    void OnClickHonorStore(GameObject _obj)
    {
        Game.GetInstance().uiHonorStore.ShowWithDefaultContent();
    }


    /// <summary>
    /// The remaining-fight check runs first; a button that is not found in enemyChallengeDict sends
    /// nothing.
    /// </summary>
    void PVPStartFight(GameObject _obj)
    {
        if (!CheckPVPNum())
        {
            return;
        }
        Elvaro.Proto.ArenaPlayer ap = null;
        if (enemyChallengeDict.TryGetValue(_obj, out ap))
        {
            SUIWaiting.GetInstance().ShowSelf();
            UILogic.GetInstance().ArenaStartFight(ap.playerSP.mcID);
        }
    }
    /// <summary>
    /// Finds the opponent through enemyDetailDict and requests that player's detail by mcID behind
    /// the waiting overlay.
    /// </summary>
    void OpenCharDetail(GameObject _obj)
    {
        Elvaro.Proto.ArenaPlayer ap = null;
        if (enemyDetailDict.TryGetValue(_obj, out ap))
        {
            SUIWaiting.GetInstance().ShowSelf();
            UILogic.GetInstance().ViewArenaRankDetailsList(ap.playerSP.mcID);
        }
    }

    /// <summary>
    /// Same rule as the label: the limit minus today's fights must be above 0, otherwise the
    /// quick-purchase prompt opens and false is returned.
    /// </summary>
    bool CheckPVPNum()
    {
        int challengeLimit = Game.GetInstance().home.logicMainChar.vipTemplate.arenaFightLimit - Game.GetInstance().home.logicMainChar.myArena.dailyFightCount;
        if (0 < challengeLimit)
        {
            return true;
        }
        else
        {
            SUIEasyPay.GetInstance().EasyPVPFight();
            return false;
        }
    }
}
