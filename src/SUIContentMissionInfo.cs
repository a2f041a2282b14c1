/*
 * Fills and drives the detail panel for one selected mission. The constructor finds every label
 * and button and the six enemy and six reward slots under the given content object, then wires the
 * button clicks to the handlers. UpdateMissionInfoData must run before any handler, because it
 * stores the mission template that every helper reads; it fills the texts and slots, then picks
 * which of the fight, add-stamina, reset and sweep controls are visible. The click handlers check
 * stamina and remaining daily plays again, fall back to the stamina purchase or reset flow, and
 * otherwise show a waiting overlay and send a request through UILogic.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

class SUIContentMissionInfo
{
    //-------------logic data--------------
    GameObject mContentObj;
    /// <summary>
    /// Set only by UpdateMissionInfoData and read by every helper and click handler, so it is null
    /// until the first update.
    /// </summary>
    private MissionTable.Template currentMission;

    //----------------------------
    private UILabel labelMapName;
    private UILabel labelMissionDesc;
    private UILabel labelStrong;
    private UILabel labelFightNum;
    private UILabel labelSweepTimes;

    private UILabel labelExp;
    private UILabel labelCoin;
    public SUIImageButton btnFight;
    private SUIImageButton btnSweepOnce;
    private SUIImageButton btnSweepTimes;
    private SUIImageButton btnAddStamina;
    private SUIImageButton btnResetMission;
    private GameObject layerSweep;
    private GameObject layerEnemy;
    private GameObject layerProbableReward;
    /// <summary>
    /// Each list holds six slots, appended in InitComponents; slot i shows the i-th boss or drop
    /// entry of the current mission.
    /// </summary>
    private List<SUITooltipItemWidget> enemyWidgetList;
    private List<SUITooltipItemWidget> probableRewardList;
    /// <summary>
    /// OnFight clears this and then sets it true only when the fight being started is for the last
    /// mission in the list and that mission is in the can-fight state.
    /// </summary>
    public bool isFinishLastMission = false;
    /// <summary>
    /// The lists must exist before InitComponents runs, because it appends the slots to them.
    /// </summary>
    public SUIContentMissionInfo(GameObject _contentObj)
    {
        mContentObj = _contentObj;

        probableRewardList = new List<SUITooltipItemWidget>();
        enemyWidgetList = new List<SUITooltipItemWidget>();
        InitComponents();
    }

    public void OnShow()
    {
        mContentObj.SetActive(true);
    }
    public void OnHide()
    {
        mContentObj.SetActive(false);
    }

    public void UpdateMissionInfoData(SUIContentMissionItem.MissionItemData _currentMission)
    {
        currentMission = _currentMission.template;
        // The map index is zero-based, but the chapter text key is one-based: index 0 reads
        // "uimission_chapter_1".
        int mapIndex = Game.GetInstance().uiMissionWin.mapData.index;
        labelMapName.text = DataMngr.GetText("uimission_chapter_" + (mapIndex + 1)) + " "
            + Game.GetInstance().uiMissionWin.currentDifficulty.title;
        // The summary holds line breaks as the two characters backslash and n; Replace turns them
        // into real newlines for the label.
        labelMissionDesc.text = currentMission.summary.Replace("\\n", "\n");
        labelStrong.text = currentMission.consumeStamina.ToString();
        // Shows remaining plays over the daily cap; with a cap of 5 and 2 plays used today the
        // label reads "3/5".
        labelFightNum.text = GetMissionFightTime() + "/" + currentMission.dailyPlayCount;
        if (currentMission.bossTemplateList.Count > 0)
        {
            layerEnemy.SetActive(true);
            // Every enemy slot is refreshed; with 2 bosses, slots 0 and 1 show the bosses and
            // slots 2 to 5 get ShowWithDropTemplate(null, 0).
            for (int i = 0; i < enemyWidgetList.Count; i++)
            {
                if (i < currentMission.bossTemplateList.Count)
                {
                    enemyWidgetList[i].ShowWithCommonTemplate(currentMission.bossTemplateList[i]);
                }
                else
                {
                    enemyWidgetList[i].ShowWithDropTemplate(null, 0);
                }
            }
        }
        else {
            layerEnemy.SetActive(false);
        }
        labelCoin.text = currentMission.rewardTotalMoney.ToString();
        labelExp.text = currentMission.rewardTotalExp.ToString();
        if (currentMission.dropClientList.Count > 0)
        {
            NGUITools.SetActive(layerProbableReward, true);
            for (int i = 0; i < probableRewardList.Count; i++)
            {
                if (i < currentMission.dropClientList.Count)
                {
                    probableRewardList[i].ShowWithDropTemplate(currentMission.dropClientList[i], 0);
                    // Drop slots always show a count of 1.
                    probableRewardList[i].SetNum(1);
                }
                else
                {
                    // Surplus reward slots are hidden by deactivating their widget object, unlike
                    // surplus enemy slots, which are given a null template.
                    probableRewardList[i].widgetObj.SetActive(false);
                }
            }
        }
        else {
            NGUITools.SetActive(layerProbableReward, false);
        }

        // 不能通关
        if (_currentMission.type == MissionItemType.MISSION_STATE_LOCK
            || _currentMission.type == MissionItemType.MISSION_STATE_ITEM
            || _currentMission.type == MissionItemType.NONE) 
        {
            // Locked, item-gated and NONE states hide every action control and stop here; the
            // checks below would otherwise switch some of them back on.
            btnFight.gameObject.SetActive(false);
            btnAddStamina.gameObject.SetActive(false);
            btnResetMission.gameObject.SetActive(false);
            layerSweep.SetActive(false);
            return;
        }

        // 可以通关，判断体力、挑战次数是否够
        btnFight.gameObject.SetActive(true);
        //判断扫荡
        MissionInfo missionInfo = Game.GetInstance().home.logicMainChar.myMission.GetMission(currentMission.prototypeID);
        // Sweeping is offered only with a clear record of at least 3 stars; a null record means
        // the mission was never cleared.
        if (missionInfo == null || missionInfo.star < 3) //无通关记录或未达成3星
        {
            layerSweep.SetActive(false);
        }
        else
        {
            layerSweep.SetActive(true);
            btnSweepTimes.gameObject.SetActive(true);
            // The sweep-times label shows GetSweepMaxNum, which is never above 10.
            labelSweepTimes.text = string.Format( DataMngr.GetText("UITXT_MISSION_SAO_DANG_10"), GetSweepMaxNum());
        }

        // 体力是否足够：否则，购买体率
        if (GetStaminaEnableNum() == 0)
        {
            // Stamina is checked before daily plays, so when both are used up only the add-stamina
            // button shows. btnSweepOnce is never toggled here, so it stays visible whenever
            // layerSweep is active.
            btnAddStamina.gameObject.SetActive(true);
            btnResetMission.gameObject.SetActive(false);
            btnSweepTimes.gameObject.SetActive(false);
            return;
        }

        // 挑战次数是否足够：否则，购买挑战次数
        if (GetMissionFightTime() == 0)
        {
            // Stamina is enough but no daily plays remain, so the reset button replaces the
            // add-stamina button and sweep-times is hidden.
            btnAddStamina.gameObject.SetActive(false);
            btnResetMission.gameObject.SetActive(true);
            btnSweepTimes.gameObject.SetActive(false);
            return;
        }
        else
        {
            // Both stamina and daily plays allow at least one play, so neither purchase button is
            // needed.
            btnAddStamina.gameObject.SetActive(false);
            btnResetMission.gameObject.SetActive(false);
            btnSweepTimes.gameObject.SetActive(true);
        }
    }

    private void InitComponents()
    {
        // Every path below is a child name relative to the content object; btnSweepTimes must be
        // found before its own child label is looked up.
        Transform childTrans = mContentObj.transform;
        labelMapName = childTrans.FindChild("label_name").GetComponent<UILabel>();
        labelMissionDesc = childTrans.FindChild("label_desc").GetComponent<UILabel>();
        labelStrong = childTrans.FindChild("label_strong_num").GetComponent<UILabel>();
        labelExp = childTrans.FindChild("layer_bass_reward/label_exp_num").GetComponent<UILabel>();
        labelCoin = childTrans.FindChild("layer_bass_reward/label_coin_num").GetComponent<UILabel>();
        layerEnemy = childTrans.FindChild("layer_enemy_general").gameObject;
        layerProbableReward = childTrans.FindChild("layer_probable_reward").gameObject;
        // Enemy frames are named with an underscore before the index ("ui_enemy_frame_0"), reward
        // frames without one ("ui_reward_frame0").
        for (int i = 0; i < 6; i++)
        {
            enemyWidgetList.Add(new SUITooltipItemWidget(layerEnemy.transform.FindChild("ui_enemy_frame_" + i).gameObject));
            probableRewardList.Add(new SUITooltipItemWidget(layerProbableReward.transform.FindChild("ui_reward_frame" + i).gameObject));
        }

        btnFight = childTrans.FindChild("btn_fight").GetComponent<SUIImageButton>();
        btnFight.onBtnClick = OnFight;
        btnAddStamina = childTrans.FindChild("btn_add_stamina").GetComponent<SUIImageButton>();
        btnAddStamina.onBtnClick = OnAddStamina;
        btnResetMission = childTrans.FindChild("btn_reset_mission").GetComponent<SUIImageButton>();
        btnResetMission.onBtnClick = OnClickResetMission;

        labelFightNum = childTrans.FindChild("label_remain_num").GetComponent<UILabel>();

        layerSweep = childTrans.FindChild("layer_sweep").gameObject;
        btnSweepOnce = childTrans.FindChild("layer_sweep/btn_sweep_once").GetComponent<SUIImageButton>();
        btnSweepOnce.onBtnClick = OnClickSweepOnce;
        btnSweepTimes = childTrans.FindChild("layer_sweep/btn_sweep_times").GetComponent<SUIImageButton>();
        btnSweepTimes.onBtnClick = OnClickSweepTimes;
        labelSweepTimes = btnSweepTimes.transform.FindChild("label_sweep_times").GetComponent<UILabel>();
    }

    //--------------------------------
    private int GetMissionFightTime()
    {
        // Starts from the daily cap and subtracts today's play count when a record exists: cap 3
        // with dailyCount 3 gives 0, which every caller treats as out of plays. Without a record,
        // all plays remain.
        int fightTime = currentMission.dailyPlayCount;
        MissionInfo missionInfo = Game.GetInstance().home.logicMainChar.myMission.GetMission(currentMission.prototypeID);
        if (missionInfo != null)
        {
            fightTime = currentMission.dailyPlayCount - missionInfo.dailyCount;
        }
        return fightTime;
    }

    /// <summary>
    /// Three gates in order: the VIP reset limit, then the gold cost, then a confirmation dialog;
    /// only the dialog leads to the request.
    /// </summary>
    private void ResetMission()
    {
        // With no VIP template, maxCount stays 0, so curCount >= maxCount holds and the failure
        // tip always shows.
        int maxCount = 0;
        int curCount = 0;
        MissionInfo missionInfo = Game.GetInstance().home.logicMainChar.myMission.GetMission(currentMission.prototypeID);
        if (missionInfo != null)
        {
            curCount = missionInfo.dailyRefresh;
        }
        VIPTable.Template vipTemp = Game.GetInstance().home.logicMainChar.vipTemplate;
        if (vipTemp != null)
        {
            maxCount = vipTemp.missionResetLimit;
        }
        if (curCount >= maxCount)
        {
            // The tip is formatted with the character's VIP level and the reset limit.
            SUITips.GetInstance().ShowWithMsg(string.Format(DataMngr.GetText("UITXT_MISSION_CHONG_ZHI_FAIL"),
                Game.GetInstance().home.logicMainChar.VIPLevel, maxCount));
            return;
        }

        // Too little gold for myParams.missionResetGold opens the recharge prompt instead of the
        // confirmation dialog.
        if (Game.GetInstance().home.logicMainChar.gold < Game.GetInstance().home.logicMainChar.myParams.missionResetGold)
        {
            SUIMessagebox.GetInstance().ShowRechargeGold();
            return;
        }
        string msg = string.Format(DataMngr.GetText("UITXT_MISSION_CHONG_ZHI_TEXT"), Game.GetInstance().home.logicMainChar.myParams.missionResetGold);
        // DoResetMission is handed to the message box as its action; the reset request is sent
        // only from there.
        SUIMessagebox.GetInstance().ShowWithAction(DoResetMission, msg, DataMngr.GetText("UITXT_MISSION_CHONG_ZHI"), null);
    }

    private void DoResetMission()
    {
        // The waiting overlay is not hidden in this class.
        SUIWaiting.GetInstance().ShowSelf();
        UILogic.GetInstance().ResetMission(currentMission.prototypeID);
    }

    private int GetStaminaEnableNum()
    {
        // Integer division gives the whole plays the current stamina affords: 25 stamina at 6 per
        // play gives 4, and 5 stamina gives 0.
        int staminaCurr = Game.GetInstance().home.logicMainChar.stamina;
        int staminaComsume = currentMission.consumeStamina;
        int fightNum = staminaCurr / staminaComsume;
        return fightNum;
    }

    private int GetSweepMaxNum()
    {
        int staminaFight = GetStaminaEnableNum();
        int missionFight = GetMissionFightTime();
        // The smaller of stamina plays and daily plays, then capped at 10: stamina 4 with 7 plays
        // left gives 4; stamina 15 with 12 plays left gives 10.
        int sweepMaxNum = staminaFight < missionFight ? staminaFight : missionFight;
        const int maxNum = 10;
        if (maxNum < sweepMaxNum)
        {
            sweepMaxNum = maxNum;
        }
        return sweepMaxNum;
    }

    /********************************************************************/
    private void OnFight(GameObject eventObj)
    {
        // 检查是否够体力
        if (GetStaminaEnableNum() == 0)
        {
            // Out of stamina: opens the stamina purchase and starts nothing.
            SUIEasyPay.GetInstance().EasyStamina();
            return;
        }
        // 检查挑战次数是否够
        if (GetMissionFightTime() == 0)
        {
            // Out of daily plays: goes through the same reset gates as the reset button.
            ResetMission();
            return;
        }
        
        // The overlay is shown only after both checks pass.
        SUIWaiting.GetInstance().ShowSelf();

        //是否通关
        isFinishLastMission = false;
        var countList = Game.GetInstance().uiMissionWin.uiMissionItem.missionTemplateList.Count;
        // The selected index is compared with the last index of the template list, and the item at
        // that index must be in the can-fight state.
        if (Game.GetInstance().uiMissionWin.uiMissionItem.selectIndex == countList - 1&& Game.GetInstance().uiMissionWin.uiMissionItem.missionItemDataList[Game.GetInstance().uiMissionWin.uiMissionItem.selectIndex].type == MissionItemType.MISSION_STATE_CAN_FIGHT)
        {
            isFinishLastMission = true;
        }
        
        UILogic.GetInstance().StartLevel(currentMission.prototypeID);
    }
    
    private void OnClickSweepOnce(GameObject eventObj)
    {
        // 检查是否够体力
        if (GetStaminaEnableNum() == 0)
        {
            SUIEasyPay.GetInstance().EasyStamina();
            return;
        }
        // 检查挑战次数是否够
        if (GetMissionFightTime() == 0)
        {
            ResetMission();
            return;
        }
        
        SUIWaiting.GetInstance().ShowSelf();
        // A single sweep always requests a count of 1.
        UILogic.GetInstance().RequestMissionSweep(currentMission.prototypeID, 1);
    }

    private void OnClickSweepTimes(GameObject eventObj)
    {
        // 检查是否够体力
        if (GetStaminaEnableNum() == 0)
        {
            SUIEasyPay.GetInstance().EasyStamina();
            return;
        }
        // 检查挑战次数是否够
        if (GetMissionFightTime() == 0)
        {
            ResetMission();
            return;
        }

        SUIWaiting.GetInstance().ShowSelf();
        // The sweep count is computed again at click time, so it follows the current stamina even
        // if the label was filled earlier.
        UILogic.GetInstance().RequestMissionSweep(currentMission.prototypeID, GetSweepMaxNum());

    }

    private void OnClickResetMission(GameObject eventObj)
    {
        // The reset button uses the same VIP, gold and confirmation gates as the handlers that run
        // out of plays.
        ResetMission();
    }

    private void OnAddStamina(GameObject eventObj)
    {
        // Goes straight to the stamina purchase without checking the current stamina.
        SUIEasyPay.GetInstance().EasyStamina();
    }

}
