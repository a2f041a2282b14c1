/*
 * Runs the game as one global instance that owns a table of state objects, one per GameStateEnum
 * value, and forwards each frame phase to whichever state is current. Start opens the
 * version-check state. Load brings up game data and the resource, render texture, animation,
 * model, effect, audio, scene, UI and network managers, then creates Battle and Home; Unload tears
 * these down and forgets every cached UI widget. Until Load runs, the loaded flag limits each
 * frame phase to the current state only, and afterwards Battle, Home and several managers are
 * updated as well. UI widgets are created through SUIMngr on first access and then cached.
 */
using UnityEngine;

// ------------------------------------------------------------
//
// game state enum

public enum GameStateEnum
{
    /// <summary>
    /// Values are used directly as indexes into the state table, and MAX_STATE sizes it, so a new
    /// state must go before MAX_STATE and also be registered in the constructor.
    /// </summary>
    VERSION_CHECK   ,
    VERSION_UPDATE  ,
    LOGIN           ,
    CHAR_CREATE     ,
    HOME            ,
    LEVEL_LOAD      ,
    BATTLE_BEGIN    ,
    EMBATTLE        ,
    REPLAY          ,
    BATTLE_END      ,
    MAX_STATE
}

// ------------------------------------------------------------
//
//

class Game
{
    // ------------------------
    //
    //

    private static Game
    _this = new Game ();

    /// <summary>
    /// The single instance is built when the type is initialized, so the constructor below runs
    /// before any caller can reach it.
    /// </summary>
    static public Game
    GetInstance ()
    {
        return _this;
    }

    // ------------------------
    //
    //

    private Game ()
    {
        // Every value from VERSION_CHECK to BATTLE_END gets a state object here, which PreUpdate
        // relies on when it calls BackgroundUpdate on every slot without a null check.
        stateArray[(int)GameStateEnum.VERSION_CHECK] = new VersionCheckState ();
        stateArray[(int)GameStateEnum.VERSION_UPDATE] = new UpdateState ();
        stateArray[(int)GameStateEnum.LOGIN] = new LoginState ();
        stateArray[(int)GameStateEnum.HOME] = new HomeState ();
        stateArray[(int)GameStateEnum.LEVEL_LOAD] = new LevelLoadState ();
        stateArray[(int)GameStateEnum.BATTLE_BEGIN] = new BattleBeginState ();
        stateArray[(int)GameStateEnum.EMBATTLE] = new EmbattleState ();
        stateArray[(int)GameStateEnum.REPLAY] = new ReplayState ();
        stateArray[(int)GameStateEnum.BATTLE_END] = new BattleEndState ();
        stateArray[(int)GameStateEnum.CHAR_CREATE] = new CharacterCreateState ();

        // RUN_MODE_NORMAL is bit 1, so IsInRunMode(RUN_MODE_NORMAL) is true by default and the
        // other mode bits are off.
        this.runMode                = RUN_MODE_NORMAL;
        this.versionCheckPassed     = true;
        // Only the type is recorded here; curState stays null, and no state's Start runs until
        // Start calls ChangeState.
        this.curStateType           = GameStateEnum.VERSION_CHECK;
        this.serverTime             = new ServerTime ();
    }
    
    // ------------------------

    public Home
    home
    { get; private set; }
    
    /// <summary>
    /// Stays null until Load; the frame methods and Unload call into it, so they depend on Load
    /// having run first.
    /// </summary>
    public Battle
    battle
    { get; private set; }
    
    /// <summary>
    /// Bit set of RUN_MODE_* flags, tested by IsInRunMode.
    /// </summary>
    public int
    runMode
    { get; set; }

    public bool
    versionCheckPassed
    { get; set; }

    /// <summary>
    /// Changed only by ChangeState when it receives a valid index.
    /// </summary>
    public GameStateEnum
        curStateType
    { get; private set; }
    
    public ServerTime
    serverTime
    { get; private set; }

