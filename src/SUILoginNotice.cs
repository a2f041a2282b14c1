/*
 * Lazily created dialog that shows a login notice text. SUILogin checks getString and opens the
 * dialog only when text is set. The widget is made on the first GetInstance call through SUIMngr.
 * OnDialogFinish clears the static reference, so a later call builds a new one. The stored string
 * is copied into the label each time the dialog is shown, after the scroll view is reset to its
 * start, so setString must run before ShowSelf for new text to appear.
 */
using UnityEngine;

class SUILoginNotice : SUIDialog
{
    #region 属性
    /////////////////////////////////////////////////////////////////////
    // 属性
    private UIScrollView  mScrollView;
    private UILabel       label_txt;

    string mString;
    #endregion
    public SUILoginNotice( )
    {
    }

    private static SUILoginNotice instanceNotice = null;
    public static SUILoginNotice GetInstance()
    {

        if (instanceNotice == null)
        {
            instanceNotice = SUIMngr.GetInstance().CreateWidget<SUILoginNotice>();
        }
        return instanceNotice;
    }

    public void setString(string pString)
    {
        mString = pString;
    }

    public string getString()
    {
        return mString;
    }

    #region 初始化
    /////////////////////////////////////////////////////////////////////
    // 初始化
    private void InitComponents()
    {
        Transform transform = wgInstance.GetComponent<Transform>();

        Transform layerMidTrans = transform.FindChild("layer_mid");
        mScrollView = layerMidTrans.FindChild("content").transform.FindChild("scroll_view").GetComponent<UIScrollView>();
        label_txt = mScrollView.transform.FindChild("label_text").GetComponent<UILabel>();
    }
    #endregion

    #region 抽象类方法实现
    /////////////////////////////////////////////////////////////////////
    // 抽象类方法实现
    protected override bool OnDialogInit(GameObject parent)
    {
        // Loads the notice prefab; a failed load or a missing instance makes init fail.
        if (this.CreateByRes("UI/widgets/ui_login/ui_login_notice", parent) == false)
        {
            return false;
        }

        if (null == base.wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_login_notice]");
            return false;
        }

        // The dialog is placed on the dialog UI layer.
        mThisLayer = SUIWidget.UI_LAYER_DIALOG;
        InitComponents();
        return true;
    }

    protected override void OnDialogFinish()
    {
        SUILoginNotice.instanceNotice = null;
        mScrollView = null;
        label_txt = null;
    }

    protected override bool OnDialogRefresh()
    {
        return true;
    }

    protected override void OnDialogShowSelf()
    {
        // The scroll position is reset before the text changes, so each showing starts at the top
        // of the notice.
        mScrollView.ResetPosition();
        label_txt.text = mString;
    }

    protected override void OnDialogHideSelf()
    {
    }
    #endregion

}
