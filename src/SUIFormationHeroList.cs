/*
 * Shows the player's characters as a scrolling grid of rows inside the formation setup screen,
 * with frameCount frames in each row. The constructor builds a fixed pool of row items from the
 * scroll view's item count and wires the confirm and gacha buttons. OnContentShow or
 * UpdateHeroListData then takes the main character's list and asks the scroll view for ceil(count
 * / frameCount) rows. Each MyScrollItem maps its row index to list indices and hands one LogicChar
 * to each MyFrame. Tapping a frame adds that character to the formation list, claims the first
 * inactive block widget and animates that widget from the frame's position.
 */
using System.Collections.Generic;
using UnityEngine;

class SUIFormationHeroList
{
    private GameObject mContentObj = null;
    private SUIScrollView mScrollView = null;
    /// <summary>
    /// This is the main character's own list, not a copy. It stays null until OnContentShow or
    /// UpdateHeroListData runs, and GetItemDataCount and GetItemData need it set.
    /// </summary>
    private List<LogicChar> mCharList = null;
    
    public LogicMainChar mainChar = null;
    public SUIImageButton btnConfirm = null;
    public SUIImageButton btnGacha = null;
    
    /// <summary>
    /// Frames per row. Each row sizes its frame list from this value when it is built, and
    /// UpdateItemData indexes frames up to it, so the value has to stay unchanged after
    /// construction.
    /// </summary>
    public int frameCount = 3;

    public SUIFormationHeroList(GameObject contentObj_)
    {
        mContentObj = contentObj_;
        mainChar = Game.GetInstance().home.logicMainChar;
        UIScrollView sv = mContentObj.transform.FindChild("layer_char_list/scroll_view").GetComponent<UIScrollView>();
        UIGrid grid = mContentObj.transform.FindChild("layer_char_list/scroll_view/grid").GetComponent<UIGrid>();
        mScrollView = new SUIScrollView(sv, grid);

        // Rows are created once here as a reusable pool. Which data a row shows is decided later
        // in UpdateItemData from its current index.
        int count = mScrollView.GetItemCount();
        for (int i = 0; i < count; i++)
        {
            MyScrollItem item = new MyScrollItem(this, grid.gameObject, i);
            mScrollView.AddItem(item);
        }

        btnConfirm = mContentObj.transform.FindChild("layer_char_list/btn_confirm").GetComponent<SUIImageButton>();
        btnConfirm.onBtnClick = OnClickConfirmBtn;

        btnGacha = mContentObj.transform.FindChild("layer_char_list/btn_gacha").GetComponent<SUIImageButton>();
        btnGacha.onBtnClick = OnClickGachaBtn;
    }

    //获取新手教程指定框
    public GameObject GetHeroFirstItem() 
    {
        
        // Takes the first row and the frame at index 1, clamped by GetFrameWithIndex, and returns
        // that frame's detail button object. It returns null when there is no first row.
        MyScrollItem scrollItem = (MyScrollItem)mScrollView.GetItemWithIndex(0);
        if (scrollItem != null)
        {
            MyFrame frame = scrollItem.GetFrameWithIndex(1);
            if (frame != null)
            {
                return frame.btnDetail.gameObject;
            }
        }
		return null;
    }

    public int GetItemDataCount()
    {
        return mCharList.Count;
    }
    public LogicChar GetItemData(int index)
    {
        // Out-of-range indices give null instead of throwing, and MyFrame.SetInfo treats null as
        // an empty slot. With 7 characters, index 7 fails the check because 6 < 7, so it returns
        // null.
        if (mCharList.Count - 1 < index || index < 0) return null;
        return mCharList[index];
    }
    /// <summary>
    /// Releases the list and the scroll items, then clears mContentObj, so the methods that touch
    /// mContentObj must not be called afterwards.
    /// </summary>
    public void OnContentFinish()
    {
        mCharList = null;
        mScrollView.OnFinish();
        mContentObj = null;
    }
    public void OnContentShow()
    {
        Game.GetInstance().uiSetFormationWin.isInSelectHero = true;
        mCharList = mainChar.mCharList;
        mContentObj.SetActive(true);
        // The row count rounds up so a partial last row still appears. For example, 7 characters
        // with frameCount 3 gives ceil(2.33) = 3 rows.
        int itemCount = Mathf.CeilToInt((float)mCharList.Count / frameCount);
        mScrollView.ShowToIndex(-1, itemCount);
    }
    public void OnContentRefresh()
    {
        // Rows are refreshed only while the content object is active.
        if (mContentObj.activeSelf)
        {
            mScrollView.OnRefresh();
        }
    }
    public void OnContentHide()
    {
        mContentObj.SetActive(false);
    }