    /// <summary>
    /// Created in Start, not lazily, and not cleared by ClearSUIWidgets, so it survives Unload.
    /// </summary>
    public SUIUpdateWin
    uiUpdate
    { get; private set; }
    
    // ------------------------
    
    public SUIBattle
    uiBattle
    {
        get
        {
            // Each widget getter follows this pattern: the first read asks SUIMngr to create the
            // widget and caches it, and later reads return the same object until ClearSUIWidgets
            // nulls the field, after which the next read creates a new one.
            if (this._uiBattle == null)
            {
                this._uiBattle = SUIMngr.GetInstance().CreateWidget<SUIBattle> ();
            }
            return _uiBattle;
        }
    }
    private SUIBattle _uiBattle;

    public SUIMain
    uiHome
    {
        get
        {
            if (this._uiHome == null)
            {
                this._uiHome = SUIMngr.GetInstance().CreateWidget<SUIMain> ();
            }
            return _uiHome;
        }
    }
    private SUIMain _uiHome;

    public SUIMap
    uiMap
    {
        get 
        {
            if ( this._uiMap == null )
            {
                this._uiMap = SUIMngr.GetInstance ().CreateWidget<SUIMap> ();
            }
            return _uiMap;
        }
    }
    private SUIMap _uiMap;

    public SUIGacha
    uiGacha
    {
        get
        {
            if (this._uiGacha == null)
            {
                this._uiGacha = SUIMngr.GetInstance().CreateWidget<SUIGacha> ();
            }
            return _uiGacha;
        }
    }
    private SUIGacha _uiGacha;

    public SUILevupGoDialog
    uilevelUPGoDialog
    {
        get
        {
            if (this._uilevelUPGoDialog == null)
            {
                this._uilevelUPGoDialog = SUIMngr.GetInstance().CreateWidget<SUILevupGoDialog> ();
            }
            return _uilevelUPGoDialog;
        }
    }
    private SUILevupGoDialog _uilevelUPGoDialog;

    public SUILogin
    uiLogin
    {
        get
        {
            if (this._uiLogin == null)
            {
                this._uiLogin = SUIMngr.GetInstance().CreateWidget<SUILogin> ();
            }
            return _uiLogin;
        }
    }
    private SUILogin _uiLogin;

    public SUICreateMainChar
    crateMainChar
    {
        get
        {
            if (this._crateMainChar == null)
            {
                this._crateMainChar = SUIMngr.GetInstance().CreateWidget<SUICreateMainChar> ();
            }
            return _crateMainChar;
        }
    }
    private SUICreateMainChar _crateMainChar;
    public SUIGmCmd
    uiGmCmd
    {
        get
        {
            if (this._uiGmCmd == null)
            {
                this._uiGmCmd = SUIMngr.GetInstance().CreateWidget<SUIGmCmd> ();
            }
            return _uiGmCmd;
        }
    }
    private SUIGmCmd _uiGmCmd;
    public SUICharacter
    uiCharacter
    {
        get
        {
            if ( this._uiCharacter == null )
            {
                this._uiCharacter = SUIMngr.GetInstance().CreateWidget<SUICharacter> ();
            }
            return _uiCharacter;
        }
    }
    private SUICharacter _uiCharacter;
    
    public SUICharacterList
    uiCharacterList
    {
        get
        {
            if ( this._uiCharacterList == null )
            {
                this._uiCharacterList = SUIMngr.GetInstance().CreateWidget<SUICharacterList> ();
            }
            return _uiCharacterList;
        }
    }
    private SUICharacterList _uiCharacterList;
    
    public SUICharacterSoul
    uiCharacterSoul
    {
        get
        {
            if ( this._uiCharacterSoul == null )
            {
                this._uiCharacterSoul = SUIMngr.GetInstance().CreateWidget<SUICharacterSoul> ();
            }
            return _uiCharacterSoul;
        }
    }
    private SUICharacterSoul _uiCharacterSoul;
    
