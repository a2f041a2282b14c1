/*
 * Runs the arena window, which has three tab contents (race, rank and rule), each keyed by its tab
 * button, plus an award button and three sub-dialogs. SetContentType shows the content whose Type
 * matches and hides the others, restyling each tab button to match. Showing the window registers
 * message handlers and reapplies the stored tab. It then reopens any sub-dialog flagged visible,
 * refreshes the reward button from the arena state, and requests enemies if isResearchEnemy is
 * set. Server replies arrive through those handlers, which close the waiting indicator and push
 * data into the contents or dialogs. Hiding the window unregisters the handlers, clears the search
 * flag, closes dialogs and disables the reward effect.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using Elvaro.Proto;

class SUIPvpWin : SUIWinFull
{
    #region "PVP Win Constant"
    private const int smallFontSize = 32;
    private const int largeFontSize = 36;
    /// <summary>
    /// Sprite names that ActiveBtn and InactiveBtn put on a tab's first child UISprite.
    /// </summary>
    private const string activeSpriteName = "tab_com_0";
    private const string inactiveSpriteName = "tab_com_1";

    private const string activeBtnAwardSp = "sp_box_1";
    private const string inactiveBtnAwardSp = "sp_box_0";
    #endregion

    #region "PVP Win Field"
    private SUIRaceContent uiRaceContent;
    private SUIRankContent uiRankContent;
    private SUIRuleContent uiRuleContent;
    /// <summary>
    /// Filled in InitComponents with the three tab buttons. SetContentType walks every entry, so a
    /// content missing here is never shown or hidden.
    /// </summary>
    private Dictionary<SUIImageButton, IPvpContent> pvpContentDict;
    /// <summary>
    /// Kept while the window is hidden; OnWinShowSelf passes it back to SetContentType, so the last
    /// tab chosen is the one restored.
    /// </summary>
    private PvpContentType currContentType;

    private SUIImageButton btnRace;
    private SUIImageButton btnRank;
    private SUIImageButton btnRule;
    private SUIImageButton btnAward;
    private UISprite spBtnAward;
    private UITexture txRewardEffect;
    private SUIRenderEffect effectReward;

    // 颜色无法在prefab中拾取到，需回收颜色显示
    private Color effectColor01;
    private Color effectColor02;
    private Color gradientBottomColor;
    private Color gradientTopColor;

    private SUIPVPEnemyDialog enemyDialog;

    /// <summary>
    /// Opened by OpenFormationDialog and UpdateOtherDetailsData when the race tab is current;
    /// enemyDialog takes those replies on the other tabs.
    /// </summary>
    public SUIPVPChallengeDialog challengeDialog;
    public SUIPVPRecordDialog recordDialog;

    // 当前奖励配置表
    public ArenaDayRewardsTable.Template rewardConfig;
    
    // 每日奖励状态
    private enum RewardStatus
    {
        Null = 0,
        BeReceive,
        HasReceived
    };
    /// <summary>
    /// Set by GetRewardStatus and TakeReward. Only BeReceive lets OnClickAward send a request and
    /// turns on the button effect.
    /// </summary>
    private RewardStatus rewardStatus = RewardStatus.Null;

    // 是否需要 请求敌人
    private bool isResearchEnemy = false;

    // 是否只重新链接网络
    private bool isReconnect = false;

    // 大红点位置
    private UIWidget lvUpPos;
    #endregion

    /// <summary>
    /// Cached in OnWinInit, so RefreshRecordBtnStatus and GetRewardStatus only work after init.
    /// </summary>
    private LogicMainChar mainChar;
    #region "PVP Win API"
    public SUIPvpWin()
    {
    }

    public PvpContentType GetContentType
    {
        get { return currContentType; }
    }

    /// <summary>
    /// Resets to the race tab and clears the enemy and record dialog flags, so OnWinShowSelf will
    /// not reopen them. The search flag makes showing request a fresh enemy list.
    /// </summary>
    public void ShowFromHome()
    {
        currContentType = PvpContentType.ContentRace;

        enemyDialog.isVisible = false;
        recordDialog.isVisible = false;
        isResearchEnemy = true;
        this.ShowWithDefaultContent();
    }

    /// <summary>
    /// Same setup as ShowFromHome, but the window is opened through _ShowSelf instead of
    /// ShowWithDefaultContent.
    /// </summary>
    public void ShowFromBattle()
    {
        currContentType = PvpContentType.ContentRace;

        enemyDialog.isVisible = false;
        recordDialog.isVisible = false;
        isResearchEnemy = true;
        this._ShowSelf();
    }

    /// <summary>
    /// Sets the current tab. Exactly one content gets OnShow and its button drawn active, and every
    /// other tab is hidden. None is stored but changes nothing and returns false.
    /// </summary>
    public bool SetContentType(PvpContentType _type)
    {
        this.currContentType = _type;
        if (currContentType == PvpContentType.None)
        {
            return false;
        }

        // For example, with ContentRank the rank button is drawn active and its content shown,
        // while race and rule get InactiveBtn and OnHide. If no content has a matching Type, every
        // tab ends up hidden.
        foreach (var current in pvpContentDict)
        {
            if (current.Value.Type == _type)
            {
                ActiveBtn(current.Key);
                current.Value.OnShow();
            }
            else
            {
                InactiveBtn(current.Key);
                current.Value.OnHide();
            }
        }
        return true;
    }

    // 刷新记录按钮状态
    public void RefreshRecordBtnStatus()
    {
        // The race content's mark shows only when the arena log count is above zero.
        int count = mainChar.myArena.logCount;
        uiRaceContent.spMark.gameObject.SetActive(count > 0);
    }

    #endregion

    #region "PVP Win Interface"
    /// <summary>
    /// Loads the prefab and creates the three sub-dialogs before InitComponents runs; it returns
    /// false if the prefab fails to load or gives no instance.
    /// </summary>
    override protected bool OnWinInit(GameObject parent)
    {
        if (false == this.CreateByRes("UI/widgets/ui_pvp/ui_pvp_win", parent))
        {
            return false;
        }

        if (null == this.wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_pvp_win]");
            return false;
        }

        mainChar = Game.GetInstance().home.logicMainChar;
        // 窗口不管先出还是后出都摆着第三层，具体调整priority来决定层次
        this.isPopFromFirst = true;
		// 子界面
        enemyDialog = SUIMngr.GetInstance().CreateWidget<SUIPVPEnemyDialog>();
        challengeDialog = SUIMngr.GetInstance().CreateWidget<SUIPVPChallengeDialog>();
		recordDialog = SUIMngr.GetInstance().CreateWidget<SUIPVPRecordDialog>();

        InitColorValue();
        InitComponents();

        return true;
    }

    /// <summary>
    /// Only drops the references; the contents and dialogs get no finish call here.
    /// </summary>
    override protected void OnWinFinish()
    {
        uiRaceContent = null;
        uiRankContent = null;
        uiRuleContent = null;
        enemyDialog = null;
        recordDialog = null;
        challengeDialog = null;
    }

    /// <summary>
    /// A reconnect alone does not search. It only happens when a search was also pending, and
    /// RequestEnemy clears isReconnect, so each reconnect causes at most one new request.
    /// </summary>
    override protected bool OnWinRefresh()
    {
        if (uiRankContent != null)
        {
            uiRankContent.OnRefresh();
        }

        // 如果是断线重连 并且 显示敌人界面
        if (isReconnect && isResearchEnemy)
        {
            RequestEnemy();
        }
	 
        return true;
    }

    /// <summary>
    /// Handlers are registered before SetContentType and the data refreshes, so sync messages that
    /// arrive during those calls are not lost.
    /// </summary>
    override protected void OnWinShowSelf()
    {
        this.RegisterMsg(UIMsgEnum.ARENA_INFO_SYNC, new Observer.OnEvent(UpdateRaceLabelData));
        this.RegisterMsg(UIMsgEnum.ARENA_SEARCH_REPLY, new Observer.OnEvent(UpdateRaceEnmeyData));
        this.RegisterMsg(UIMsgEnum.ARENA_VIEW_RANK_LIST_REPLY, new Observer.OnEvent(UpdateRankList));
        // ARENA_INFO_SYNC is bound to a second handler, so one sync updates both the race labels
        // and award button and the rule tab's rewards.
        this.RegisterMsg(UIMsgEnum.ARENA_INFO_SYNC, new Observer.OnEvent(UpdateRewardsContent));
        this.RegisterMsg(UIMsgEnum.ARENA_VIEW_RANK_DETAILS_REPLY, new Observer.OnEvent(OpenFormationDialog));
        this.RegisterMsg(UIMsgEnum.VIEW_OTHER_DETAILS_REPLY, new Observer.OnEvent(UpdateOtherDetailsData));
        this.RegisterMsg(UIMsgEnum.ARENA_REQUEST_LOG_REPLY, new Observer.OnEvent(UpdateRecordList));
        this.RegisterMsg(UIMsgEnum.ARENA_TAKE_REWARD_REPLY, new Observer.OnEvent(TakeReward));
        this.RegisterMsg(UIMsgEnum.NET_MSG_RECONNECT, new Observer.OnEvent(OnReconnect));
        this.RegisterMsg(UIMsgEnum.ITEM_USE_REPLY, new Observer.OnEvent(OnUseItemReply));
        
        this.SetContentType(currContentType);

        // A dialog's isVisible flag here means "reopen when the window shows again"; it is cleared
        // once the dialog is reshown, so it is not repeated.
        if (enemyDialog.isVisible)
        {
            enemyDialog.ShowSelf();
            enemyDialog.isVisible = false;
        }
        if(recordDialog.isVisible)
        {
            recordDialog.ShowSelf();
            recordDialog.isVisible = false;
        }
        if (challengeDialog.isVisible)
        {
            challengeDialog.ShowSelf();
            challengeDialog.isVisible = false;
        }

        RefreshRecordBtnStatus();

        // Called directly with null arguments to pull the current arena state, without waiting for
        // a sync; the handler ignores both parameters.
        UpdateRaceLabelData(null, null);

        if (isResearchEnemy)
        {
            RequestEnemy();
        }

        SUIGuide.GetInstance().ReadyToShow();
    }

    override protected void OnWinHideSelf()
    {
        this.UnregisterMsg(UIMsgEnum.ARENA_INFO_SYNC, new Observer.OnEvent(UpdateRaceLabelData));
        this.UnregisterMsg(UIMsgEnum.ARENA_SEARCH_REPLY, new Observer.OnEvent(UpdateRaceEnmeyData));
        this.UnregisterMsg(UIMsgEnum.ARENA_VIEW_RANK_LIST_REPLY, new Observer.OnEvent(UpdateRankList));
        this.UnregisterMsg(UIMsgEnum.ARENA_INFO_SYNC, new Observer.OnEvent(UpdateRewardsContent));
        this.UnregisterMsg(UIMsgEnum.ARENA_VIEW_RANK_DETAILS_REPLY, new Observer.OnEvent(OpenFormationDialog));
        this.UnregisterMsg(UIMsgEnum.VIEW_OTHER_DETAILS_REPLY, new Observer.OnEvent(UpdateOtherDetailsData));
        this.UnregisterMsg(UIMsgEnum.ARENA_REQUEST_LOG_REPLY, new Observer.OnEvent(UpdateRecordList));
        this.UnregisterMsg(UIMsgEnum.NET_MSG_RECONNECT, new Observer.OnEvent(OnReconnect));
        this.UnregisterMsg(UIMsgEnum.ARENA_TAKE_REWARD_REPLY, new Observer.OnEvent(TakeReward));
        this.UnregisterMsg(UIMsgEnum.ITEM_USE_REPLY, new Observer.OnEvent(OnUseItemReply));

        // Clearing the flag stops OnWinRefresh from searching after a reconnect while the window
        // is closed; the ShowFrom methods set it again.
        isResearchEnemy = false;

        // 关闭子界面
        if (enemyDialog.IsOpen())
        {
            enemyDialog.HideSelf();
        }
        if(recordDialog.IsOpen())
        {
            recordDialog.HideSelf();
        }

        // 销毁渲染对象
        if (effectReward != null)
        {
            // Only disabled here; SetAwardBtnStatus enables it again when a reward is claimable.
            effectReward.Disable();
        }
    }

    override protected void OnWinBaseShowEnd()
    {
        CheckGuide();
    }
    #endregion

    #region "PVP Content Btn Event"
    /// <summary>
    /// Looks up fixed child paths in the prefab, so renaming a child in the prefab needs the same
    /// change here.
    /// </summary>
    private void InitComponents()
    {
        lvUpPos = this.wgInstance.transform.FindChild("obj_lv_up_pos").gameObject.GetComponent<UIWidget>();

        Transform transform = this.wgInstance.GetComponent<Transform>();
        Transform tmpTransform = null;

        tmpTransform = transform.FindChild("content_main");

        GameObject raceGameObject = tmpTransform.FindChild("content_race").gameObject;
        uiRaceContent = new SUIRaceContent(raceGameObject, PvpContentType.ContentRace);

        GameObject rankGameObject = tmpTransform.FindChild("content_rank").gameObject;
        uiRankContent = new SUIRankContent(rankGameObject, PvpContentType.ContentRank);

        GameObject ruleGameObject = tmpTransform.FindChild("content_rule").gameObject;
        uiRuleContent = new SUIRuleContent(ruleGameObject, PvpContentType.ContentRule);

        // top	
        GameObject topGameObject = tmpTransform.FindChild("top").gameObject;

        btnRace = topGameObject.transform.FindChild("btn_race").GetComponent<SUIImageButton>();
        btnRace.onBtnClick = OnClickRace;
        btnRank = topGameObject.transform.FindChild("btn_rank").GetComponent<SUIImageButton>();
        btnRank.onBtnClick = OnClickRank;
        btnRule = topGameObject.transform.FindChild("btn_rule").GetComponent<SUIImageButton>();
        btnRule.onBtnClick = OnClickRule;

        btnAward = topGameObject.transform.FindChild("btn_award").GetComponent<SUIImageButton>();
        btnAward.onBtnClick = OnClickAward;
        spBtnAward = btnAward.transform.FindChild("sp_bg_award").GetComponent<UISprite>();
        txRewardEffect = btnAward.transform.FindChild("tx_effect").GetComponent<UITexture>();
        // The render-texture unit's texture is what SetAwardBtnStatus puts on txRewardEffect.
        effectReward = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_item_frame_reward");

        // The award button is left out of the dictionary, so SetContentType never restyles it as a
        // tab.
        pvpContentDict = new Dictionary<SUIImageButton, IPvpContent>();

        pvpContentDict.Add(btnRace, uiRaceContent);
        pvpContentDict.Add(btnRank, uiRankContent);
        pvpContentDict.Add(btnRule, uiRuleContent);

    }

    // 设置奖励按钮状态
    private void SetAwardBtnStatus()
    {
        // In the claimable state the effect is enabled and stopped before its texture is attached
        // and it is played, so it restarts each time the status is applied. In any other state the
        // effect is stopped, the texture is removed and the object is hidden.
        spBtnAward.spriteName = (rewardStatus == RewardStatus.BeReceive) ? activeBtnAwardSp : inactiveBtnAwardSp;
        if (effectReward != null)
        {
            if (rewardStatus == RewardStatus.BeReceive)
            {
                txRewardEffect.gameObject.SetActive(true);
                effectReward.Enable();
                effectReward.Stop();
                txRewardEffect.mainTexture = effectReward.texture;
                effectReward.Play();
            }
            else
            {
                effectReward.Stop();
                txRewardEffect.mainTexture = null;
                txRewardEffect.gameObject.SetActive(false);
            }
        }
    }

    // 请求敌人数据
    private void RequestEnemy()
    {
        // Hides the enemy grid and shows the waiting indicator until ARENA_SEARCH_REPLY reaches
        // UpdateRaceEnmeyData, which clears both flags.
        uiRaceContent.grid.gameObject.SetActive(false);
        isReconnect = false;
        isResearchEnemy = true;
        UILogic.GetInstance().ArenaSearchEnemy();
        SUIWaiting.GetInstance().ShowSelf();
    }
    #endregion

    #region "PVP Private Methods"
    // 初始化颜色值
    private void InitColorValue()
    {
        // Pairs of colours used for the active and inactive tab labels, applied by ActiveBtn and
        // InactiveBtn.
        effectColor01 = ConvertColor(119f, 43f, 28f);
        effectColor02 = ConvertColor(33f, 67f, 94f);
        gradientBottomColor = ConvertColor(255f, 197f, 12f);
        gradientTopColor = ConvertColor(254f, 244f, 45f);
    }

    private Color ConvertColor(float r, float g, float b)
    {
        // Maps 0–255 channels to Unity's 0–1 range with full alpha; for example 255, 197, 12
        // becomes about 1.0, 0.773, 0.047.
        Color color = new Color(r / 255f, g / 255f, b / 255f, 1f);
        return color;
    }

    // 获取奖励状态 0:无名次 1:可领取 2:已领取
    private void GetRewardStatus()
    {
        // If the arena, the config array or element 0 is null, rewardStatus keeps its previous
        // value; a null element 0 also clears rewardConfig.
        MyArena myArena = mainChar.myArena;
        if (null != myArena)
        {
            // 当前和下一天 奖历配置
            ArenaDayRewardsTable.Template[] rewardConfigArray = DataMngr.GetArenaCurrentAndNextDayRewards(myArena.rank);

            if (null != rewardConfigArray)
            {
                // Element 0 of the current-and-next-day pair is taken as today's rewards.
                ArenaDayRewardsTable.Template myDayRewards = rewardConfigArray[0];
                if (null != myDayRewards)
                {
                    rewardConfig = myDayRewards;
                    ArenaRewardInfo.UnitInfo gotItemInfo = myArena.GetDailyRewardsInfo();
                    // No daily info means Null. A met condition that is not yet received means
                    // BeReceive. Anything else, including an unmet condition, counts as
                    // HasReceived.
                    if (null == gotItemInfo)
                    {
                        rewardStatus = RewardStatus.Null;
                    }
                    else if (gotItemInfo.isOkCondition && !gotItemInfo.hasReceived)
                    {
                        rewardStatus = RewardStatus.BeReceive;
                    }
                    else
                    {
                        rewardStatus = RewardStatus.HasReceived;
                    }
                }
                else
                {
                    rewardConfig = null;
                }
            }
        }
    }

    /// <summary>
    /// Disabling the button keeps the current tab from being clicked again. Only the first UILabel
    /// and UISprite found on the button or its children are restyled, and if either is missing only
    /// isEnabled changes.
    /// </summary>
    private void ActiveBtn(SUIImageButton _btn)
    {
        _btn.isEnabled = false;
        UILabel label = _btn.transform.GetComponentInChildren<UILabel>();
        UISprite tabSprite = _btn.transform.GetComponentInChildren<UISprite>();
        if (null == label || null == tabSprite)
        {
            return;
        }

        label.applyGradient = true;
        label.gradientBottom = gradientBottomColor;
        label.gradientTop = gradientTopColor;
        label.effectColor = effectColor01;

        tabSprite.spriteName = activeSpriteName;
    }

    /// <summary>
    /// Re-enables the tab so it can be clicked, and drops the gradient that ActiveBtn applied.
    /// </summary>
    private void InactiveBtn(SUIImageButton _btn)
    {
        _btn.isEnabled = true;
        UILabel label = _btn.transform.GetComponentInChildren<UILabel>();
        UISprite tabSprite = _btn.transform.GetComponentInChildren<UISprite>();

        if (null == label || null == tabSprite)
        {
            return;
        }

        label.applyGradient = false;
        label.effectColor = effectColor02;
        tabSprite.spriteName = inactiveSpriteName;
    }
    #endregion

    #region "Top Event"    
    /// <summary>
    /// Acts on the window held at Game.GetInstance().uiPvp and skips the call when its tab is
    /// already race, so OnShow is not run again.
    /// </summary>
    private void OnClickRace(GameObject obj)
    {
        if (Game.GetInstance().uiPvp.GetContentType != PvpContentType.ContentRace)
        {
            Game.GetInstance().uiPvp.SetContentType(PvpContentType.ContentRace);
        }
    }

    private void OnClickRank(GameObject obj)
    {
        if (Game.GetInstance().uiPvp.GetContentType != PvpContentType.ContentRank)
        {
            Game.GetInstance().uiPvp.SetContentType(PvpContentType.ContentRank);
        }
    }

    private void OnClickRule(GameObject obj)
    {
        if (Game.GetInstance().uiPvp.GetContentType != PvpContentType.ContentRule)
        {
            Game.GetInstance().uiPvp.SetContentType(PvpContentType.ContentRule);
        }
    }

    /// <summary>
    /// Only BeReceive sends the claim for rewardConfig's prototype ID; the reply goes to
    /// TakeReward, which closes the waiting indicator.
    /// </summary>
    private void OnClickAward(GameObject obj)
    {
        if (rewardStatus == RewardStatus.Null)
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_ARENA_WU_MING_CI"));
        }
        else if (rewardStatus == RewardStatus.BeReceive)
        {
            SUIWaiting.GetInstance().ShowSelf();

            UILogic.GetInstance().ReceiveArenaRewards(ArenaRewardType.DAILY, rewardConfig.prototypeID);
        }
        else
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_REWARDS_RECEIVEED"));
        }
    }
    #endregion

    #region "Msg Event Handler"
    private void UpdateRaceLabelData(object eventParam, Subject subject)
    {
        // 更新领奖按钮状态
        this.GetRewardStatus();
        this.SetAwardBtnStatus();

        uiRaceContent.UpdateLabelData();
    }

    /// <summary>
    /// Clearing both flags stops OnWinRefresh and the next show from repeating the search that has
    /// just been answered.
    /// </summary>
    private void UpdateRaceEnmeyData(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        isReconnect = false;
        isResearchEnemy = false;

        uiRaceContent.UpdateEnmeyData();
    }

    private void UpdateRankList(object param, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        uiRankContent.UpdateRankItem();
    }

    private void UpdateRewardsContent(object eventParam, Subject subject)
    {
        uiRuleContent.UpdateRewardsContent();
    }

    /// <summary>
    /// If the reply has a different type, nothing opens, but the waiting indicator is still closed.
    /// On the race tab the challenge dialog shows the player; on the other tabs the enemy dialog
    /// does.
    /// </summary>
    private void OpenFormationDialog(object param, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        ArenaViewRankListDetailReply reply = param as ArenaViewRankListDetailReply;
        if (reply != null)
        {
            if (currContentType == PvpContentType.ContentRace)
            {
                challengeDialog.ShowWithArenaPlayer(reply.apInfo, false);
            }
            else
            {
                enemyDialog.ShowWithArenaPlayer(reply.apInfo, false);
            }
        }
    }

    /// <summary>
    /// Routes the details to the same dialog that OpenFormationDialog picks for the current tab.
    /// </summary>
    private void UpdateOtherDetailsData(object param, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        if (currContentType == PvpContentType.ContentRace)
        {
            challengeDialog.OnShowOtherDetails();
        }
        else
        {
            enemyDialog.OnShowOtherDetails();
        }
    }

    /// <summary>
    /// An empty log list shows a tip and does not open the record dialog.
    /// </summary>
    private void UpdateRecordList(object param, Subject subject)
    {
        ArenaRequestLogListReply reply = param as ArenaRequestLogListReply;
        if (reply.logs.Count == 0)
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_ARENA_NO_NEWS"));
            return;
        }

        recordDialog.ShowWithEnemyData();
        recordDialog.UpdateDataList(reply.logs);
    }

    /// <summary>
    /// Re-reads the arena state rather than trusting the reply. The button moves to HasReceived and
    /// the drops are shown only when the daily info now reads as not claimable; if it still reads
    /// claimable, nothing changes.
    /// </summary>
    private void TakeReward(object param, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        MyArena myArena = Game.GetInstance().home.logicMainChar.myArena;
        if (null != myArena)
        {
            // 当前和下一天 奖历配置
            ArenaDayRewardsTable.Template[] rewardConfigArray = DataMngr.GetArenaCurrentAndNextDayRewards(myArena.rank);

            if (null != rewardConfigArray)
            {
                ArenaDayRewardsTable.Template myDayRewards = rewardConfigArray[0];
                if (null != myDayRewards)
                {
                    ArenaRewardInfo.UnitInfo gotItemInfo = myArena.GetDailyRewardsInfo();
                    if (null != gotItemInfo)
                    {
                        if (!gotItemInfo.isOkCondition || gotItemInfo.hasReceived)
                        {
                            // 改变领取状态
                            rewardStatus = RewardStatus.HasReceived;
                            this.SetAwardBtnStatus();
                            // 显示获得道具界面
                            List<DropsObjectTable.Template> templateList = myDayRewards.getDrops();
                            List<int> numberList = new List<int>();
                            // Shows the drops from today's reward template; the number list passed
                            // is empty.
                            Game.GetInstance().uiObtain.ShowWithItemList(templateList, numberList, SUIObtainType.HUODE_JIANGLI_JINGJI);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only marks the reconnect; the search is sent on the next OnWinRefresh if a search is still
    /// pending.
    /// </summary>
    private void OnReconnect(object eventParam, Subject subject)
    {
        isReconnect = true;
    }

    /// <summary>
    /// Container items show no tip and return early. Other items show a success tip with the item's
    /// effect text, then the race labels are refreshed.
    /// </summary>
    private void OnUseItemReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        ItemUseReply reply = (ItemUseReply)eventParam;
        int itemProtoID = reply.prototypeID;
        ItemTable.Template template = DataMngr.GetItemTemplate(itemProtoID);

        // 不是道具所以不明示
        if (template.effectType == ItemTable.eEffectType.ITEM_CONTAINER)
        {
            return;
        }
        string text = string.Format(DataMngr.GetText("UITXT_ITEM_SHI_YONG_CHENG_GONG"), template.effectText);
        SUITips.GetInstance().ShowWithMsg(text);

        uiRaceContent.UpdateLabelData();
    }


    #region "Check Guide"
    /// <summary>
    /// The guide points at lvUpPos using its position and size only when the PVP group is
    /// incomplete, the arena guide is open and the target-portrait step is not done; otherwise the
    /// guide is hidden.
    /// </summary>
    private void CheckGuide()
    {
        // 如果竞技场新手引导没有完成 &&　竞技场已开启 && 点击目标头像战斗引导未完成
        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_PVP)
            && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_竞技场开启") 
            && !Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_介绍点击目标头像战斗"))
        {
            Vector3 pos = lvUpPos.gameObject.transform.position;
            SUIGuide.GetInstance().ShowWithDesUIDetial("引导_介绍点击目标头像战斗", pos, lvUpPos.width, lvUpPos.height, SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT, 0);
        }
        else
        {
            SUIGuide.GetInstance().HideSelf();
        }
    }
    #endregion

    #endregion
}
