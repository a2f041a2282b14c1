/*
 * Shows a single kicked-out dialog whose text depends on the server's kick cause. SetMsgType must
 * be called before the dialog is shown, because OnDialogShowSelf turns the stored text key into
 * the label text. Pressing OK hides the dialog, then either quits the application (server close)
 * or returns to the version-check state.
 */
using UnityEngine;

class SUIKickOutMsg : SUIDialog
{
	private static SUIKickOutMsg instanceMsgBox = null;
	
	public static SUIKickOutMsg GetInstance()
	{
		if (instanceMsgBox == null)
		{
			instanceMsgBox = SUIMngr.GetInstance().CreateWidget<SUIKickOutMsg>();
		}
		return instanceMsgBox;
	}
	
	/*	外部调用方法	*/
	//设置提示文字 
	public void SetMsgType (Elvaro.Proto.KickOut.Cause type)
	{
		switch (type)
		{
		// Only a text key is stored here. A cause not listed leaves the previous key in place.
		case Elvaro.Proto.KickOut.Cause.SAME_USER:
			labelContent = "UITXT_KICKOUT_1";
			break;
		case Elvaro.Proto.KickOut.Cause.GM_FORCE:
			labelContent = "UITXT_KICKOUT_2";
			break;
		case Elvaro.Proto.KickOut.Cause.SERVER_CLOSE:
			labelContent = "UITXT_KICKOUT_3";
			break;
		}
	}

	// Use this for initialization
	void InitComponents ()
	{

		Transform _widgetTransform = this.wgInstance.GetComponent<Transform>();

		Transform trans = _widgetTransform.FindChild("content");

		labelMsg = trans.FindChild("label_msg").gameObject.GetComponent<UILabel>();
		
		btnOK = trans.FindChild("btn_ok").gameObject.GetComponent<SUIImageButton>();
		// The click handler goes on the button's GameObject, and OnClick compares the sender
		// against btnOK.
		UIEventListener.Get(btnOK .gameObject).onClick = OnClick;
		labelOK = trans.FindChild("btn_ok/Label").gameObject.GetComponent<UILabel>();
	}
	
	#region override method

	protected override bool OnDialogInit(GameObject parent)
	{
		if (CreateByRes("UI/widgets/ui_pop/ui_kickout_msg_box", parent) == false)
		{
            Debug.Log("create false");
		    return false;
		}

		if (null == this.wgInstance)
		{
			Debug.LogError("not found widget profeb [ui_kickout_msg_box]");
			return false;
		}

		// layer
		this.mThisLayer = SUIWidget.UI_LAYER_TICK_OUT;

		// get components
		this.InitComponents();
		
		// An empty close handler is set because the dialog has no close button; only OK dismisses
		// it.
		mOnDialogClose = delegate(){ };//没有关闭弹窗按钮通过点击按钮关闭弹窗
		
		return true;
	}

	protected override void OnDialogFinish()
	{
		instanceMsgBox = null;
		
		labelMsg = null;
		labelOK = null;
		btnOK = null;
	}

	protected override bool OnDialogRefresh()
	{
		return true;
	}

	protected override void OnDialogShowSelf()
	{
		labelMsg.text = DataMngr.GetText(labelContent);
		labelOK.text = DataMngr.GetText("UITXT_QUIT_GAME_YES");
	}

	protected override void OnDialogHideSelf()
	{

	}
	#endregion
	
	private void OnClick(GameObject button)
	{
		if (button == btnOK.gameObject)
		{
			OnButtonOK();
			return;
		}
	}
	
	void OnButtonOK ()
	{
		HideSelf ();
		// The choice is made by comparing the stored key, so the server-close case quits and every
		// other cause restarts from version checking.
		if (labelContent == "UITXT_KICKOUT_3") 
		{
			Application.Quit();
		}
		else
		{
			UILogic.GetInstance().ToVersionCheckState();
		}
		
	}
	
	UILabel labelMsg;		//提示文字
	UILabel labelOK;		//确认按钮文字
	SUIImageButton btnOK;	//确认按钮
	
	string labelContent;	//提示文字
};
