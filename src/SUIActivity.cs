/*
 * Full-screen window that lists the main character's activities as tabs and shows one activity's
 * content panel at a time. OnWinInit loads the base prefab, and InitComponents builds one tab for
 * each non-null activity, stored in topTabGridMap under its template prototypeID, and moves that
 * activity's root object under the content area. On show, tabs for disabled or under-levelled
 * activities are hidden, then lastActivityID or the default activity is selected. A click recovers
 * the ID by parsing the tab's GameObject name. lastActivityID is the single selection state, with
 * -1 meaning none, and ClearCurContentSprite runs before it changes.
 */
using System.Collections.Generic;
using UnityEngine;

class SUIActivity : SUIWinFull
{
    /// <summary>
    /// Holds one tab's view references and the activity it controls. m_LightObject is the selection
    /// highlight, and m_ActiveObject is the marker that UpdateActiveState toggles.
    /// </summary>
    private class SUIGridItem
    {
        public GameObject m_GridObject = null;
        public GameObject m_LightObject = null;
        public GameObject m_ActiveObject = null;
        public UILabel m_textLabel = null;
        public SUIAbstractActivity m_activity = null;
    }

    protected override bool OnWinInit(GameObject parent)
    {
        // mainChar is cached first because InitComponents and every later hook read its activity
        // list.
        mainChar = Game.GetInstance().home.logicMainChar;
        #region get res
        if (!CreateByRes("UI/widgets/ui_activity/ui_activity_base", parent))
        {
            return false;
        }
        // Even when CreateByRes succeeds, tabs cannot be built without wgInstance, so
        // initialization fails here.
        if (null == wgInstance)
        {
            Debug.LogError("not found widget prefab [/ui_activity]");
            return false;
        }
        InitComponents();
        // This runs after InitComponents so that tabGrid and tabScrollView are already assigned.
        SUITools.ReVerScrollViewPositionHorizontal(tabGrid, tabScrollView);
        #endregion
        return true;
    }

    protected override void OnWinFinish()
    {
        // Every activity in the character's list is destroyed, not only those with tabs. The map
        // is then cleared, because InitComponents fills it with Add, which throws on an ID that is
        // already present.
        for (int i = 0; i < mainChar.myActivity.activityList.Count; ++i)
        {
            SUIAbstractActivity sui = mainChar.myActivity.activityList[i];
            if (null != sui)
            {
                sui.OnDestroy();
            }
        }
        topTabGridMap.Clear();
    }

    protected override bool OnWinRefresh()
    {
        // Only the selected activity is refreshed. The null check covers an ID that has no
        // activity.
        SUIAbstractActivity sub = mainChar.myActivity.GetAcitvity(lastActivityID);
        if (null != sub)
        {
            sub.OnRefresh();
        }
        UpdateActiveState();
        return true;
    }

    #region logic refresh
    protected override void OnWinShowSelf()
    {
        // Visibility is recomputed first because it can reset lastActivityID to -1 when the
        // selected tab has become unavailable. That reset sends the selection below to the default
        // activity.
        RepoComponent();
        if (lastActivityID == -1)
        {
            SwitchTabContentSprite(Game.GetInstance().home.logicMainChar.myActivity.GetDefaultActivityID());
        } else
        {
            SwitchTabContentSprite(lastActivityID);
        }

        // The server query is sent on every show, after a tab has been selected.
        Game.GetInstance().home.logicMainChar.myActivity.QueryServerActivity();
        SUIGuide.GetInstance().ReadyToShow();

    }
    protected override void OnWinHideSelf()
    {
        ClearCurContentSprite();
    }
    protected override void OnWinBaseShowEnd()
    {
        CheckGuide();
    }
    #endregion

