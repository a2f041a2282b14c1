/*
 * Builds and drives a scrolling list of mission rows for one map difficulty, plus an optional
 * trailing reward row. UpdateMissionItemData combines the difficulty's mission templates with the
 * player's star records into MissionItemData entries, each with a row state. It also sums the
 * stars and picks the selected row. Each MyScrollItem reads its entry through GetMissionItemData
 * when refilled and shows only the layer matching that state. The selection lives in the owner's
 * selectIndex, which row clicks write back before the mission info panel is refreshed. One frame
 * effect texture is shared by the list and is moved over the reward widget.
 */
using System.Collections.Generic;
using UnityEngine;

internal class SUIContentMissionItem
{
    /// <summary>
    /// One list entry: the row's display state and, for mission rows, the mission template; the
    /// trailing entry has a null template.
    /// </summary>
    public class MissionItemData
    {
        public MissionItemType type;
        public MissionTable.Template template;
    }

    /// <summary>
    /// Row widget bound to list position currIndex; the owner creates as many as the scroll view
    /// reports, and UpdateItemData refills one for its current position.
    /// </summary>
    private class MyScrollItem : SUIScrollItem
    {
        private const string activeStarName = "sp_star";
        private const string inactiveStarName = "sp_star_0";
        public MissionItemType missionItemType;

        private SUIContentMissionItem pUIThis;
        private MissionTable.Template itemData;
        private SUIContentMissionItem.MissionItemData currentData;
        private GameObject layerFight;
        private GameObject layerFinish;
        private GameObject layerLock;
        private GameObject layerItem;
        private GameObject enemyGeneralWidget;
        private GameObject itemWidget;
        private UILabel labelFightTitle;
        private UILabel labelFinishTitle;
        private UILabel labelLockTitle;
        private UILabel labelItemNum;
        private UILabel labelUse;
        private UILabel labelUsed;
        private UISprite spLight;
        private GameObject fightIcon;
        private GameObject finishIcon;
        private SUIImageButton btnSelect;
        public SUIImageButton btnUseItem;
        /// <summary>
        /// Stars earned on the shown mission, read in UpdateItemData and used by
        /// FillLayerFinishData to light 0 to 3 stars.
        /// </summary>
        private int starNum;
        private bool isLight;

        /// <summary>
        /// Map and difficulty sent with the reward request; they stay int.MaxValue until
        /// FillLayerItemData has filled a reward row.
        /// </summary>
        private int mMapID = int.MaxValue;
        private int mDifID = int.MaxValue;

        /// <summary>
        /// Maps each visible state to its layer; NONE has no entry, so activating NONE would hide
        /// every layer.
        /// </summary>
        private Dictionary<MissionItemType, GameObject> layerDict = new Dictionary<MissionItemType, GameObject>();

        public MyScrollItem(SUIContentMissionItem pThis_, GameObject parent, int index)
        {
            pUIThis = pThis_;
            itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_mission/ui_mission_frame", parent);

            itemObject.name = string.Format("ui_mission_item_{0}", index);

            Transform trans = itemObject.transform;
            InitItem(trans);
        }


        public override void UpdateItemData()
        {
            // Positions past the visible count (missions plus the reward row when it exists) are
            // hidden rather than filled.
            if (currIndex >= pUIThis.currentItemCount)
            {
                itemObject.SetActive(false);
                return;
            }

            currentData = pUIThis.GetMissionItemData(currIndex);
            SetItemState(pUIThis.selectIndex == currIndex);

            if (currentData.template != null)
            {
                itemData = currentData.template;
            }
            else
            {
                itemData = null;
            }

            missionItemType = currentData.type;

            // The trailing entry is NONE when no reward row is shown, and that position stays
            // hidden.
            if (missionItemType == MissionItemType.NONE)
            {

                itemObject.SetActive(false);
                return;
            }

            // The reward row has no template, so it skips the star lookup that mission rows need.
            if (missionItemType == MissionItemType.MISSION_STATE_ITEM)
            {

                itemObject.SetActive(true);
                ActiveCurrentLayer(missionItemType);
                FillLayerItemData();
            }
            else
            {
                itemObject.SetActive(true);

                // starNum is only overwritten when the player has a record for this mission.
                MissionInfo missionLevelInfo = pUIThis.mainChar.myMission.GetMission(itemData.prototypeID);
                if (missionLevelInfo != null)
                {
                    starNum = missionLevelInfo.star;
                }

                ActiveCurrentLayer(missionItemType);

                // The row states are distinct, so exactly one of these fills runs, matching the
                // layer just activated.
                if (missionItemType == MissionItemType.MISSION_STATE_CAN_FIGHT)
                {
                    FillLayerFightData();
                }

                if (missionItemType == MissionItemType.MISSION_STATE_FINISH)
                {
                    FillLayerFinishData();
                }

                if (missionItemType == MissionItemType.MISSION_STATE_LOCK)
                {
                    FillLayerLockData();
                }
            }
            
        }