    /// <summary>
    /// Re-reads the main character's list and recomputes the row count the same way as
    /// OnContentShow. OnClickAddBtn and SUIHeroWidget.RemoveHeroWidget call it so that icons and
    /// formation marks follow the changed formation.
    /// </summary>
    public void UpdateHeroListData()
    {
        mCharList = mainChar.mCharList;
        int itemCount = Mathf.CeilToInt((float)mCharList.Count / frameCount);
        mScrollView.ShowToIndex(-1, itemCount);
    }
    #region OnClick Event  
    private void OnClickConfirmBtn(GameObject _obj)
    {
        // The formation change is applied first, and only then does the window switch back to the
        // vanguard and formation view.
        UILogic.GetInstance().SetFormationChangeCharcters();
        Game.GetInstance().uiSetFormationWin.SwitchToVanguardAndFormation();
    }

    private void OnClickGachaBtn(GameObject _obj)
    {
        Game.GetInstance().uiGacha.ShowSelf();
    }
    #endregion
    /// <summary>
    /// One row of the grid. It owns frameCount MyFrame objects, built from the children named
    /// ui_frame_0, ui_frame_1 and so on of the row prefab.
    /// </summary>
    private class MyScrollItem : SUIScrollItem
    {
        private SUIFormationHeroList pUIThis = null;
        private List<MyFrame> frameList = null;
        
        public MyScrollItem(SUIFormationHeroList pThis_,GameObject parent, int index) 
        {
            pUIThis = pThis_;
            frameList = new List<MyFrame>();
            string strPath = "UI/widgets/ui_set_formation/ui_hero_Item";
            itemObject = SUIWidget.CreateChildByRes(strPath, parent);
            itemObject.name = string.Format("ui_item_{0}", index);

            Transform tf = itemObject.transform;
            for (int i = 0; i < pUIThis.frameCount; i++)
            {
                string strFrameName = string.Format("ui_frame_{0}", i);
                GameObject frameObj = tf.FindChild(strFrameName).gameObject;
                MyFrame frame = new MyFrame(frameObj);
                frameList.Add(frame);
            }
        }

        /// <summary>
        /// Destroys each frame's object before the row object itself, then drops the references.
        /// </summary>
        public override void Finish()
        {
            for (int i = 0; i < frameList.Count; i++)
            {
                MyFrame frame = frameList[i];
                frame.Finish();
                frame = null;
            }
            frameList = null;
            GameObject.Destroy(itemObject);
            itemObject = null;
        }

        public override void UpdateItemData()
        {
            // Row currIndex covers the list indices from currIndex * frameCount through the next
            // frameCount - 1. With frameCount 3 and 7 characters, row 2 starts at index 6 and its
            // frames get indices 6, 7 and 8. Indices 7 and 8 come back null, so those two frames
            // are hidden.
            int itemIndex = (currIndex * pUIThis.frameCount);
            // Rows with no data at all, such as spare pool rows, are hidden entirely.
            if (itemIndex >= pUIThis.GetItemDataCount())
            {
                itemObject.SetActive(false);
                return;
            }

            itemObject.SetActive(true);

            for (int i = 0; i < pUIThis.frameCount; i++)
            {
                frameList[i].SetInfo(pUIThis.GetItemData(itemIndex + i));
            }
        }

        public MyFrame GetFrameWithIndex(int index_)
        {
            // Clamps out-of-range indices to the first or last frame instead of failing. With 3
            // frames, -1 gives frame 0 and 5 gives frame 2.
            if (index_ < 0)
            {
                index_ = 0;
            }
            else if (index_ >= frameList.Count)
            {
                index_ = frameList.Count - 1;
            }
            return frameList[index_];
        }
    }

    /// <summary>
    /// One character slot in a row. The frame object itself carries the detail button, and tapping
    /// it tries to add the character to the formation.
    /// </summary>
    private class MyFrame
    {
        private GameObject MyFrameObj;

        private GameObject layerStar;
        private GameObject layerStarUp;
        private UISprite spIcon;
        private UISprite spIconFrame;
        private UISprite spFormation;
        private UILabel labelName;
        private UILabel labelType;
        private UILabel labelLv;
        public SUIImageButton btnDetail;

        /// <summary>
        /// The character shown in this slot, or null for an empty slot.
        /// </summary>
        private LogicChar mCharacter;

        public MyFrame(GameObject frameObj_)
        {
            MyFrameObj = frameObj_;
            Transform tf = MyFrameObj.transform;
            layerStar = tf.FindChild("layer_star").gameObject;
            layerStarUp = tf.FindChild("label_star_up").gameObject;
            spIcon = tf.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
            spIconFrame = tf.FindChild("sp_frame").gameObject.GetComponent<UISprite>();
            spFormation = tf.FindChild("sp_formation").gameObject.GetComponent<UISprite>();
            labelName = tf.FindChild("label_name").gameObject.GetComponent<UILabel>();
            labelType = tf.FindChild("label_type").gameObject.GetComponent<UILabel>();
            labelLv = tf.FindChild("label_lv").gameObject.GetComponent<UILabel>();
            btnDetail = MyFrameObj.GetComponent<SUIImageButton>();
            btnDetail.onBtnClick = OnClickAddBtn;
        }

