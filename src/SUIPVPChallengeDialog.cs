/*
 * Shows a challenge dialog for one arena opponent. The right panel is filled from the stored
 * ArenaPlayer, and the left panel refreshes its own block data each time the dialog is shown.
 * Widgets are looked up once in OnDialogInit, so mainChar and both panels exist only after init
 * and until OnDialogFinish clears them. The challenge button checks the remaining daily fights,
 * asks UILogic to start the fight and hides the dialog. OnShowOtherDetails handles a fetched
 * detail reply by hiding the dialog and opening the character view.
 */
using UnityEngine;

internal class SUIPVPChallengeDialog : SUIDialog
{
    SUIImageButton challengeBtn;
    SUIChallengeContentLeft challengeContentLeft;
    SUIChallengeContentRight challengeContentRight;

    GameObject contentLeftObj;
    GameObject contentRightObj;

    LogicMainChar mainChar;

    Elvaro.Proto.ArenaPlayer arenaPlayer;

    public bool isVisible;

    public SUIPVPChallengeDialog() { }


    /// <summary>
    /// Looks the opponent up by mcID in the main character's arena data; mainChar is set in
    /// OnDialogInit, so this overload needs the dialog to be initialised first.
    /// </summary>
    public void ShowWithArenaPlayer(int mcID)
    {
        arenaPlayer = mainChar.myArena.GetPlayer(mcID);
        ShowWithArenaPlayer(arenaPlayer, true);
    }


    public void ShowWithArenaPlayer(Elvaro.Proto.ArenaPlayer player, bool fromArena)
    {
        arenaPlayer = player;
        ShowSelf();
    }


    protected override bool OnDialogInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_pvp/ui_challenge_dialog", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_challenge_dialog]");
            return false;
        }

        isVisible = false;
        mThisLayer = UI_LAYER_BELOW_DIALOG;
        mainChar = Game.GetInstance().home.logicMainChar;
        InitComponents();
        return true;
    }


    protected override bool OnDialogRefresh()
    {
        return true;
    }


    /// <summary>
    /// Runs on each show, so both panels reflect the player passed in by the latest
    /// ShowWithArenaPlayer call.
    /// </summary>
    protected override void OnDialogShowSelf()
    {
        challengeContentRight.UpdataContent(arenaPlayer);
        challengeContentLeft.UpdateBlockData();
    }


    protected override void OnDialogHideSelf()
    {

    }


    protected override void OnDialogHideTweenEnd()
    {
        UILogic.GetInstance().SetFormationChangeCharcters();
    }


    protected override void OnDialogFinish()
    {
        mainChar = null;
        arenaPlayer = null;
        challengeContentLeft = null;
        challengeContentRight = null;
    }


    void InitComponents()
    {
        Transform thisT = wgInstance.transform;
        contentLeftObj = thisT.FindChild("content_left").gameObject;
        challengeContentLeft = new SUIChallengeContentLeft(contentLeftObj);

        contentRightObj = thisT.FindChild("content_right").gameObject;
        challengeContentRight = new SUIChallengeContentRight(contentRightObj);

        challengeBtn = thisT.FindChild("btn_challenge").GetComponent<SUIImageButton>();
        challengeBtn.onBtnClick = PVPStartFight;
    }


    /// <summary>
    /// Remaining fights are the VIP limit minus today's count, e.g. a limit of 10 with 7 used
    /// leaves 3. At 0 or below, the quick-purchase prompt opens instead and the fight is refused.
    /// </summary>
    bool CheckPVPNum()
    {
        int challengeLimit = Game.GetInstance().home.logicMainChar.vipTemplate.arenaFightLimit - Game.GetInstance().home.logicMainChar.myArena.dailyFightCount;
        if(0 < challengeLimit)
        {
            return true;
        }
        else
        {
            SUIEasyPay.GetInstance().EasyPVPFight();
            return false;
        }
    }


    void PVPStartFight(GameObject _obj)
    {
        if(!CheckPVPNum())
        {
            return;
        }
        UILogic.GetInstance().SetFormationChangeCharcters();
        if(arenaPlayer != null)
        {
            SUIWaiting.GetInstance().ShowSelf();
            UILogic.GetInstance().ArenaStartFight(arenaPlayer.playerSP.mcID);
        }
        // The dialog closes even when no opponent is stored, in which case no fight request is
        // sent.
        HideSelf();
    }
    
    public void OnShowOtherDetails()
    {
        SUIWaiting.GetInstance().HideSelf();
        LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
        Elvaro.Proto.ViewOtherDetailReply data = mainChar.otherDetial;
        LogicChar ch = new LogicChar();
        string playerName = null;
        if (data != null)
        {
            bool isRole = false;
            // Picks the first character whose prototype equals the reply's charProtoID, and passes
            // the player name on only when that character is the main character. With no match,
            // the view gets an empty LogicChar with isRole false.
            for (int i = 0; i < data.detailInfo.charInfos.Count; i++)
            {
                Elvaro.Proto.CharDetailInfo cdi = data.detailInfo.charInfos[i];

                if (data.charProtoID == cdi.prototype)
                {
                    isRole = data.detailInfo.mainCharInstID == cdi.instanceID;
                    playerName = isRole ? data.detailInfo.playerName : null;
                    ch.instanceID = cdi.instanceID;
                    ch.prototype = cdi.prototype;
                    ch.charTemplate = DataMngr.GetCharTemplate(ch.prototype);

                    ch.SetLevel(cdi.level);
                    ch.UpdateAttribute(cdi);
                    break;
                }
            }
            Game.GetInstance().uiPvp.challengeDialog.isVisible = true;
            Game.GetInstance().uiPvp.challengeDialog.HideSelf();
            Game.GetInstance().uiCharacter.ShowWithOtherPlayerChar(ch,isRole,playerName);
        }
    }
}