        public override void Finish()
        {
        }

        /// <summary>
        /// Only mission rows can show the selection light; NONE and reward rows keep it off
        /// whatever isSelected is.
        /// </summary>
        public override void SetItemState(bool isSelected)
        {
            if (missionItemType == MissionItemType.NONE || missionItemType == MissionItemType.MISSION_STATE_ITEM)
            {

                spLight.gameObject.SetActive(false);
            }
            else
            {

                spLight.gameObject.SetActive(isSelected);
            }
        }

        /// <summary>
        /// Caches every child widget once per row and wires both buttons. The boss widget sits on
        /// the frame itself and is shared by the fight, finish and lock layers. The item widget and
        /// the use button belong to the reward layer.
        /// </summary>
        private void InitItem(Transform trans)
        {
            layerFight = trans.FindChild("layer_fight").gameObject;
            layerFinish = trans.FindChild("layer_passed").gameObject;
            layerLock = trans.FindChild("layer_lock").gameObject;
            layerItem = trans.FindChild("layer_item").gameObject;

            layerDict.Add(MissionItemType.MISSION_STATE_CAN_FIGHT, layerFight);
            layerDict.Add(MissionItemType.MISSION_STATE_FINISH, layerFinish);
            layerDict.Add(MissionItemType.MISSION_STATE_LOCK, layerLock);
            layerDict.Add(MissionItemType.MISSION_STATE_ITEM, layerItem);

            enemyGeneralWidget = trans.FindChild("ui_enemy_frame").gameObject;
            itemWidget = layerItem.transform.FindChild("ui_item_frame").gameObject;

            labelFightTitle = layerFight.transform.FindChild("label_title").GetComponent<UILabel>();
            labelFinishTitle = layerFinish.transform.FindChild("label_title").GetComponent<UILabel>();
            labelLockTitle = layerLock.transform.FindChild("label_title").GetComponent<UILabel>();
            labelItemNum = layerItem.transform.FindChild("label_title").GetComponent<UILabel>();

            spLight = trans.FindChild("sp_light").GetComponent<UISprite>();
            spLight.gameObject.SetActive(false);

            fightIcon = layerFight.transform.FindChild("sp_icon").gameObject;
            finishIcon = layerFinish.transform.FindChild("sp_icon").gameObject;

            btnSelect = trans.FindChild("btn_select").GetComponent<SUIImageButton>();
            btnSelect.onBtnClick = OnSelected;

            btnUseItem = layerItem.transform.FindChild("btn_use").GetComponent<SUIImageButton>();
            btnUseItem.onBtnClick = OnUseItem;

            labelUse = btnUseItem.transform.FindChild("label_use").GetComponent<UILabel>();
            labelUsed = btnUseItem.transform.FindChild("label_used").GetComponent<UILabel>();
        }

        /// <summary>
        /// With a boss, the first boss template is shown in colour in place of the fight icon;
        /// without one, the icon shows and the boss widget is hidden.
        /// </summary>
        private void FillLayerFightData()
        {

            labelFightTitle.text = itemData.missionName;

            if (itemData.bossTemplateList.Count > 0)
            {

                enemyGeneralWidget.SetActive(true);
                fightIcon.SetActive(false);

                SUITooltipItemWidget generalWidget = new SUITooltipItemWidget(enemyGeneralWidget);
                generalWidget.ShowWithCommonTemplate(itemData.bossTemplateList[0]);
                SUITools.SetToGray(enemyGeneralWidget, false);
            }
            else
            {

                fightIcon.SetActive(true);
                enemyGeneralWidget.SetActive(false);
            }

        }