    #region private
    private void InitComponents()
    {
        // Every FindChild path must match the prefab hierarchy. A missing child returns null, and
        // the following .gameObject access throws a NullReferenceException.
        lvUpPos = wgInstance.transform.FindChild("obj_lv_up_pos").gameObject.GetComponent<UIWidget>();

        #region content
        tabScrollView = wgInstance.transform.FindChild("content_main/tab/scroll_view").gameObject.GetComponent<UIScrollView>();
        tabGrid = tabScrollView.gameObject.transform.FindChild("grid").gameObject.GetComponent<UIGrid>();
        #endregion

        #region content BG
        tabContentObject = wgInstance.transform.FindChild("content_main/tab_content").gameObject;
        #endregion

        #region initialize
        List<SUIAbstractActivity> activityList = mainChar.myActivity.activityList;
        for (int i = 0; i < activityList.Count; ++i)
        {
            SUIAbstractActivity sui = activityList[i];
            if (null == sui)
            {
                continue;
            }
            ActivityTable.Template activityTemplate = sui.GetActivityTemplate();
            // OnCreate runs before the root object is read below, since the subclass assigns it in
            // OnWinInit and OnCreate then hides it. As a result, every content panel starts out
            // hidden.
            sui.OnCreate();
            SUIGridItem gridItem = new SUIGridItem();
            gridItem.m_GridObject = SUIWidget.CreateChildByRes("UI/widgets/ui_activity/ui_activity_tab",
                tabGrid.gameObject);
            // The tab is named with the prototypeID so that OnClickTopTabButton can get the ID
            // back with int.Parse. Renaming tabs elsewhere would make int.Parse throw on click.
            gridItem.m_GridObject.name = "" + activityTemplate.prototypeID;
            
            gridItem.m_textLabel = gridItem.m_GridObject.transform.FindChild("name").gameObject.GetComponent<UILabel>();
            gridItem.m_textLabel.text = activityTemplate.strName;

            gridItem.m_ActiveObject = gridItem.m_GridObject.transform.FindChild("layerNum").gameObject;
            
            UISprite icon = gridItem.m_GridObject.transform.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
            icon.spriteName = activityTemplate.strIcon;
            

            SUIImageButton sib = gridItem.m_GridObject.GetComponent<SUIImageButton>();
            sib.onBtnClick = new UIEventListener.VoidDelegate(OnClickTopTabButton);

            gridItem.m_LightObject = gridItem.m_GridObject.transform.FindChild("sp_light").gameObject;

            gridItem.m_activity = sui;

            // Reparenting with zero local position and unit scale stacks every activity panel at
            // the same spot. Only OnShow and OnHide decide which panel is visible.
            GameObject go = sui.GetMainGameObject();
            if (null != go)
            {
                go.transform.parent = tabContentObject.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
            }
            // If two templates share a prototypeID, Add throws an ArgumentException.
            topTabGridMap.Add(activityTemplate.prototypeID, gridItem);
        }

        tabGrid.Reposition();
        #endregion

        // Resets every tab to the unselected look. No tab is highlighted until OnWinShowSelf
        // selects one.
        ClearContentAll();
    }

    #region Reposition
    public void RepoComponent()
    {
        foreach (var item in topTabGridMap)
        {
            // A tab stays visible only when its activity is enabled and the level requirement is
            // also met. For example, an enabled activity with too little level is hidden.
            if (!mainChar.myActivity.IsActivityEnabled(item.Value.m_activity.GetActivityTemplate())
                || !mainChar.myActivity.IsActivityLevelEnough(item.Value.m_activity.GetActivityTemplate()))
            {
                // Unavailable tabs are hidden here; available ones are shown again below.
                item.Value.m_GridObject.SetActive(false);
                if (lastActivityID == item.Key)
                {
                    // Dropping the selection here makes OnWinShowSelf fall back to the default
                    // activity instead of showing the content of a hidden tab.
                    lastActivityID = -1;
                }
            }
            else
            {
                item.Value.m_GridObject.SetActive(true);
            }
        }
        // Reposition closes the gaps left by hidden tabs.
        tabGrid.Reposition();
    }
    #endregion

    private void UpdateActiveState()
    {
        // Throttles the markers to roughly one pass per second. A negative difference means the
        // clock went backwards, which also forces a pass, and the initial lastUpdateTicks of 0
        // makes the first call always run.
        long newTicks = System.DateTime.Now.Ticks;
        if ((newTicks - lastUpdateTicks) > System.TimeSpan.TicksPerSecond || (newTicks - lastUpdateTicks) < 0)
        {
            foreach (var one in topTabGridMap)
            {
                if(mainChar.myActivity.IsActivityActivied(one.Value.m_activity.GetActivityTemplate()))
                {
                    one.Value.m_ActiveObject.SetActive(true);
                }else
                {
                    one.Value.m_ActiveObject.SetActive(false);
                }
            }
            lastUpdateTicks = newTicks;
        }
    }

