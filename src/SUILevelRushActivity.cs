/*
 * Shows the player-level achievement rewards as a column of up to six cells. Initialisation
 * instantiates the activity prefab and builds one cell per level tier from the QUEST_USER_LEVEL
 * achievement template. Each cell is labelled with its required level, its reward and an optional
 * VIP tag. Showing the panel redraws the cells from the player's achievement progress and
 * subscribes to the reward reply, which hides the waiting overlay, shows a tip and redraws. Cells
 * send the reward query themselves.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 主角冲级
/// </summary>
class SUILevelRushActivity : SUIAbstractActivity
{
    /// <summary>
    /// Achievement template whose cellTemplates give each tier's level requirement and reward;
    /// cleared when the window finishes.
    /// </summary>
    AchievementTable.Template mTemplate;
    UIGrid mGrid;
    /// <summary>
    /// Cells in tier order, so index i matches cellTemplates[i] and the achievement's gained count.
    /// </summary>
    List<SUILevelRushContentCell> listCell = new List<SUILevelRushContentCell>();

    public SUILevelRushActivity() : base() { }

    protected override void OnWinShowSelf()
    {
        NGUITools.SetActive(m_gameObject, true);
        ShowComponent();

        RegisterMsg(UIMsgEnum.ACTIVITY_LEVEL_RUSH_REWARD_REPLY, OnLevelRushReply);
    }

    protected override void OnWinHideSelf()
    {
        NGUITools.SetActive(m_gameObject, false);

        UnregisterMsg(UIMsgEnum.ACTIVITY_LEVEL_RUSH_REWARD_REPLY, OnLevelRushReply);
    }

    protected override bool OnWinInit()
    {
        // create ui in ui.ResMangr
        Res res = ResMngr.GetInstance().LoadSync("ui", GetActivityTemplate().strUIPrefab);
        UnityEngine.Object obj = res.GetObject();
        GameObject template = (GameObject)UnityEngine.Object.Instantiate(obj);
        if (template != null)
        {
            template.name = GetActivityTemplate().prototypeID.ToString();
            m_gameObject = template;
        }

        InitComponents();
        return true;
    }

    protected override void OnWinFinish()
    {
        listCell.Clear();
        mTemplate = null;
    }

    /// <summary>
    /// Nothing here is time-based; the cells change only on show and on the reward reply.
    /// </summary>
    protected override bool OnWinRefresh() { return true; }

    #region 内部逻辑

    private void InitComponents()
    {
        // VIP level shown on each tier by position; 0 hides the tag, so tier 1 shows VIP1 and tier
        // 3 shows VIP2.
        int[] arr = { 1, 0, 2, 0, 0, 0 };
        mTemplate = DataMngr.GetAchievementTemplate(LogicDef.QUEST_USER_LEVEL);
        GameObject template = m_gameObject.transform.FindChild("content").gameObject;
        if (mTemplate != null)
        {
            // Capped at six because arr has six entries; template cells beyond that get no cell.
            int totalSize = Mathf.Min(mTemplate.cellTemplates.Count, 6);
            for (int i = 1; i <= totalSize; i++)
            {
                GameObject goItem = SUIWidget.CreateChildByRes("UI/widgets/ui_activity/ui_levelrush/levelrush_cell", template);
                goItem.name = string.Format("levelrush_cell_{0}", i);

                SUILevelRushContentCell cell = new SUILevelRushContentCell();
                cell.InitComponents(goItem.transform, mTemplate.cellTemplates[i - 1], arr[i - 1]);
                listCell.Add(cell);
            }
        }

        // The content object holds both the cells and the grid that ShowComponent repositions.
        mGrid = template.GetComponent<UIGrid>();
    }

    private void ShowComponent()
    {
        AchievementInfo info = Game.GetInstance().home.logicMainChar.myAchievement.GetAchievementInfo(LogicDef.QUEST_USER_LEVEL);
        // Without progress info every cell is hidden.
        if (info == null)
        {
            for (int i = 0; i < listCell.Count; i++)
            {
                listCell[i].ShowGainInvalid();
            }
        }
        else
        {
            // Tiers are claimed in order: the first m_gainedCount show received, the next is
            // claimable when m_gainAble is 1, and the rest are unfinished. Example: 5 cells, 2
            // gained, m_gainAble 1 gives received, received, claimable, unfinished, unfinished.
            for (int i = 0; i < info.m_gainedCount && i < listCell.Count; i++)
            {
                listCell[i].ShowGained();
            }

            // Skipped once every tier is gained, which also leaves the loop below empty.
            if (info.m_gainedCount < listCell.Count)
            {
                if (info.m_gainAble == 1)
                {
                    listCell[info.m_gainedCount].ShowGainable();
                }
                else
                {
                    listCell[info.m_gainedCount].ShowGainUnable();
                }
            }

            for (int i = info.m_gainedCount + 1; i < listCell.Count; i++)
            {
                listCell[i].ShowGainUnable();
            }
        }

        // Re-lays the grid after cells were shown or hidden.
        mGrid.Reposition();
    }

    private void OnLevelRushReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_ACTIVITY_JIU_MEI_LINGJIANG"));
        ShowComponent();
    }

    #endregion

    #region 内部类

    /// <summary>
    /// One tier's cell; its Show methods switch between received, claimable, unfinished and hidden.
    /// </summary>
    private class SUILevelRushContentCell
    {
        GameObject mainObject;
        SUIImageButton giftButton;

        UILabel requireLabel;
        UILabel rewardLabel;
        UILabel giftBtnLabel;
        UILabel vipLabel;
        UILabel invalidLabel;
        UISprite backSprite;

        public SUILevelRushContentCell() { }

        public void InitComponents(Transform transMain, AchievementTable.TemplateCell cell, int vipLv)
        {
            mainObject = transMain.gameObject;
            backSprite = transMain.FindChild("background_base").gameObject.GetComponent<UISprite>();
            requireLabel = transMain.FindChild("Label_Title").gameObject.GetComponent<UILabel>();
            rewardLabel = transMain.FindChild("Label_Gold").gameObject.GetComponent<UILabel>();
            giftBtnLabel = transMain.FindChild("Btn_Gain/Label").gameObject.GetComponent<UILabel>();
            vipLabel = transMain.FindChild("Label_VIP").gameObject.GetComponent<UILabel>();
            invalidLabel = transMain.FindChild("Label_Invalid").gameObject.GetComponent<UILabel>();

            giftButton = transMain.FindChild("Btn_Gain").gameObject.GetComponent<SUIImageButton>();
            giftButton.setSoundIndex("ui/ui_base_reward");
            giftButton.onBtnClick = GetReward;


            // The level text's {0} receives the tier's required level, and the reward label shows
            // its reward amount.
            requireLabel.text = string.Format(DataMngr.GetText("UITXT_ACTIVITY_LV_UP_LV"), cell.objectNum);
            rewardLabel.text = cell.rewardNum.ToString();
            giftBtnLabel.text = DataMngr.GetText("UITXT_REWARDS_RECEIVE");

            if (vipLv == 0)
            {
                vipLabel.enabled = false;
            }
            else
            {
                vipLabel.enabled = true;
                vipLabel.text = string.Format("VIP{0}", vipLv);
            }

        }

        public void ShowGained()
        {
            mainObject.SetActive(true);
            giftButton.gameObject.SetActive(false);
            invalidLabel.enabled = true;
            invalidLabel.text = DataMngr.GetText("UITXT_REWARDS_RECEIVEED");
            backSprite.spriteName = "bg_8_1";
        }

        public void ShowGainable()
        {
            mainObject.SetActive(true);
            giftButton.gameObject.SetActive(true);
            backSprite.spriteName = "bg_8_0";
            invalidLabel.enabled = false;
        }

        public void ShowGainUnable()
        {
            mainObject.SetActive(true);
            giftButton.gameObject.SetActive(false);
            invalidLabel.enabled = true;
            invalidLabel.text = DataMngr.GetText("UITXT_ACTIVITY_LV_UP_UNFINISHED");
            backSprite.spriteName = "bg_8";
        }

        public void ShowGainInvalid()
        {
            mainObject.SetActive(false);
        }

        public void GetReward(GameObject go)
        {
            // Queries the whole level achievement rather than this tier; OnLevelRushReply hides
            // the overlay and redraws.
            UILogic.GetInstance().QuertAchievementReward(LogicDef.QUEST_USER_LEVEL);
            SUIWaiting.GetInstance().ShowSelf();
        }
    }

    #endregion
}
