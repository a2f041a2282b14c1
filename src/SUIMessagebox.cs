/*
 * Shows one shared modal message box in one of three modes: a message with only an OK button, OK
 * plus cancel with a callback, or OK with a callback and no cancel. Each public Show method first
 * stores the text, the callback and the cancel flag in fields, then calls ShowSelf.
 * OnDialogShowSelf reads those fields to fill the labels and place the OK button, and
 * OnDialogHideSelf clears them so nothing carries into the next show. Both buttons feed one click
 * handler, and the OK path runs the stored callback before hiding.
 */
using UnityEngine;

class SUIMessagebox : SUIDialog
{
    // components
    UILabel labelMsg;       // 信息内容
    UILabel labelOK;        // 确认显示的文字
    UILabel labelCancel;    // 取消显示的文字
    SUIImageButton btnCancel; // 取消按钮
    SUIImageButton btnOK;     // 确定按钮

    // data
    static SUIMessagebox instanceMsgBox = null;     // 唯一实例
    string defaultCancelText = string.Empty;        // 默认的取消文字
	string defaultOKText = string.Empty;        // 默认的确定文字
	/// <summary>
	/// Taken from the prefab's OK position in InitComponents and used when the cancel button is
	/// visible.
	/// </summary>
	Vector3 posOKRight = Vector3.zero;               // 确认按钮偏右的默认位置
	/// <summary>
	/// Same y and z as posOKRight with x set to 0, used when the OK button stands alone.
	/// </summary>
	Vector3 posOKCenter = Vector3.zero;              // 确认按钮居中的默认位置

    string setCancelText;       // 设置的取消文字
	string setOKText;       // 设置的确定文字
    string setMsg;              // 设置的提示信息
    /// <summary>
    /// Run by OnButtonOK before the box hides. A null value also makes OnDialogShowSelf hide the
    /// cancel button, whatever isShowCancel says.
    /// </summary>
    OnClickOKDelegate onClickOKButton;  // 点击确定的拦截
    bool isShowCancel;          // 是否显示取消按钮

    public SUIMessagebox()
    {
    }

    /// <summary>
    /// 得到唯一实例
    /// </summary>
    public static SUIMessagebox GetInstance()
    {
        if ( instanceMsgBox == null )
        {
            instanceMsgBox = SUIMngr.GetInstance().CreateWidget<SUIMessagebox>();
        }

        return instanceMsgBox; 
    }

    /// <summary>
    /// 显示，只有确定按钮并且显示
    /// </summary>
    public void ShowWithJustMsg( string msg_, string okText )
    {
        setMsg = msg_;
        setOKText = okText;
        setCancelText = null;
        onClickOKButton = null;
        isShowCancel = false;

        ShowSelf();
    }


    /// <summary>
    /// 显示
    /// （拦截方式，主要用于删除道具的时候弹出确认）
    /// （拦截方式，主要用于游戏退出的时候弹出确认）
    /// （拦截方式，主要用于领取错误提示）
    /// </summary>
    public void ShowWithAction( OnClickOKDelegate action, string msg_, string okText, string cancelText)
    {
        setMsg = msg_;
        setOKText = okText;
        setCancelText = cancelText;
        onClickOKButton = action;
        isShowCancel = true;

        ShowSelf();
    }

    /// <summary>
    /// 显示
    /// （拦截方式，主要用于秒杀的时候弹出确认）
    /// （拦截方式，主要用于assist的时候弹出确认）
    /// </summary>
    public void ShowWithJustAction( OnClickOKDelegate action, string msg_, string okText)
    {
        setMsg = msg_;
        setOKText = okText;
        setCancelText = null;
        onClickOKButton = action;
        isShowCancel = false;

        ShowSelf();
    }

