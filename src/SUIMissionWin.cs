/*
 * Drives the difficulty-and-stage selection window for one mission map. One of three entry points
 * sets mapData and the starting tab index. The base window's show path then calls OnWinShowSelf,
 * which loads the player's map record, builds the difficulty list from the map's non-null tiers,
 * greys out locked tabs and selects a tab through SetDifficulty. SetDifficulty is the one place
 * that moves the tab highlight, stores the selected index and difficulty, and refreshes the stage
 * list, so the server reply handlers reuse it to redraw. The handlers are registered on show and
 * removed on hide, and the guide sequence is checked when the show animation ends.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Elvaro.Proto;

// 異層次界面
internal class SUIMissionWin : SUIWinFull
{
    // 難度清單
    List<MissionMapTable.Difficulty> difficultyList = new List<MissionMapTable.Difficulty>();
    // 難度清單 - 選項卡按鈕清單
    Dictionary<int, SUIImageButton> btnDifficultyDict = new Dictionary<int, SUIImageButton>();

    // 右側資訊
    public SUIContentMissionInfo uiMissionInfo;
    // 關卡項目
    public SUIContentMissionItem uiMissionItem;

    // 戰鬥使用的主角
    public LogicMainChar mainChar = null;

    // 地圖資訊
    public MissionMapTable.Template mapData = null;

    // 異層次地圖個人資料
    MissionMap mapInfo;

    // 難度選項卡選取位置 - 如果為-1, 則為首次開啟
    public int currentDifficultyIndex = -1;

    // 當前選取難度
    public MissionMapTable.Difficulty currentDifficulty = null;

    // 定數 - 難度選項卡物件
    GameObject tabObj;
    // 定數 - 難度選項卡背景物件
    UISprite spTabBg;
    // 定數 - 難度選項卡標準座標
    Vector3 tabInitPos = new Vector3();
    // 定數 - 難度選項卡間隔長度
    float tabOffset;

    // 是否從戰鬥中刷新
    public bool isKeepIndex = false;

    /*============================================================================================*/

    // 開啟難度面板 - 使用異層次資料
    public void ShowWithMapData(MissionMapTable.Template mapData_)
    {
        // 每次開啟都恢復預設值
        currentDifficulty = null;
        // Resetting to -1 makes OnWinShowSelf select the last unlocked tab instead of reusing the
        // previous selection.
        currentDifficultyIndex = -1;
        isKeepIndex = false;

        mapData = mapData_;
        ShowSelf();
    }

    // 開啟難度面板 - 使用幫助資料
    public void ShowFromGuide(int mapPID, int difIndex)
    {
        // An open window is hidden first so that it is shown again with the guide's map and
        // difficulty.
        if (IsOpen())
        {
            HideSelf();
        }
        currentDifficulty = null;
        // A preset index stops OnWinShowSelf from choosing the default tab; the guide's index is
        // used as given.
        currentDifficultyIndex = difIndex;
        mapData = DataMngr.GetMissionMapTemplate(mapPID);

        // 關閉開啟動畫, 避免新手引導時界面刷新不出來
        isTweenShow = false;
        ShowSelf();
    }

    // 開啟難度面板 - 使用戰鬥後的快速關卡切換功能. 目前這是內部使用的功能
    public void ShowFromBattle()
    {
        // The flag must be set before IsSelectNextMission runs, because that method does nothing
        // without it; SetDifficulty clears it again.
        isKeepIndex = true;
        IsSelectNextMission();
        _ShowSelf();
    }

    public MissionDfInfo GetMissionDfInfo()
    {
        if (mapInfo == null)
        {
            return null;
        }
        // The record for the selected tab is indexed by tab position. The result is null until
        // OnWinShowSelf has found a map record.
        return mapInfo.dfInfos[currentDifficultyIndex];
    }

    /*============================================================================================*/
    // 以下為介面生命週期

    protected override bool OnWinInit(GameObject parent)
    {
        // Returning false here makes window setup fail when the prefab cannot be created.
        if (!this.CreateByRes("UI/widgets/ui_mission/ui_mission_win", parent))
        {
            return false;
        }

        if (null == this.wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_mission_win]");
            return false;
        }

        isKeepIndex = false;
        // Cached once at init. IsSelectNextMission reads missions through this field, while
        // OnWinShowSelf and CheckGuide look the character up again each time.
        mainChar = Game.GetInstance().home.logicMainChar;
        
        // Must follow CreateByRes, because it looks up children of wgInstance.
        InitComponents();

        return true;
    }

    protected override void OnWinFinish()
    {
        
    }

    protected override bool OnWinRefresh()
    {
        if (!IsOpen())
        { // 判斷介面狀態, 如果介面是關閉的就直接返回
            return true;
        }
        if (uiMissionItem != null)
        { // 刷新關卡物件, 用於持續動畫播放
            uiMissionItem.OnRefresh();
        }
        return true;
    }

    protected override void OnWinShowSelf()
    {
        // When no record is found, IsDifficultyOpen unlocks only the first tab.
        mapInfo = Game.GetInstance().home.logicMainChar.myMission.GetMap(mapData.prototypeID);
        // Tiers are appended in the fixed order normal, nightmare, hell, inferno, and missing ones
        // are skipped. A tab index is therefore a position in this list, not a fixed tier: a map
        // with only normal and hell puts hell at index 1.
        difficultyList.Clear();
        if (mapData.diffNormal != null)
        {
            difficultyList.Add(mapData.diffNormal);
        }
        if (mapData.diffNightmare != null)
        {
            difficultyList.Add(mapData.diffNightmare);
        }
        if (mapData.diffHell != null)
        {
            difficultyList.Add(mapData.diffHell);
        }
        if (mapData.diffInferno != null)
        {
            difficultyList.Add(mapData.diffInferno);
        }

        // Holds the last unlocked tab seen in the loop. It becomes the selection when no index was
        // preset.
        int lastOpenToggle = 0;
        foreach (KeyValuePair<int, SUIImageButton> pair in btnDifficultyDict)
        {
            // Tabs beyond the number of tiers are hidden; for example, three tiers hide the tab
            // with key 3.
            if (pair.Key < difficultyList.Count)
            {
                pair.Value.gameObject.SetActive(true);
                if (IsDifficultyOpen(pair.Key))
                {
                    // Unlocked tabs use themselves as the colour-tween target and locked tabs use
                    // their parent, alongside the grey state.
                    pair.Value.tweenColorTarget = pair.Value.gameObject;
                    SUITools.SetToGray(pair.Value.gameObject, false);
                    lastOpenToggle = pair.Key;
                }
                else
                {
                    pair.Value.tweenColorTarget = pair.Value.transform.parent.gameObject;
                    SUITools.SetToGray(pair.Value.gameObject, true);
                }
            }
            else
            {
                pair.Value.gameObject.SetActive(false);
            }
        }

        // 依難度數量調整選項卡位置
        tabObj.transform.localPosition = new Vector3(tabInitPos.x + (4 - difficultyList.Count) * tabOffset, tabInitPos.y, tabInitPos.z);
        

        // The tab strip was just shifted by one button width per missing tier, so three tiers move
        // it one tabOffset. With no tiers the method stops here, before any tab is selected or any
        // handler is registered.
        if (difficultyList.Count == 0)
        {
            Debug.LogError("Can not find any difficulty in the map");
            return;
        }

        // -1 marks a plain open. The guide path presets an index, and ShowFromBattle keeps the
        // previous one.
        if (currentDifficultyIndex == -1)
        {
            currentDifficultyIndex = lastOpenToggle;
        }

        // Selecting the tab also fills the stage list, which needs mapInfo loaded above.
        this.SetDifficulty(currentDifficultyIndex);

        // Each show registers these handlers and each hide removes them, so shows and hides must
        // stay paired.
        RegisterMsg(UIMsgEnum.MISSION_START_REPLY, OnMissionStartReply);
        RegisterMsg(UIMsgEnum.ITEM_USE_REPLY, OnUseItemReply);
        RegisterMsg(UIMsgEnum.SYNC_MISSION, OnMissionSync);
        RegisterMsg(UIMsgEnum.MISSION_SWEEP_REPLY, OnMissionSweepReply);
		RegisterMsg(UIMsgEnum.ITEM_OPEN_REPLY, OnOpenItemReply);

        SUIGuide.GetInstance().ReadyToShow();
    }

    protected override void OnWinHideSelf()
    {
        UnregisterMsg(UIMsgEnum.MISSION_START_REPLY, OnMissionStartReply);
        UnregisterMsg(UIMsgEnum.ITEM_USE_REPLY, OnUseItemReply);
        UnregisterMsg(UIMsgEnum.SYNC_MISSION, OnMissionSync);
        UnregisterMsg(UIMsgEnum.MISSION_SWEEP_REPLY, OnMissionSweepReply);
		UnregisterMsg(UIMsgEnum.ITEM_OPEN_REPLY, OnOpenItemReply);

        // The sweep result dialog opened by OnMissionSweepReply is closed together with this
        // window.
        if (SUIMissionSweepDialog.GetInstance().IsOpen())
        {
            SUIMissionSweepDialog.GetInstance().HideSelf();
        }

    }

    protected override void OnWinBaseShowEnd()
    {
        // Restores the show animation that ShowFromGuide turned off, so later opens animate again.
        isTweenShow = true;
        CheckGuide();
    }

    /*============================================================================================*/
    // 以下為初始化物件

    private void InitComponents()
    {
        // Child paths must match the prefab: Find returns null for a missing child, and the
        // following member access then throws.
        Transform conMain = wgInstance.transform.Find("content_main");

        GameObject conInfo = conMain.Find("ui_content_missioninfo").gameObject;
        uiMissionInfo = new SUIContentMissionInfo(conInfo);

        GameObject conItem = conMain.Find("ui_content_missionitem").gameObject;
        uiMissionItem = new SUIContentMissionItem(conItem);

        // TAB
        tabObj = conMain.Find("ui_content_difficulty").gameObject;
        // The design-time position of the strip is the base from which OnWinShowSelf shifts it.
        tabInitPos = tabObj.transform.localPosition;
        spTabBg = tabObj.transform.Find("sp_bg").GetComponent<UISprite>();

        SUIImageButton btn1 = tabObj.transform.Find("btn_difficulty_01").GetComponent<SUIImageButton>();
        btn1.onBtnClick = OnClickTabButton;
        // Keys 0 to 3 are tab positions matched against difficultyList indices. All four buttons
        // share OnClickTabButton, which finds the key by comparing objects.
        btnDifficultyDict.Add(0, btn1);

        SUIImageButton btn2 = tabObj.transform.Find("btn_difficulty_02").GetComponent<SUIImageButton>();
        btn2.onBtnClick = OnClickTabButton;
        btnDifficultyDict.Add(1, btn2);

        SUIImageButton btn3 = tabObj.transform.Find("btn_difficulty_03").GetComponent<SUIImageButton>();
        btn3.onBtnClick = OnClickTabButton;
        btnDifficultyDict.Add(2, btn3);

        SUIImageButton btn4 = tabObj.transform.Find("btn_difficulty_04").GetComponent<SUIImageButton>();
        btn4.onBtnClick = OnClickTabButton;
        btnDifficultyDict.Add(3, btn4);

        // One button's collider width serves as the shift per missing tier.
        tabOffset = btn1.GetComponent<BoxCollider>().size.x;

    }

    /*============================================================================================*/
    // 以下為內部邏輯

    // 設置難度
    private void SetDifficulty(int selectedIndex_)
    {
        // The shared highlight sprite is moved under the chosen button and reset to zero offset
        // and unit scale, so it sits exactly on that button.
        spTabBg.transform.parent = btnDifficultyDict[selectedIndex_].transform;
        spTabBg.transform.localPosition = Vector3.zero;
        spTabBg.transform.localScale = Vector3.one;

        
        currentDifficultyIndex = selectedIndex_;
        // Callers must keep the index below difficultyList.Count; OnClickTabButton checks this
        // before calling.
        currentDifficulty = difficultyList[currentDifficultyIndex];

        // 更新刷關數據
        uiMissionItem.UpdateMissionItemData(mapInfo, currentDifficulty);

        // Applying a tab ends the keep-stage mode set by ShowFromBattle or by a sweep reply.
        isKeepIndex = false;
    }

    // 是否為可選難度
    private bool IsDifficultyOpen(int selectedIndex_)
    {
        if (selectedIndex_ == 0)
        { // 永遠可以切換到第一個難度
            return true;
        }
        if (mapInfo == null)
        { // 如果沒有地圖資料則直接返回
            return false;
        }
        // mapInfo.difficulty acts as the highest unlocked tab index: a value of 1 unlocks tabs 0
        // and 1 and locks tabs 2 and 3.
        if (mapInfo.difficulty < selectedIndex_)
        { // 判斷是否已開放此難度
            return false;
        }
        return true;
    }

    // 戰鬥前置方法, 判斷是否為每個難度的最後一關
    private void IsSelectNextMission()
    {
        if (isKeepIndex)
        {
            // selectIndex is the stage chosen in the list. Nothing changes unless that stage
            // exists in the player's missions and has at least one star.
            MissionInfo currMission = mainChar.myMission.GetMission(currentDifficulty.missionList[uiMissionItem.selectIndex].prototypeID);
            if (currMission == null || currMission.star < 1)
            {
                return;
            }

            // 若是最後一關則停留在此關, 而非下一關
            if (uiMissionItem.selectIndex == currentDifficulty.missionList.Count - 1)
            { 
                // 首個難度的最後一關已通關, 顯示通關提示
                if(uiMissionInfo.isFinishLastMission == true && this.currentDifficultyIndex == 0)
                {
                    // The clear message appears once, because the flag is reset right after it is
                    // shown.
                    SUITips.GetInstance().ShowWithMsg(string.Format(DataMngr.GetText("UITXT_MISSION_TONG_GUAN"), this.currentDifficulty.title));
                    uiMissionInfo.isFinishLastMission = false;
                }
				else
				{

                    // On the last stage of any other tier, or of the first tier without the flag,
                    // the selection stays put.
                    return;

                }
            }
        

            // 選擇下一關
            if (uiMissionItem.missionItemDataList[uiMissionItem.selectIndex + 1].type == MissionItemType.MISSION_STATE_LOCK)
            {
                // The selection moves forward only when the next stage is still in the locked
                // state; otherwise the index stays the same.
                uiMissionItem.selectIndex++;
            }
        }
    }


    /*============================================================================================*/
    // 以下為回呼方法

    // 難度切換選項卡切換處理 - 若難度切換會切換關卡選取
    void OnClickTabButton(GameObject obj)
    {
        // Stays -1 if the clicked object is none of the four tabs.
        int selectedIndex = -1;
        foreach (KeyValuePair<int, SUIImageButton> pair in btnDifficultyDict)
        {
            if (pair.Value.gameObject == obj)
            {
                selectedIndex = pair.Key;
            }
        }

        if (selectedIndex == -1)
        { // 判斷是否為有效值(表示，正常來說應該不會有非法輸入)
            return;
        }

        if (this.currentDifficultyIndex == selectedIndex)
        { // 若停留在相同難度則是直接返回
            return;
        }


        if (selectedIndex < difficultyList.Count)
        { // 此項是否有資料可點擊
            if (IsDifficultyOpen(selectedIndex))
            { // 判斷是否為可點擊難度
                this.SetDifficulty(selectedIndex);
            }
            else
            {
                // The checks run in order: the tab exists for this map, then it is unlocked. A
                // locked tab shows a text keyed by its index, so index 2 reads
                // UITXT_TIPS_MAPLOCK_2.
                string msgID = string.Format("UITXT_TIPS_MAPLOCK_{0}", selectedIndex);
                SUITips.GetInstance().ShowWithMsg(DataMngr.GetText(msgID));
            }
        }
        else
        {
            // Reached for tabs beyond the map's tier count, which OnWinShowSelf normally hides.
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_TIPS_MAP_NOTFOUND"));
        }

    }

    // 回應開始戰鬥訊息
    void OnMissionStartReply(object eventParam, Subject subject)
    {
        // The waiting overlay is closed before the level is entered.
        SUIWaiting.GetInstance().HideSelf();
        UILogic.GetInstance().EnterLevel();
    }

    // 回應使用物品訊息
    void OnUseItemReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        uiMissionItem.StopFrameEffect();

        // eventParam must be an ItemUseReply; any other type makes the cast throw.
        ItemUseReply reply = (ItemUseReply)eventParam;
        int prototypeID = reply.prototypeID;
        ItemTable.Template template = DataMngr.GetItemTemplate(prototypeID);

        // The early return skips both the tip and the redraw below.
        if (template.effectType == ItemTable.eEffectType.ITEM_CONTAINER)
        { // 聚仙令不顯示使用成功的提示
            return;
        }
        string text_ = DataMngr.GetText("UITXT_ITEM_SHI_YONG_CHENG_GONG");
        string tips_ = string.Format(text_, template.effectText);
        // After the tip, the current tab is reapplied so that stage data changed by the item is
        // shown.
        SUITips.GetInstance().ShowWithMsg(tips_);

        // 刷新界面
        SetDifficulty(currentDifficultyIndex);
    }

    void OnOpenItemReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        uiMissionItem.StopFrameEffect();

        ItemOpenReply reply = (ItemOpenReply)eventParam;
        // Shows the dropped items, then redraws the current tab in the same way as the item-use
        // reply.
        SUIDropBox.GetInstance().showWin(reply.dropsList);

        // 刷新界面
        SetDifficulty(currentDifficultyIndex);
    }

    // 回應異層次資料同步
    void OnMissionSync(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        // Refreshes through the stage list without reapplying the tab.
        uiMissionItem.UpdateMissionInfoData();
    }

    // 回應掃蕩訊息
    void OnMissionSweepReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        uiMissionItem.UpdateMissionInfoData();
        // 顯示掃蕩結果
        MissionSweepReply reply = (MissionSweepReply)eventParam;

        // 設定不要狀態重製
        isKeepIndex = true;
        // The flag keeps IsSelectNextMission's keep-stage handling active until SetDifficulty
        // clears it.
        SUIMissionSweepDialog.GetInstance().ShowWithSweepReplyAndItem(reply, null);
    }


    /*============================================================================================*/
    // 引導系統處理

    private void CheckGuide()
    {

        if (Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH))
        { // 判斷引導組1是否完成, 若完成則不再開啟引導
            SUIGuide.GetInstance().HideSelf();
            
            return;
        }

        // Guide steps are checked in a fixed order, and only the first unfinished step is shown.
        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_挑战真龙变第一关"))
        { // 若尚未進行挑戰, 則強制開啟挑戰引導
            SUIGuide.GetInstance().ShowWithTouchUI("引导_挑战真龙变第一关", uiMissionInfo.btnFight.gameObject, SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
            return;
        }
        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_关闭副本界面"))
        { // 開啟關閉界面引導
            SUIGuide.GetInstance().ShowWithTouchUI("引导_关闭副本界面", this.btnWinClose.gameObject, SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
            return;
        }
        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_挑战真龙变第二关"))
        { // 關閉引導後, 再次開啟挑戰引導
            SUIGuide.GetInstance().ShowWithTouchUI("引导_挑战真龙变第二关", uiMissionInfo.btnFight.gameObject, SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
            return;
        }
        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_领取通关奖励"))
        { // 引導玩家領取通關獎勵
            // Points at the reward item in the stage list, with the text placed top right instead
            // of bottom left.
            SUIGuide.GetInstance().ShowWithTouchUI("引导_领取通关奖励", uiMissionItem.GetRewardItem(), SUIGuide.GUIDE_TEXT_POS.TOP_RIGHT);
            return;
        }
        
        // Every step is complete, so the guide overlay is hidden.
        SUIGuide.GetInstance().HideSelf();
    }





}
