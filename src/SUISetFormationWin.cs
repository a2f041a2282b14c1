/*
 * Half-screen window for arranging a formation, with a fixed left panel holding the formation
 * block and a right side that switches between the vanguard/formation summary and a hero list.
 * OnWinInit loads the prefab, creates the hero dialog and builds the three content helpers, and
 * OnWinFinish tears them down. Showing the window marks a tip read, clears the hero-selection
 * flag, refreshes the panels and registers for guide messages. Hiding it unregisters and calls
 * SetFormationChangeCharcters. CheckGuide steps through a fixed chain of guide keys and highlights
 * the UI element for the first key that is not yet completed.
 */
using UnityEngine;

internal class SUISetFormationWin : SUIWinHalf
{
    public SUIFormationBlock uiFormationBlock;
    public SUIVanguardAndFormation uiVanguardAndFormation;
    public SUIFormationHeroList uiFormationHeroList;

    private GameObject contentFormationObj;
    private GameObject contentVanguardObj;
    private GameObject contentHeroListObj;

    public SUISetFormationHeroDialog heroDialog;

    public LogicMainChar mainChar;

    /// <summary>
    /// Cleared when the window is shown and whenever the vanguard content's OnContentShow runs.
    /// </summary>
    public bool isInSelectHero;

    /// <summary>
    /// Each right-side switch calls the content's OnContentShow after switching, so its data is
    /// fresh when it appears.
    /// </summary>
    public void SwitchToVanguardAndFormation()
    {
        SwitchRightContent(contentVanguardObj);
        uiVanguardAndFormation.OnContentShow();
    }

    public void SwitchToHeroList()
    {
        SwitchRightContent(contentHeroListObj);
        uiFormationHeroList.OnContentShow();
    }

