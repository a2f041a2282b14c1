/*
 * Shows one mail's title, body and up to three attachment slots in a dialog, and lets the player
 * either close it or claim the attachments. The mail list calls ShowSelf and then ShowMail, which
 * stores the mail and lays out the dialog. Mails with attachments get the gain button, the
 * attachment layer and a shorter text area; other mails get only the close button. Claiming passes
 * the stored mail to the mail box window's GainMailAttachment and hides the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 邮件详情
/// </summary>
class SUIMailDialog : SUIDialog
{
    /// <summary>
    /// Wraps one numbered slot child under the attachment layer together with a tooltip widget
    /// built on it.
    /// </summary>
    class AttachmentItem
    {
        GameObject goRoot;
        DropsObjectTable.Template dropTpl;
        SUITooltipItemWidget dropWidget;

        public AttachmentItem(GameObject root,int attachmentid)
        {
            string widgetname = string.Format("ui_tooltip_item_{0}", attachmentid);
            // For example, attachmentid 2 looks up "ui_tooltip_item_2". If the child is missing,
            // Find returns null and reading gameObject throws NullReferenceException.
            goRoot = root.transform.Find(widgetname).gameObject;

            dropWidget = new SUITooltipItemWidget(goRoot);
        }

        public void UpdateInfo(int dropID,int count)
        {
            // When no drop template is found, the slot is left in whatever active state it already
            // had.
            dropTpl = DataMngr.GetDropsObjectTemplate(dropID);
            if (dropTpl == null)
                return;
            goRoot.SetActive(true);
            dropWidget.ShowWithDropTemplate(dropTpl, count);
        }

        public void SetActive(bool bActive)
        {
            goRoot.SetActive(bActive);
        }
    }

    UILabel labelTitle;
    UILabel labelText;
    GameObject mailAttachmentLayer;
    UILabel labelAttachmentTitle;
    SUIImageButton btnClose;
    UILabel labelClose;
    SUIImageButton btnGain;
    UILabel labelGain;
    GameObject layerScrollView;
    UIWidget widgetText;
    UIPanel panelText;
    UIPanel panelBar;

    Mail curMail; //当前邮件

    List<AttachmentItem> attachmentItemList = new List<AttachmentItem>();
    /// <summary>
    /// The content's starting local position, captured at init, lets UpdateInfo scroll each newly
    /// shown mail back to the top.
    /// </summary>
    private Vector3 mPosStart = Vector3.zero;

    private void InitComponents()
    {
        Transform trans = wgInstance.transform;
        labelTitle = trans.Find("layer_title/label_title").gameObject.GetComponent<UILabel>();
        labelText = trans.Find("layer_middle/content/label_text").gameObject.GetComponent<UILabel>();
        mailAttachmentLayer = trans.Find("layer_attachment").gameObject;

        labelAttachmentTitle = mailAttachmentLayer.transform.Find("label_attachment").gameObject.GetComponent<UILabel>();

        attachmentItemList = new List<AttachmentItem>();

        btnClose = trans.Find("layer_bottom/btn_close").gameObject.GetComponent<SUIImageButton>();
        labelClose = trans.Find("layer_bottom/btn_close/label").gameObject.GetComponent<UILabel>();
        btnClose.onBtnClick = OnRead;

        btnGain = trans.Find("layer_bottom/btn_gain").gameObject.GetComponent<SUIImageButton>();
        labelGain = trans.Find("layer_bottom/btn_gain/label").gameObject.GetComponent<UILabel>();
        // The gain button plays the reward sound instead of the default click.
        btnGain.setSoundIndex("ui/ui_base_reward");
        btnGain.onBtnClick = OnGain;

        layerScrollView = trans.Find("layer_middle/content").gameObject;
        mPosStart = layerScrollView.transform.localPosition;

        widgetText = labelText.gameObject.GetComponent<UIWidget>();
        panelText = layerScrollView.GetComponent<UIPanel>();
        panelBar = trans.Find("layer_middle/bar").gameObject.GetComponent<UIPanel>();

        // Slots are numbered 1 to 3 to match the prefab names, so list index 0 holds
        // ui_tooltip_item_1.
        for (int i = 1; i <= 3; i++)
        {
            AttachmentItem item = new AttachmentItem(mailAttachmentLayer, i);
            attachmentItemList.Add(item);
        }

        labelAttachmentTitle.text = DataMngr.GetText("UITXT_MAIL_FU_JIAN");

        labelClose.text = DataMngr.GetText("UITXT_MAIL_CLOSE");
        labelGain.text = DataMngr.GetText("UITXT_MAIL_RECEIVE");
    }

    /// <summary>
    /// 更新显示的数据
    /// </summary>
    /// <param name="mail"></param>
    private void UpdateInfo(Mail mail)
    {
        curMail = mail;
        // Literal backslash-n sequences in the stored text become real line breaks.
        labelTitle.text = mail.strTitle.Replace("\\n", "\n");
        labelText.text = mail.strText.Replace("\\n", "\n");

        if (mail.listAttachment.Count > 0)
        {
            btnGain.gameObject.SetActive(true);
            btnClose.gameObject.SetActive(false);
            mailAttachmentLayer.SetActive(true);

            // Fills slots up to the smaller of the attachment count and the slot count, so
            // attachments past the third are not shown. With 2 attachments, slots 0 and 1 are
            // filled and the next loop hides slot 2.
            for (int i = 0; i < mail.listAttachment.Count && i < attachmentItemList.Count; i++)
                attachmentItemList[i].UpdateInfo(mail.listAttachment[i].dropID, mail.listAttachment[i].count);

            for (int j = mail.listAttachment.Count; j < attachmentItemList.Count; j++)
                attachmentItemList[j].SetActive(false);
        }
        else
        {
            mailAttachmentLayer.SetActive(false);
            btnGain.gameObject.SetActive(false);
            btnClose.gameObject.SetActive(true);
        }

        int textheight = widgetText.height;
        // The clip regions are reset to the full 410-unit height on every call, so a shorter
        // layout from the previous mail does not carry over. The centre y of -205 is half the
        // height, which keeps the top edge at the panel origin.
        panelText.baseClipRegion = new Vector4(0, -205, 660, 410);
        panelBar.baseClipRegion = new Vector4(0, -205, 10, 410);
        if (mail.listAttachment.Count > 0)
        {
            if (textheight > 266)
            {
                textheight = 266;
            }
            // With attachments, both regions shrink to 266 units, centred at -133, so the top edge
            // stays in place and the bottom edge rises to make room for the attachment layer.
            panelText.baseClipRegion = new Vector4(0, -133, 660, 266);
            panelBar.baseClipRegion = new Vector4(0, -133, 10, 266);

        }

        // Springs the content back to its starting position at strength 100, so a newly shown mail
        // starts scrolled to the top.
        SpringPanel.Begin(layerScrollView, mPosStart, 100.0f);
    }

    private void OnRead(GameObject go)
    {
        HideSelf();
    }
    /// <summary>
    /// Claims only when a mail has been shown; the dialog hides in either case.
    /// </summary>
    private void OnGain(GameObject go)
    {
        if (curMail != null)
        {
            Game.GetInstance().uiMailBox.GainMailAttachment(curMail);
        }        
        HideSelf();
    }

    public void ShowMail(Mail mail)
    {
        UpdateInfo(mail);
    }
    #region dialog 虚函数 overwrite

    protected override bool OnDialogInit(GameObject parent)
    {
        // 加载界面
        if (!CreateByRes("UI/widgets/ui_mailbox/ui_mail_dialog", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_mail_dialog]");
            return false;
        }

        InitComponents();

        return true;
    }

    /// <summary>
    /// Drops the slot wrappers and the stored mail so that a later init starts from empty state.
    /// </summary>
    protected override void OnDialogFinish()
    {
        attachmentItemList.Clear();
        mPosStart = Vector3.zero;
        curMail = null;
    }

    protected override bool OnDialogRefresh()
    {
        return true;
    }

    protected override void OnDialogShowSelf()
    {

    }


    protected override void OnDialogHideSelf()
    {

    }

    #endregion
}