    public SUIPackage
    uiPackage
    {
        get
        {
            if ( this._uiPackage == null )
            {
                this._uiPackage = SUIMngr.GetInstance().CreateWidget<SUIPackage> ();
            }
            return _uiPackage;
        }
    }
    private SUIPackage _uiPackage;
    
    public SUIEquipment
    uiEquipment
    {
        get
        {
            if ( this._uiEquipment == null )
            {
                this._uiEquipment = SUIMngr.GetInstance().CreateWidget<SUIEquipment> ();
            }
            return _uiEquipment;
        }
    }
    private SUIEquipment _uiEquipment;
    
    public SUIEquipmentSell
    uiEquipmentSell
    {
        get
        {
            if ( this._uiEquipmentSell == null )
            {
                this._uiEquipmentSell = SUIMngr.GetInstance().CreateWidget<SUIEquipmentSell> ();
            }
            return _uiEquipmentSell;
        }
    }
    private SUIEquipmentSell _uiEquipmentSell;
    
    public SUIMailBox
    uiMailBox
    {
        get
        {
            if ( this._uiMailBox == null )
            {
                this._uiMailBox = SUIMngr.GetInstance().CreateWidget<SUIMailBox> ();
            }
            return _uiMailBox;
        }
    }
    private SUIMailBox _uiMailBox;
    
    public SUIMailDialog
    uiMailDialog
    {
        get
        {
            if ( this._uiMailDialog == null )
            {
                this._uiMailDialog = SUIMngr.GetInstance().CreateWidget<SUIMailDialog> ();
            }
            return _uiMailDialog;
        }
    }
    private SUIMailDialog _uiMailDialog;

    public SUITaskList
    uiTask
    {
        get
        {
            if ( this._uiTask == null )
            {
                this._uiTask = SUIMngr.GetInstance().CreateWidget<SUITaskList> ();
            }
            return _uiTask;
        }
    }
    private SUITaskList _uiTask;

    public SUIRechargeAndVip
    uiRecharge
    {
        get
        {
            if ( this._uiRecharge == null )
            {
                this._uiRecharge = SUIMngr.GetInstance().CreateWidget<SUIRechargeAndVip> ();
            }
            return _uiRecharge;
        }
    }
    private SUIRechargeAndVip _uiRecharge;

    public SUIStoreWin
    uiStore
    {
        get
        {
            if ( this._uiStore == null )
            {
                this._uiStore = SUIMngr.GetInstance().CreateWidget<SUIStoreWin> ();
            }
            return _uiStore;
        }
    }
    private SUIStoreWin _uiStore;

    public SUIHonorStoreWin
    uiHonorStore
    {
        get
        {
            if ( this._uiHonorStore == null )
            {
                this._uiHonorStore = SUIMngr.GetInstance().CreateWidget<SUIHonorStoreWin> ();
            }
            return _uiHonorStore;
        }
    }
    private SUIHonorStoreWin _uiHonorStore;

    public SUIWanderStoreWin
    uiWanderStore
    {
        get
        {
            if ( this._uiWanderStore == null )
            {
                this._uiWanderStore = SUIMngr.GetInstance().CreateWidget<SUIWanderStoreWin> ();
            }
            return _uiWanderStore;
        }
    }
    private SUIWanderStoreWin _uiWanderStore;
    
    public SUIMainCharTalent
    uiMainCharTalent
    {
        get
        {
            if ( this._uiMainCharTalent == null )
            {
                this._uiMainCharTalent = SUIMngr.GetInstance().CreateWidget<SUIMainCharTalent> ();
            }
            return _uiMainCharTalent;
        }
    }
    private SUIMainCharTalent _uiMainCharTalent;
    
