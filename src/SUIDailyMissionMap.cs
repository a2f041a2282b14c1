/*
 * Builds a full-screen window that lists the player's activity missions in a scrolling grid. Init
 * loads the prefab, creates one MissionFrame per scroll slot, and loads each distinct activity
 * picture once into a shared dictionary. Showing the window sorts the shared activity mission
 * list, then points the scroll view at it. When the base show ends, the guide check may point at
 * the first slot's button. Each frame reads that list by its own index, takes its background from
 * the parent's dictionary, and on time refresh redraws its lock, count and cooldown at most about
 * once a second.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Elvaro.Proto;

class SUIDailyMissionMap : SUIWinFull
{
    private UILabel titleLabel                      = null;
    private SUIScrollView scrollView                = null;
    /// <summary>
    /// Filled in InitComponents and set to null in OnWinFinish, so lookups only work between those
    /// two calls.
    /// </summary>
    private Dictionary<string, Texture> dicMapIcon = null;

    /// <summary>
    /// Written by every enabled frame on each throttled refresh, so it holds the enabled activity
    /// that refreshed last, not necessarily the one the player clicked.
    /// </summary>
    public ActivityTable.Template currentActivityTemp = null;

    /// <summary>
    /// Returns null both for a picture whose load failed and for one not listed when the window was
    /// initialised.
    /// </summary>
    public Texture GetMissionIcon(string iconKey)
    {
        Texture texture = null;
        if (dicMapIcon.TryGetValue(iconKey, out texture))
        {
            return texture;
        }

        return null;
    }

    protected override bool OnWinInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_dailymission/ui_daily_mission_map", parent))
        {
            return false;
        }
        // The cast makes the comparison use Unity's null check, so a destroyed instance also fails
        // init here.
        if (null == (UnityEngine.Object)wgInstance)
        {
            Debug.LogError("not found widget prefab [/ui_daily_mission_map]");
            return false;
        }

        InitComponents();

        return true;
    }

    protected override void OnWinFinish()
    {
        // The scroll view is finished before the textures are unloaded, so the frames are torn
        // down before the textures they show.
        scrollView.OnFinish();

        foreach (KeyValuePair<string, Texture> kvp in dicMapIcon)
        {
            if(kvp.Value != null)
                Resources.UnloadAsset(kvp.Value);
        }

        dicMapIcon.Clear();
        // Any GetMissionIcon call after this point would hit a null dictionary.
        dicMapIcon = null;
    }

    protected override bool OnWinRefresh()
    {
        scrollView.OnRefresh();
        return true;
    }

    protected override void OnWinShowSelf()
    {
        // The list is sorted and the scroll view refreshed before the guide is readied, so the
        // frames already show data.
        UpdateData();
        
        SUIGuide.GetInstance().ReadyToShow();
    }

    protected override void OnWinHideSelf()
    {
    }

    protected override void OnWinBaseShowEnd()
    {
        // Runs after the base show ends, by which time UpdateData has already filled the slots.
        CheckGuide();
    }

    private void InitComponents()
    {
        Transform root = wgInstance.GetComponent<Transform>();
        // Each FindChild path must match the prefab; a missing child makes .gameObject throw a
        // NullReferenceException.
        titleLabel = root.FindChild(@"content_main/content_bg/label_title").gameObject.GetComponent<UILabel>();

        UIScrollView uiScrollView = root.FindChild(@"content_main/content_mission/scroll_view").gameObject.GetComponent<UIScrollView>();
        UIGrid uiScrollViewGrid = root.FindChild(@"content_main/content_mission/scroll_view/grid").gameObject.GetComponent<UIGrid>();

        scrollView = new SUIScrollView(uiScrollView, uiScrollViewGrid);
        // The number of frames comes from the scroll view, not from the number of activities;
        // UpdateItemData hides any frame whose index falls outside the list.
        int scrollItemCount = scrollView.GetItemCount();

        for (int i = 0; i < scrollItemCount; ++i)
        {
            MissionFrame itemFrame = new MissionFrame(this, uiScrollViewGrid.gameObject, i);
            scrollView.AddItem(itemFrame);
        }

        // Icons are keyed by the template's picture name. Activities sharing the same strBigPic
        // share one loaded texture.
        dicMapIcon = new Dictionary<string, Texture>();
        // Icons are loaded only from the list as it is at init, so an activity that appears later
        // has no cached icon and its background gets null.
        List<MyActivity.ActivityMissionInfo> listInfo = Game.GetInstance().home.logicMainChar.myActivity.GetActivityMissionList();
        for (int i = 0; i < listInfo.Count; ++i)
        {
            Texture tex = null;
            string strIcon = listInfo[i].activityTemplate.strBigPic;
            // Skipping keys already present also keeps Dictionary.Add from throwing on a
            // duplicate.
            if (dicMapIcon.ContainsKey(strIcon))
            {
                continue;
            }
            string strPrefix = "UI/images/ui_pic_load/";
            Res res = ResMngr.GetInstance().LoadSync("ui", strPrefix + strIcon);
            if (res != null)
            {
                tex = (Texture)res.GetObject();
            }
            // A failed load is not recorded, so a later activity with the same picture name tries
            // the load again.
            if (tex != null)
            {
                dicMapIcon.Add(strIcon, tex);
            }
        }

        titleLabel.text = DataMngr.GetText("UITXT_MISSION_SHI_LIAN");
    }

    private void UpdateData()
    {
        // Sorting comes before the count is read and the view is shown, so every frame indexes the
        // sorted order.
        Game.GetInstance().home.logicMainChar.myActivity.SortActivityMissionList();
        int count = Game.GetInstance().home.logicMainChar.myActivity.GetActivityMissionList().Count;
        scrollView.ShowToIndex(-1, count);
    }

    private void CheckGuide()
    {
        MyGuide myGuide = Game.GetInstance().home.logicMainChar.myGuide;
        // The pointer is shown only while the guide group is unfinished, the opening step is open,
        // and the click step is not yet done; in every other case any guide is hidden.
        if (!myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_DIALY_MISSION) && myGuide.IsGuideOpen("引导_试练开启") && !myGuide.IsGuideCompleted("引导_点击当天开启的试练"))
        {
            // Slot 0 is the first activity after sorting; the cast holds because InitComponents
            // adds only MissionFrame items.
            MissionFrame mf = (MissionFrame) scrollView.GetItemWithIndex(0);
            GameObject gameObject = mf.m_btnEnter.gameObject;
            SUIGuide.GetInstance().ShowWithTouchUI("引导_点击当天开启的试练", gameObject, SUIGuide.GUIDE_TEXT_POS.BOTTOM_RIGHT);
        }
        else
        {
            SUIGuide.GetInstance().HideSelf();
        }
    }

    /// <summary>
    /// One row of the grid, built from its own prefab and bound to the activity at the scroll
    /// view's current index.
    /// </summary>
    private class MissionFrame : SUIScrollItem
    {
        private GameObject m_objectLock = null;
        private GameObject m_objectReward = null;
        private GameObject m_objectState = null;
        private UITexture m_spBackGround = null;
        private UILabel m_labelDate = null;
        private UILabel m_labelCountIdx = null;
        private UILabel m_labelCount = null;
        private UILabel m_labelCDIdx = null;
        private UILabel m_labelCD = null;
        /// <summary>
        /// Exactly four widgets, matching ui_item_0 to ui_item_3 and the limit of 4 in
        /// OnTimeRefresh.
        /// </summary>
        private List<SUITooltipItemWidget> m_dropItemList = new List<SUITooltipItemWidget>();
        /// <summary>
        /// Public so the parent's CheckGuide can point the guide at it.
        /// </summary>
        public SUIImageButton m_btnEnter = null;
        private ActivityTable.Template m_activityTemplate = null;
        private SUIDailyMissionMap m_root;

        public MissionFrame(SUIDailyMissionMap root, GameObject parent, int index)
        {
            m_root = root;
            itemObject        = SUIWidget.CreateChildByRes("UI/widgets/ui_dailymission/ui_mission_map_item", parent);
                               itemObject.name   = string.Format("ui_mission_item_{0}", index);
            Transform objTrans= itemObject.transform;

            m_objectLock      = objTrans.FindChild(@"content_lock").gameObject;
            m_objectReward    = objTrans.FindChild(@"content_info/content_item").gameObject;
            m_objectState     = objTrans.FindChild(@"content_info/content_state").gameObject;
            m_labelDate       = objTrans.FindChild(@"content_info/label_date").gameObject.GetComponent<UILabel>();
            m_labelCountIdx   = m_objectState.transform.FindChild(@"label_count_index").gameObject.GetComponent<UILabel>();
            m_labelCount      = m_objectState.transform.FindChild(@"label_count").gameObject.GetComponent<UILabel>();
            m_labelCDIdx      = m_objectState.transform.FindChild(@"label_cd_index").gameObject.GetComponent<UILabel>();
            m_labelCD         = m_objectState.transform.FindChild(@"label_cd").gameObject.GetComponent<UILabel>();
            m_spBackGround    = objTrans.FindChild(@"texture_bg").gameObject.GetComponent<UITexture>();

            // The prefab must contain all four reward children or FindChild(...).gameObject
            // throws.
            for (int i = 0; i < 4; ++i)
            {
                GameObject itemObj = m_objectReward.transform.FindChild(string.Format("ui_item_{0}", i)).gameObject;
                SUITooltipItemWidget dropItem = new SUITooltipItemWidget(itemObj);
                m_dropItemList.Add(dropItem);
            }

            // The background texture object also carries the button component, so the whole
            // picture is the click target.
            m_btnEnter = objTrans.FindChild(@"texture_bg").gameObject.GetComponent<SUIImageButton>();
            m_btnEnter.onBtnClick = OnEnterMission;

            // These captions never change, so they are set once here, not on every refresh.
            m_labelCountIdx.text = DataMngr.GetText("UITXT_MISSION_LAST_CHANCE");
            m_labelCDIdx.text = DataMngr.GetText("UITXT_MISSION_CD_TIME");
        }

        public override void Finish()
        {
            UnityEngine.Object.Destroy(itemObject);
            itemObject = null;
        }

        public override void UpdateItemData()
        {
            List<MyActivity.ActivityMissionInfo> activityMissionList = Game.GetInstance().home.logicMainChar.myActivity.GetActivityMissionList();
            // An index outside the list hides the frame and leaves its other state untouched.
            if (currIndex < 0 || currIndex >= activityMissionList.Count)
            {
                itemObject.SetActive(false);
                return;
            }

            itemObject.SetActive(true);

            m_activityTemplate = activityMissionList[currIndex].activityTemplate;

            // Receives null when the icon was not loaded at init.
            m_spBackGround.mainTexture = m_root.GetMissionIcon(m_activityTemplate.strBigPic);
            m_labelDate.text = m_activityTemplate.strText;
        }

        /// <summary>
        /// Starts at 0, so the first OnTimeRefresh after data is bound always redraws.
        /// </summary>
        long lastUpdateTicks;

        public override void OnTimeRefresh()
        {
            if (m_activityTemplate == null)
            {
                return;
            }

            long nowTicks = DateTime.Now.Ticks;

            // Redraws when more than one second (10,000,000 ticks) has passed, or when the clock
            // has moved backwards, so that moving the clock back cannot hold off redraws.
            if (nowTicks - lastUpdateTicks > TimeSpan.TicksPerSecond || nowTicks < lastUpdateTicks)
            {
                bool bEnable = Game.GetInstance().home.logicMainChar.myActivity.IsActivityEnabled(m_activityTemplate)
                                && Game.GetInstance().home.logicMainChar.myActivity.IsActivityLevelEnough(m_activityTemplate);
                // -1 means not enabled; the activity counts as enabled only if it is switched on,
                // the level is enough and the times value is zero or more.
                int leftCount = -1;
                if (bEnable)
                {
                    leftCount = Game.GetInstance().home.logicMainChar.myActivity.GetActivityTimesAtNow(m_activityTemplate);
                }
                bEnable = bEnable && leftCount >= 0;

                // A locked activity shows the lock and its reward preview; an enabled one shows
                // the count panel instead. The cooldown labels start hidden each pass.
                m_objectLock.SetActive(!bEnable);
                m_objectReward.SetActive(!bEnable);
                m_objectState.SetActive(bEnable);
                m_labelCDIdx.enabled = false;
                m_labelCD.enabled = false;

                if (!bEnable)
                {
                    int iDropIndex = 0;
                    // Fills up to four slots from the drop list and clears the rest with null; for
                    // example, two drops fill slots 0 and 1 and clear slots 2 and 3.
                    for (; iDropIndex < m_activityTemplate.dropClientList.Count && iDropIndex < 4; iDropIndex++)
                    {
                        m_dropItemList[iDropIndex].ShowWithDropTemplate(m_activityTemplate.dropClientList[iDropIndex], 0);
                    }
                    for (; iDropIndex < 4; iDropIndex++)
                    {
                        m_dropItemList[iDropIndex].ShowWithDropTemplate(null, 0);
                    }

                    m_btnEnter.enabled = false;
                }
                else
                {
                    MyActivity.ActivityRecord record = Game.GetInstance().home.logicMainChar.myActivity.GetActivityRecord(m_activityTemplate.prototypeID);
                    if (record != null)
                    {
                        // Remaining runs are the limit minus completions; a limit of 3 with 1
                        // completed shows "2/3".
                        m_labelCount.text = string.Format("{0}/{1}", m_activityTemplate.dailyCountLimit - record.completeCount, m_activityTemplate.dailyCountLimit);

                        // The cooldown shows only while runs remain and readyTime is still in the
                        // future.
                        if (m_activityTemplate.dailyCountLimit > record.completeCount && nowTicks < record.readyTime.Ticks)
                        {
                            m_labelCDIdx.enabled = true;
                            m_labelCD.enabled = true;
                            // Whole seconds left, rounded down; 95.7 seconds becomes 95.
                            m_labelCD.text = InitTimeRemainStr((int)((record.readyTime.Ticks - nowTicks) / TimeSpan.TicksPerSecond));

                        }
                    }
                    else
                    {
                        // No record yet means nothing has been completed, so the full limit shows,
                        // e.g. "3/3".
                        m_labelCount.text = string.Format("{0}/{1}", m_activityTemplate.dailyCountLimit, m_activityTemplate.dailyCountLimit);
                    }
                    m_btnEnter.enabled = true;

                    m_root.currentActivityTemp = m_activityTemplate;
                }

                lastUpdateTicks = nowTicks;
            }
        }
        /// <summary>
        /// Negative input is clamped to 0. For example, 95 becomes 1 min 35 s and uses the
        /// two-argument text, while 42 has no whole minute and uses the seconds-only text.
        /// </summary>
        private String InitTimeRemainStr(int time)
        {
            if (time < 0)
            {
                time = 0;
            }
            int min = time / 60;
            int sec = time % 60;
            if (min > 0)
            {
                return string.Format(DataMngr.GetText("UITXT_MISSION_CD_TIME1"), min, sec);
            }
            else
            {
                return string.Format(DataMngr.GetText("UITXT_MISSION_CD_TIME2"), sec);
            }
        }
        /// <summary>
        /// The count and cooldown are checked again at click time, because the display may be up to
        /// a second old. A spent limit or an active cooldown shows a tip and stops; having no
        /// record lets the click through.
        /// </summary>
        private void OnEnterMission(GameObject eventObj)
        {
            if (m_activityTemplate == null)
            {
                return;
            }

            MyActivity.ActivityRecord record = Game.GetInstance().home.logicMainChar.myActivity.GetActivityRecord(m_activityTemplate.prototypeID);
            if (record != null)
            {
                if (m_activityTemplate.dailyCountLimit <= record.completeCount)
                {
                    SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_ERROR_852"));
                    return;
                }
                else if (DateTime.Now.Ticks < record.readyTime.Ticks)
                {
                    SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_ERROR_853"));
                    return;
                }
            }

            // The missions are found by the activity's prototype ID and passed to the daily
            // mission window.
            List<MissionTable.Template> missionList = DataMngr.GetMissionListByActivityID(m_activityTemplate.prototypeID);

            Game.GetInstance().uiDailyMission.ShowWithMission(missionList);
        }
    }
}
