/*
 * Lists the player's pending rescue gifts in a dialog and handles claiming them. On show it
 * subscribes to the claim and sync replies, asks for gift group 0, shows the waiting overlay and
 * keeps the scroll view hidden until the sync reply reveals and fills it. Each MyFrame row draws
 * the gift at its position and hides both claim buttons while its countdown runs. The free button
 * requests type 0 and the pay button type 1. A claim reply closes the dialog when no gifts remain,
 * otherwise redraws the list, then shows the claimed gift's rewards.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 解救待遇
/// </summary>
class SUIGirlGift : SUIDialog
{
    SUIScrollView scrollView;
    UIScrollView sView;

    public SUIGirlGift() : base() { }

    protected override bool OnDialogInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_activity/ui_rescuegirl/ui_girl_list", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [/ui_girl_list]");
            return false;
        }

        mThisLayer = SUIWidget.UI_LAYER_SPECIAL;
        InitComponents();
        return true;
    }

    protected override void OnDialogFinish()
    {
        scrollView.OnFinish();
    }

    protected override bool OnDialogRefresh()
    {
        scrollView.OnRefresh();
        return true;
    }

    protected override void OnDialogShowSelf()
    {
        RegisterMsg(UIMsgEnum.GIRL_GIFT_GAIN_REPLY, OnGiftTake);
        RegisterMsg(UIMsgEnum.GIRL_GIFT_SYNC_REPLY, OnGiftSync);

        UILogic.GetInstance().QueryGirlGiftGroup(0);
        SUIWaiting.GetInstance().ShowSelf();
        // Stays hidden until OnGiftSync shows it once the sync reply arrives.
        sView.gameObject.SetActive(false);
    }

    protected override void OnDialogHideSelf()
    {
        UnregisterMsg(UIMsgEnum.GIRL_GIFT_GAIN_REPLY, OnGiftTake);
        UnregisterMsg(UIMsgEnum.GIRL_GIFT_SYNC_REPLY, OnGiftSync);
    }

    #region 内部逻辑

    private void UpdateList()
    {
        List<MyGirl.GirlGift> colGift = Game.GetInstance().home.logicMainChar.myGirl.QueryGiftList();
        // The list length follows the current gift count from myGirl.
        scrollView.ShowToIndex(-1, colGift.Count);
    }

    private void InitComponents()
    {
        Transform trans = wgInstance.GetComponent<Transform>();

        sView = trans.FindChild("content_list/content_girl_list/scroll_view").gameObject.GetComponent<UIScrollView>();
        UIGrid grid = trans.FindChild("content_list/content_girl_list/scroll_view/grid").gameObject.GetComponent<UIGrid>();
        scrollView = new SUIScrollView(sView, grid);

        int totalSize = scrollView.GetItemCount();
        for (int i = 0; i < totalSize; i++)
        {
            MyFrame frame = new MyFrame(grid.gameObject, i);
            scrollView.AddItem(frame);
        }
    }

    private void OnGiftTake(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        // When the claim leaves no gifts the dialog closes; either way the reward popup below is
        // still shown.
        if(Game.GetInstance().home.logicMainChar.myGirl.QueryGiftList().Count == 0)
        {
            HideSelf();
        }
        else
        {
            UpdateList();
        }

        // rst.result is used as a girl template id; an unknown id skips the reward popup.
        Elvaro.Proto.GirGiftGainResult rst = (Elvaro.Proto.GirGiftGainResult)eventParam;
        GirlsTable.Template temp = DataMngr.GetGirlTemplate(rst.result);
        if(temp != null)
        {
            List<DropsObjectTable.Template> temp_list = new List<DropsObjectTable.Template>();
            List<int> num_list = new List<int>();
            // Type 0 grants only the normal reward. Any other type grants the normal reward
            // doubled plus the gift reward: a normal count of 10 and a gift count of 1 give 20 and
            // 1.
            if (rst.type == 0)
            {
                temp_list.Add(temp.normalRewardTemplate);
                num_list.Add(temp.normalRewardCount);
            }
            else
            {
                temp_list.Add(temp.normalRewardTemplate);
                num_list.Add(temp.normalRewardCount * 2);
                temp_list.Add(temp.giftRewardTemplate);
                num_list.Add(temp.giftRewardCount);
            }

            Game.GetInstance().uiObtain.ShowWithItemList(temp_list, num_list, SUIObtainType.HUODE_JIANGLI_GIRLGIFT);
        }
    }

    private void OnGiftSync(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        sView.gameObject.SetActive(true);
        UpdateList();
    }

    #endregion

    #region 内部类

    /// <summary>
    /// One gift row with a free and a paid claim, plus a countdown shown until the gift is ready.
    /// </summary>
    private class MyFrame : SUIScrollItem
    {
        UnityEngine.GameObject layerTime;
        UISprite spIcon;
        UILabel labelName;
        UILabel labelDes;
        UILabel labelTime;
        UILabel labelItemFree;
        UILabel labelItemPay_0;
        UILabel labelItemPay_1;
        UILabel labelPayNum;
        UILabel labelFreeInvalid;
        UILabel labelPayInvalid;
        UILabel labelPrepare;
        SUIImageButton btnFree;
        SUIImageButton btnPay;

        /// <summary>
        /// Gift last drawn by this row; TimeRefresh and both claim buttons read it, and it stays
        /// null until UpdateItemData finds a gift.
        /// </summary>
        MyGirl.GirlGift mFrameInfo = null;
        /// <summary>
        /// Ticks of the last countdown redraw, used to limit OnTimeRefresh to one redraw per
        /// second.
        /// </summary>
        long lastRefreshTime = 0;

        public MyFrame(GameObject parent, int index)
        {
            itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_activity/ui_rescuegirl/ui_girl_gift_item", parent);
            itemObject.name = string.Format("ui_mail_{0}", index);

            Transform trans = itemObject.transform;

            layerTime = trans.FindChild("layer_info/layer_time").gameObject;
            labelTime = trans.FindChild("layer_info/layer_time/label_time").gameObject.GetComponent<UILabel>();
            labelName = trans.FindChild("layer_info/label_name").gameObject.GetComponent<UILabel>();
            labelDes = trans.FindChild("layer_info/label_des").gameObject.GetComponent<UILabel>();
            spIcon = trans.FindChild("layer_icon/sp_icon").gameObject.GetComponent<UISprite>();

            labelItemFree = trans.FindChild("layer_free/label_free_item").gameObject.GetComponent<UILabel>();
            labelItemPay_0 = trans.FindChild("layer_pay/label_pay_item_0").gameObject.GetComponent<UILabel>();
            labelItemPay_1 = trans.FindChild("layer_pay/label_pay_item_1").gameObject.GetComponent<UILabel>();
            labelPayNum = trans.FindChild("layer_pay/btn_pay/label").gameObject.GetComponent<UILabel>();
            labelFreeInvalid = trans.FindChild("layer_free/label_invalid").gameObject.GetComponent<UILabel>();
            labelPayInvalid = trans.FindChild("layer_pay/label_invalid").gameObject.GetComponent<UILabel>();

            labelPrepare = trans.FindChild("layer_info/layer_time/label_prepare").gameObject.GetComponent<UILabel>();

            btnFree = trans.FindChild("layer_free/btn_free").gameObject.GetComponent<SUIImageButton>();
            btnFree.onBtnClick = OnFree;
            btnPay = trans.FindChild("layer_pay/btn_pay").gameObject.GetComponent<SUIImageButton>();
            btnPay.onBtnClick = OnPay;

            labelFreeInvalid.text = DataMngr.GetText("UITXT_ACTIVITY_JIU_MEI_DOING");
            labelPayInvalid.text = DataMngr.GetText("UITXT_ACTIVITY_JIU_MEI_DOING");
            labelPrepare.text = DataMngr.GetText("UITXT_ACTIVITY_JIU_MEI_RECEIVE");
        }

        public override void Finish()
        {
            UnityEngine.Object.Destroy(itemObject);
            itemObject = null;
        }

        public override void UpdateItemData()
        {
            MyGirl.GirlGift info = Game.GetInstance().home.logicMainChar.myGirl.QueryGiftByPos(currIndex);
            // A null result hides the row, and mFrameInfo keeps its previous gift in that case.
            if (info == null)
            {
                itemObject.SetActive(false);
                return;
            }

            itemObject.SetActive(true);
            mFrameInfo = info;

            GirlsTable.Template temp = mFrameInfo.girlTemplate;

            // Runs before the labels are set, so the buttons and countdown match the new gift at
            // once.
            TimeRefresh();

            spIcon.spriteName = temp.giftIcon;
            labelName.text = temp.giftName;
            labelDes.text = temp.giftText;

            // A count of 0 falls back to the drop template's objNum; the pay side shows the normal
            // count doubled plus the gift reward.
            int normalRewardCount = (temp.normalRewardCount == 0 ? temp.normalRewardTemplate.objNum : temp.normalRewardCount);
            labelItemFree.text = string.Format("{0} x{1}", temp.normalRewardTemplate.GetDropName(), normalRewardCount);

            int giftRewardCount = (temp.giftRewardCount == 0 ? temp.giftRewardTemplate.objNum : temp.giftRewardCount);
            labelItemPay_0.text = string.Format("{0} x{1}", temp.normalRewardTemplate.GetDropName(), normalRewardCount * 2);
            labelItemPay_1.text = string.Format("{0} x{1}", temp.giftRewardTemplate.GetDropName(), giftRewardCount);

            labelPayNum.text = string.Format("{0} {1}", temp.giftItemCount.ToString(), DataMngr.GetText("UITXT_ACTIVITY_JIU_MEI_HUI_LI"));
        }

        public void TimeRefresh()
        {
            if (mFrameInfo == null) return;
            long remain = mFrameInfo.getTimeRemain();

            // remain 0 means the gift is ready: both buttons show, and the invalid labels, time
            // layer and prepare label hide; any other value flips all six.
            btnFree.gameObject.SetActive(0L == remain);
            btnPay.gameObject.SetActive(0L == remain);
            labelFreeInvalid.enabled = !(0L == remain);
            labelPayInvalid.enabled = !(0L == remain);

            layerTime.SetActive(!(0L == remain));
            labelPrepare.enabled = !(0L == remain);

            // Example: remain 93784 seconds is 1 day 2:03:04, printed as "26:03:04" because days
            // fold into hours. A negative remain is clamped to zero and prints "00:00:00", but the
            // buttons stay hidden because only exactly 0 enables them.
            if (remain != 0)
            {
                System.TimeSpan ts = System.TimeSpan.FromSeconds(remain);
                if (ts.TotalSeconds < 0)
                    ts = System.TimeSpan.Zero;

                int hours = ts.Days * 24 + ts.Hours;
                labelTime.text = string.Format("{0:00}:{1:00}:{2:00}", hours, ts.Minutes, ts.Seconds);
            }
        }

        public override void OnTimeRefresh()
        {
            long ticksNow = System.DateTime.Now.Ticks;
            // Redraws at most once per second, and at once if the clock moved backwards.
            if (ticksNow - lastRefreshTime > System.TimeSpan.TicksPerSecond || ticksNow < lastRefreshTime)
            {
                TimeRefresh();
                lastRefreshTime = ticksNow;
            }
        }

        /// <summary>
        /// Both buttons read mFrameInfo, which is set only after UpdateItemData found a gift for
        /// this row.
        /// </summary>
        void OnFree(GameObject eventObj)
        {
            SUIWaiting.GetInstance().ShowSelf();
            // Type 0 is the free claim and OnPay sends 1; OnGiftTake hides the overlay.
            UILogic.GetInstance().ApplyGirlGift(mFrameInfo.giftID, 0);
        }

        void OnPay(GameObject eventObj)
        {
            SUIWaiting.GetInstance().ShowSelf();
            UILogic.GetInstance().ApplyGirlGift(mFrameInfo.giftID, 1);
        }
    }

    #endregion
}
