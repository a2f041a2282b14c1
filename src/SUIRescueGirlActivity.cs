/*
 * Runs an activity panel where the player rescues a girl on a cooldown, claims the rescue reward
 * and opens a gift list. OnWinInit creates the panel and InitComponents finds its widgets and
 * binds the buttons. OnWinShowSelf then fills the panel and registers three server reply handlers,
 * which OnWinHideSelf unregisters. State is read fresh from the main character's MyGirl on every
 * call, except lastTick, which only saves redundant countdown label writes. The rescue and gain
 * clicks send a request and show a waiting overlay, and the matching reply handler hides it.
 */
using Elvaro.Proto;
using System;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// 营救美女
/// </summary>

class SUIRescueGirlActivity : SUIAbstractActivity
{
    // 组件
    SUIImageButton giftButton;
    SUIImageButton rescueButton;
    SUIImageButton gainButton;
    GameObject giftCountTip;
    GameObject rewardUI;
    GameObject nullUI;
    Transform giftStatic;
    Transform giftRandom;
    UILabel introLabel;
    UILabel timeLabel;
    UILabel rescueLabel;
    UILabel gainLabel;
    UILabel giftCountLabel;
    UILabel nullLabel;
    UILabel giftListLabel;
    UILabel giftTitleLabel;

    /// <summary>
    /// The remaining seconds last written to timeLabel; OnWinFinish resets it to 0 so the next
    /// positive countdown value is always rendered.
    /// </summary>
    int lastTick = 0;

    SUITooltipItemWidget dropStatic;
    SUITooltipItemWidget dropRandom;


    public SUIRescueGirlActivity() { }

    /// <summary>
    /// The panel is filled before the handlers are registered, so it shows current state as soon as
    /// it appears.
    /// </summary>
    protected override void OnWinShowSelf()
    {
        NGUITools.SetActive(m_gameObject, true);
        ShowComponent();
        RegisterMsg(UIMsgEnum.GIRL_RESCUE_FIGHT_REPLY, OnFightReply);
        RegisterMsg(UIMsgEnum.GIRL_RESCUE_GAIN_REPLY, OnRewardReply);
        RegisterMsg(UIMsgEnum.GIRL_GIFT_GAIN_REPLY, OnGiftTake);
    }

    protected override void OnWinHideSelf()
    {
        NGUITools.SetActive(m_gameObject, false);
        UnregisterMsg(UIMsgEnum.GIRL_RESCUE_FIGHT_REPLY, OnFightReply);
        UnregisterMsg(UIMsgEnum.GIRL_RESCUE_GAIN_REPLY, OnRewardReply);
        UnregisterMsg(UIMsgEnum.GIRL_GIFT_GAIN_REPLY, OnGiftTake);
    }

    protected override bool OnWinInit()
    {
        // The prefab name comes from the activity template, and the instance is renamed to the
        // template's prototype ID; InitComponents needs m_gameObject to be set.
        Res res = ResMngr.GetInstance().LoadSync("ui", GetActivityTemplate().strUIPrefab);
        UnityEngine.Object prefab = res.GetObject();
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        if (go != null)
        {
            go.name = GetActivityTemplate().prototypeID.ToString();
            m_gameObject = go;
        }
        InitComponents();
        return true;
    }

    protected override void OnWinFinish()
    {
        lastTick = 0;
    }

    /// <summary>
    /// Only the timer and button state are refreshed here, not the reward icons or the gift count.
    /// </summary>
    protected override bool OnWinRefresh()
    {
        OnTimeRefresh();
        return true;
    }

