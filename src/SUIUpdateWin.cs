/*
 * Drives the update and loading screen. It finds the ui_Update widget under the scene's ui_root,
 * sizes its background to the screen, and shows either progress text or a confirmation popup.
 * Callers set state and the counters through the public properties, then call updateState to
 * rewrite the three progress labels. The show* popup methods hide those labels, open the popup and
 * store callbacks that onBtnOk and onBtnCancel run on a press. The popup methods use references
 * that show fills. Unload hides the widget and drops those references, and Load resets the
 * counters and sets the state back to checking for updates.
 */
using UnityEngine;

internal class SUIUpdateWin
{
    /// <summary>
    /// Selects which texts updateState writes.
    /// </summary>
    public SUIUpdateStateEnum state { get; set; }
	
	/// <summary>
	/// curLoadCount and finalLoadCount feed the LOAD and EXTRACT progress texts as a current/total
	/// pair.
	/// </summary>
	public long curLoadCount {get;set;}
    public long finalLoadCount { get; set; }
	/// <summary>
	/// Sizes are byte counts. updateState divides by 1024 twice to print MB and adds baseUpdateSize
	/// to curUpdateSize to get the downloaded amount.
	/// </summary>
	public long curUpdateSize {get;set;}
	public long baseUpdateSize {get;set;}
	public long finalUpdateSize {get;set;}
	public long curFileCount {get;set;}
	public int curPercent {get;set;}
    /// <summary>
    /// Ratio of the screen to the 1280x720 design size along the limiting axis, set in show.
    /// </summary>
    private float adaptScale = 1.0f;

    public delegate void OnClickOKDelegate();
    public delegate void OnClickCancelDelegate();

    /// <summary>
    /// X offsets for the two-button layout; a single button is centred at x 0, and all buttons sit
    /// at y 15.
    /// </summary>
    private const float mOffsetX = -80f;
    private const float moffsetXCan = 100f;
	private const float mOffsetY = 15f;
	
	private UILabel texture_Txt;
    private UILabel text_Up;
    private UILabel text_Down;
    
    private Transform mTrans;
    private Transform layer_Confirm;
    private Transform ui_Wg;
    private UILabel label_con;
    private UIButton btn_con;
    private UIButton btn_can;
    private OnClickOKDelegate onClickOKButton;
    private OnClickCancelDelegate onClickCancelButton;
    private UISprite sp_bg;
	
