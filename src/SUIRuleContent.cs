/*
 * Builds the arena rules panel: a scroll view holding daily, rules, rank and score sections, whose
 * titles and rule text are read from the text table once, at construction. The daily, rank and
 * score sections are handed to their own layer objects. UpdateRewardsContent pushes the current
 * reward state from the arena data into those layers. Showing the panel also expands the rank
 * bonus section.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVP内层界面--PVP规则(奖励)
/// </summary>
public class SUIRuleContent : IPvpContent
{
    private const int ruleContentTitlePos = -61;

    GameObject mContentObj;

    PvpContentType _contentType;

    SUILayerRankBonus uiLayerRankBonus;
    SUILayerScoreBonus uiLayerScoreBonus;
    SUILayerDailyBonus uiLayerDailyBonus;

    UILabel labelDailyTitle;
    UILabel labelRulesTitle;
    UILabel labelRankTitle;
    UILabel labelScoreTitle;
    UILabel labelRules;

    UIScrollView scrollView;

    LogicMainChar mainChar;

    public SUIRuleContent(GameObject _contentObj, PvpContentType _type)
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


    public void OnShow()
    {
        mContentObj.SetActive(true);
        // Only the rank bonus layer is opened on show; the other layers are not touched here.
        uiLayerRankBonus.OnShowSelf();//默认展开
    }


    public void OnHide()
    {
        mContentObj.SetActive(false);
    }


    void InitComponents()
    {
        scrollView = mContentObj.transform.FindChild("scroll_view").GetComponent<UIScrollView>();
        //每日奖励文本处理
        GameObject dailyBonusC = scrollView.transform.FindChild("layer_dailybonus").gameObject;
        uiLayerDailyBonus = new SUILayerDailyBonus(dailyBonusC);

        //pvp规则文本处理
        GameObject ruleC = scrollView.transform.FindChild("layer_pvprules").gameObject;
        // labelRules is kept because its height later sets the rules section height, e.g. a label
        // 200 high gives (-61 - 200) * -1 = 261.
        labelRules = scrollView.transform.FindChild("layer_pvprules/label_rules").GetComponent<UILabel>();
        // The text table stores line breaks as a backslash followed by n, which are turned into
        // real newlines before display.
        labelRules.text = DataMngr.GetText("UITXT_ARENA_RULE").Replace("\\n", "\n");

        //4个标题
        labelDailyTitle = scrollView.transform.FindChild("layer_dailybonus/label_title").GetComponent<UILabel>();
        labelDailyTitle.text = DataMngr.GetText("UITXT_ARENA_TITLE_1");

        labelRulesTitle = scrollView.transform.FindChild("layer_pvprules/label_title").GetComponent<UILabel>();
        labelRulesTitle.text = DataMngr.GetText("UITXT_ARENA_TITLE_2");

        labelRankTitle = scrollView.transform.FindChild("layer_rankbonus/label_title").GetComponent<UILabel>();
        labelRankTitle.text = DataMngr.GetText("UITXT_ARENA_TITLE_3");

        labelScoreTitle = scrollView.transform.FindChild("layer_scorebonus/label_title").GetComponent<UILabel>();
        labelScoreTitle.text = DataMngr.GetText("UITXT_ARENA_TITLE_4");
        //pvp规则文本ui处理
        ruleC.GetComponent<UIWidget>().height = (ruleContentTitlePos - labelRules.height) *-1;

        //排行奖励层
        GameObject rankBonusC = scrollView.transform.FindChild("layer_rankbonus").gameObject;
        uiLayerRankBonus = new SUILayerRankBonus(rankBonusC);

        //积分奖励层
        GameObject scoreBonusC = scrollView.transform.FindChild("layer_scorebonus").gameObject;
        uiLayerScoreBonus = new SUILayerScoreBonus(scoreBonusC);
    }

    
    public void UpdateRewardsContent()
    {
        //每日奖励
        uiLayerDailyBonus.UpdateAwardData();

        //排行奖励
        List<Elvaro.Proto.ArenaRewardInfo.UnitInfo> rewardList1 = mainChar.myArena.rewardInfo.rankRewards;
        // Each rank reward entry updates its unit by prototype ID, passing whether its condition
        // is met, whether it was received and how many remain.
        foreach (Elvaro.Proto.ArenaRewardInfo.UnitInfo ui in rewardList1)
        {
            uiLayerRankBonus.UpdateUnitUI(ui.prototypeID, ui.isOkCondition, ui.hasReceived, ui.remainCount);
        }

        //积分奖励
        rewardList1 = mainChar.myArena.rewardInfo.scoreRewards;
        // Score rewards go to the score layer in the same way, reusing the same list variable.
        foreach (Elvaro.Proto.ArenaRewardInfo.UnitInfo ui in rewardList1)
        {
            uiLayerScoreBonus.UpdateUnitUI(ui.prototypeID, ui.isOkCondition, ui.hasReceived, ui.remainCount);
        }
    }

}
