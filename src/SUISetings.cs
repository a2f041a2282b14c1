/*
 * Settings panel kept as a lazily created singleton. Its buttons toggle music, open the hero and
 * equipment collection screens, the code dialog and notices, open the platform user center, return
 * to login, or close the panel. Each time it is shown, it writes collected counts against totals
 * and picks the music switch sprite from the mute flag. OnFinish clears the singleton, so the next
 * GetInstance builds a new widget.
 */
using System.Collections.Generic;
using UnityEngine;

internal class SUISetings : SUIWidget
{
    private static SUISetings mInstance = null;

    /// <summary>
    /// Creates the widget through SUIMngr on the first call, or after OnFinish has cleared
    /// mInstance. There is no locking.
    /// </summary>
    public static SUISetings GetInstance()
    {
        if (mInstance == null)
            mInstance = SUIMngr.GetInstance().CreateWidget<SUISetings>();

        return mInstance;
    }

    private SUICDKEY uiCdKey;

    private UISprite spMusic;
    private UILabel label_manualChar_num;
    private UILabel label_manualEquip_num;

    private GameObject btnUser;

    private void InitComponents()
    {
        Transform fromInstance = wgInstance.GetComponent<Transform>();

        SUIImageButton bgButton = fromInstance.FindChild("sp_bg").gameObject.GetComponent<SUIImageButton>();
        bgButton.onBtnClick = OnSpBgbtn;
        // The background is a button stretched two units past the full screen size in each
        // direction, and tapping it hides the panel.
        UIWidget widget = bgButton.gameObject.transform.GetComponent<UIWidget>();
        widget.width = (int)(SUIMngr.GetInstance().GetFullWidth() + 2);
        widget.height = (int)(SUIMngr.GetInstance().GetFullHeight() + 2);

        spMusic = fromInstance.FindChild("content_music/sp_music").gameObject.GetComponent<UISprite>();
        SUIImageButton btnMusic = fromInstance.FindChild("content_music/sp_music").gameObject.GetComponent<SUIImageButton>();
        btnMusic.onBtnClick = OnBtnMusic;

        SUIImageButton manualCharButton = fromInstance.FindChild("content_manual_character/sp_manual").gameObject.GetComponent<SUIImageButton>();
        manualCharButton.onBtnClick = OnBtnManualCharacter;

        SUIImageButton mannualEquipButton = fromInstance.FindChild("content_manual_equipment/sp_manual").gameObject.GetComponent<SUIImageButton>();
        mannualEquipButton.onBtnClick = OnBtnManualEquipment;

        SUIImageButton cdkeyButton = fromInstance.FindChild("layer_bottom/btn_CDKEY").gameObject.GetComponent<SUIImageButton>();
        cdkeyButton.onBtnClick = OnBtnCDKEY;

        SUIImageButton backLoginButton = fromInstance.FindChild("layer_bottom/btn_back_login").gameObject.GetComponent<SUIImageButton>();
        backLoginButton.onBtnClick = OnBtnBackLogin;

        SUIImageButton noticeButton = fromInstance.FindChild("layer_bottom/btn_notice").gameObject.GetComponent<SUIImageButton>();
        noticeButton.onBtnClick = OnBtnNotece;

        SUIImageButton backGameButton = fromInstance.FindChild("layer_bottom/btn_back_game").gameObject.GetComponent<SUIImageButton>();
        backGameButton.onBtnClick = OnBtnBackGame;

        btnUser = fromInstance.FindChild("layer_bottom/btn_user_center").gameObject;
        SUIImageButton btnUserButton = btnUser.GetComponent<SUIImageButton>();
        btnUserButton.onBtnClick = OnBtnUser;
        // Hidden when the platform reports no user button. The click handler stays attached either
        // way.
        if (!PlatformMngr.GetInstance().showUserButton)
        {
            btnUser.SetActive(false);
        }

        label_manualChar_num = fromInstance.FindChild("content_manual_character/label_manual_num").gameObject.GetComponent<UILabel>();
        label_manualEquip_num = fromInstance.FindChild("content_manual_equipment/label_manual_num").gameObject.GetComponent<UILabel>();

        // The code dialog is created once here and reused on every press of OnBtnCDKEY.
        uiCdKey = SUIMngr.GetInstance().CreateWidget<SUICDKEY>();
    }