	public void show()
	{
		// Looks up the UI root by name; the rest of show expects the
		// ui_camera/ui_anchor/ui_main_panel/ui_Update hierarchy beneath it.
		mTrans = GameObject.Find("ui_root").transform;
		if(mTrans != null)
		{
			// The load and size counters are reset every time the screen is shown.
			curLoadCount = 0;
			finalLoadCount = 0;
			curUpdateSize = 0;
			baseUpdateSize = 0;
			finalUpdateSize = 0;

			Transform ui_camera            = mTrans.FindChild("ui_camera").transform;
			Transform ui_anchor            = ui_camera.FindChild("ui_anchor").transform;
			Transform ui_main_panel        = ui_anchor.FindChild("ui_main_panel").transform;
            ui_Wg            = ui_main_panel.FindChild("ui_Update").transform;
			ui_Wg.gameObject.SetActive(true);
			
			GameObject background = ui_Wg.FindChild("spup_bg").gameObject;
			UITexture uiTex = background.GetComponent<UITexture>();
			
            layer_Confirm = ui_Wg.FindChild("confirm_layer").transform;
            sp_bg = layer_Confirm.FindChild("sp_bg").GetComponent<UISprite>();
            label_con = layer_Confirm.FindChild("label_con").GetComponent<UILabel>();
            btn_con = layer_Confirm.Find("btn_confirm").GetComponent<UIButton>();
            btn_can = layer_Confirm.Find("btn_cancel").GetComponent<UIButton>();
            // The confirmation popup stays hidden until one of the show* methods opens it.
            layer_Confirm.gameObject.SetActive(false);
			
			UISprite sp_black = layer_Confirm.FindChild("sp_black").GetComponent<UISprite>();
			
			texture_Txt = ui_Wg.FindChild("labelup_txt").GetComponent<UILabel>();
            text_Up = ui_Wg.FindChild("labelleft_txt").GetComponent<UILabel>();
		   	text_Down = ui_Wg.FindChild("labelright_txt").GetComponent<UILabel>(); 
			
			float screenWidth = Screen.width;
			float screenHeight = Screen.height;
			float currentAspect = screenWidth / screenHeight;
			float baseWidth = 1280f;
			float baseHeight = 720f;
			float baseAspect = baseWidth / baseHeight;
			// A screen wider than 16:9 is limited by height. For example, at 2400x1080 the aspect
			// is 2.22, adaptScale is 1.5, the texture becomes 1281x721 design units (1922/1.5 and
			// 1082/1.5 truncated), and the widget sits at (800, 360).
			if(currentAspect > baseAspect) 
			{
				adaptScale = screenHeight / baseHeight;
				uiTex.width =(int) ((screenHeight * baseAspect + 2) / adaptScale);
				uiTex.height = (int)((screenHeight + 2)/ adaptScale);
				ui_Wg.transform.localPosition = new Vector3(baseHeight * currentAspect/2,baseHeight / 2, 0);
			}
			else
			{
				// A screen narrower than 16:9 is limited by width. For example, at 1024x768
				// adaptScale is 0.8, the texture becomes 1282x722 ((1026)/0.8 and (576+2)/0.8
				// truncated), and the widget sits at (640, 480).
				adaptScale = screenWidth / baseWidth;
				uiTex.width = (int)((screenWidth + 2)/ adaptScale);
				uiTex.height = (int)((screenWidth / baseAspect + 2) / adaptScale);
				ui_Wg.transform.localPosition = new Vector3(baseWidth / 2,baseWidth / currentAspect/2, 0);
			}
			// The black backdrop is sized in raw screen pixels plus 10, without dividing by
			// adaptScale.
			sp_black.width = (int)(screenWidth + 10);
			sp_black.height = (int)(screenHeight + 10);
		}
	}
	
    /// <summary>
    /// Single centred button labelled for updating; the message is formatted with pString. A null
    /// clickOk leaves the button's existing listener and the stored callback untouched.
    /// </summary>
    public void showDownLoad(string pString, OnClickOKDelegate clickOk)
    {
        layer_Confirm.gameObject.SetActive(true);
		texture_Txt.gameObject.SetActive(false);	
		text_Up.gameObject.SetActive(false);
        text_Down.gameObject.SetActive(false);
        
        btn_can.gameObject.SetActive(false);
        btn_con.gameObject.SetActive(true);
        btn_con.gameObject.transform.localPosition = new Vector3(0, SUIUpdateWin.mOffsetY, 0);
        btn_con.transform.FindChild("Label").GetComponent<UILabel>().text = RunParam.GetInstance().loginLocalizationWord["TXT_UPDATE"] as string;
        label_con.text = string.Format(RunParam.GetInstance().loginLocalizationWord["TXT_NEW_CLIENT"] as string, pString);
            
        // The popup background is widened to the message width plus 100.
        sp_bg.width = label_con.width + 100;
        if (clickOk != null)
        {
            onClickOKButton = clickOk;
            UIEventListener.Get(btn_con.gameObject).onClick = onBtnOk;
        }
    }

    public void showUpdate(OnClickOKDelegate clickOk)
    {
        layer_Confirm.gameObject.SetActive(true);
		texture_Txt.gameObject.SetActive(false);	
		text_Up.gameObject.SetActive(false);
        text_Down.gameObject.SetActive(false);

        btn_can.gameObject.SetActive(false);
        btn_con.gameObject.SetActive(true);
        btn_con.gameObject.transform.localPosition = new Vector3(0, SUIUpdateWin.mOffsetY, 0);

        // Final size in MB with two decimals, e.g. 5767168 bytes gives "5.50".
        string sizeStr = (finalUpdateSize / 1024.0f / 1024.0f).ToString("F2");
        if (sizeStr != null)
            label_con.text = string.Format(RunParam.GetInstance().loginLocalizationWord["TXT_NEW_RESOURCE_0"] as string, sizeStr);
        else
            label_con.text = string.Format(RunParam.GetInstance().loginLocalizationWord["TXT_NEW_RESOURCE_1"] as string);

        sp_bg.width = label_con.width + 100;
        if (clickOk != null)
        {
            onClickOKButton = clickOk;
            UIEventListener.Get(btn_con.gameObject).onClick = onBtnOk;
        }
    }

