/*
 * Full-screen chapter map: a scroll list whose items show a chapter's title, cover texture, lock
 * state and a row of difficulty medals. OnWinInit builds the widget, creates the scroll items and
 * preloads one cover texture per distinct mapResIndex into a dictionary that the items read
 * through GetMapIcon; OnWinFinish unloads those textures. On each show the list either scrolls to
 * the last open chapter, when opened through ShowFromHome, or is given index -1. Once the show
 * animation ends, the tutorial guide is pointed at the right item. Selecting an open item passes
 * its map template to the mission window.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//----------------------------------------------------------
class SUIMap : SUIWinFull
{
    private SUIScrollView mScrollView;
    /// <summary>
    /// Keyed by mapResIndex; it is set to null in OnWinFinish, so GetMapIcon must not run after the
    /// window finishes.
    /// </summary>
    private Dictionary<string, Texture> dicMapIcon;
    /// <summary>
    /// One-shot flag: set by ShowFromHome, read and cleared in OnWinShowSelf.
    /// </summary>
    private bool isToCurr = false;

    //--------------------------------------------
    public SUIMap()
    {
    }

    public void ShowFromHome()
    {
        isToCurr = true;
        ShowSelf();
    }

    /// <summary>
    /// Returns null both for a key that was never loaded and for a texture that failed to load, so
    /// an item can end up with no texture.
    /// </summary>
    public Texture GetMapIcon(string iconKey)
    {
        Texture tx = null;
        if (dicMapIcon.TryGetValue(iconKey, out tx))
        {
            return tx;
        }
        return null;
    }

    //----------------------------------------------
    protected override bool OnWinInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_map/ui_map", parent))
            return false;
        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_map]");
            return false;
        }
        isContentAlphaShow = false;
        InitComponents();
        return true;
    }

    protected override void OnWinFinish()
    {
        // The scroll items are finished before the textures they displayed are unloaded.
        mScrollView.OnFinish();

        foreach (KeyValuePair<string, Texture> kp in dicMapIcon)
        {
            if (kp.Value != null)
            {
                Resources.UnloadAsset(kp.Value);// 此处必须这样写，用Destroy游戏卡死
            }
        }
        dicMapIcon.Clear();
        // The dictionary is dropped after unloading, so the window must be initialized again
        // before icons can be read.
        dicMapIcon = null;
    }

    protected override bool OnWinRefresh()
    {
        if (mScrollView != null)
        {
            mScrollView.OnRefresh();
        }
        return true;
    }

    protected override void OnWinShowSelf()
    {
        // Stays -1 unless the window was opened through ShowFromHome.
        int toIndex = -1;
        int missionMapCount = DataMngr.GetMissionMapCount();
        int maxOpenIndex = 0;
        // Walks chapters from index 0 and stops at the first locked one, so maxOpenIndex is the
        // end of the open prefix: open chapters 0, 1, 2 with 3 locked give 2. If chapter 0 is
        // locked, it stays 0.
        for (int i = 0; i < missionMapCount; i++)
        {
            MissionMapTable.Template mapTemplate = DataMngr.GetMissionMapTemplateByIndex(i);
            bool isOk = Game.GetInstance().home.logicMainChar.myMission.IsOpen(mapTemplate.prototypeID);
            if (isOk)
            {
                maxOpenIndex = i;
            }
            else
            {
                break;
            }
        }
        if (isToCurr)
        {
            toIndex = maxOpenIndex;
        }
        // Cleared so that a later ordinary show does not scroll to the current chapter again.
        isToCurr = false;
        mScrollView.ShowToIndex(toIndex, missionMapCount);

        // The guide is only readied here; CheckGuide picks its step after the show animation ends.
        SUIGuide.GetInstance().ReadyToShow();
    }

    protected override void OnWinHideSelf()
    {
    }

    protected override void OnWinBaseShowEnd()
    {
        CheckGuide();
    }

    private void InitComponents()
    {
        Transform wTrans = wgInstance.GetComponent<Transform>();
        UIScrollView uiScrollView = wTrans.FindChild("content_main/scroll_view").gameObject.GetComponent<UIScrollView>();
        UIGrid uiGrid = wTrans.FindChild("content_main/scroll_view/grid").gameObject.GetComponent<UIGrid>();
        mScrollView = new SUIScrollView(uiScrollView, uiGrid);
        // The number of items comes from the scroll view, not from the chapter count; each item
        // shows whichever chapter its currIndex points to.
        int itemMax = mScrollView.GetItemCount();
        for (int i = 0; i < itemMax; i++)
        {
            MyScrollItem mapInfoItem = new MyScrollItem(this, uiGrid.gameObject, i);
            mScrollView.AddItem(mapInfoItem);
        }

        dicMapIcon = new Dictionary<string, Texture>();
        int missionMapCount = DataMngr.GetMissionMapCount();
        for (int i = 0; i < missionMapCount; i++)
        {
            MissionMapTable.Template mapTemplate = DataMngr.GetMissionMapTemplateByIndex(i);
            // 读条大图
            Texture mapTex = null;
            string texturename = mapTemplate.diffNormal.mapResIndex;
            string spriteIndex = "UI/images/ui_pic_load/";
            // Textures load synchronously from the "ui" bundle under UI/images/ui_pic_load/, named
            // by the normal difficulty's mapResIndex.
            Res res = ResMngr.GetInstance().LoadSync("ui", spriteIndex + texturename);
            if (res != null)
            {
                mapTex = (res.GetObject()) as Texture;
            }
            if (mapTex != null && !dicMapIcon.ContainsKey(texturename))
            {
                // Chapters sharing a mapResIndex share one entry; failed loads are simply left
                // out.
                dicMapIcon.Add(texturename, mapTex);
            }
        }
    }

    /// <summary>
    /// Once the ENTER_MISSION_1 group is complete the guide is hidden. Otherwise the first
    /// unfinished of three steps is shown in fixed order: the first two point at item 0's button
    /// and the third at item 1's. When all three are done the guide is hidden.
    /// </summary>
    private void CheckGuide()
    {
        if (Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete((int)GUIDE_GROUP.ENTER_MISSION_1))
        {
            SUIGuide.GetInstance().HideSelf();
            return;
        }
        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_选择真龙变副本1"))
        {
            GameObject eventObj = ((MyScrollItem)mScrollView.GetItemWithIndex(0)).btnSelected.gameObject;
            SUIGuide.GetInstance().ShowWithTouchUI("引导_选择真龙变副本1", eventObj, SUIGuide.GUIDE_TEXT_POS.BOTTOM_RIGHT);
            return;
        }
        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_选择真龙变副本2"))
        {
            GameObject eventObj = ((MyScrollItem)mScrollView.GetItemWithIndex(0)).btnSelected.gameObject;
            SUIGuide.GetInstance().ShowWithTouchUI("引导_选择真龙变副本2", eventObj, SUIGuide.GUIDE_TEXT_POS.BOTTOM_RIGHT);
            return;
        }
        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_引导结束"))
        {
            GameObject eventObj = ((MyScrollItem)mScrollView.GetItemWithIndex(1)).btnSelected.gameObject;
            SUIGuide.GetInstance().ShowWithTouchUI("引导_引导结束", eventObj, SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
            return;
        }
        SUIGuide.GetInstance().HideSelf();
    }

    //-------------------------------------------------
    private class MyScrollItem : SUIScrollItem
    {
        /// <summary>
        /// Number of difficulty frames built per item; a chapter with more difficulties shows only
        /// the first four.
        /// </summary>
        private const int maxDifCount = 4;
        private SUIMap pUIThis;
        /************************************************************************/
        //include
        private GameObject layerLock;
        private GameObject layerDif;
        private UILabel labelTitle;
        private UITexture txIcon;
        public SUIImageButton btnSelected;
        private Color colorOpen = Color.white;
        /// <summary>
        /// Black at alpha 200/255, used to dim the icon of a locked chapter and medals not yet
        /// earned.
        /// </summary>
        private Color colorLock = new Color(0, 0, 0, 200f / 255f);
        /// <summary>
        /// The difficulty layer's position from the prefab, kept as the fixed anchor for the offset
        /// applied in each update.
        /// </summary>
        private Vector3 posDifStar = Vector3.zero;
        private List<GameObject> difObjList;
        private List<UISprite> difSpList;
        /// <summary>
        /// Width of frame 0, used as the spacing for all frames when the medal row is shifted.
        /// </summary>
        private int difWidth;
        /************************************************************************/
        //logic data
        private MissionMapTable.Template mapTemplate;

        public MyScrollItem(SUIMap pThis_, GameObject _parent, int _index)
        {
            pUIThis = pThis_;
            itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_map/ui_map_Item", _parent);
            itemObject.name = "ui_item_" + _index;
            Transform childTrans = itemObject.transform;
            labelTitle = childTrans.FindChild("label_title").GetComponent<UILabel>();
            txIcon = childTrans.FindChild("tx_icon").GetComponent<UITexture>();
            btnSelected = childTrans.FindChild("bg").GetComponent<SUIImageButton>();
            btnSelected.onBtnClick = OnSelected;
            layerLock = childTrans.FindChild("layer_lock").gameObject;
            difObjList = new List<GameObject>();
            difSpList = new List<UISprite>();
            layerDif = childTrans.FindChild("layer_dif").gameObject;
            posDifStar = layerDif.transform.localPosition;
            for (int i = 0; i < maxDifCount; i++)
            {
                string layerDifName = "layer_frame_" + i;
                GameObject difObj = layerDif.transform.FindChild(layerDifName).gameObject;
                difObjList.Add(difObj);
                UISprite spDif = difObj.transform.FindChild("sp_dif").GetComponent<UISprite>();
                difSpList.Add(spDif);
            }
            difWidth = difObjList[0].GetComponent<UIWidget>().width;
        }

        public override void Finish()
        {
            // Destroys the item's object and drops its references; the item cannot be updated
            // afterwards.
            UnityEngine.Object.Destroy(itemObject);
            mapTemplate = null;
            itemObject = null;
            difObjList.Clear();
            difObjList = null;
            difSpList.Clear();
            difSpList = null;
        }

        public override void UpdateItemData()
        {
            int nIndex = currIndex;
            const int minIndex = 0;
            // A negative index or a missing template hides the item and clears mapTemplate, so the
            // next valid chapter reloads its texture.
            if (nIndex < minIndex)
            {
                mapTemplate = null;
                itemObject.SetActive(false);
                return;
            }
            MissionMapTable.Template mapTemp = DataMngr.GetMissionMapTemplateByIndex(nIndex);
            if (mapTemp == null)
            {
                mapTemplate = null;
                itemObject.SetActive(false);
                return;
            }

            itemObject.SetActive(true);
            // Same one-based chapter key as elsewhere: index 0 reads "uimission_chapter_1".
            labelTitle.text = DataMngr.GetText("uimission_chapter_" + (currIndex + 1));
            bool isMapOpen = Game.GetInstance().home.logicMainChar.myMission.IsOpen(mapTemp.prototypeID);
            txIcon.color = (isMapOpen ? colorOpen : colorLock);
            // Locked chapters get a disabled button, so OnSelected is reached only for open ones.
            btnSelected.isEnabled = isMapOpen;
            layerLock.SetActive(!isMapOpen);
            layerDif.SetActive(isMapOpen);
            if (isMapOpen)
            {
                SUITools.SetLabelType(SUI_LABEL_TYPE.GOLD, labelTitle);
                int medalCount = 0;
                int mapDifCount = mapTemp.GetDifficultyCount();
                MissionMap missionMapInfo = Game.GetInstance().home.logicMainChar.myMission.GetMap(mapTemp.prototypeID);
                if (missionMapInfo != null)
                {
                    medalCount = missionMapInfo.mapMedal;
                }
                for (int i = 0; i < maxDifCount; i++)
                {
                    GameObject difObj = difObjList[i];
                    UISprite spDif = difSpList[i];
                    if (i < mapDifCount)
                    {
                        difObj.SetActive(true);
                        // With 3 difficulties and a mapMedal of 2, frames 0 and 1 are bright,
                        // frame 2 is dimmed and frame 3 is hidden.
                        spDif.color = ((i < medalCount) ? colorOpen : colorLock);
                    }
                    else
                    {
                        difObj.SetActive(false);
                    }
                }
                // Moves the row left by one frame width per shown difficulty: anchor x 100, width
                // 40 and 3 difficulties give x -20.
                float posDifStarX = posDifStar.x - difWidth * mapDifCount;
                layerDif.transform.localPosition = new Vector3(posDifStarX, posDifStar.y, posDifStar.z);
            }
            else
            {
                SUITools.SetLabelType(SUI_LABEL_TYPE.DISABLE, labelTitle);
            }

            // The state above is refreshed on every call, but the texture is set only when the
            // item shows a different chapter than before.
            if (mapTemplate != null && mapTemplate.prototypeID == mapTemp.prototypeID)
            {
                return;
            }
            mapTemplate = mapTemp;
            txIcon.mainTexture = pUIThis.GetMapIcon(mapTemp.diffNormal.mapResIndex);
        }

        //---------------------------------
        private void OnSelected(GameObject eventObj)
        {
            // Passes the template stored by the last UpdateItemData for this item.
            Game.GetInstance().uiMissionWin.ShowWithMapData(mapTemplate);
        }
    }
}