        private void FillLayerFinishData()
        {
            labelFinishTitle.text = itemData.missionName;

            // Stars are the children sp_star01 to sp_star03, and star i is lit when i is at most
            // starNum. For example, starNum 2 lights the first two stars and starNum 0 lights
            // none.
            for (int i = 1; i <= 3; i++)
            {
                UISprite spStar = layerFinish.transform.FindChild(string.Format("sp_star0{0}", i)).GetComponent<UISprite>();

                if (i <= starNum)
                {
                    spStar.spriteName = activeStarName;
                }
                else
                {
                    spStar.spriteName = inactiveStarName;
                }
            }

            if (itemData.bossTemplateList.Count > 0)
            {

                enemyGeneralWidget.SetActive(true);
                finishIcon.SetActive(false);

                SUITooltipItemWidget generalWidget = new SUITooltipItemWidget(enemyGeneralWidget);
                generalWidget.ShowWithCommonTemplate(itemData.bossTemplateList[0]);
                SUITools.SetToGray(enemyGeneralWidget, false);
            }
            else
            {

                finishIcon.SetActive(true);
                enemyGeneralWidget.SetActive(false);
            }

        }

        /// <summary>
        /// Same as the fight layer, except the boss is shown grayed and no icon is toggled.
        /// </summary>
        private void FillLayerLockData()
        {
            labelLockTitle.text = itemData.missionName;

            if (itemData.bossTemplateList.Count > 0)
            {

                enemyGeneralWidget.SetActive(true);

                SUITooltipItemWidget generalWidget = new SUITooltipItemWidget(enemyGeneralWidget);
                generalWidget.ShowWithCommonTemplate(itemData.bossTemplateList[0]);
                SUITools.SetToGray(enemyGeneralWidget, true);
            }
            else
            {

                enemyGeneralWidget.SetActive(false);
            }
        }

        /// <summary>
        /// Fills the reward row from the mission window's current difficulty info; with no info,
        /// the whole row is hidden.
        /// </summary>
        private void FillLayerItemData()
        {
            enemyGeneralWidget.SetActive(false);

            MissionDfInfo missionDifInfo = Game.GetInstance().uiMissionWin.GetMissionDfInfo();
            if (missionDifInfo == null)
            {

                itemObject.SetActive(false);
                return;
            }

            MissionReward reward = missionDifInfo.reward;

            // Cached here so OnUseItem can send them when the button is clicked.
            mMapID = Game.GetInstance().uiMissionWin.mapData.prototypeID;
            mDifID = Game.GetInstance().uiMissionWin.currentDifficultyIndex;

            SUITooltipItemWidget generalWidget = new SUITooltipItemWidget(itemWidget);
            generalWidget.ShowWithDropTemplate(reward.objTemplate, 0);

            // The denominator allows three stars per mission. This row only exists after
            // currentItemCount was raised by one for it, so 4 missions give currentItemCount 5 and
            // a target of 12.
            labelItemNum.text = string.Format("{0}/{1}", pUIThis.totalStars, (pUIThis.currentItemCount - 1) * 3);

            // A reward that is taken or disabled is grayed and stops the shared effect; any other
            // status moves the effect over this widget and plays it.
            if (reward.status == MissionReward.STATUS_TOOK || reward.status == MissionReward.STATUS_DISABLE)
            {
                pUIThis.StopFrameEffect();
                SUITools.SetToGray(itemWidget, true);
            }
            else
            {

                // itemObject sits under the grid, whose parent is the scroll view that also holds
                // the effect texture. This converts the widget's world position into the effect
                // texture's local space.
                Vector3 localPosition = itemObject.transform.parent.parent.InverseTransformPoint(itemWidget.transform.position);
                pUIThis.mItemEffectTexture.transform.localPosition = localPosition;
                pUIThis.PlayFrameEffect();

                SUITools.SetToGray(itemWidget, false);
            }

            // A disabled reward hides the button. Any status other than enabled, such as taken,
            // keeps the button visible but not clickable and shows the used label instead of the
            // use label.
            btnUseItem.gameObject.SetActive(!(MissionReward.STATUS_DISABLE == reward.status));
            btnUseItem.isEnabled = (MissionReward.STATUS_ENABLE == reward.status);
            labelUse.gameObject.SetActive(btnUseItem.isEnabled);

            labelUsed.gameObject.SetActive(!btnUseItem.isEnabled);

            // Items with no use effect, or that are containers, get the obtain wording; all other
            // items get the use wording.
            if (reward.objTemplate.itemTemplate.effectType == LogicDef.ITEM_USE_TYPE_NULL ||
                 reward.objTemplate.itemTemplate.effectType == ItemTable.eEffectType.ITEM_CONTAINER)
            {
                //获得
                labelUse.text = DataMngr.GetText("UITXT_COMMON_GET");
                labelUsed.text = DataMngr.GetText("UITXT_COMMON_GET_HAVED");
            }
            else
            {
                //使用
                labelUse.text = DataMngr.GetText("UITXT_COMMON_USE");
                labelUsed.text = DataMngr.GetText("UITXT_COMMON_USE_HAVED");
            }
        }