    /// <summary>
    /// Two-button variant: confirm at x -80 labelled to go on, and cancel at x 100. Each callback
    /// is stored only when it is not null.
    /// </summary>
    public void showUpdate(OnClickOKDelegate clickOk, OnClickCancelDelegate clickCancel)
    {
        layer_Confirm.gameObject.SetActive(true);
		texture_Txt.gameObject.SetActive(false);	
		text_Up.gameObject.SetActive(false);
        text_Down.gameObject.SetActive(false);

        btn_can.gameObject.SetActive(true);
        btn_con.gameObject.SetActive(true);
        btn_con.gameObject.transform.localPosition = new Vector3(SUIUpdateWin.mOffsetX, SUIUpdateWin.mOffsetY, 0);
        btn_can.gameObject.transform.localPosition = new Vector3(SUIUpdateWin.moffsetXCan, SUIUpdateWin.mOffsetY, 0);
        btn_con.transform.FindChild("Label").GetComponent<UILabel>().text = RunParam.GetInstance().loginLocalizationWord["TXT_GO_ON"] as string;

        string sizeStr = (finalUpdateSize / 1024.0f / 1024.0f).ToString("F2");
        if (sizeStr != null)
            label_con.text = string.Format(RunParam.GetInstance().loginLocalizationWord["TXT_NEW_RESOURCE_0"] as string, sizeStr);
        else
            label_con.text = string.Format(RunParam.GetInstance().loginLocalizationWord["TXT_NEW_RESOURCE_1"] as string);

        sp_bg.width = label_con.width + 100;
        if (clickOk != null)
        {
            onClickOKButton = clickOk;
            UIEventListener.Get(btn_con.gameObject).onClick = onBtnOk;
        }

        if (clickCancel != null)
        {
            onClickCancelButton = clickCancel;
            UIEventListener.Get(btn_can.gameObject).onClick = onBtnCancel;
        }
    }

    /// <summary>
    /// Assigns no callback, so a confirm press runs whatever OK callback is already stored, or
    /// quits the application when none is stored.
    /// </summary>
    public void showClearUp()
    {
        layer_Confirm.gameObject.SetActive(true);
		texture_Txt.gameObject.SetActive(false);	
		text_Up.gameObject.SetActive(false);
        text_Down.gameObject.SetActive(false);

        btn_can.gameObject.SetActive(false);
        btn_con.gameObject.SetActive(true);
        btn_con.gameObject.transform.localPosition = new Vector3(0, SUIUpdateWin.mOffsetY, 0);
        btn_con.transform.FindChild("Label").GetComponent<UILabel>().text = RunParam.GetInstance().loginLocalizationWord["TXT_CONFIRM"] as string;
        label_con.text = RunParam.GetInstance().loginLocalizationWord["TXT_LACK_SPACE"] as string;
        
        sp_bg.width = label_con.width + 100;
        UIEventListener.Get(btn_con.gameObject).onClick = onBtnOk;
    }
	