    /// <summary>
    /// Every path must match the prefab's hierarchy; if a FindChild lookup returns null, the
    /// .gameObject access that follows throws.
    /// </summary>
    void InitComponents()
    {
        giftCountTip = m_gameObject.transform.FindChild("content_gift/Gift_Button/unread").gameObject;
        rewardUI = m_gameObject.transform.FindChild("content_reward").gameObject;
        nullUI = m_gameObject.transform.FindChild("content_null").gameObject;
        giftStatic = m_gameObject.transform.FindChild("content_reward/gift_static");
        giftRandom = m_gameObject.transform.FindChild("content_reward/gift_random");

        introLabel = m_gameObject.transform.FindChild("background/Label_Intro").gameObject.GetComponent<UILabel>();
        timeLabel = m_gameObject.transform.FindChild("content_reward/Label_Wait").gameObject.GetComponent<UILabel>();
        rescueLabel = m_gameObject.transform.FindChild("content_reward/Btn_Rescue/Label").gameObject.GetComponent<UILabel>();
        gainLabel = m_gameObject.transform.FindChild("content_reward/Btn_Gain/Label").gameObject.GetComponent<UILabel>();
        // These lookups are relative to giftCountTip and nullUI, so those two must be assigned
        // first.
        giftCountLabel = giftCountTip.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
        nullLabel = nullUI.transform.FindChild("Label").gameObject.GetComponent<UILabel>();
        giftListLabel = m_gameObject.transform.FindChild("content_gift/Gift_Button/Label_gift").gameObject.GetComponent<UILabel>();

        giftButton = m_gameObject.transform.FindChild("content_gift/Gift_Button").gameObject.GetComponent<SUIImageButton>();
        giftButton.onBtnClick = ShowGift;
        rescueButton = m_gameObject.transform.FindChild("content_reward/Btn_Rescue").gameObject.GetComponent<SUIImageButton>();
        rescueButton.onBtnClick = RescueGirl;
        gainButton = m_gameObject.transform.FindChild("content_reward/Btn_Gain").gameObject.GetComponent<SUIImageButton>();
        gainButton.onBtnClick = GainReward;
        giftTitleLabel = rewardUI.transform.FindChild("Reward_Title").gameObject.GetComponent<UILabel>();

        dropStatic = new SUITooltipItemWidget(giftStatic.gameObject);
        dropRandom = new SUITooltipItemWidget(giftRandom.gameObject);
        // The localized texts store line breaks as a literal backslash followed by n, which is
        // turned into a real newline here.
        introLabel.text = DataMngr.GetText("TEXT_GIRL").Replace("\\n", "\n");
        nullLabel.text = DataMngr.GetText("UITXT_ACTIVITY_JIU_MEI_OVER").Replace("\\n", "\n");
        giftListLabel.text = DataMngr.GetText("UITXT_ACTIVITY_JIU_MEI_TITLE");
        rescueLabel.text = DataMngr.GetText("UITXT_ACTIVITY_JIU_MEI_BUTTON");
        gainLabel.text = DataMngr.GetText("UITXT_ACTIVITY_JIU_MEI_LING_JIANG");
    }



    /// <summary>
    /// Rebuilds the gift badge, chooses between the empty-state and reward views, and fills the
    /// reward icons.
    /// </summary>
    void ShowComponent()
    {
        MyGirl girl = Game.GetInstance().home.logicMainChar.myGirl;

        int giftCount = girl.GetGiftCount();

        // The unread badge appears only for a positive gift count and shows that number.
        if (giftCount > 0)
        {
            giftCountTip.SetActive(true);
            giftCountLabel.text = giftCount.ToString();
        }
        else
        {
            giftCountTip.SetActive(false);
        }

        // If no rescue is available, only the empty-state view shows and the timer and reward
        // setup are skipped.
        if (!girl.IsRescueAvailable())
        {
            rewardUI.SetActive(false);
            nullUI.SetActive(true);
            return;
        }
        else
        {
            nullUI.SetActive(false);
            rewardUI.SetActive(true);
        }
        

        //show time
        OnTimeRefresh();

        //reward icon
        GirlRescueTable.Template tplt = girl.GetRescueTemplate();

        // The fixed reward always comes from the current rescue template, together with its count.
        dropStatic.ShowWithDropTemplate(tplt.normalRewardTemplate, tplt.normalRewardCount);

        // The extra reward depends on the girl's current reward ID. If no drop template matches,
        // for example when the ID is -1, a generic gift icon with an explanatory tooltip is shown
        // instead.
        DropsObjectTable.Template rTplt = DataMngr.GetDropsObjectTemplate(girl.GetRewardID());
        if (rTplt != null)
        {
            dropRandom.ShowWithDropTemplate(rTplt, 0);

        }//ui_atlas_icon_item item_gift_1
        else
        {
            dropRandom.SetFrame("frame_5");
            dropRandom.SetNum(1);
            dropRandom.SetIconAtlas(SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_item/ui_atlas_icon_item"));
            dropRandom.SetIcon("item_gift_1");
            dropRandom.SetTipsMsg(DataMngr.GetText("UITXT_ACTIVITY_MEI_REN_TIPS"));
        }
        
    }

    /// <summary>
    /// Puts the panel in one of three states: cooldown running (only the timer shows), cooldown
    /// over with a pending reward (claim button), or cooldown over with none pending (rescue
    /// button).
    /// </summary>
    void OnTimeRefresh()
    {
        MyGirl girl = Game.GetInstance().home.logicMainChar.myGirl;

        // The remaining time is truncated to whole seconds before the comparison and formatting
        // below.
        int remain = (int)girl.GetNextTimeRemain();


        if (remain > 0)
        {
            rescueButton.gameObject.SetActive(false);
            gainButton.gameObject.SetActive(false);
            timeLabel.gameObject.SetActive(true);
            ShowRewardTitle(true);
            // The text is rebuilt only when the whole second changes. For example, remain = 3725
            // gives 1 h, 2 min and 5 s, so the label shows "01:02:05".
            if (remain != lastTick)
            {
                int hourInt = remain / 3600;
                int minuInt = (remain % 3600) / 60;
                int secoInt = (remain % 3600) % 60;
                string tipStr = string.Format("{0:00}:{1:00}:{2:00}", hourInt, minuInt, secoInt);
                timeLabel.text = string.Format(DataMngr.GetText("UITXT_ACTIVITY_JIU_MEI_TIME_CD"), tipStr);
                lastTick = remain;
            }
        }
        else
        {
            timeLabel.gameObject.SetActive(false);
            // A reward ID of -1 means no reward is pending, so the rescue button appears; any
            // other ID shows the claim button and the win title.
            if (girl.GetRewardID() != -1)
            {
                gainButton.gameObject.SetActive(true);
                rescueButton.gameObject.SetActive(false);
                ShowRewardTitle(false);
            }
            else
            {
                gainButton.gameObject.SetActive(false);
                rescueButton.gameObject.SetActive(true);
                ShowRewardTitle(true);
            }
        }
    }

    /// <summary>
    /// True selects the rescue title and false selects the title shown when a reward is ready.
    /// </summary>
    void ShowRewardTitle(bool isRescue)
    {
        if (isRescue)
        {
            giftTitleLabel.text = DataMngr.GetText("UITXT_ACTIVITY_JIU_MEI_T3").Replace("\\n", "\n");
        }
        else
        {
            giftTitleLabel.text = DataMngr.GetText("UITXT_ACTIVITY_JIU_MEI_WIN").Replace("\\n", "\n");
        }
    }



    /// <summary>
    /// Opens the gift window only when at least one gift exists; otherwise it shows a tip saying
    /// there are no gifts.
    /// </summary>
    void ShowGift(GameObject go)
    {
        int giftCount = Game.GetInstance().home.logicMainChar.myGirl.GetGiftCount();

        if (giftCount > 0)
        {
           Game.GetInstance().uiGirlGift.ShowSelf();
        }
        else
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_ACTIVITY_JIU_MEI_WU_LIWU"));
        }
    }