    /// <summary>
    /// 弹出充值界面
    /// </summary>
    public void ShowRechargeGold()
    {
        // Branches on the result of isNotFirstPay. When it is false, the box opens with two
        // buttons and its OK opens the recharge screen. When it is true, the first-charge dialog
        // opens instead. The null cancel text falls back to defaultCancelText when the box is
        // shown.
        if(!Game.GetInstance().home.logicMainChar.myOrderState.isNotFirstPay())                //首次充值
        {
            ShowWithAction(new OnClickOKDelegate(OnRecharge), DataMngr.GetText("UITXT_SHOP_NO_MONEY"), DataMngr.GetText("UITXT_SHOP_CHONG_ZHI"), null);
        }
        else                                                              //第二次弹出
        {
            SUIFirstChargeDialog.GetInstance().ShowSelf();
        }
    }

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

        defaultCancelText = DataMngr.GetText( "UITXT_MSG_BOX_CANCEL" );
		defaultOKText = DataMngr.GetText( "UITXT_MSG_BOX_OK" );

		posOKRight = btnOK.gameObject.transform.localPosition;
		posOKCenter = new Vector3( 0, posOKRight.y, posOKRight.z );
    }

    private void OnRecharge()
    {
        Game.GetInstance().uiRecharge.ShowWithRechargeContent();
    }

    protected override bool OnDialogInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_pop/ui_pop_msg_box", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_pop_msg_box]");
            return false;
        }

        mThisLayer = UI_LAYER_DIALOG;
        // OnMyClose is the close hook and decides whether a close request may hide this box.
        mOnDialogClose = OnMyClose;

        InitComponents();

        return true;
    }

    protected override void OnDialogFinish()
    {
        instanceMsgBox = null;

        labelMsg = null;
        labelOK = null;
        labelCancel = null;
        btnCancel = null;
		btnOK = null;
        onClickOKButton = null;
    }

    protected override bool OnDialogRefresh()
     {
        return true;
    }

    protected override void OnDialogShowSelf()
    {
        // 替换掉换行符
        setMsg = setMsg.Replace("\\n", "\n");
        labelMsg.text = setMsg;

        string okText = setOKText;
        // Null or empty OK text falls back to the localized default read in InitComponents.
        if (okText == null || okText.Length == 0)
            okText = defaultOKText;
       
		labelOK.text = okText;

        // With no callback, only OK is shown, centred. A callback with isShowCancel shows both
        // buttons, with OK at its prefab position. A callback without cancel centres OK again.
        if (onClickOKButton == null)
        {
            NGUITools.SetActive(btnCancel.gameObject, false);

			btnOK.gameObject.transform.localPosition = posOKCenter;
        }
        else
        {
            NGUITools.SetActive(btnCancel.gameObject, isShowCancel);
            if (isShowCancel)
            {
                string cancelText = setCancelText;
                if (cancelText == null || cancelText.Length == 0)
                    cancelText = defaultCancelText;

                labelCancel.text = cancelText;

				btnOK.gameObject.transform.localPosition = posOKRight;
            }
            else
            {
				btnOK.gameObject.transform.localPosition = posOKCenter;
            }
        }

    }

    protected override void OnDialogHideSelf()
    {
        // Clears every staged value so a later show cannot reuse an old callback or message.
        isShowCancel = false;
        setMsg = null;
        setOKText = null;
        setCancelText = null;
        onClickOKButton = null;
    }

    void OnClick(GameObject button)
    {
        // Both buttons share this handler, so the clicked GameObject picks the action.
        if (button == btnCancel.gameObject)
        {
            OnButtonCancel();
        }
        else if (button == btnOK.gameObject)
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
        // The callback runs first and then the box hides; OnDialogHideSelf then drops the
        // callback.
        if (onClickOKButton != null)
        {
            onClickOKButton();
        }

        HideSelf();
    }

    void OnMyClose()
    {
        // A box shown by ShowWithJustAction, with a callback and no cancel, ignores this close
        // request, so OK is its way out. Every other mode just hides.
        if (!isShowCancel && onClickOKButton != null)
        {
            return;
        }

        HideSelf();
    }

    // 申明代理
    public delegate void OnClickOKDelegate();
 }
