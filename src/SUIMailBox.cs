/*
 * Shows the player's mail as a scrolling list inside a half-window and sends a tapped mail to the
 * detail dialog. The window builds a fixed pool of MailScrollItem rows, one per slot the scroll
 * view reports. Each row pulls its mail by its current index from the character's mail store
 * whenever the scroll view asks it to refresh. UpdateMail passes the current mail count to the
 * scroll view. It runs on show and again when delete or attachment results arrive, and those
 * messages are registered on show and unregistered on hide. Claiming attachments shows a waiting
 * indicator and sends a request, and the result handler shows the obtained items and closes the
 * window once no mail is left.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 邮箱  列表
/// </summary>
class SUIMailBox : SUIWinHalf
{
    /// <summary>
    /// One pooled row that the scroll view reuses for different mails by changing currIndex and
    /// calling UpdateItemData; itemData holds the mail from the last refresh that found one.
    /// </summary>
    class MailScrollItem : SUIScrollItem
    {
        private Mail itemData = null;
        private UISprite sp_bg;
        private UISprite sp_icon;
        private UILabel label_name;
        private UILabel label_date;
        private UILabel label_date_remain;
        private SUIImageButton imgBtnClick;

        public MailScrollItem(GameObject parent,int index)
        {
            // Loads the row prefab under the given parent (the grid) and names it by index, e.g.
            // index 3 gives "ui_mail_3".
            itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_mailbox/ui_mail_item", parent);
            itemObject.name = string.Format("ui_mail_{0}", index);

            Transform trans = itemObject.transform;
            InitItem(trans);
        }

        public void InitItem(Transform _itemObj)
        {
            sp_bg = _itemObj.FindChild("bg").GetComponent<UISprite>();
            sp_icon = _itemObj.FindChild("sp_icon").GetComponent<UISprite>();
            label_name = _itemObj.FindChild("label_name").GetComponent<UILabel>();
            label_date = _itemObj.FindChild("label_date").GetComponent<UILabel>();
            label_date_remain = _itemObj.FindChild("label_date_remain").GetComponent<UILabel>();
            // The click handler sits on the same "bg" child as the background sprite, so tapping
            // the row background opens the mail.
            imgBtnClick = _itemObj.FindChild("bg").GetComponent<SUIImageButton>();
            imgBtnClick.onBtnClick = OnOpen;
        }

        public override void Finish()
        {
            GameObject.Destroy(itemObject);
            itemObject = null;
        }

        public override void UpdateItemData()
        {
            // currIndex is set by the scroll view; a null mail means the slot lies past the end of
            // the list, so the row is hidden instead of keeping the previous mail's text.
            Mail mail = Game.GetInstance().home.logicMainChar.myMail.GetMail(currIndex);
            if (mail == null)
            {
                itemObject.SetActive(false);
                return;
            }
            else
                itemObject.SetActive(true);

            itemData = mail;
            // Read mails use the "_1" background and icon sprites, and unread mails use the base
            // ones.
            if (mail.IsRead())
            {
                sp_bg.spriteName = "bg_8_1";
                sp_icon.spriteName = "sp_mail_1";
            }
            else
            {
                sp_bg.spriteName = "bg_8";
                sp_icon.spriteName = "sp_mail_0";
            }

            label_name.text = mail.strTitle;
            // Only month and day are passed to the localized format, e.g. a mail created on March
            // 5 gives the arguments 3 and 5.
            label_date.text = string.Format(DataMngr.GetText("UITXT_MAIL_DATE"), mail.dtCreate.Month, mail.dtCreate.Day);
            // Remaining time is truncated to whole seconds before it is turned into text.
            label_date_remain.text = InitTimeRemainStr((int)mail.getTimeRemain());
        }

        /// <summary>
        /// Opens the dialog before filling it with this row's mail. Only mails without attachments
        /// are marked read here; mails with attachments are claimed through the dialog's gain
        /// button instead.
        /// </summary>
        private void OnOpen(GameObject eventObj)
        {
            Game.GetInstance().uiMailDialog.ShowSelf();
            Game.GetInstance().uiMailDialog.ShowMail(itemData);

            if (itemData.listAttachment.Count == 0)//没附件 读取邮件
            {
                // After marking the mail read, this row is redrawn with the read styling and the
                // whole list is refreshed from the store.
                Game.GetInstance().home.logicMainChar.myMail.ReadMail(itemData.mailID);

                // 刷新 菜单
                UpdateItemData();
                Game.GetInstance().uiMailBox.UpdateMail();
            }
        }

        /// <summary>
        /// Picks the largest unit that the remaining seconds strictly exceed and truncates. For
        /// example, 90000 seconds is more than 86400, so it shows 1 day. Exactly 86400 is not more
        /// than a day, so it shows 24 hours. 3000 seconds shows 50 minutes, anything under 60
        /// seconds shows 0 minutes, and zero or negative shows the deletion text.
        /// </summary>
        private string InitTimeRemainStr(int time)
        {

            int minute = 60;//一分钟等于60秒
            int hour = minute * 60;//一小时等于3600秒
            int day = hour*24;//一天等于86400秒

            if (time <= 0)
            {
                return DataMngr.GetText("UITXT_MAIL_DALETE");
            }
            else if (time > day)
            {
                return string.Format(DataMngr.GetText("UITXT_MAIL_LAST_DAY"), time / day);
            }
            else if (time > hour)
            {
                return string.Format(DataMngr.GetText("UITXT_MAIL_LAST_HOUR"), time / hour);
            }
            return string.Format(DataMngr.GetText("UITXT_MAIL_LAST_MINUTE"), time / minute);
        }
    }

    /// <summary>
    /// Created in InitComponents, so UpdateMail, refresh and finish need OnWinInit to have
    /// succeeded first.
    /// </summary>
    SUIScrollView mScrollView;//滚动列表

    public SUIMailBox()
    {
        
    }

    /// <summary>
    /// 从主界面打开
    /// </summary>
    public void ShowFromHome()
    {
        ShowWithDefaultContent();
    }

    /// <summary>
    /// 领取附件
    /// </summary>
    /// <param name="mail"></param>
    public void GainMailAttachment(Mail mail)
    {
        // The waiting indicator goes up before the request; the answer comes back as a
        // MAIL_GAIN_ATTACHMENT message handled by OnMailGainAttachment.
        SUIWaiting.GetInstance().ShowSelf();
        Game.GetInstance().home.logicMainChar.myMail.GetAttachment(mail.mailID);
    }

    /// <summary>
    /// 更新邮件列表
    /// </summary>
    public void UpdateMail()
    {
        int dataCount = Game.GetInstance().home.logicMainChar.myMail.GetMailCount();
        // The mail count decides how many indices the scroll view hands out to rows; rows given an
        // index past the end hide themselves in UpdateItemData.
        mScrollView.ShowToIndex(-1,dataCount);
    }

    #region 重载函数  private

    /// <summary>
    /// Returns false if the prefab fails to load or leaves no instance, and InitComponents runs
    /// only after both checks pass.
    /// </summary>
    protected override bool OnWinInit(GameObject parent)
    {
        // 加载界面
        if (!CreateByRes("UI/widgets/ui_mailbox/ui_mail_list", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_mail_list]");
            return false;
        }

        InitComponents();
        return true;
    }

    protected override void OnWinFinish()
    {
        mScrollView.OnFinish();
    }
    protected override bool OnWinRefresh()
    {
        mScrollView.OnRefresh();
        return true;
    }
    protected override void OnWinShowSelf()
    {
        // The list is rebuilt from the store on every show, before the result handlers are
        // registered; they are removed again in OnWinHideSelf.
        UpdateMail();
        RegisterMsg(UIMsgEnum.MAIL_DELETE, OnMailDelete);
        RegisterMsg(UIMsgEnum.MAIL_GAIN_ATTACHMENT, OnMailGainAttachment);
    }
    protected override void OnWinHideSelf()
    {
        UnregisterMsg(UIMsgEnum.MAIL_DELETE, OnMailDelete);
        UnregisterMsg(UIMsgEnum.MAIL_GAIN_ATTACHMENT, OnMailGainAttachment);
    }

    protected override void OnWinBaseShowEnd()
    {

    }
    protected override void OnUpdateLeftContent(GameObject targetContent)
    {

    }

    #endregion

    #region 用户自定义函数

    /// <summary>
    /// Walks content_right/content_list/content_mail_list in the prefab to reach the scroll view
    /// and its grid, then fills the scroll view with rows.
    /// </summary>
    private void InitComponents()
    {
        Transform trans = wgInstance.GetComponent<Transform>();

        Transform tran_cont = null;
        tran_cont = trans.FindChild("content_right");

        GameObject contentRight = tran_cont.FindChild("content_list").gameObject;
        // content_list is registered as the right-hand content and also set as the default one.
        AddRightContent(contentRight);
        SetRightDefaultContent(contentRight);

        GameObject list_mail_item = contentRight.transform.FindChild("content_mail_list").gameObject;
        UIScrollView uiScrollView = list_mail_item.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
        UIGrid uiGrid = list_mail_item.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();

        //初始化ScrollView
        mScrollView = new SUIScrollView(uiScrollView, uiGrid);

        //向ScrollView中添加元素

        int count = mScrollView.GetItemCount();

        // Creates one row per slot the scroll view reports, all parented to the grid; for example,
        // 6 slots give ui_mail_0 to ui_mail_5.
        for (int i = 0; i < count; i++)
        {
            MailScrollItem item = new MailScrollItem(uiGrid.gameObject, i);
            mScrollView.AddItem(item);
        }
    }

    /// <summary>
    /// 删除邮件回调
    /// </summary>
    /// <param name="eventParam"></param>
    /// <param name="subject"></param>
    private void OnMailDelete(object eventParam, Subject subject)
    {
        // Takes down the waiting indicator, then redraws the list from the store.
        SUIWaiting.GetInstance().HideSelf();
        UpdateMail();
    }

    /// <summary>
    /// 领取附件回调
    /// </summary>
    /// <param name="eventParam"></param>
    /// <param name="subject"></param>
    private void OnMailGainAttachment(object eventParam, Subject subject)
    {
        // eventParam is cast directly to the result type, so a payload of any other type throws
        // InvalidCastException.
        Elvaro.Proto.MailGetAttachmentResult result = (Elvaro.Proto.MailGetAttachmentResult)eventParam;

        List<DropsObjectTable.Template> itemlist = new List<DropsObjectTable.Template>();
        List<int> countlist = new List<int>();

        // Attachments whose drop template is not found are skipped, and a count is added only
        // together with its template, so both lists stay aligned index by index.
        for (int i = 0; i < result.attchments.Count; i++)
        {
            DropsObjectTable.Template tmpl = DataMngr.GetDropsObjectTemplate(result.attchments[i].dropID);
            if (tmpl != null)
            {
                itemlist.Add(tmpl);
                countlist.Add(result.attchments[i].count);
            }
        }

        Game.GetInstance().uiObtain.ShowWithItemList(itemlist, countlist, SUIObtainType.HUODE_JIANGLI_MAILATTACHMENT);
        // Closes the mail box when claiming left no mail in the store.
        if (Game.GetInstance().home.logicMainChar.myMail.GetMailCount() == 0)
            HideSelf();
    }

    #endregion


}