	/// <summary>
	/// Does nothing until show has found the widget and the top label. Each state writes all three
	/// labels, clearing the ones it does not use.
	/// </summary>
	public void updateState()
	{
		if (ui_Wg != null && texture_Txt != null)
		{
			if (state == SUIUpdateStateEnum.CHECK_FOR_UPDATE)
			{
				text_Up.text = string.Empty;
				text_Down.text = string.Empty;
				texture_Txt.text = (RunParam.GetInstance().loginLocalizationWord["TXT_CHECK_UPDATE"] as string);
			}
			else if (state == SUIUpdateStateEnum.FAILED_TO_CHECK_FOR_UPDATE)
			{
				text_Up.text = string.Empty;
				text_Down.text = string.Empty;
				texture_Txt.text = (RunParam.GetInstance().loginLocalizationWord["TXT_FAILED_CONNECT_SERVER"] as string);
			}
			else if (state == SUIUpdateStateEnum.UPDATE)
			{
				texture_Txt.text = string.Empty;
                
                // For example, cur 1048576, base 524288 and final 4194304 bytes print "1.50 / 4.00
                // MB".
                float curSize = (curUpdateSize + baseUpdateSize) / 1024.0f / 1024.0f;
                float finalSize = (finalUpdateSize) / 1024.0f / 1024.0f;
                text_Up.text = (curSize).ToString("0.00") + " / " + (finalSize).ToString("0.00") + " MB";
                text_Down.text = string.Format(RunParam.GetInstance().loginLocalizationWord["TXT_DOWNLOAD_PROGRESS_1"] as string, curFileCount, curPercent);
				texture_Txt.text = string.Empty;
			}
			else if (state == SUIUpdateStateEnum.LOAD)
			{
				text_Up.text = string.Empty;
				text_Down.text = string.Empty;
				texture_Txt.text = string.Format(RunParam.GetInstance().loginLocalizationWord["TXT_LOAD_PROGRESS"] as string, curLoadCount, finalLoadCount);
			}
			else if (state == SUIUpdateStateEnum.LOAD_FAILED)
			{
				text_Up.text = string.Empty;
				text_Down.text = string.Empty;
				texture_Txt.text = (RunParam.GetInstance().loginLocalizationWord["TXT_FAILED_CONNECT_SERVER"] as string);
			}
			else if (state == SUIUpdateStateEnum.LOAD_COMPLETED)
			{
				text_Up.text = string.Empty;
				text_Down.text = string.Empty;
				texture_Txt.text = (RunParam.GetInstance().loginLocalizationWord["TXT_ENTERING_GAME"] as string);
			}
			else if (state == SUIUpdateStateEnum.EXTRACT)
			{
				// Extraction reuses the load counters for its current/total text.
				text_Up.text = string.Format(RunParam.GetInstance().loginLocalizationWord["TXT_EXTRACT_0"] as string, curLoadCount, finalLoadCount);
                text_Down.text = RunParam.GetInstance().loginLocalizationWord["TXT_EXTRACT_1"] as string;
				texture_Txt.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Resets only the data and state; no label changes until updateState runs.
	/// </summary>
	public void Load()
	{
		
		curLoadCount = 0;
		finalLoadCount = 0;
		curUpdateSize = 0;
		baseUpdateSize = 0;
		finalUpdateSize = 0;
        state = SUIUpdateStateEnum.CHECK_FOR_UPDATE;
	}

	/// <summary>
	/// Hides the widget and drops the references, after which updateState does nothing until show
	/// runs again.
	/// </summary>
	public void Unload()
	{
		if (ui_Wg != null)
		{
			ui_Wg.gameObject.SetActive(false);
		}
		texture_Txt = null;
		
		mTrans = null;
        layer_Confirm = null;
        ui_Wg = null;
        label_con = null;
        btn_con = null;
        onClickOKButton = null;
        btn_can = null;
        onClickCancelButton = null;
	}

    /// <summary>
    /// With no stored callback the application quits. In either case the popup then closes and the
    /// progress labels come back.
    /// </summary>
    private void onBtnOk(GameObject o)
    {
        if (onClickOKButton != null)
        {
            onClickOKButton();
        }
        else
        {
            Application.Quit();
        }

        layer_Confirm.gameObject.SetActive(false);
        texture_Txt.gameObject.SetActive(true);
        text_Up.gameObject.SetActive(true);
        text_Down.gameObject.SetActive(true);
    }

    /// <summary>
    /// Cancel closes the popup without turning the progress labels back on.
    /// </summary>
    private void onBtnCancel(GameObject o)
    {
       if (onClickCancelButton != null)
       {
           onClickCancelButton();
       }
       layer_Confirm.gameObject.SetActive(false);
    }
	
}
