/*
 * Shows the quit confirmation popup on the quit layer and fills its message and button texts from
 * the text table on each show. Both buttons share one click handler that compares the clicked
 * GameObject. Cancel hides the popup, while OK calls QuitGame and does not hide the popup itself.
 */
using UnityEngine;

class SUIQuit : SUIDialog 
{
    // components
    UILabel labelMsg;       // 信息内容
    UILabel labelOK;        // 确认显示的文字
    UILabel labelCancel;    // 取消显示的文字
    SUIImageButton btnCancel; // 取消按钮
    SUIImageButton btnOK;     // 确定按钮
    
    // functions
    private void InitComponents()
    {
        Transform trans = wgInstance.GetComponent<Transform>();
        Transform content = trans.FindChild("content");

        labelMsg = content.FindChild("label_msg").gameObject.GetComponent<UILabel>();

        btnCancel = content.FindChild("btn_cancel").gameObject.GetComponent<SUIImageButton>();
        btnOK = content.FindChild("btn_ok").gameObject.GetComponent<SUIImageButton>();
        UIEventListener.Get(btnCancel.gameObject).onClick = OnClick;
        UIEventListener.Get(btnOK.gameObject).onClick = OnClick;

        labelCancel = content.FindChild("btn_cancel/Label").gameObject.GetComponent<UILabel>();
        labelOK = content.FindChild("btn_ok/Label").gameObject.GetComponent<UILabel>();
    }

    // overrides
    protected override bool OnDialogInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_pop/ui_pop_quit", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_pop_quit]");
            return false;
        }

        mThisLayer = UI_LAYER_QUIT;

        InitComponents();

        return true;
    }
    /// <summary>
    /// Nothing to release here: the quit popup keeps no static instance or callback.
    /// </summary>
    protected override void OnDialogFinish() { }
    protected override bool OnDialogRefresh()
    {
        return true;
    }

    protected override void OnDialogShowSelf()
    {
        // Texts are read again from DataMngr on every show, not once at init.
        labelMsg.text = DataMngr.GetText("UITXT_QUIT_GAME");
        labelOK.text = DataMngr.GetText("UITXT_QUIT_GAME_YES");
        labelCancel.text = DataMngr.GetText("UITXT_QUIT_GAME_NO");

    }

    protected override void OnDialogHideSelf()
    { }

    /// <summary>
    /// Dispatches by the clicked GameObject; a click from any other object does nothing.
    /// </summary>
    void OnClick( GameObject button )
    {
        if ( button == btnCancel.gameObject )
        {
            OnButtonCancel();
        }
        else if ( button == btnOK.gameObject )
        {
            OnButtonOK();
        }
    }

    void OnButtonCancel()
    {
        HideSelf();
    }

    void OnButtonOK()
    {
        // Leaves the popup open and hands the exit to QuitGame.
        UILogic.GetInstance().QuitGame();
    }

}