    void RescueGirl(GameObject go)
    {
        MyGirl girl = Game.GetInstance().home.logicMainChar.myGirl;

        // Repeats the conditions used to show the button, so a request is sent only when rescue is
        // available and the cooldown has finished. The waiting overlay stays up until OnFightReply
        // hides it.
        if (girl.IsRescueAvailable() && girl.GetNextTimeRemain() <= 0)
        {
            UILogic.GetInstance().DoProtectGirl();
            SUIWaiting.GetInstance().ShowSelf();
        }

    }

    void GainReward(GameObject go)
    {
        MyGirl girl = Game.GetInstance().home.logicMainChar.myGirl;

        // Same guard as RescueGirl. OnRewardReply hides the overlay and refreshes the panel.
        if (girl.IsRescueAvailable() && girl.GetNextTimeRemain() <= 0)
        {
            UILogic.GetInstance().ApplyGirlProtectReward();
            SUIWaiting.GetInstance().ShowSelf();
        }
    }

    void OnFightReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        // The reply payload is cast directly to the protocol result, and its replay is started
        // with the flag set to true.
        GirlProtectResult msg = (GirlProtectResult)eventParam;
        UILogic.GetInstance().StartGirlReplay(msg.replay, true);
    }

    void OnRewardReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        // The panel is rebuilt first, so the new cooldown or state is already visible under the
        // obtain popup.
        ShowComponent();
        GirlProtectRewardResult msg = (GirlProtectRewardResult)eventParam;
        // The popup lists the fixed reward from the template named by the result, plus the extra
        // drop when it resolves. The extra drop's count is 0, as in the panel's own dropRandom
        // widget.
        GirlRescueTable.Template tplt = DataMngr.GetGirlRescueTemplate(msg.result);
        if (tplt != null)
        {
            List<DropsObjectTable.Template> list = new List<DropsObjectTable.Template>();
            List<int> count = new List<int>();
            list.Add(tplt.normalRewardTemplate);
            count.Add(tplt.normalRewardCount);
            DropsObjectTable.Template tRwd = DataMngr.GetDropsObjectTemplate(msg.extrareward);
            if (tRwd != null)
            {
                list.Add(tRwd);
                count.Add(0);
            }
            Game.GetInstance().uiObtain.ShowWithItemList(list, count, SUIObtainType.HUODE_JIANGLI_GIRLRESCUE);
        }
    }

    /// <summary>
    /// After a gift is taken, only the unread badge is recomputed, using the same rule as
    /// ShowComponent.
    /// </summary>
    void OnGiftTake(object eventParam, Subject subject)
    {
        MyGirl girl = Game.GetInstance().home.logicMainChar.myGirl;

        int giftCount = girl.GetGiftCount();

        if (giftCount > 0)
        {
            giftCountTip.SetActive(true);
            giftCountLabel.text = giftCount.ToString();
        }
        else
        {
            giftCountTip.SetActive(false);
        }
    }

}