        public GameObject GetFrameObject()
        {
            return MyFrameObj;
        }

        public void Finish()
        {

            GameObject.Destroy(MyFrameObj);
        }

        public void SetInfo(LogicChar character_)
        {
            // A null character hides the slot and clears mCharacter, so the slot's click handler
            // sees no character.
            if (character_ == null)
            {
                mCharacter = null;
                MyFrameObj.SetActive(false);
                return;
            }
            else
            {
                MyFrameObj.SetActive(true);
            }

            labelLv.text = character_.level.ToString();
            layerStarUp.SetActive(false);
            spFormation.gameObject.SetActive(character_.IsFormationChar());
            // When the formation is full, the portrait is greyed out for every character;
            // otherwise only characters already placed are greyed. With a maximum of 4 and 4
            // placed, all icons are disabled.
            if (Game.GetInstance().home.logicMainChar.formationCharList.Count >= Game.GetInstance().home.logicMainChar.formationMaxCharacterAmount)
            {
                SUITools.SetToEnable(spIcon.gameObject, false);
            }
            else
            {
                SUITools.SetToEnable(spIcon.gameObject, !character_.IsFormationChar());
            }

            mCharacter = character_;

            SUITools.SetCharFrame(spIconFrame, mCharacter.charTemplate, false);
            spIcon.spriteName = mCharacter.charTemplate.headID;
            labelName.text = mCharacter.charTemplate.name;
            // The character type indexes LogicDef.CHAR_TYPE_TEXT to get a text key, and
            // DataMngr.GetText turns that key into the shown text.
            labelType.text = DataMngr.GetText(LogicDef.CHAR_TYPE_TEXT[mCharacter.charTemplate.characterType]);
            SUITools.SetCharStar(layerStar, mCharacter.charTemplate, true);
        }

        #region OnClick Event
        /// <summary>
        /// The checks run in order: already in the formation, is the main character, then formation
        /// full. Each failing check shows a tip and stops.
        /// </summary>
        private void OnClickAddBtn(GameObject eventObj)
        {
            if (mCharacter.IsFormationChar())
            {
                SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_TIPS_SET_FORMATION_CHARACTER"));
                return;
            }

            if (mCharacter.instanceID == Game.GetInstance().home.logicMainChar.character.instanceID)
            {
                SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_TIPS_SET_FORMATION_MAIN"));
                return;
            }
            if (Game.GetInstance().home.logicMainChar.formationCharList.Count >= Game.GetInstance().home.logicMainChar.formationMaxCharacterAmount)
            {
                // When the formation is full, looks up the formation size entry for one more slot.
                // Null means no larger size exists, so the tip shows the current maximum;
                // otherwise the tip shows the level and character count that entry requires.
                FormatioCharNumTable.Template addLvTemp = DataMngr.GetFormationCharNumTemplateByNum(Game.GetInstance().home.logicMainChar.formationMaxCharacterAmount + 1);
                if (addLvTemp == null)
                {
                    SUITips.GetInstance().ShowWithMsg(string.Format(DataMngr.GetText("UITXT_FORMATION_MAX_AMOUNT"), Game.GetInstance().home.logicMainChar.formationMaxCharacterAmount));
                }
                else
                {
                    SUITips.GetInstance().ShowWithMsg(string.Format(DataMngr.GetText("UITXT_FORMATION_LEVEL_TIPS"), addLvTemp.charLevel, addLvTemp.charNum));
                }
                return;
            }

            SUIHeroWidget heroWidget = null;
            FormationChar fChar = new FormationChar();
            fChar.character = mCharacter;
            // The new character becomes leader when the formation held at most one entry before
            // this addition.
            if (Game.GetInstance().home.logicMainChar.formationCharList.Count <= 1)
            {
                fChar.isLeader = true;
            }
            // Takes the first block widget that is not active, in the dictionary's enumeration
            // order, and stores its key as the character's cell.
            foreach(KeyValuePair<int,SUIHeroWidget> kvp in Game.GetInstance().uiSetFormationWin.uiFormationBlock.blockDict)
            {
                if (kvp.Value.widgetObj.activeSelf == false)
                {
                    heroWidget = kvp.Value;
                    fChar.cell = kvp.Key;
                    kvp.Value.widgetObj.SetActive(true);
                    break;
                }
            }
            // The character joins the formation list before the hero list is refreshed, so the
            // refreshed frames already show it as placed.
            Game.GetInstance().home.logicMainChar.formationCharList.Add(fChar);
            Game.GetInstance().uiSetFormationWin.uiFormationHeroList.UpdateHeroListData();
            heroWidget.SetHeroInfo(fChar);
            // The start point is the frame's world position, which its parent's TransformPoint
            // gives from the frame's local position. The widget tweens from there to its block.
            heroWidget.AddHeroWidget(MyFrameObj.transform.parent.TransformPoint(MyFrameObj.transform.localPosition));
        }
        #endregion
    }
}
