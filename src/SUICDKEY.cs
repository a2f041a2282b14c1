/*
 * Dialog that takes a code typed by the player and passes it to UILogic.GiftCardGet when the
 * confirm button is pressed, with the input cleared each time the dialog is shown.
 */
using UnityEngine;

internal class SUICDKEY : SUIDialog
{
    private UIInput inputLabel;

    /// <summary>
    /// Caches the UIInput that is the parent of the name label, because the submitted text is read
    /// from the input's value. The placeholder text is cleared so an empty field shows nothing.
    /// </summary>
    private void InitComponents()
    {
        Transform fromInstance = wgInstance.transform;
        SUIImageButton okButton = fromInstance.FindChild("btn_back_login").gameObject.GetComponent<SUIImageButton>();
        okButton.onBtnClick = OnOkBtn;

        UILabel label = fromInstance.FindChild("input/label_name").gameObject.GetComponent<UILabel>();
        inputLabel = label.transform.parent.gameObject.GetComponent<UIInput>();
        inputLabel.defaultText = string.Empty;
    }

    protected override bool OnDialogInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_settings/ui_CDKEY", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget prefab [ui_CDKEY]");
            return false;
        }

        InitComponents();

        return true;
    }

    protected override void OnDialogFinish()
    { }

    protected override void OnDialogShowSelf()
    {
        // Both the value and the visible label are reset, so a code left from an earlier opening
        // is neither shown nor sent again.
        inputLabel.value = string.Empty;
        inputLabel.label.text = string.Empty;
    }

    protected override bool OnDialogRefresh()
    {
        return true;
    }

    private void OnOkBtn(GameObject go)
    {
        // Shows the waiting overlay first, then sends the input text as it is, even if empty, with
        // no check here.
        SUIWaiting.GetInstance().ShowSelf();

        UILogic.GetInstance().GiftCardGet(inputLabel.value);
    }
}
