/*
 * Shows a full-screen window listing activity entries; each button opens its window or shows a tip
 * when the entry is locked or not available. Showing the window queries the server for activities
 * and puts the guide overlay into its blocking, empty state. When the show animation ends,
 * CheckGuide either points the overlay at the next pending guide step or hides it. Each refresh
 * toggles the unread badges.
 */
using UnityEngine;

class SUIJobList : SUIWinFull
{
    SUIImageButton btn_Piece;
    SUIImageButton btn_DailyMission;
    SUIImageButton btn_Babel;
    SUIImageButton btn_Next;

    GameObject flagPiece;
    GameObject flagDailyMission;

    GameObject mScrollView;

	public SUIJobList()
    {
    }

    protected override bool OnWinInit(GameObject parent)
    {
        if (false == CreateByRes("UI/widgets/ui_joblist/ui_job_list", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget prefab [/ui_job_list]");
            return false;
        }

        InitComponents();

        return true;
    }

    protected override void OnWinFinish()
    {

    }
    protected override bool OnWinRefresh()
    {
        // Badge visibility follows the unread checks on every refresh.
        flagPiece.SetActive(MyUnreadTip.CheckPiece());
        flagDailyMission.SetActive(MyUnreadTip.CheckDailyMission());

        return true;
    }
    protected override void OnWinShowSelf()
    {
        // ReadyToShow blocks input until CheckGuide runs at the end of the show animation.
        Game.GetInstance().home.logicMainChar.myActivity.QueryServerActivity();

        //设置引导状态
        SUIGuide.GetInstance().ReadyToShow();
    }
    protected override void OnWinHideSelf()
    {

    }

    protected override void OnWinBaseShowEnd()
    {
        // Runs after the base show ends, so the guide reads button positions after the window has
        // finished moving into place.
        CheckGuide();
    }


    //internal
    private void InitComponents()
    {
        Transform _transform = wgInstance.GetComponent<Transform>();

        btn_Piece = _transform.FindChild("content_main/scroll_view/jobgroup/tx_piece").gameObject.GetComponent<SUIImageButton>();
        btn_Piece.onBtnClick = OnOpenPiece;

        btn_DailyMission = _transform.FindChild("content_main/scroll_view/jobgroup/tx_daily_mission").gameObject.GetComponent<SUIImageButton>();
        btn_DailyMission.onBtnClick = OnOpenDailyMission;

        btn_Babel = _transform.FindChild("content_main/scroll_view/jobgroup/tx_babel").gameObject.GetComponent<SUIImageButton>();
        btn_Babel.onBtnClick = OnOpenBabel;

        btn_Next = _transform.FindChild("content_main/scroll_view/jobgroup/tx_next").gameObject.GetComponent<SUIImageButton>();
        btn_Next.onBtnClick = OnNext;

        mScrollView = _transform.FindChild("content_main/scroll_view").gameObject;

        // Each badge is the "layerNum" child of its button.
        flagPiece = btn_Piece.transform.FindChild("layerNum").gameObject;
        flagDailyMission = btn_DailyMission.transform.FindChild("layerNum").gameObject;
    }

    private void OnOpenPiece(GameObject go)
    {
        // Opens the piece window only when at least one piece is owned.
        if (Game.GetInstance().home.logicMainChar.myPiece.GetPieceCount() > 0)
        {
            Game.GetInstance().uiPiece.ShowSelf();
        }
        else
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_PIECE_WU_SUIPIAN"));
        }
    }

    private void OnOpenDailyMission(GameObject go)
    {
        LogicMainChar character = Game.GetInstance().home.logicMainChar;
        int openLevel = character.myActivity.GetActivityMissionMinLevel();
        // The daily mission map stays locked below the minimum level of the activity missions.
        if (character.character.level < openLevel)
        {

            SUITips.GetInstance().ShowWithOpenLevel( openLevel);
        }
        else
        {
            Game.GetInstance().uiDailyMissionMap.ShowSelf();
        }
    }

    private void OnOpenBabel(GameObject go)
    {
        // The checks run in order: a missing template or a disabled activity gives the coming-soon
        // tip, then a level below levelMin gives the open-level tip.
        ActivityTable.Template template = DataMngr.GetActivityTemplate(20000);

        if (template == null)
        {
            SUITips.GetInstance().ShowWithComingSoon();
            return;
        }

        if (false == Game.GetInstance().home.logicMainChar.myActivity.IsActivityEnabled(template))
        {
            SUITips.GetInstance().ShowWithComingSoon();
            return;
        }

        if (Game.GetInstance().home.logicMainChar.character.level < template.levelMin)
        {
            //等级不足
            SUITips.GetInstance().ShowWithOpenLevel( template.levelMin);
            return;
        }

        Game.GetInstance().uiBabelWin.ShowFromHome();


    }

    private void OnNext(GameObject go)
    {
        SUITips.GetInstance().ShowWithComingSoon();

    }



    private void CheckGuide()
    {
        // The daily-mission step is checked first; when it applies, the babel step waits for a
        // later show.
        if( false == Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete( (int)eGudieGroup.eGG_DailyMission) )
        {
            //日常开启未完成
            if( Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_试练开启") && 
                false == Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击进入试练界面")
                )
            {
                SUIGuide.GetInstance().ShowWithTouchUI("引导_点击进入试练界面", this.btn_DailyMission.gameObject, SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
                return;
            }
        }

        if( false == Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete( (int)eGudieGroup.eGG_Babel) )
        {
            // 通天塔开启未完成
            if( Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_通天塔开启") &&
                false == Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击通天塔")
                )
            {
                //展开列表
                Vector3 moveTo=new Vector3(-200, mScrollView.transform.localPosition.y, mScrollView.transform.localPosition.z );

                // Scrolls the list to x = -200 with a spring of strength 200, and the babel guide
                // is placed only when the spring ends, because ShowWithTouchUI reads the button's
                // position when it is called.
                SpringPanel tween=SpringPanel.Begin(this.mScrollView, moveTo, 200f ) ;
                tween.onFinished = SpringFinish;
                return;
            }
        }

        // Reached when no step applies; it also removes the blocking overlay from ReadyToShow.
        SUIGuide.GetInstance().HideSelf();
    }

    void SpringFinish()
    {
        // The conditions are checked again because guide state may change while the spring runs;
        // if they no longer hold, nothing is hidden here.
        if( false == Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete( (int)eGudieGroup.eGG_Babel) )
        {
            // 通天塔开启未完成
            if( Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_通天塔开启") &&
                false == Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击通天塔")
                )
            {
                SUIGuide.GetInstance().ShowWithTouchUI("引导_点击通天塔", this.btn_Babel.gameObject, SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
                return;
            }
        }
    }
}
