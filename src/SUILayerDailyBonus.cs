/*
 * Shows the arena daily rewards for the player's current rank and for the rank range of the next
 * entry. OnInit binds three labels and two rows of three item slots. UpdateAwardData looks up the
 * reward templates for the current rank and passes index 0 to SetTodayAwardInfo and index 1 to
 * SetNextAwardInfo. Each row shows at most three drops and hides unused slots. The remaining
 * lifecycle hooks are empty, and OnRefresh returns true.
 */
using UnityEngine;
using System.Collections.Generic;
using Elvaro.Proto;

public class SUILayerDailyBonus
{
    GameObject mContentObj;

    private UILabel labelPrevRankTitle;
    private UILabel labelPrevRank;
    private UILabel labelNextRank;

    /// <summary>
    /// Each row has exactly three slots, so any drops beyond the third are not shown.
    /// </summary>
    private List<SUITooltipItemWidget> prevAwardItemList;
    private List<SUITooltipItemWidget> nextAwardItemList;

    public SUILayerDailyBonus(GameObject obj)
    {
        mContentObj = obj;
        OnInit();
    }

    public void OnInit()
    {
        labelPrevRankTitle = mContentObj.transform.FindChild("label_prev_rank_title").GetComponent<UILabel>();
        labelPrevRank = mContentObj.transform.FindChild("label_prev_rank").GetComponent<UILabel>();
        labelNextRank = mContentObj.transform.FindChild("label_next_rank").GetComponent<UILabel>();

        prevAwardItemList = new List<SUITooltipItemWidget>();
        prevAwardItemList.Add(new SUITooltipItemWidget(mContentObj.transform.FindChild("container_prev_rank0").gameObject));
        prevAwardItemList.Add(new SUITooltipItemWidget(mContentObj.transform.FindChild("container_prev_rank1").gameObject));
        prevAwardItemList.Add(new SUITooltipItemWidget(mContentObj.transform.FindChild("container_prev_rank2").gameObject));

        nextAwardItemList = new List<SUITooltipItemWidget>();
        nextAwardItemList.Add(new SUITooltipItemWidget(mContentObj.transform.FindChild("container_next_rank0").gameObject));
        nextAwardItemList.Add(new SUITooltipItemWidget(mContentObj.transform.FindChild("container_next_rank1").gameObject));
        nextAwardItemList.Add(new SUITooltipItemWidget(mContentObj.transform.FindChild("container_next_rank2").gameObject));
    }

    public void OnFinish()
    {
    }

    public bool OnRefresh()
    {
        return true;
    }

    public void OnShowSelf()
    {
    }

    public void OnHideSelf()
    {
    }

    // //////// PUBLIC METHOD

    public void UpdateAwardData()
    {
        // When there is no arena data or no templates, nothing is redrawn and the labels keep
        // their previous text.
        MyArena myArena = Game.GetInstance().home.logicMainChar.myArena;
        if (myArena != null)
        {
            ArenaDayRewardsTable.Template [] templates = DataMngr.GetArenaCurrentAndNextDayRewards(myArena.rank);
            if (templates != null)
            {
                // The returned array is indexed at 0 and 1, so it must hold at least two entries
                // when it is not null.
                ArenaDayRewardsTable.Template todayTemplate = templates[0];
                ArenaRewardInfo.UnitInfo rewardInfo = myArena.GetDailyRewardsInfo();
                SetTodayAwardInfo(todayTemplate, rewardInfo, myArena);

                ArenaDayRewardsTable.Template tomorrowTemplate = templates[1];
                SetNextAwardInfo(tomorrowTemplate);
            }
        }
    }

    // //////// PRIVATE METHOD

    private void SetTodayAwardInfo(ArenaDayRewardsTable.Template todayTemplate, ArenaRewardInfo.UnitInfo rewardInfo, MyArena myArena)
    {
        // The previous-rank label is cleared here, and neither branch below sets it again.
        labelPrevRank.text = string.Empty;

        // The reward info is used only as a gate; it must be non-null together with the template
        // for the rank title and drops to appear.
        if (todayTemplate != null && rewardInfo != null)
        {
            //   标题
            labelPrevRankTitle.text = string.Format(DataMngr.GetText("UITXT_ARENA_RANK_NOW"), myArena.rank);

            //   物品
            List<DropsObjectTable.Template> itemList = todayTemplate.getDrops();
            // Slots up to the drop count are shown and the rest hidden; for example, two drops
            // fill slots 0 and 1 and hide slot 2.
            for (int i = 0; i < prevAwardItemList.Count; i++)
            {
                if (i < itemList.Count)
                {
                    prevAwardItemList[i].widgetObj.SetActive(true);
                    prevAwardItemList[i].ShowWithDropTemplate(itemList[i], 0);
                }
                else
                {
                    prevAwardItemList[i].widgetObj.SetActive(false);
                }
            }
        }
        else
        {
            // With no reward data, a fallback text replaces the rank title and every slot is
            // hidden.
            labelPrevRankTitle.text = DataMngr.GetText("UITXT_ARENA_WU_MING_CI");
            labelPrevRank.text = string.Empty;
            for (int i = 0; i < prevAwardItemList.Count; ++i)
            {
                prevAwardItemList[i].widgetObj.SetActive(false);
            }
        }
    }

    private void SetNextAwardInfo(ArenaDayRewardsTable.Template tomorrowTemplate)
    {
        if (tomorrowTemplate != null)
        {
            //   排名
            bool isSame = tomorrowTemplate.startRank == tomorrowTemplate.endRank;
            // A single-rank entry prints one number and a range prints both; for example, ranks 11
            // to 20 give "(11~20)", while 5 to 5 gives "5".
            string format = isSame ? "{0}" : "({0}~{1})";

            if(isSame)
            {
                // The bracketed hex codes are NGUI color tags: the rank text is drawn in white,
                // then the color switches back for the rest of the tip.
                labelNextRank.text = string.Format(
                                             DataMngr.GetText("UITXT_ARENA_RANK_DAY_REWARDS_TIP"),
                                             "[ffffff]" + (string.Format(format, tomorrowTemplate.startRank)) + "[21435e]");
            }
            else
            {
                labelNextRank.text = string.Format(
                                             DataMngr.GetText("UITXT_ARENA_RANK_DAY_REWARDS_TIP"),
                                             "[ffffff]" + (string.Format(format, tomorrowTemplate.startRank, tomorrowTemplate.endRank)) + "[21435e]");
            }
            //   物品
            List<DropsObjectTable.Template> itemList = tomorrowTemplate.getDrops();
            // Same slot rule as today's row, applied to the next entry's drops.
            for (int i = 0; i < nextAwardItemList.Count; i++)
            {
                if (i < itemList.Count)
                {
                    nextAwardItemList[i].widgetObj.SetActive(true);
                    nextAwardItemList[i].ShowWithDropTemplate(itemList[i], 0);
                }
                else
                {
                    nextAwardItemList[i].widgetObj.SetActive(false);
                }
            }
        }
        else
        {
            // A null next entry gets a fallback text and all three slots are hidden.
            labelNextRank.text = DataMngr.GetText("UITXT_ARENA_YI_DA_ZUI_GAO");
            for (int i = 0; i < nextAwardItemList.Count; ++i)
            {
                nextAwardItemList[i].widgetObj.SetActive(false);
            }
        }
    }
}