    private void OnClickTopTabButton(GameObject obj)
    {
        int clickedID = int.Parse(obj.transform.name);
        // Clicking the tab that is already selected does nothing, which avoids an OnHide/OnShow
        // pair for the same activity.
        if (lastActivityID == clickedID)
        {
            return;
        }
        SwitchTabContentSprite(clickedID);
    }

    private void SwitchTabContentSprite(int clickedID)
    {
        // The previous tab is cleared only when the ID changes. Re-selecting the current ID
        // therefore re-applies the highlight and calls OnShow without a preceding OnHide.
        if (lastActivityID != clickedID)
        {
            ClearCurContentSprite();
        }
        // The ID is stored before the lookup, so an unknown ID is still kept as the selection, and
        // a later ClearCurContentSprite logs the same error for it.
        lastActivityID = clickedID;

        SUIGridItem one = null;
        if (!topTabGridMap.TryGetValue(lastActivityID, out one))
        {
            Debug.LogError(string.Format("Invalid Activity SwithchTabContent {0}", clickedID));
            return;
        }
        NGUITools.SetActive(one.m_LightObject, true);

        // Gives the selected tab the same outline colour and gradient that SetLabelType applies
        // for SUI_LABEL_TYPE.GOLD.
        one.m_textLabel.effectColor = new Color(119 / 255f, 43 / 255f, 28 / 255f, 255 / 255f);
        one.m_textLabel.applyGradient = true;
        one.m_textLabel.gradientTop = new Color(254 / 255f, 244 / 255f, 45 / 255f, 255 / 255f);
        one.m_textLabel.gradientBottom = new Color(255 / 255f, 197 / 255f, 12 / 255f, 255 / 255f);

        one.m_activity.OnShow();
    }
    private void ClearCurContentSprite()
    {
        // -1 means nothing is selected yet, as on the first show after creation.
        if (lastActivityID < 0)
        {
            return;
        }
        SUIGridItem one = null;
        if (!topTabGridMap.TryGetValue(lastActivityID, out one))
        {
            Debug.LogError(string.Format("Invalid Activity ClearCurContentSprite {0}", lastActivityID));
            return;
        }
        NGUITools.SetActive(one.m_LightObject, false);

        // Restores the outline colour of the NAME label preset and turns off the gradient that was
        // set when the tab was selected.
        one.m_textLabel.effectColor = new Color(33 / 255f, 67 / 255f, 94 / 255f, 255 / 255f);
        one.m_textLabel.applyGradient = false;

        one.m_activity.OnHide();
    }

    private void ClearContentAll()
    {
        foreach (var one in topTabGridMap)
        {
            SUIGridItem oo = one.Value;
            NGUITools.SetActive(oo.m_LightObject, false);

            oo.m_textLabel.effectColor = new Color(33 / 255f, 67 / 255f, 94 / 255f, 255 / 255f);
            oo.m_textLabel.applyGradient = false;
        }
    }
    private void CheckGuide()
    {
        {
            // The introduction guide is placed at the lvUpPos widget only if the activity guide
            // group is incomplete, the opening guide step is open, and the introduction step is
            // not yet completed. Otherwise the guide overlay is hidden.
            if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_ACTIVITY)
                && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_奇遇馆开启")
                && !Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_介绍奇遇馆活动"))
            {
                Vector3 posInRealWorld = lvUpPos.gameObject.transform.position;
                SUIGuide.GetInstance().ShowWithDesUIDetial("引导_介绍奇遇馆活动", posInRealWorld, lvUpPos.width, lvUpPos.height, SUIGuide.GUIDE_TEXT_POS.BOTTOM_RIGHT,1);
            }
            else
            {
                SUIGuide.GetInstance().HideSelf();
            }
        }
    }

    /// <summary>
    /// Tabs keyed by template prototypeID, the same ID used in the tab names and in lastActivityID.
    /// </summary>
    private Dictionary<int, SUIGridItem> topTabGridMap = new Dictionary<int, SUIGridItem>();

    private UIScrollView tabScrollView = null;
    private UIGrid tabGrid = null;

    private GameObject tabContentObject = null;
    private UIWidget lvUpPos = null;

    /// <summary>
    /// -1 is the "no selection" value tested in OnWinShowSelf and ClearCurContentSprite.
    /// </summary>
    private int lastActivityID = -1;
    /// <summary>
    /// DateTime ticks of the last UpdateActiveState pass. The starting value of 0 forces the first
    /// pass.
    /// </summary>
    private long lastUpdateTicks = 0;
    private LogicMainChar mainChar = null;
    #endregion
}