    protected override bool OnWinInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_set_formation/ui_setformation_win", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_setformation_win]");
            return false;
        }

        // The hero dialog is a separate widget held by this window, and OnWinFinish finishes it.
        heroDialog = SUIMngr.GetInstance().CreateWidget<SUISetFormationHeroDialog>();
        mainChar = Game.GetInstance().home.logicMainChar;
        
        InitComponents();

        return true;
    }

    /// <summary>
    /// Runs each helper's finish before dropping its reference. After this, OnWinRefresh skips the
    /// hero list because its field is null.
    /// </summary>
    protected override void OnWinFinish()
    {
        heroDialog.Finish();
        heroDialog = null;

        uiFormationBlock.OnContentFinish();
        uiFormationBlock = null;
        contentFormationObj = null;

        uiVanguardAndFormation.OnContentFinish();
        uiVanguardAndFormation = null;
        contentVanguardObj = null;

        uiFormationHeroList.OnContentFinish();
        uiFormationHeroList = null;
        contentHeroListObj = null;
    }

    protected override bool OnWinRefresh()
    {
        // The null check covers a refresh that arrives after OnWinFinish.
        if (uiFormationHeroList != null)
        {
            uiFormationHeroList.OnContentRefresh();
        }

        return true;
    }

    protected override void OnWinShowSelf()
    {
        Game.GetInstance().home.logicMainChar.myUnreadTip.ReadTip(5);

        isInSelectHero = false;

        uiFormationBlock.OnContentShowSelf();
        uiVanguardAndFormation.OnContentShow();

        // If the hero dialog still holds a hero selected in an earlier opening, it is reopened
        // with that hero.
        if (heroDialog != null && heroDialog.selectedHeroData != null)
        {
            heroDialog.ShowWithCharacter(heroDialog.selectedHeroData);
        }

        // Registered on every show and removed on every hide, so OnGuide runs only while the
        // window is visible.
        RegisterMsg(UIMsgEnum.GUIDE_TO_NEXT, OnGuide);

        // 引导
        SUIGuide.GetInstance().ReadyToShow();
    }

    protected override void OnWinHideSelf()
    {
        UnregisterMsg(UIMsgEnum.GUIDE_TO_NEXT, OnGuide);

        UILogic.GetInstance().SetFormationChangeCharcters();
    }

    /// <summary>
    /// The guide is checked again after the opening animation and after each right-side switch, so
    /// it points at elements that are in place at that moment.
    /// </summary>
    protected override void OnWinBaseShowEnd()
    {
        CheckGuide();
    }

    protected override void OnWinRightSwitchEnd()
    {
        CheckGuide();
    }

    /// <summary>
    /// The left side gets one content, which is also its default. The right side gets the vanguard
    /// content as its default and the hero list as the other choice, reached through
    /// SwitchToHeroList. Each helper builds its own widgets from the object it is given.
    /// </summary>
    private void InitComponents()
    {
        Transform fromInstance = wgInstance.GetComponent<Transform>();
        Transform trans = null;

        trans = fromInstance.FindChild("content_left");
        contentFormationObj = trans.FindChild("content_formation").gameObject;
        AddLeftContent(contentFormationObj);
        uiFormationBlock = new SUIFormationBlock(contentFormationObj);
        SetLeftDefaultContent(contentFormationObj);

        trans = fromInstance.FindChild("content_right");
        contentVanguardObj = trans.FindChild("content_vanguard").gameObject;
        uiVanguardAndFormation = new SUIVanguardAndFormation(contentVanguardObj);
        AddRightContent(contentVanguardObj);
        SetRightDefaultContent(contentVanguardObj);

        contentHeroListObj = trans.FindChild("content_herolist").gameObject;
        uiFormationHeroList = new SUIFormationHeroList(contentHeroListObj);
        AddRightContent(contentHeroListObj);
    }

    /// <summary>
    /// Steps are checked in order, and the first incomplete one is shown before the method returns.
    /// If the fresh-player guide group is complete, or every listed step is complete, the guide is
    /// hidden. Example: with the first step done and the second not, the first hero list item is
    /// highlighted.
    /// </summary>
    private void CheckGuide()
    {
        if (Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH))
        {
            SUIGuide.GetInstance().HideSelf();
            return;
        }

        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击空白阵位"))
        {
            SUIGuide.GetInstance().ShowWithTouchUI("引导_点击空白阵位", uiFormationBlock.blockBgDict[0].gameObject, SUIGuide.GUIDE_TEXT_POS.BOTTOM_RIGHT);
            return;
        }
        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_选择武将"))
        {
            GameObject heroItem = uiFormationHeroList.GetHeroFirstItem();
            // The item is forced active so the guide can target it. The touch box is 1.21 times
            // the widget height on each side, so a height of 100 gives 121 by 121, or zero when
            // there is no UIWidget.
            heroItem.SetActive(true);

            Vector3 pos = heroItem.transform.position;
            UIWidget widget = heroItem.transform.GetComponent<UIWidget>();
            float width = 0f;
            float height = 0f;
            if (null != widget)
            {
                width = widget.height * 1.21f;
                height = widget.height * 1.21f;
            }

            SUIGuide.GetInstance().ShowWithTouchUIDetial("引导_选择武将", heroItem, pos, width, height, SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
            return;
        }
        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击确认布阵"))
        {
            SUIGuide.GetInstance().ShowWithTouchUI("引导_点击确认布阵", uiFormationHeroList.btnConfirm.gameObject, SUIGuide.GUIDE_TEXT_POS.TOP_LEFT);
            return;
        }
        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_关闭布阵界面"))
        {
            SUIGuide.GetInstance().ShowWithTouchUI("引导_关闭布阵界面", btnWinClose.gameObject, SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
            return;
        }

        SUIGuide.GetInstance().HideSelf();
    }

    private void OnGuide(object eventParam, Subject subject)
    {
        // For the first key the guide is readied again, and for the second, CheckGuide runs at
        // once. Any other key is ignored here.
        MyGuide.GuideNotify param = (MyGuide.GuideNotify)eventParam;
        if (param.m_curGuideIdx == "引导_点击空白阵位")
        {
            SUIGuide.GetInstance().ReadyToShow();
        }
        else if (param.m_curGuideIdx == "引导_选择武将")
        {
            CheckGuide();
        }
    }
}
