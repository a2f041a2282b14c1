/*
 * Shows the seven-day login rewards as a scrolling list in a full window. Initialisation loads the
 * widget and fills the scroll view with one DayFrame per slot it reports. Showing the window
 * subscribes to the reward sync message and sizes the list by the day-reward table. Each frame
 * compares its table row with the player's current login day to pick one of three looks. Claiming
 * shows the waiting overlay; the sync reply hides it, redraws the list and shows a tip when
 * today's reward counts as taken.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 七日签到额外活动
/// </summary>
class SUIDay7ExtraActivity : SUIWinFull
{
    SUIScrollView scrollView;

    public SUIDay7ExtraActivity() : base() { }

    protected override bool OnWinInit(GameObject parent)
    {
        // Both a failed load and a missing instance abort initialisation, so InitComponents only
        // runs with wgInstance set.
        if (!CreateByRes("UI/widgets/ui_activity/ui_7_day/ui_7_day", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget prefab [/ui_7_day]");
            return false;
        }

        InitComponents();
        return true;
    }

    protected override void OnWinFinish()
    {
        scrollView.OnFinish();
    }

    protected override bool OnWinRefresh()
    {
        scrollView.OnRefresh();
        return true;
    }

    protected override void OnWinShowSelf()
    {
        RegisterMsg(UIMsgEnum.ACTIVITY_DAY_REWARD_SYNC, OnSyncRewardState);

        UpdateData();
    }

    protected override void OnWinHideSelf()
    {
        UnregisterMsg(UIMsgEnum.ACTIVITY_DAY_REWARD_SYNC, OnSyncRewardState);
    }

    #region 内部逻辑

    private void InitComponents()
    {
        Transform trans = wgInstance.GetComponent<Transform>();

        UIScrollView view = trans.FindChild("content_main/content_item/scroll_view").gameObject.GetComponent<UIScrollView>();
        UIGrid grid = trans.FindChild("content_main/content_item/scroll_view/grid").gameObject.GetComponent<UIGrid>();
        scrollView = new SUIScrollView(view, grid);

        // Creates one DayFrame for each slot the scroll view reports, named by slot index.
        int totalSize = scrollView.GetItemCount();
        for (int i = 0; i < totalSize; i++)
        {
            DayFrame frame = new DayFrame(grid.gameObject, i);
            scrollView.AddItem(frame);
        }
    }

    private void UpdateData()
    {
        List<DayRewardTable.Template> colDayReward = DataMngr.GetDayRewardFullTemplate();
        // The list length follows the number of day-reward templates, so extra table rows lengthen
        // the list.
        scrollView.ShowToIndex(-1, colDayReward.Count);
    }

    private void OnSyncRewardState(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        UpdateData();

        // Checked after the redraw; when today's reward counts as gained, this sync shows the tip.
        bool bGained = Game.GetInstance().home.logicMainChar.myLoginReward.IsTodayGained();
        if (bGained)
        {
            //已经领取每日登陆奖励
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_ERROR_600"));
        }
    }

    #endregion

    #region 内部类

    /// <summary>
    /// One list row. Its content comes from currIndex in UpdateItemData; the constructor's index
    /// only names the object.
    /// </summary>
    private class DayFrame : SUIScrollItem
    {
        private UISprite spBackGround;
        private UILabel labelDay;
        private UILabel labelDes;
        private UILabel labelName;
        private UILabel labelInvalid;
        private UILabel btnGainLabel;
        private SUIImageButton btnGain;
        private SUITooltipItemWidget dropItem;

        public DayFrame(GameObject parent, int index)
        {
            itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_activity/ui_7_day/ui_7_day_item", parent);
            itemObject.name = string.Format("ui_day_{0}", index);

            Transform trans = itemObject.transform;
            labelDay = trans.FindChild("layer_info/label_day").gameObject.GetComponent<UILabel>();
            labelDes = trans.FindChild("layer_info/label_des").gameObject.GetComponent<UILabel>();
            labelName = trans.FindChild("layer_info/label_name").gameObject.GetComponent<UILabel>();

            labelInvalid = trans.FindChild("layer_btn/label_invalid").gameObject.GetComponent<UILabel>();
            btnGainLabel = trans.FindChild("layer_btn/btn_gain/label").gameObject.GetComponent<UILabel>();
            spBackGround = trans.FindChild("background").gameObject.GetComponent<UISprite>();

            GameObject iconObj = trans.FindChild("layer_icon").gameObject;
            dropItem = new SUITooltipItemWidget(iconObj);
            btnGain = trans.FindChild("layer_btn/btn_gain").gameObject.GetComponent<SUIImageButton>();
            btnGain.onBtnClick = OnClickGain;
            btnGainLabel.text = DataMngr.GetText("UITXT_REWARDS_RECEIVE");
        }

        public override void Finish()
        {
            UnityEngine.Object.Destroy(itemObject);
            itemObject = null;
        }

        public override void UpdateItemData()
        {
            // Days in the table are numbered from 1, so list slot 0 shows day 1.
            DayRewardTable.Template temp_ = DataMngr.GetDayRewardTemplate(currIndex + 1);
            if (temp_ == null)
            {
                itemObject.SetActive(false);
                return;
            }
            // Rows with no drop or no amount return here before SetActive(true), so the row keeps
            // whatever visibility and content it already had.
            if (temp_.dropObjList.Count <= 0 || temp_.amountList.Count <= 0) return;

            itemObject.SetActive(true);
            int todayNum = Game.GetInstance().home.logicMainChar.myLoginReward.GetTodayNum();
            dropItem.ShowWithDropTemplate(temp_.dropObjList[0], temp_.amountList[0]);

            // When todayNum equals the row's day, the row is claimable (button shown, bg_8_0)
            // unless already taken, in which case it is marked received with bg_8_1.
            if (todayNum == temp_.dayNum)
            {
                bool isGained = Game.GetInstance().home.logicMainChar.myLoginReward.IsTodayGained();
                if (!isGained)
                {
                    btnGain.gameObject.SetActive(true);
                    labelInvalid.enabled = false;
                    spBackGround.spriteName = "bg_8_0";
                }
                else
                {
                    btnGain.gameObject.SetActive(false);
                    labelInvalid.enabled = true;
                    labelInvalid.text = DataMngr.GetText("UITXT_REWARDS_RECEIVEED");
                    spBackGround.spriteName = "bg_8_1";
                }
            }
            else
            {
                btnGain.gameObject.SetActive(false);
                labelInvalid.enabled = true;

                // Earlier days read as received and later days as unfinished, both without the
                // button; e.g. with todayNum 3, day 2 shows received and day 5 unfinished.
                if (todayNum > temp_.dayNum)
                {
                    spBackGround.spriteName = "bg_8_1";
                    labelInvalid.text = DataMngr.GetText("UITXT_REWARDS_RECEIVEED");
                }
                else
                {
                    spBackGround.spriteName = "bg_8";
                    labelInvalid.text = DataMngr.GetText("UITXT_ACTIVITY_LV_UP_UNFINISHED");
                }

            }

            labelDay.text = temp_.title;
            labelDes.text = temp_.text;

            // An explicit amount above zero wins over the drop's own objNum: amount 0 with objNum
            // 5 shows "Name x 5", while a count of 1 shows the name alone.
            int itemCount = temp_.amountList[0] > 0 ? temp_.amountList[0] : temp_.dropObjList[0].objNum;
            if (itemCount > 1)
            {
                labelName.text = string.Format("{0} x {1}", temp_.dropObjList[0].GetDropName(), itemCount);
            }
            else
            {
                labelName.text = temp_.dropObjList[0].GetDropName();
            }
        }

        void OnClickGain(GameObject eventObj)
        {
            // The overlay is hidden by OnSyncRewardState when the sync message arrives.
            SUIWaiting.GetInstance().ShowSelf();
            UILogic.GetInstance().ReceiveDayRewardGold();
        }
    }

    #endregion
}
