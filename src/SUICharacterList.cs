/*
 * Drives the hero list window: it loads its widget prefab, builds a left pane holding the soul
 * detail view and a right pane whose tab group switches between the hero list and the soul list,
 * and creates a gacha result widget. The window base calls the OnWin hooks. Showing applies the
 * stored tab index, refreshes the tabs' red dots and subscribes to soul sync and soul recruit
 * replies, and hiding removes those subscriptions. A soul sync refreshes the soul views and the
 * red dots, and a recruit reply opens the gacha result. Once the base show step ends, the newbie
 * guide is pointed at the first hero item.
 */
using UnityEngine;


using Elvaro.Proto;

class SUICharacterList : SUIWinHalf
{
    /// <summary>
    /// Created in InitComponents through the UI manager, shown when a soul recruit reply arrives,
    /// and released in OnWinFinish.
    /// </summary>
    private SUIGachaResult uiGachaResult;
	//列表的武将UI
    private SUIContentListChar uiCharList;
	//武将碎片的UI
    private SUIContentListSoul uiSoulList;

	//武将碎片信息界面的UI
    private SUICharacterSoulInfo uiSoulInfo;

	//所有界面的根结点
    private GameObject contentList;

	//武将界面的根结点
    private GameObject contentCharList;

	//碎片界面的根结点
    private GameObject contentSoulList;

	//碎片信息界面的根结点
    private GameObject contentSoulInfo;

	//标签的界面管理器
    private SUITabGroup tabGroup;

	//当前界面打开的标签的索引值
    private int currTabIndex = -1;

	/// <summary>
	/// 从主界面打开
	/// </summary>
    public void ShowFromHome()
    {
        // Opening from home always starts on the hero tab. The index reaches the tab group only
        // when the window shows itself in OnWinShowSelf.
        currTabIndex = 0;

        ShowWithDefaultContent();
    }