    protected override bool OnInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_settings/ui_settings", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_settings]");
            return false;
        }

        SetDepth(UI_LAYER_SPECIAL);
        // DontDestroyOnLoad keeps the panel object alive across scene loads, so the same instance
        // is reused between scenes.
        Object.DontDestroyOnLoad(wgInstance);

        InitComponents();

        MoveToCenter();
        InitAnchor();

        // Registered as a pop widget and localized, then deactivated so it stays hidden until
        // ShowSelf.
        SUIMngr.GetInstance().PushPopWidget(this);

        SUITools.SetLabelLocalization(wgInstance.transform);
        NGUITools.SetActive(wgInstance, false);

        return true;
    }

    protected override void OnShowSelf()
    {
        HashSet<int> chars = Game.GetInstance().home.logicMainChar.myCollection.GetHeroCollection();
        // Shows collected against total, for example 12 of 80 heroes gives "(12/80)". The totals
        // come from the sort singletons.
        label_manualChar_num.text = string.Format("({0}/{1})", chars.Count, SUIManualCharSort.GetInstance().numChar);
        HashSet<int> equips = Game.GetInstance().home.logicMainChar.myCollection.GetEquipCollection();
        label_manualEquip_num.text = string.Format("({0}/{1})", equips.Count, SUIManualEquipSort.GetInstance().numEquip);

        if (RunParam.GetInstance().MusicMute)
        {
            spMusic.spriteName = "switch_music_1";
        }
        else
        {
            spMusic.spriteName = "switch_music_0";
        }
    }

    protected override void OnFinish()
    {
        mInstance = null;
    }

    protected override bool OnRefresh()
    {
        return true;
    }

    private void OnBtnCDKEY(GameObject eventObj)
    {
        uiCdKey.ShowSelf();
    }

    private void OnBtnNotece(GameObject eventObj)
    {
        HideSelf();
        // The panel is hidden first. With no login notices, a tip is shown instead of the notice
        // window.
        if (Game.GetInstance().home.logicMainChar.myNotice.loginNotice.Count != 0)
        {
            Game.GetInstance().uiNotice.ShowSelf();
        }
        else
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_NO_BULLETIN"));
        }
    }

    private void OnBtnBackGame(GameObject eventObj)
    {
        HideSelf();
    }

    private void OnBtnBackLogin(GameObject eventObj)
    {
        // Sends the logout statistic before UILogic returns to the version check state. The panel
        // is not hidden here.
        PlatformMngr.GetInstance().LogoutGameStatistic();
        UILogic.GetInstance().ToVersionCheckState();
    }

    private void OnBtnManualCharacter(GameObject eventObj)
    {
        HideSelf();
        SUIManualCharacter ui = SUIMngr.GetInstance().CreateWidget<SUIManualCharacter>();
        // The new screen is registered on the character sort singleton before it is shown. The
        // equipment path does no such registration.
        SUIManualCharSort.GetInstance().uiSUIManualCharacter = ui;
        ui.ShowFromHome();
    }

    private void OnBtnManualEquipment(GameObject eventObj)
    {
        HideSelf();
        SUIManualEquipment ui = SUIMngr.GetInstance().CreateWidget<SUIManualEquipment>();
        ui.ShowFromHome();
    }

    private void OnBtnUser(GameObject eventObj)
    {
        PlatformMngr.GetInstance().UserCenter();
    }

    private void OnBtnMusic(GameObject eventObj)
    {
        // Flips music mute and sets sound to the same value, so one switch mutes or unmutes both.
        // Example: starting unmuted leaves both muted and shows switch_music_1.
        RunParam.GetInstance().MusicMute = !RunParam.GetInstance().MusicMute;
        RunParam.GetInstance().SoundMute = RunParam.GetInstance().MusicMute;
        if (RunParam.GetInstance().MusicMute)
        {
            spMusic.spriteName = "switch_music_1";
        }
        else
        {
            spMusic.spriteName = "switch_music_0";
        }
    }

    private void OnSpBgbtn(GameObject eventObj)
    {
        HideSelf();
    }
}