    public SUIFormationList
    uiFormationList
    {
        get
        {
            if ( this._uiFormationList == null )
            {
                this._uiFormationList = SUIMngr.GetInstance().CreateWidget<SUIFormationList> ();
            }
            return _uiFormationList;
        }
    }
    private SUIFormationList _uiFormationList;
    
    public SUIGirlGift
    uiGirlGift
    {
        get
        {
            if ( this._uiGirlGift == null )
            {
                this._uiGirlGift = SUIMngr.GetInstance().CreateWidget<SUIGirlGift> ();
            }
            return _uiGirlGift;
        }
    }
    private SUIGirlGift _uiGirlGift;

    public SUIActivity
    uiActivity
    {
        get
        {
            if ( this._uiActivity == null )
            {
                this._uiActivity = SUIMngr.GetInstance().CreateWidget<SUIActivity> ();
            }
            return _uiActivity;
        }
    }
    private SUIActivity _uiActivity;

    public SUIDay7ExtraActivity
    uiday7Activity
    {
        get
        {
            if ( this._uiday7Activity == null )
            {
                this._uiday7Activity = SUIMngr.GetInstance().CreateWidget<SUIDay7ExtraActivity> ();
            }
            return _uiday7Activity;
        }
    }
    private SUIDay7ExtraActivity _uiday7Activity;

    public SUINotice
    uiNotice
    {
        get
        {
            if ( this._uiNotice == null )
            {
                this._uiNotice = SUIMngr.GetInstance().CreateWidget<SUINotice> ();
            }
            return _uiNotice;
        }
    }
    private SUINotice _uiNotice;
    
    public SUIObtainDialog
    uiObtain
    {
        get
        {
            if ( this._uiObtain == null )
            {
                this._uiObtain = SUIMngr.GetInstance().CreateWidget<SUIObtainDialog> ();
            }
            return _uiObtain;
        }
    }
    private SUIObtainDialog _uiObtain;

    public SUILvupObtain
    uiLvupObtain
    {
        get 
        {
            if ( this._uiLvupObtain == null )
            {
                this._uiLvupObtain = SUIMngr.GetInstance().CreateWidget<SUILvupObtain> ();
            }
            return _uiLvupObtain;
        }
    }
    private SUILvupObtain _uiLvupObtain;

    public SUIQuit
    uiQuit
    {
        get
        {
            // Update reaches this getter on Escape, so the quit dialog is created the first time
            // Escape is pressed after loading.
            if ( this._uiQuit == null )
            {
                this._uiQuit = SUIMngr.GetInstance().CreateWidget<SUIQuit> ();
            }
            return _uiQuit;
        }
    }
    private SUIQuit _uiQuit;
    
    public SUIPvpWin
    uiPvp
    {
        get
        {
            if (this._uiPvp == null)
            {
                this._uiPvp = SUIMngr.GetInstance().CreateWidget<SUIPvpWin>();
            }
            return _uiPvp;
        }
    }
    private SUIPvpWin _uiPvp;

    public SUISetFormationWin
    uiSetFormationWin
    {
        get
        {
            if (this._uiSetFormationWin == null)
            {
                this._uiSetFormationWin = SUIMngr.GetInstance().CreateWidget<SUISetFormationWin>();
            }
            return _uiSetFormationWin;
        }
    }
    private SUISetFormationWin _uiSetFormationWin;

    public SUIJobList
    uiJobList
    {
        get
        {
            if (this._uiJobList == null)
            {
                this._uiJobList = SUIMngr.GetInstance().CreateWidget<SUIJobList>();
            }
            return _uiJobList;
        }
    }
    private SUIJobList _uiJobList;

    public SUIPiece
        uiPiece
    {
        get
        {
            if (this._uiPiece == null)
            {
                this._uiPiece = SUIMngr.GetInstance().CreateWidget<SUIPiece>();
            }
            return _uiPiece;
        }
    }
    private SUIPiece _uiPiece;
    