        /// <summary>
        /// Activates the layer for _type and deactivates every other one, so at most one layer is
        /// visible.
        /// </summary>
        private void ActiveCurrentLayer(MissionItemType _type)
        {

            foreach (KeyValuePair<MissionItemType, GameObject> keyValuePair in layerDict)
            {

                if (keyValuePair.Key == _type)
                {

                    keyValuePair.Value.SetActive(true);
                }
                else
                {

                    keyValuePair.Value.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Clicks on the reward row or on the already selected row are ignored; otherwise the
        /// owner's selection moves here and the info panel is refreshed.
        /// </summary>
        void OnSelected(GameObject eventObj)
        {
            if (missionItemType == MissionItemType.MISSION_STATE_ITEM)
            {
                return;
            }

            if (pUIThis.selectIndex == currIndex)
            {
                return;
            }

            pUIThis.selectIndex = currIndex;
            pUIThis.UpdateMissionInfoData();
        }

        /// <summary>
        /// Shows the waiting indicator, then requests the reward for the map and difficulty cached
        /// when the row was filled.
        /// </summary>
        void OnUseItem(GameObject eventObj)
        {
            SUIWaiting.GetInstance().ShowSelf();
            UILogic.GetInstance().TookMissionReward(mMapID, mDifID);
        }
    }
    private GameObject mContentObj;

    private SUIScrollView mScrollView;
    public List<MissionTable.Template> missionTemplateList;
    public List<MissionItemData> missionItemDataList;
    public LogicMainChar mainChar;
    /// <summary>
    /// Number of rows the scroll view shows: the mission count, plus one when the reward row is
    /// shown.
    /// </summary>
    public int currentItemCount;
    /// <summary>
    /// True when the trailing reward row is shown.
    /// </summary>
    public bool isFinal;
    /// <summary>
    /// Sum of stars over the difficulty's missions, rebuilt by UpdateMissionItemData.
    /// </summary>
    public int totalStars;
    /// <summary>
    /// Selected index into missionItemDataList; ShowToIndex is driven from it.
    /// </summary>
    public int selectIndex; 
    /// <summary>
    /// Index of the last row that GetMissionItemType marked finished or fightable; used as the
    /// default selection.
    /// </summary>
    private int lastIndex;
    private SUIRenderEffect mItemEffect;
    /// <summary>
    /// Shared texture for the reward frame effect; a child of the scroll view that the reward row
    /// repositions.
    /// </summary>
    public UITexture mItemEffectTexture;

    /// <summary>
    /// Finds the scroll view and grid under the content object, creates the render effect and hides
    /// its texture, then creates one row widget per item count the scroll view reports.
    /// </summary>
    public SUIContentMissionItem(GameObject _contentObj)
    {
        mContentObj = _contentObj;
        totalStars = 0;
        missionTemplateList = new List<MissionTable.Template>();
        missionItemDataList = new List<MissionItemData>();
        mainChar = Game.GetInstance().home.logicMainChar;

        UIScrollView scrollView = mContentObj.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
        UIGrid scrollGrid = mContentObj.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();

        mItemEffectTexture = scrollView.transform.FindChild("ItemEffect").GetComponent<UITexture>();
        mItemEffect = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_item_frame_reward");
        mItemEffectTexture.gameObject.SetActive(false);

    
        mScrollView = new SUIScrollView(scrollView, scrollGrid);

        int iPrototypeListNum = mScrollView.GetItemCount();

        for (int i = 0; i < iPrototypeListNum; i++)
        {
            MyScrollItem myScrollItem = new MyScrollItem(this, scrollGrid.gameObject, i);
            mScrollView.AddItem(myScrollItem);
        }
	}

    /// <summary>
    /// Returns the use button of the row widget at scroll view index 2, or null when there is no
    /// such widget.
    /// </summary>
    public GameObject GetRewardItem()
    {
        MyScrollItem myScrollItem = (SUIContentMissionItem.MyScrollItem)mScrollView.GetItemWithIndex(2);
        if (myScrollItem != null)
        {
            return myScrollItem.btnUseItem.gameObject;
        }
        return null;
    }

    /// <summary>
    /// Finishes the scroll view and drops the content object reference.
    /// </summary>
    public void OnFinish()
    {
        mScrollView.OnFinish();
        mContentObj = null;
    }

    /// <summary>
    /// Refreshes rows only while the content object is active; the result is true in every case.
    /// </summary>
    public bool OnRefresh()
    {
        if (mContentObj.activeSelf)
        {
            mScrollView.OnRefresh();
        }

        return true;
    }

    /// <summary>
    /// Rebuilds the row data for a difficulty: one entry per mission plus one trailing entry. It
    /// then sets the visible count, the selection and the info panel.
    /// </summary>
    public void UpdateMissionItemData(MissionMap mapInfo, MissionMapTable.Difficulty currentDifficulty)
    {
        missionTemplateList = new List<MissionTable.Template>();
        // From here on, missionTemplateList refers to the difficulty's own list.
        missionTemplateList = currentDifficulty.missionList;

        missionItemDataList = new List<MissionItemData>();
        // The effect is stopped before rebuilding and is restarted only if a reward row fills with
        // a reward that is not taken or disabled.
        StopFrameEffect();

        totalStars = 0;
        isFinal = false;

        currentItemCount = missionTemplateList.Count;

        // Count + 1 entries: the extra last entry becomes either the reward row or a hidden NONE
        // row.
        for (int i = 0; i < currentItemCount + 1; i++)
        {
            MissionItemData missionItemData = new MissionItemData();
            missionItemDataList.Add(missionItemData);
        }

        for (int i = 0; i < missionItemDataList.Count; i++)
        {
            MissionItemData missionItemData = missionItemDataList[i];
            if (i <= missionTemplateList.Count - 1)
            {
                missionItemData.template = missionTemplateList[i];

                MissionInfo missionLevelInfo = mainChar.myMission.GetMission(missionTemplateList[i].prototypeID);
                if (missionLevelInfo != null)
                {
                    totalStars += missionLevelInfo.star;
                }

                // GetMissionItemType also updates lastIndex, so after the loop it holds the last
                // finished or fightable mission.
                missionItemData.type = GetMissionItemType(missionLevelInfo, i);
            }
            else
            {
                MissionItemType iData;

                // With a single mission, the reward row appears unless that mission is still
                // fightable; index 0 is never locked, so this means once it is finished.
                if (missionTemplateList.Count == 1)
                {
                    iData = missionItemDataList[0].type;
                    isFinal = iData == MissionItemType.MISSION_STATE_CAN_FIGHT ? false : true;
                }
                else
                {
                    // With several missions, the second-to-last mission decides. For states
                    // FINISH, CAN_FIGHT, LOCK, the entry at Count - 2 = 1 is CAN_FIGHT, so isFinal
                    // is true; only LOCK there hides the trailing row.
                    iData = missionItemDataList[missionTemplateList.Count - 2].type;
                    isFinal = iData == MissionItemType.MISSION_STATE_LOCK ? false : true;
                }


                if (!isFinal)
                {
                    missionItemData.type = MissionItemType.NONE;
                }
                else
                {
                    missionItemData.type = MissionItemType.MISSION_STATE_ITEM;
                }

            }
        }


        // Counts the reward row as visible so the position currentItemCount - 1 shows it.
        if (isFinal)
        {
            currentItemCount++;
        }

        // Unless the mission window asks to keep the current index, the selection jumps to the
        // last finished or fightable mission.
        if (!Game.GetInstance().uiMissionWin.isKeepIndex)
        {
            selectIndex = lastIndex;
        }
        mScrollView.ShowToIndex(selectIndex + 1, currentItemCount);
        UpdateMissionInfoData();
    }

    /// <summary>
    /// Highlights the selected row and sends its entry to the mission info panel.
    /// </summary>
    public void UpdateMissionInfoData()
    {
        mScrollView.SelectedItemWithIndex(selectIndex);
        MissionItemData missionItemData = missionItemDataList[selectIndex];

        if (missionItemData != null)
        {
            Game.GetInstance().uiMissionWin.uiMissionInfo.UpdateMissionInfoData(missionItemData);
        }
    }

    /// <summary>
    /// Indices that are negative or past the last entry give null instead of throwing.
    /// </summary>
    public SUIContentMissionItem.MissionItemData GetMissionItemData(int index)
    {
        if (missionItemDataList.Count - 1 < index || index < 0)
        {
            return null;
        }
        return missionItemDataList[index];
    }

    /// <summary>
    /// Calling Stop before Play restarts the effect from its start each time a reward row refills;
    /// the texture is reassigned after Enable.
    /// </summary>
    public void PlayFrameEffect()
    {
        if (!mItemEffectTexture.gameObject.activeSelf)
        {
            mItemEffectTexture.gameObject.SetActive(true);
        }
        if (mItemEffect != null)
        {
            mItemEffect.Enable();
            mItemEffect.Stop();
            mItemEffectTexture.mainTexture = mItemEffect.texture;
            mItemEffect.Play();
        }
    }

    /// <summary>
    /// Stops and disables the effect, then hides its texture if it is showing.
    /// </summary>
    public void StopFrameEffect()
    {
        if (mItemEffect != null)
        {
            mItemEffect.Stop();
            mItemEffect.Disable();
        }
        if (mItemEffectTexture.gameObject.activeSelf)
        {
            mItemEffectTexture.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Decides a mission row's state. Any stars make it finished, and the first mission is always
    /// fightable. Any later mission is fightable only if the mission before it has stars; otherwise
    /// it is locked. For example, stars 3, 0, 0 give FINISH, CAN_FIGHT, LOCK.
    /// </summary>
    private MissionItemType GetMissionItemType(MissionInfo missionLevelInfo, int _index)
    {
        MissionItemType result = MissionItemType.NONE;
        int iStarNum = 0;
        if (missionLevelInfo != null)
        {
            iStarNum = missionLevelInfo.star;
        }

        if (iStarNum > 0)
        {
            result = MissionItemType.MISSION_STATE_FINISH;
            lastIndex = _index;
        }
        else if (0 == _index)
        {

            result = MissionItemType.MISSION_STATE_CAN_FIGHT;
            lastIndex = _index;
        }
        else
        {

            MissionTable.Template prePrototypeInfo = missionTemplateList[_index - 1];
            MissionInfo lastWinMissionLevelInfo = mainChar.myMission.GetMission(prePrototypeInfo.prototypeID);
            
            if (lastWinMissionLevelInfo != null && 0 < lastWinMissionLevelInfo.star )
            {

                result = MissionItemType.MISSION_STATE_CAN_FIGHT;
                lastIndex = _index;
            }
            else
            {

                result = MissionItemType.MISSION_STATE_LOCK;
            }
        }

        return result;
    }

}
