/*
 * Drives the login screen, which has three layers (update progress, login form, server list) plus
 * a debug input panel inside the login layer. After OnShowSelf hides every layer, the caller shows
 * one: OnUpdateStart and OnChangeUpdateText report patch progress, and OnLoginStart takes the
 * server list, restores the remembered server and user, and opens the login form. Picking a server
 * in the scroll list or the last-server frame sets currentServer and returns to the form.
 * LoginGame checks the server state, saves the choice to PlayerPrefs and hands off to UILogic.
 * When the character data reply arrives, the game switches to the home state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Elvaro.Proto;

class SUILogin : SUIWidget
{
    /// <summary>
    /// SetCurrentUserName cuts mUserID to this many characters, so a 40-character id keeps its
    /// first 32.
    /// </summary>
    private const int maxNameLength = 32;

    // 背景
    private UITexture spBg;
    /// <summary>
    /// Ratio from the 1280x720 design size to the current screen, recomputed by UpdateBGTexture.
    /// </summary>
    private float      adaptScale = 1f;


	// 更新版本
	private UILabel	   labelVersion;
	private GameObject layerUpdate;
	private UILabel    labelUpdate;

	// 登录页面
	private GameObject layerLogin;
	private UILabel    labelName;
	private UILabel    labelServer;
	private SUIImageButton btnLogin;
	private SUIImageButton btnName;
	private SUIImageButton btnServer;
    
    // DEBUG输入框
    private GameObject layerDebug;
    private SUIImageButton btnDebug;
	private UIInput   inputName;
	private UIInput   inputIp;
	private UIInput   inputPort;
	private UIInput   inputModel;
	private UIInput   inputRep;
    private bool isDebugShow;

	// 区服列表
	private GameObject layerServer;
	private GameObject frameLastServer;
	private UILabel labelLastServer;
	private GameObject dragPanel;
	private GameObject gridObj;

	private List<ServerData> serverList;
	/// <summary>
	/// Servers from serverList that the scroll list may show, rebuilt by SetServerList; scroll cell
	/// indexes point into this list, not into serverList.
	/// </summary>
	private List<ServerData> mCanServerList;
	private ServerData       currentServer;
	private ServerData       lastServer;
    /// <summary>
    /// Created the first time the debug panel opens, then edited in place by the ip and port
    /// inputs.
    /// </summary>
    private ServerData       customServer;

	private string mUserID;
    private string mUserName;
	private string mSissionID;

    // 平台标记
    private bool     isReadyLogin;

    // Ngui上面的东西
    private SUIScrollView mScrollView;
    private GameObject    mMask;

    // 渲染特效
    private SUIRenderEffect noise;
    private SUIRenderEffect effect0;
    private SUIRenderEffect effect1;

	public SUILogin()
	{
		mCanServerList = new List<ServerData>();
		serverList = new List<ServerData>();
	}

	// 加载更新按钮
	public void OnUpdateStart()
	{
		layerLogin.SetActive(false);
		layerUpdate.SetActive(true);
		layerServer.SetActive(false);
	}

	public void OnChangeUpdateText( string strUpdateText)
	{
		labelUpdate.text = strUpdateText;
	}

	/// <summary>
	/// The list must hold at least one entry, because the fallback below reads index 0 when no
	/// saved server matches.
	/// </summary>
	public void OnLoginStart( List<ServerData> serverList_)
	{
		layerUpdate.SetActive(false);
		layerLogin.SetActive(true);
        // On the open platform the debug controls are hidden and a platform login is started if
        // none is active yet; the result comes back later through OnUserChange.
        if(PlatformMngr.GetInstance().IsOpenPlatform())
        {
            btnDebug.gameObject.SetActive(false);
            layerDebug.SetActive(false);
            if(!PlatformMngr.GetInstance().IsLogined())
            {
                PlatformMngr.GetInstance().Login();
            }
        }

        this.labelVersion.text = string.Format("v {0}", RunParam.GetInstance().clientVersion);
		this.serverList          = serverList_;
		this.inputModel.value    = RunParam.GetInstance().runMode.ToString();
        this.inputRep.value      = RunParam.GetInstance().rep;
        SetCurrentUserName();

        // A missing key leaves an empty string, so the length check below skips the search and the
        // first server becomes the default.
        string last_ip = string.Empty;
		if (PlayerPrefs.HasKey ("last_ip"))
		{
			last_ip = PlayerPrefs.GetString ("last_ip");
		}

		string last_port = string.Empty;
		if (PlayerPrefs.HasKey ("last_port"))
		{
			last_port = PlayerPrefs.GetString ("last_port");
		}

		// A saved server counts only if both ip and port match one entry; it then becomes both the
		// current and the last server.
		bool bFindLast = false;
        if (last_ip != null && 0 < last_ip.Length)
        {
            for (int i = 0; i < this.serverList.Count; ++i)
            {
                ServerData tmp = this.serverList[i];

                if (last_ip == tmp.ip && last_port == tmp.port)
                {
                    bFindLast = true;
                    this.currentServer = tmp;
                    this.lastServer = tmp;
                    break;
                }
            }
        }

		if (!bFindLast)
		{
		    // 设置缺省值
            this.currentServer = this.serverList[0];
            this.lastServer = this.serverList[0];
		}

        // The notice dialog opens only when some text has been set on it.
        if (!string.IsNullOrEmpty(SUILoginNotice.GetInstance().getString()))
        {
            SUILoginNotice.GetInstance().ShowSelf();
        }

		SetServerList();

		ShowLogin();
    }

    /// <summary>
    /// Sizes the background in UI units at a fixed 16:9 ratio. For a 2400x1080 screen, adaptScale
    /// is 1.5, width is (1920+2)/1.5 = 1281 and height is 1082/1.5 = 721. For 1024x768, adaptScale
    /// is 0.8, width is 1026/0.8 = 1282 and height is (576+2)/0.8 = 722.
    /// </summary>
    void UpdateBGTexture ()
    {
        float resolutionRat = (float)Screen.width / (float)Screen.height;
        float srcResolutionRat = 1280.0f / 720.0f;

        // True when the screen is wider than 16:9; the height then sets the scale. Otherwise the
        // width sets it.
        bool cutHor = resolutionRat > srcResolutionRat;

        if (cutHor)
        {
            adaptScale = (float)(Screen.height) / 720.0f;
            spBg.width = (int)(((float)(Screen.height) * srcResolutionRat + 2.0f) / adaptScale);
            spBg.height = (int)(((float)(Screen.height) + 2.0f) / adaptScale);
        }
        else
        {
            adaptScale = (float)(Screen.width) / 1280.0f;
            spBg.width = (int)(((float)(Screen.width) + 2.0f) / adaptScale);
            spBg.height = (int)(((float)(Screen.width) / srcResolutionRat + 2.0f) / adaptScale);
        }
    }

    // 设置当前区服
    public void SetCurrentServer( ServerData serverData_)
    {
        currentServer = serverData_;
    }

    /// <summary>
    /// The server state is also the index into LogicDef.serverStateColor, whose format string wraps
    /// the name plus the localized state suffix.
    /// </summary>
    public string GetServerName(ServerData date_)
    {
        int _state = (int)date_.state;
        switch (_state)
        {
            case (int)SERVER_STATE.SERVER_STATE_CLOSE:
                return string.Format(LogicDef.serverStateColor[_state], date_.name + DataMngr.GetText("UI_TXT_SERVER_CLOSE"));
            case (int)SERVER_STATE.SERVER_STATE_REPAIR:
                return string.Format(LogicDef.serverStateColor[_state], date_.name + DataMngr.GetText("UI_TXT_SERVER_REPAIR"));
            case (int)SERVER_STATE.SERVER_STATE_RECOMMEND:
                return string.Format(LogicDef.serverStateColor[_state], date_.name + DataMngr.GetText("UI_TXT_SERVER_RECOMMEND"));
            case (int)SERVER_STATE.SERVER_STATE_FLUENCY:
                return string.Format(LogicDef.serverStateColor[_state], date_.name + DataMngr.GetText("UI_TXT_SERVER_FLUENCY"));
            case (int)SERVER_STATE.SERVER_STATE_BUSY:
                return string.Format(LogicDef.serverStateColor[_state], date_.name + DataMngr.GetText("UI_TXT_SERVER_BUSY"));
            case (int)SERVER_STATE.SERVER_STATE_FULL:
                return string.Format(LogicDef.serverStateColor[_state], date_.name + DataMngr.GetText("UI_TXT_SERVER_FULL"));
            case (int)SERVER_STATE.SERVER_STATE_INVISIBLE:
                return string.Format(LogicDef.serverStateColor[_state], date_.name + DataMngr.GetText("UI_TXT_SERVER_INVISIBLE"));
            // States outside the listed cases give an empty label.
            default:
                return string.Empty;
        }
    }

	/// <summary>
	/// Clearing isReadyLogin here stops a login from starting by itself once the user has gone back
	/// to the form.
	/// </summary>
	public void ShowLogin()
	{
        isReadyLogin = false;
		layerLogin.SetActive(true);
		layerServer.SetActive(false);

		labelServer.text = GetServerName(currentServer);

        // Off the platform, the name label copies the debug name input; on the platform it keeps
        // what SetCurrentUserName wrote.
        if (!PlatformMngr.GetInstance().IsOpenPlatform())
        {
            labelName.text = inputName.label.text;
        }
        
	}

	public void UpdateServerList()
	{
		SetServerList();
		ShowLogin();
	}

    /////////////////////////////////////////////////////////////////////
    // 初始化
    void InitComponents()
    {
        // Every lookup below expects the prefab's child paths to exist.
        Transform transform = wgInstance.GetComponent<Transform>();

        // 背景
        this.spBg = transform.FindChild("sp_bg").gameObject.GetComponent<UITexture>();
        UpdateBGTexture();

        // 版本
        this.labelVersion = transform.FindChild("label_version").gameObject.GetComponent<UILabel>();

		// 更新版本
		Transform trans_layerUpdate = transform.FindChild ("layerUpdate");
		this.layerUpdate = trans_layerUpdate.gameObject;
		this.labelUpdate = trans_layerUpdate.FindChild ("label_update").gameObject.GetComponent<UILabel> ();

		// 用户名，服务器
		Transform trans_layerLogin = transform.FindChild ("layerLogin");
		this.layerLogin = trans_layerLogin.gameObject;

		this.labelName = trans_layerLogin.FindChild ("user/label_user").gameObject.GetComponent<UILabel> ();
		this.labelServer = trans_layerLogin.FindChild ("server/label_server").gameObject.GetComponent<UILabel> ();

		this.btnName=trans_layerLogin.FindChild ("user/btnName").gameObject.GetComponent<SUIImageButton> ();
		this.btnName.onBtnClick = OnChangeName;

		this.btnServer=trans_layerLogin.FindChild ("server/btnServer").gameObject.GetComponent<SUIImageButton> ();
		this.btnServer.onBtnClick = OnChangeServer;

		this.btnLogin=trans_layerLogin.FindChild ("btn_login").gameObject.GetComponent<SUIImageButton> ();
		this.btnLogin.onBtnClick = OnLoginGame;

		// Debug输入框		
		Transform trans_layerDebug = trans_layerLogin.FindChild ("layerDebug");
		this.layerDebug = trans_layerDebug.gameObject;

		// debug按钮
		this.btnDebug=trans_layerLogin.FindChild ("btn_debug").gameObject.GetComponent<SUIImageButton> ();
		this.btnDebug.onBtnClick = OnDebug;

		this.inputName  = trans_layerDebug.FindChild ("input_name").gameObject.GetComponent<UIInput> ();
        // Only the name, ip and port inputs get change handlers; the mode and rep inputs are read
        // only when LoginGame runs.
        EventDelegate.Add(inputName.onChange, new EventDelegate.Callback(OnSubmitName));
		this.inputIp    = trans_layerDebug.FindChild ("input_ip").gameObject.GetComponent<UIInput> ();
        EventDelegate.Add(this.inputIp.onChange, new EventDelegate.Callback(OnSubmitIp));
		this.inputPort  = trans_layerDebug.FindChild ("input_port").gameObject.GetComponent<UIInput> ();
        EventDelegate.Add(this.inputPort.onChange, new EventDelegate.Callback(OnSubmitPort));
		this.inputModel = trans_layerDebug.FindChild ("input_model").gameObject.GetComponent<UIInput> ();
		this.inputRep   = trans_layerDebug.FindChild ("input_rep").gameObject.GetComponent<UIInput> ();
        // The debug panel is hidden by scale zero, not by deactivation, so IsShowDebug can tween
        // it to full size and back.
        this.layerDebug.transform.localScale = Vector3.zero;
        isDebugShow = false;

		// 区服列表
		Transform trans_layerServer = transform.FindChild ("layerServer");
		layerServer = trans_layerServer.gameObject;

        mMask = trans_layerServer.FindChild("ui_dialog_bg").gameObject;

        // Clicking the dimmed backdrop of the server list returns to the login form.
        UIEventListener.Get(mMask).onClick = onClickBack;

		frameLastServer = trans_layerServer.FindChild ("last_server_frame").gameObject;
		labelLastServer = trans_layerServer.FindChild ("last_server_frame/label_nameLastServer").gameObject.GetComponent<UILabel> ();
        UIEventListener.Get(frameLastServer).onClick = OnLastServer;
        dragPanel = trans_layerServer.FindChild("panel_list/ui_drag_panel").gameObject;
        gridObj   = trans_layerServer.FindChild("panel_list/ui_drag_panel/ui_grid").gameObject;

        UIScrollView scrollView        = this.dragPanel.GetComponent<UIScrollView>();
        UIGrid       grid              = this.gridObj.GetComponent<UIGrid>();
        this.mScrollView = new SUIScrollView(scrollView, grid);
        int itemCount = this.mScrollView.GetItemCount();
        
        // Makes the number of cells the scroll view reports and gives each its slot index; the
        // cells are reused for list entries by way of getServerData.
        for (int i = 0; i < itemCount; ++i)
        {
            MyScrollItem cellItem = new MyScrollItem(this, grid.gameObject, i);
            this.mScrollView.AddItem(cellItem);
        }
    }

    void onClickBack(GameObject o)
    {
        ShowLogin();
    }

	// 设置玩家的当前玩家名
	void SetCurrentUserName()
	{
        // Resetting mUserID first means a platform user with no id falls through to the
        // empty-string branch below.
        this.mUserID = null;
        if (PlatformMngr.GetInstance().IsOpenPlatform())
        {
            this.mUserID     = PlatformMngr.GetInstance().mUserID;
            this.mSissionID  = PlatformMngr.GetInstance().mSessionID;
            this.mUserName   = PlatformMngr.GetInstance().mUserName;
        }
        if(string.IsNullOrEmpty(this.mUserID))   
        {
            if (!PlatformMngr.GetInstance().IsOpenPlatform())
            {
                this.mUserID = RunParam.GetInstance().userName;
            }
            else
            {
                this.mUserID = string.Empty;
            }
        }

        // The cut runs after the fallbacks, so it applies to both platform and local ids.
        if (maxNameLength < this.mUserID.Length)
        {
            this.mUserID = this.mUserID.Substring(0, maxNameLength);
        }
        // With no display name, the (possibly shortened) id is shown instead.
        if(string.IsNullOrEmpty(this.mUserName))   
        {
            this.mUserName = this.mUserID;
        }
        // A null session becomes empty so UILogic.Login always gets a string.
        if (string.IsNullOrEmpty(this.mSissionID))
        {
            this.mSissionID = string.Empty;
        }

        this.inputName.value = this.mUserName;
        
        this.labelName.text = this.mUserName;
	}

    // 显示或隐藏Debug输入框
    private void IsShowDebug(bool isShow_)
    {
        // Both directions tween the scale over 0.2 seconds; isDebugShow is set at once, so OnDebug
        // toggles against the target state.
        isDebugShow = isShow_;
        if (isDebugShow)
        {
            Vector3 endPos = new Vector3(1, 1, 1);
            TweenScale tweenScale = TweenScale.Begin(this.layerDebug, 0.2f, endPos);
            tweenScale.method = UITweener.Method.EaseIn;

            // On first open, a custom entry is built from RunParam's ip and port and appended to
            // serverList; the list and form are redrawn so it can be picked.
            if (this.customServer == null)
            {
                this.customServer = new ServerData();
                this.customServer.ip = RunParam.GetInstance().ip;
                this.customServer.port = RunParam.GetInstance().port;
                this.customServer.name = "自定义";
                this.customServer.state = SERVER_STATE.SERVER_STATE_FLUENCY;
                this.serverList.Add(this.customServer);

                SetServerList();
                ShowLogin();

                // customServer already exists here, so the change handlers these assignments may
                // fire can write into it.
                this.inputIp.value = RunParam.GetInstance().ip;
                this.inputPort.value = RunParam.GetInstance().port;
            }
            
        }
        else
        {
            Vector3 startPos = new Vector3(0, 0, 0);
            TweenScale tweenScale = TweenScale.Begin(this.layerDebug, 0.2f, startPos);
            tweenScale.method = UITweener.Method.EaseIn;
        }
    }

    // 隐藏所有layer
    private void HideAllLayer()
    {
        layerLogin.SetActive(false);
        layerUpdate.SetActive(false);
        layerServer.SetActive(false);
    }

    // 设置区服页面
	private void ShowServerList()
	{
		layerLogin.SetActive(false);
		layerUpdate.SetActive(false);
		layerServer.SetActive(true);
	}

    // 设置区服列表
    private void SetServerList()
    {
		// SetServerList activates the server layer itself; callers that want the form call
		// ShowLogin afterwards, which hides it again.
		layerServer.SetActive(true);
		this.mCanServerList = new List<ServerData> ();
		// Invisible servers are skipped unless RunParam.showInvisibleServer is set; for example,
		// three servers with one invisible give two cells.
		for (int i = 0; i < this.serverList.Count; ++i)
		{
			// 放入测试区服
			if (RunParam.GetInstance ().showInvisibleServer ||
				this.serverList [i].state != SERVER_STATE.SERVER_STATE_INVISIBLE) {
				this.mCanServerList.Add (this.serverList [i]);
			}
		}

        int fromIndex = -1;

        this.mScrollView.ShowToIndex(fromIndex, mCanServerList.Count);

		// The last-server frame shows only when a last server is known.
		if (this.lastServer == null) {
			frameLastServer.SetActive (false);
		}
		else
		{
			frameLastServer.SetActive (true);
			labelLastServer.text = GetServerName(lastServer);
		}
    }

    // 登陆游戏
    void LoginGame()
    {
        string ip_ = currentServer.ip;
        string port_ = currentServer.port;
        string server_id_ = currentServer.serverId;
        string model_ = inputModel.value;
        string rep_ = inputRep.value;

        // On the open platform the debug mode and rep values are replaced by mode "1" and an empty
        // rep.
        if (PlatformMngr.GetInstance().IsOpenPlatform())
        {
            model_ = 1.ToString();
            rep_ = string.Empty;
        }

		// Closed servers are always refused; servers under repair are refused unless
		// showInvisibleServer is set.
		if(currentServer.state == SERVER_STATE.SERVER_STATE_CLOSE || (currentServer.state == SERVER_STATE.SERVER_STATE_REPAIR && !RunParam.GetInstance().showInvisibleServer))
		{
			SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_LOGIN_SERVER_UNCONNECTED"));
			return;
		}

		// ip and port are saved only for servers that are not invisible, so OnLoginStart never
		// restores an invisible one; id and name are saved every time.
		if (currentServer.state != SERVER_STATE.SERVER_STATE_INVISIBLE)
		{
			PlayerPrefs.SetString ("last_ip", ip_);
			PlayerPrefs.SetString ("last_port", port_);
		}
		PlayerPrefs.SetString("last_server_id", server_id_);
		PlayerPrefs.SetString("last_server_name", currentServer.name);

        // 登陆服务器
        Platform _platform = PlatformMngr.GetInstance().mChannel;
		// The waiting dialog opens before the request; CHARACTER_DATA_LOAD_REPLY then leads to
		// OnDataLoadOver.
		SUIWaiting.GetInstance().ShowSelf();
        UILogic.GetInstance().Login(model_, ip_, port_, this.mUserID, this.mSissionID, rep_, _platform);
    }

    private ServerData getServerData(int index)
    {
        // Any index outside mCanServerList gives null; with 5 entries, indexes 5 and -1 both do.
        if ((this.mCanServerList.Count - 1) < index || index < 0)
        {
            return null;
        }
        return this.mCanServerList[index];
    }

    #region 抽象类方法实现
    /////////////////////////////////////////////////////////////////////
    // 抽象类方法实现
    protected override bool OnInit(GameObject parent)
    {
        if (!this.CreateByRes("UI/widgets/ui_login/ui_login", parent))
        {
            return false;
        }

        if (null == base.wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_login]");
            return false;
        }

        // The widget survives scene loads, so the same instance can serve later logins.
        UnityEngine.Object.DontDestroyOnLoad(base.wgInstance);

        // 初始化所有组件
        InitComponents();

        MoveToCenter();
        InitAnchor();
        SUITools.SetLabelLocalization(base.wgInstance.transform);

        // The widget starts inactive; OnShowSelf and the OnUpdateStart or OnLoginStart calls
        // decide what becomes visible.
        NGUITools.SetActive(wgInstance, false);

        // The three render effects exist only above LOW graphics mode; OnShowSelf and OnHideSelf
        // skip them unless all are present.
        if (GlobalMngr.GetInstance().gfxMode != SettingLevelEnum.LOW)
        {
            noise = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_login_noise");
            effect0 = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_login_effect_0");
            effect1 = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_login_effect_1");
        }

        return true;
    }

    protected override void OnFinish()
    {
        this.serverList.Clear();
        this.serverList = null;
		mCanServerList.Clear();
		mCanServerList = null;

        mScrollView.OnFinish();
        SUIRenderTextureMngr.GetInstance().RemoveUnit(this.noise);
        SUIRenderTextureMngr.GetInstance().RemoveUnit(this.effect0);
        SUIRenderTextureMngr.GetInstance().RemoveUnit(this.effect1);
        this.noise = null;
        this.effect0 = null;
        this.effect1 = null;
    }

    protected override bool OnRefresh()
    {
        this.mScrollView.OnRefresh();
        return true;
    }

    protected override void OnShowSelf()
    {
        // Every layer starts hidden, so the caller must next call OnUpdateStart or OnLoginStart.
        HideAllLayer();
        RegisterMsg(UIMsgEnum.PLATFORM_LOGIN_RESULT, OnUserChange);
        RegisterMsg(UIMsgEnum.CHARACTER_DATA_LOAD_REPLY, OnDataLoadOver);

        // The effect textures are bound to the background material by the names noiseTex,
        // effectTex0 and effectTex1.
        if (noise != null && effect0 != null && effect1 != null && spBg != null)
        {
            noise.Enable();
            effect0.Enable();
            effect1.Enable();

            noise.Play();
            effect0.Play();
            effect1.Play();

            UITexture loginBGUITexture = spBg.GetComponent<UITexture>();

            if (loginBGUITexture != null)
            {
                Material loginBGMaterial = loginBGUITexture.material;

                if (loginBGMaterial != null)
                {
                    loginBGMaterial.SetTexture("noiseTex", noise.texture);
                    loginBGMaterial.SetTexture("effectTex0", effect0.texture);
                    loginBGMaterial.SetTexture("effectTex1", effect1.texture);
                }
            }
        }
    }

    protected override void OnHideSelf()
    {
        UnregisterMsg(UIMsgEnum.PLATFORM_LOGIN_RESULT, OnUserChange);
        UnregisterMsg(UIMsgEnum.CHARACTER_DATA_LOAD_REPLY, OnDataLoadOver);
        // Clearing the id and session here makes the next OnLoginStart read them again through
        // SetCurrentUserName.
        this.mUserID = null;
        this.mSissionID = null;

        if (noise != null && effect0 != null && effect1 != null && spBg != null)
        {
            noise.Stop();
            effect0.Stop();
            effect1.Stop();

            noise.Disable();
            effect0.Disable();
            effect1.Disable();
        }
    }
    #endregion

    #region 事件相关
    /////////////////////////////////////////////////////////////////////
    // 事件相关
    void OnSubmitIp()
    {
        if (PlatformMngr.GetInstance().IsOpenPlatform())
        {
            return;
        }
        // This writes into customServer, which IsShowDebug creates when the panel first opens.
        this.customServer.ip = this.inputIp.value;
    }

    void OnSubmitPort()
    {
        if (PlatformMngr.GetInstance().IsOpenPlatform())
        {
            return;
        }
        this.customServer.port = this.inputPort.value;
    }

    void OnSubmitName()
    {
        if (PlatformMngr.GetInstance().IsOpenPlatform())
        {
            return;
        }
        this.labelName.text = this.inputName.value;
        this.mUserID = this.inputName.value;
        this.mUserName = this.mUserID;
    }

    #region 按钮点击
    void OnLoginGame(GameObject eventObj)
    {
        // If the platform user is not logged in yet, this starts the platform login and sets
        // isReadyLogin, so OnUserChange logs in once the platform reports success.
        if (PlatformMngr.GetInstance().IsOpenPlatform() && !PlatformMngr.GetInstance().IsLogined())
        {
            PlatformMngr.GetInstance().Login();
            this.isReadyLogin = true;
            return;
        }
        LoginGame();
    }
    
    void OnChangeName(GameObject eventObj)
    {
        this.isReadyLogin = false;
        if (PlatformMngr.GetInstance().IsOpenPlatform())
        {
            PlatformMngr.GetInstance().Login();
        }
        else
        {
            // 显示Debug
            IsShowDebug(true);
			SUITips.GetInstance().ShowWithMsg("← Input");
        }
    }

    void OnChangeServer(GameObject eventObj)
    {
        ShowServerList();
    }

    void OnDebug(GameObject eventObj)
    {
        if (isDebugShow)
        {
            IsShowDebug(false);
        }
        else
        {
            IsShowDebug(true);
        }
    }

    void OnCloseServer(GameObject eventObj)
    {
        this.ShowLogin ();
    }

    void OnLastServer(GameObject eventObj)
    {
        this.currentServer = this.lastServer;
        this.ShowLogin ();
    }
    #endregion

    private void OnUserChange(object eventParam, Subject subject)
    {
        if (PlatformMngr.GetInstance().IsOpenPlatform())
        {
            this.SetCurrentUserName();
            // A pending login from OnLoginGame runs only once the platform confirms the login, and
            // the flag is cleared first so it runs once.
            if (this.isReadyLogin)
            {
                if (PlatformMngr.GetInstance().IsLogined())
                {
                    this.isReadyLogin = false;
                    LoginGame();
                }
            }
        }
    }

    private void OnDataLoadOver(object eventParam, Subject subject)
    {
        // The character data reply ends the login flow by switching the game to the HOME state.
        Game.GetInstance().ChangeState((int)GameStateEnum.HOME);
    }

    #endregion

    /// <summary>
    /// One reusable row in the server list; the scroll view sets currIndex and calls UpdateItemData
    /// to bind the row to an entry in mCanServerList.
    /// </summary>
    class MyScrollItem : SUIScrollItem
    {
        private SUILogin pUIThis;

        private UILabel labelName;
        private SUIImageButton btnSelected;

        public MyScrollItem(SUILogin pThis_, GameObject parent, int index)
        {
            this.pUIThis = pThis_;
            this.itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_login/ui_server_cell", parent);

            this.itemObject.name = String.Format("ui_item_{0}", index);

            Transform transform = this.itemObject.transform;
            // 标签
            this.labelName = transform.FindChild("label_name").gameObject.GetComponent<UILabel>();

            // 按钮
            this.btnSelected = this.itemObject.GetComponent<SUIImageButton>();
            this.btnSelected.onBtnClick = OnPick;
        }

        override public void UpdateItemData()
        {
            ServerData serverData = this.pUIThis.getServerData(this.currIndex);
            // Rows past the end of the filtered list are hidden instead of destroyed, so they can
            // be reused when the list grows.
            if (serverData == null)
            {
                this.itemObject.SetActive(false);
                return;
            }
            this.itemObject.SetActive(true);
            this.labelName.text = pUIThis.GetServerName(serverData);
        }

        override public void Finish()
        {
            GameObject.Destroy(this.itemObject);
            this.itemObject = null;
        }

        private void OnPick(GameObject eventObj)
        {
            // Picking a row selects the entry at its index in the filtered list and returns to the
            // login form.
            this.pUIThis.SetCurrentServer(this.pUIThis.mCanServerList[this.currIndex]);
            this.pUIThis.ShowLogin();
        }
    }
}