    public SUIDailyMissionMap
        uiDailyMissionMap
    {
        get
        {
            if ( this._uiDailyMissionMap == null )
            {
                this._uiDailyMissionMap = SUIMngr.GetInstance().CreateWidget<SUIDailyMissionMap>();
            }
            return _uiDailyMissionMap;
        }
    }
    private SUIDailyMissionMap _uiDailyMissionMap;

    public SUIDailyMission 
        uiDailyMission
    {
        get
        {
            if ( this._uiDailyMission == null )
            {
                this._uiDailyMission = SUIMngr.GetInstance().CreateWidget<SUIDailyMission>();
            }
            return _uiDailyMission;
        }
    }
    private SUIDailyMission _uiDailyMission;

    public SUIMissionWin
        uiMissionWin
    {
        get
        {
            if (this._uiMissionWin == null)
            {
                this._uiMissionWin = SUIMngr.GetInstance().CreateWidget<SUIMissionWin>();
            }
            return _uiMissionWin;
        }
    }
    private SUIMissionWin _uiMissionWin;


    public SUIBabelWin
        uiBabelWin
    {
        get
        {
            if (this._uiBabelWin == null)
            {
                this._uiBabelWin = SUIMngr.GetInstance().CreateWidget<SUIBabelWin>();
            }
            return _uiBabelWin;
        }
    }
    private SUIBabelWin _uiBabelWin;
    
    public SUISignWin
        uiSignWin
    {
        get
        {
            if (this._uiSignWin == null)
            {
                this._uiSignWin = SUIMngr.GetInstance().CreateWidget<SUISignWin>();
            }
            return _uiSignWin;
        }
    }
    private SUISignWin _uiSignWin;
    
    public SUIFirstChargeWin
        uiFirstChargeWin
    {
        get
        {
            if (this._uiFirstChargeWin == null)
            {
                this._uiFirstChargeWin = SUIMngr.GetInstance().CreateWidget<SUIFirstChargeWin>();
            }
            return _uiFirstChargeWin;
        }
    }
    private SUIFirstChargeWin _uiFirstChargeWin;

    // ------------------------

    public bool
    IsInRunMode ( int mode )
    {
        // Tests whether any of the given bits are set in runMode. Example: with runMode 1
        // (normal), mode 4 (anim edit) gives 1 & 4 = 0, so false; with runMode 5, it gives 4, so
        // true.
        return ( this.runMode & mode ) == 0 ? false : true;
    }

    public void
    ChangeState ( int state )
    {
        // The old state's End always runs first, even when the new index is invalid or names the
        // same state, so re-entering a state ends and then restarts it.
        if ( this.curState != null )
        {
            this.curState.End ();
        }

        // An out-of-range index such as -1 or MAX_STATE leaves no state running and keeps
        // curStateType at its previous value.
        if ( state >= 0 && state < this.stateArray.Length )
        {
            this.curStateType = (GameStateEnum)state;
            this.curState = this.stateArray[state];
            this.curState.Start ();
        }
        else
        {
            this.curState = null;
        }
    }
    
    // ------------------------

    GameState[]
        stateArray = new GameState[(int)GameStateEnum.MAX_STATE];

    /// <summary>
    /// The state whose per-frame hooks run; it is null before Start and after an invalid
    /// ChangeState, and every phase checks for that.
    /// </summary>
    private GameState
        curState;
    
    /// <summary>
    /// Set by Load and cleared by Unload; while false, the frame methods skip Battle, Home and the
    /// managers, which do not exist or are not ready yet.
    /// </summary>
    private bool
        loaded;
    
    // ------------------------

    public void Start ()
    {
        PlatformMngr.GetInstance().TmpStat_Start();

        // The update window is made before the first state starts, so the version-check state can
        // use it.
        this.uiUpdate               = new SUIUpdateWin ();

        this.ChangeState ( (int)GameStateEnum.VERSION_CHECK );
    }
    