	//---SUIWin---
	protected override bool OnWinInit(GameObject parent)
	{
        // Init fails when the prefab cannot be created or leaves no widget instance.
        // InitComponents runs only after both checks pass, because it reads wgInstance.
        if (!CreateByRes("UI/widgets/ui_character/character_list/ui_character_list", parent))
            return false;

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_character_list]");
            return false;
        }

        InitComponents();
	
		return true;
	}

	protected override void OnWinFinish()
	{
        // Releases the lists, the gacha result widget and the tab group built in InitComponents.
        // After this, the null checks in OnWinRefresh skip the released lists.
        uiCharList.OnFinish();
        uiCharList = null;

        uiSoulList.OnFinish();
        uiSoulList = null;


        uiGachaResult.Finish();
        uiGachaResult = null;

        tabGroup.OnFinish();
	}
	
	protected override bool OnWinRefresh()
	{
        if (uiCharList != null)
        {
            uiCharList.OnRefresh();
        }

        if (uiSoulList != null)
        {
            uiSoulList.OnRefresh();
        }
		return true;
	}	
	
	protected override void OnWinShowSelf()
	{
        // Applies the stored tab index: 0 after ShowFromHome, otherwise the last index passed to
        // SetTabIndex.
        tabGroup.SetIndex(currTabIndex);

        CheckEnableFlag();

        // These two handlers are live only while the window is shown. OnWinHideSelf removes the
        // same pair.
        RegisterMsg(UIMsgEnum.SYNC_HERO_SOUL, OnSoulSyc);
        RegisterMsg(UIMsgEnum.HERO_SOUL_RECRUIT_REPLY, OnSoulGachaReply);

        //Guide
        SUIGuide.GetInstance().ReadyToShow();
	}

	protected override void OnWinHideSelf()
	{
        UnregisterMsg(UIMsgEnum.SYNC_HERO_SOUL, OnSoulSyc);
        UnregisterMsg(UIMsgEnum.HERO_SOUL_RECRUIT_REPLY, OnSoulGachaReply);
	}

    protected override void OnWinBaseShowEnd()
    {
        // Guide placement waits for the end of the base show step and then reads the first hero
        // item's current world position.
        CheckGuide();
    }
    //---SUIWin---

    //初始化组件
    private void InitComponents()
    {
        Transform root = this.wgInstance.GetComponent<Transform>();

        //left info
        Transform leftParent = null;
        // The prefab must contain content_left/content_soul and content_right/content_list. A
        // missing child makes FindChild return null, and the following .gameObject access throws.
        leftParent = root.FindChild("content_left");

        //创建 碎片信息界面
        contentSoulInfo = leftParent.FindChild("content_soul").gameObject;
        AddLeftContent(contentSoulInfo);

        //创建 碎片 信息界面的UI
        uiSoulInfo = new SUICharacterSoulInfo(contentSoulInfo);

        //添加到SUIWin的Left列表中
        SetLeftDefaultContent(contentSoulInfo);
        //此处如果SetLeftDefaultContent在前，则uiSoulInfo初始化中会进行一次UDpateData


        //right list
        Transform rightParent = null;
        rightParent = root.FindChild("content_right");

        //创建 内容界面
        contentList = rightParent.FindChild("content_list").gameObject;
        AddRightContent(contentList);
        SetRightDefaultContent(contentList);
        GameObject tabsObject = contentList.transform.FindChild("layer_tab").gameObject;
        // Tabs sit one depth below the content panel. For example, a panel depth of 10 gives the
        // tab group depth 9.
        int tabsDepth = contentList.GetComponent<UIPanel>().depth - 1;
        // SetTabIndex is handed to the tab group as its callback.
        tabGroup = new SUITabGroup(tabsObject, SetTabIndex, tabsDepth, UI_TAB_GROUP_TYPE.OUT_RIGHT);

        contentCharList = contentList.transform.FindChild("content_char_list").gameObject;
        uiCharList = new SUIContentListChar(contentCharList);

        contentSoulList = contentList.transform.FindChild("content_soul_list").gameObject;
        // The soul list receives the soul info view created above, so uiSoulInfo must exist before
        // this line.
        uiSoulList = new SUIContentListSoul(contentSoulList, uiSoulInfo);

        //创建 抽到武将的模块  
        uiGachaResult = SUIMngr.GetInstance().CreateWidget<SUIGachaResult>();

    }

	//设置标签打开第index的值的函数
    private bool SetTabIndex(int index)
    {
        // Index 0 shows the hero list. Every other index shows the soul list together with the
        // soul detail pane. Always returns true.
        currTabIndex = index;
        if (currTabIndex == 0)
        {
            uiCharList.OnShow();
            uiSoulList.OnHide();
            uiSoulInfo.OnHide();
        }
        else
        {
            uiCharList.OnHide();
            uiSoulList.OnShow();
            uiSoulInfo.OnShow();
        }
        return true;
    }

	//检测标签的红点是否亮起
    /// <summary>
    /// 检测 标签是否亮起 红点
    /// </summary>
    private void CheckEnableFlag()
    {
        // Tab 0 takes the hero red dot and tab 1 the soul red dot. This runs on show and after
        // every soul sync.
        tabGroup.SetEnableFlag(0, MyUnreadTip.CheckCharTip());
        tabGroup.SetEnableFlag(1, MyUnreadTip.CheckSoulTip());
    }

    //SUIMsg of soul
    private void OnSoulSyc(object param, Subject subject)
    {
        // The soul views are rebuilt only while the soul list is visible. The red dots are updated
        // either way.
        if (contentSoulList.activeSelf)
        {
            uiSoulList.UpdateData();
            uiSoulInfo.UpdateData();
        }

        CheckEnableFlag();
    }
    private void OnSoulGachaReply(object param, Subject subject)
    {
        // Closes the waiting overlay, then casts the payload to HeroSoulRecruitReply. A payload of
        // any other type throws InvalidCastException here.
        SUIWaiting.GetInstance().HideSelf();

        HeroSoulRecruitReply recruit = (HeroSoulRecruitReply)param;

        long charInstanceID = recruit.charInstanceID;

        // Shows the recruited hero by its instance ID. The two -1 values and false are passed
        // unchanged to the gacha result widget.
        uiGachaResult.ShowWithResult(charInstanceID, -1, -1, false);
    }

    private void CheckGuide()
    {
        
        // Guide order. While the beginner group is unfinished, point at the first hero item for
        // its first step, then its second step, else hide. Otherwise, while the hero star group is
        // unfinished and its opening guide is open, point at the first hero item for the select
        // step. In every other case the guide is hidden.
        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH))
        {
            if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击主角头像1"))
            {
                GameObject cloneObj = uiCharList.GetHeroFirstItem();
                // The first hero item is activated before its position is read and handed to the
                // guide.
                cloneObj.SetActive(true);

                Vector3 pos = cloneObj.transform.position;

                UIWidget widget = cloneObj.transform.GetComponent<UIWidget>();

                float width = 0.0f;
                float height = 0.0f;
                if (null != widget)
                {
                    // The touch area is 1.21 times the widget height in both directions, so a
                    // height of 100 gives 121 by 121. Without a UIWidget, both stay 0.
                    width = widget.height * 1.21f;
                    height = widget.height * 1.21f;
                }


                SUIGuide.GetInstance().ShowWithTouchUIDetial("引导_点击主角头像1", cloneObj, pos,width,height, SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);                
            }
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击主角头像2"))
            {
                GameObject cloneObj = uiCharList.GetHeroFirstItem();
                cloneObj.SetActive(true);

                Vector3 pos = cloneObj.transform.position;

                UIWidget widget = cloneObj.transform.GetComponent<UIWidget>();

                float width = 0.0f;
                float height = 0.0f;
                if (null != widget)
                {
                    width = widget.height * 1.21f;
                    height = widget.height * 1.21f;
                }

                SUIGuide.GetInstance().ShowWithTouchUIDetial("引导_点击主角头像2", cloneObj, pos, width, height, SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);

                


            }
            else
            {
                SUIGuide.GetInstance().HideSelf();
            }
        }
        else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_CHAR_STAR))
        {
            if (Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_占星开启"))
            {
                if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_选择主角"))
                {
                    // This step uses ShowWithTouchUI with no explicit size, unlike the two
                    // beginner steps.
                    SUIGuide.GetInstance().ShowWithTouchUI("引导_选择主角", uiCharList.GetHeroFirstItem(), SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
                }
                else
                {
                    SUIGuide.GetInstance().HideSelf();
                }
            }
            else
            {
                SUIGuide.GetInstance().HideSelf();
            }
        }
        else
        {
            SUIGuide.GetInstance().HideSelf();
        }


        

        
    }
}