    public void Quit ()
    {
        // Statistics are sent before Application.Quit, which ends the player only in a built
        // application.
        PlatformMngr.GetInstance().LogoutGameStatistic();
        PlatformMngr.GetInstance().ExitGameStatistic ();
        UnityEngine.Application.Quit ();
    }
    
    public void Load ()
    {
        // The flag is set before anything is created, so the flag alone does not show that loading
        // finished.
        this.loaded = true;

        // Data is read either from the server data path or, with the flag set to true, from
        // "Data"; the flag's meaning is defined by DataMngr.
        if ( RunParam.GetInstance().loadServerData == true )
        {
            DataMngr.InitMngr ( false, RunParam.GetInstance().serverDataPath );
        }
        else
        {
            DataMngr.InitMngr ( true, "Data" );
        }

        // The resource cache and render texture managers are loaded before the animation, model,
        // effect, audio and scene managers; SUIMngr is told resources are ready only after all of
        // these.
        ResCacheMngr.GetInstance().Load ();

        // rendertexture
        RenderTextureMngr.GetInstance().Load ();
        SUIRenderTextureMngr.GetInstance().Load ();

        AnimMngr.GetInstance().Load ();
        ModelMngr.GetInstance().Load ();
        EffectMngr.GetInstance().Load ();
        AudioMngr.GetInstance().Load ();
        SceneMngr.GetInstance().Load ();

        SUIMngr.GetInstance().OnResLoaded();
        NetMsg.GetInstance().Init();

        // Battle and Home are created last, after every manager they may use is loaded.
        this.battle                 = new Battle ();
        this.home                   = new Home ();
    }
    
    public void Unload ()
    {
        this.loaded = false;

        // Battle and Home are unloaded before the managers they use, the reverse of Load; calling
        // Unload before Load throws here because both are still null.
        this.battle.Unload ();
        this.home.Unload ();

        AnimMngr.GetInstance().Unload ();
        ModelMngr.GetInstance().Unload ();
        EffectMngr.GetInstance().Unload ();
        AudioMngr.GetInstance().Unload ();
        SceneMngr.GetInstance().Unload ();

        SUIRenderTextureMngr.GetInstance().Unload ();
        RenderTextureMngr.GetInstance().Unload();

        ResCacheMngr.GetInstance().Unload ();
        // After SUIMngr tears down its UI, the cached widget fields would point at finished
        // widgets, so ClearSUIWidgets nulls them and the getters build fresh ones next time.
        SUIMngr.GetInstance().FiniSUI();

        NetMsg.GetInstance().Fini();

        this.ClearSUIWidgets();
    }
    
    public void PreUpdate ()
    {
        // Every state gets BackgroundUpdate each frame, current or not, before the current state's
        // PreUpdate.
        for ( int i = 0; i != this.stateArray.Length; ++i )
        {
            this.stateArray[i].BackgroundUpdate ();
        }
        if ( this.curState != null )
        {
            this.curState.PreUpdate ();
        }
        if (this.loaded == false)
        {
            return;
        }
        
        this.battle.PreUpdate ();
        this.home.PreUpdate ();
    }
    
    public void Update ()
    {
        if (this.curState != null)
        {
            this.curState.Update ();
        }
        if (this.loaded == false)
        {
            // Before loading finishes, Escape quits straight away with no dialog.
            if (Input.GetKeyUp(KeyCode.Escape) == true)
            {
                this.Quit ();
            }
            return;
        }

        // After loading, Escape first goes to PlatformMngr.QuitGame, and the in-game quit dialog
        // is shown only when that call returns false.
        if (Input.GetKeyUp(KeyCode.Escape) == true && !PlatformMngr.GetInstance().QuitGame())
        {
            GetInstance().uiQuit.ShowSelf ();
        }
        this.battle.Update ();
        this.home.Update ();

        ResCacheMngr.GetInstance().Update ();
        // The network object may not exist yet, so its per-frame Update is guarded; NetMsg's own
        // Update runs later, in PostUpdate.
        if( NetMsg.GetInstance().net != null )
            NetMsg.GetInstance().net.Update();
    }
    
    public void PostUpdate ()
    {
        if (this.curState != null)
        {
            this.curState.PostUpdate ();
        }
        if (this.loaded == false)
        {
            return;
        }
        
        this.battle.PostUpdate ();
        this.home.PostUpdate ();

        // These managers are updated in this order once per frame, after the state, Battle and
        // Home have finished their PostUpdate, so the UI refresh sees this frame's game changes.
        RunParam.GetInstance().Update ();
        UILogic.GetInstance().Update ();
        TimerMngr.GetInstance().Update ();
        SUIRenderTextureMngr.GetInstance().Update ();
        SUIMngr.GetInstance().Refresh ();
        NetMsg.GetInstance().Update ();
    }

    public void PreLateUpdate ()
    {
        if (this.curState != null)
        {
            this.curState.PreLateUpdate ();
        }
        if (this.loaded == false)
        {
            return;
        }
        
        this.battle.PreLateUpdate ();
        this.home.PreLateUpdate ();
    }
    
    public void LateUpdate ()
    {
        if (this.curState != null)
        {
            this.curState.LateUpdate ();
        }
        if (this.loaded == false)
        {
            return;
        }
        
        this.battle.LateUpdate ();
        this.home.LateUpdate ();

        // Billboards and UI render textures update after the state, Battle and Home LateUpdate, so
        // they see the final positions for the frame.
        BillboardMngr.GetInstance().LateUpdate ();
        SUIRenderTextureMngr.GetInstance ().LateUpdate ();
    }
    
    public void PostLateUpdate ()
    {
        if (this.curState != null)
        {
            this.curState.PostLateUpdate ();
        }
        if (this.loaded == false)
        {
            return;
        }
        
        this.battle.PostLateUpdate ();
        this.home.PostLateUpdate ();
    }

    /// <summary>
    /// Nulls each cached widget field so its getter recreates the widget on next access; uiUpdate
    /// is not included.
    /// </summary>
    private void ClearSUIWidgets ()
    {
        this._uiCharacter = null;
        this._uiCharacterList = null;
        this._uiCharacterSoul = null;
        this._uiPackage = null;
        this._uiEquipment = null;
        this._uiEquipmentSell = null;
        this._uiMailBox = null;
        this._uiMailDialog = null;
        this._uiTask = null;
        this._uiRecharge = null;
        this._uiStore = null;
        this._uiHonorStore = null;
        this._uiWanderStore = null;
        this._uiMainCharTalent = null;
        this._uiFormationList = null;
        this._uiGirlGift = null;
        this._uiActivity = null;
        this._uiday7Activity = null;
        this._uiNotice = null;
        this._uiObtain = null;
        this._uiLvupObtain = null;
        this._uiQuit = null;
        this._uiPvp = null;
        this._uiJobList = null;
        this._uiPiece = null;
        this._uiDailyMissionMap = null;
        this._uiDailyMission = null;
        this._uiSetFormationWin = null;
        this._uiBattle = null;
        this._uiHome = null;
        this._uiMap = null;
        this._uiGacha = null;
        this._uilevelUPGoDialog = null;
        this._uiLogin = null;
        this._crateMainChar = null;
        this._uiGmCmd = null;
        this._uiMissionWin = null;
        this._uiBabelWin = null;
        this._uiSignWin = null;
        this._uiFirstChargeWin = null;
    }

    //------------------------
    //运行模式的宏定义


    public const int RUN_MODE_NORMAL = 1;

    /// <summary>
    /// Each run mode uses its own bit (1, 4 and 16), so modes can be combined with | and tested one
    /// at a time with IsInRunMode.
    /// </summary>
    public const int RUN_MODE_ANIM_EDIT = 1 << 2;

    public const int RUN_MODE_LOCAL_REP_0 = 1 << 4;


}
