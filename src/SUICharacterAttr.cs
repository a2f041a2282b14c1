/*
 * Fills a character detail panel from a LogicChar. The constructor looks up every widget once,
 * indexes all labels under "content" by GameObject name and sets the fixed attribute captions.
 * OnShow stores the character and flags, calls UpdateBase for template-driven content and layout,
 * then UpdateChange for the numeric stats, and finally springs the scroll view back to its start.
 * UpdateChange colours fate entries only while layerFate is active, and UpdateBase decides that
 * state, so UpdateBase must run first. The button and press handlers open the talent view, confirm
 * and send a split request, or show skill tips through shared singletons.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

class SUICharacterAttr : Observer
{
    private GameObject mContentObj;

    private GameObject layerScrollView;
    private GameObject layerView;

    private GameObject layerForwardSkill;
    private GameObject layerDetialAttr;
    private GameObject layerFate;
    private GameObject layerStory;
    private UISprite spForwardSkillIcon;

    private SUIImageButton btnMainChar;
    private SUIImageButton btnSplit;

    private List<GameObject> fateList;
    private const int maxFateCount = 6;
    private List<MyFrame> masterList;
    private const int maxMasterCount = 6;

    /// <summary>
    /// Label lookup keyed by the label's GameObject name, so every key used below must match a
    /// child name in the prefab exactly; a missing key throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, UILabel> labelDic;

    /// <summary>
    /// Local position of the scroll content, captured in the constructor; OnShow springs back to it
    /// so each show starts from this offset rather than where the user last scrolled.
    /// </summary>
    private Vector3 mPosStart = Vector3.zero;

    private LogicChar mChar;
    private bool isSelf;
    private bool isMainChar;

    /// <summary>
    /// Each FindChild path must exist in the prefab; if it does not, FindChild returns null and the
    /// following .gameObject access throws.
    /// </summary>
    public SUICharacterAttr(GameObject contentObj_)
    {
        mContentObj = contentObj_;

        fateList = new List<GameObject>();
        masterList = new List<MyFrame>();
        labelDic = new Dictionary<string, UILabel>();


        btnMainChar = mContentObj.transform.FindChild("btn_mainTalent").gameObject.GetComponent<SUIImageButton>();
        btnMainChar.onBtnClick = OnMainCharTalent;

        btnSplit = mContentObj.transform.FindChild("btn_fenjie").gameObject.GetComponent<SUIImageButton>();
        btnSplit.onBtnClick = OnSplit;


        Transform contentTrans = mContentObj.transform.FindChild("content");
        layerScrollView = contentTrans.gameObject;
        layerView = contentTrans.FindChild("layer_view").gameObject;
        mPosStart = layerScrollView.transform.localPosition;


        // GetComponentsInChildren without includeInactive collects only labels on objects that are
        // active at construction time, so a label under an inactive object would be absent from
        // labelDic.
        UILabel[] allLabel = contentTrans.GetComponentsInChildren<UILabel>();
        foreach (UILabel myLabel in allLabel)
        {
            // When two labels share a name, the one found later in the traversal replaces the
            // earlier one.
            if (labelDic.ContainsKey(myLabel.gameObject.name))
            {
                labelDic[myLabel.gameObject.name] = myLabel;
            }
            else
            {
                labelDic.Add(myLabel.gameObject.name, myLabel);
            }
        }


        layerForwardSkill = contentTrans.FindChild("layer_view/layer_forward_skill").gameObject;
        layerDetialAttr = contentTrans.FindChild("layer_view/layer_detial_attr").gameObject;
        layerFate = contentTrans.FindChild("layer_view/layer_character_fate").gameObject;
        layerStory = contentTrans.FindChild("layer_view/layer_story").gameObject;
        spForwardSkillIcon = contentTrans.FindChild("layer_view/layer_forward_skill/sp_icon").gameObject.GetComponent<UISprite>();
        UISprite spFrame = contentTrans.FindChild("layer_view/layer_forward_skill/sp_frame").gameObject.GetComponent<UISprite>();
        UIEventListener frameListener = spFrame.gameObject.GetComponent<UIEventListener>();
        // Pressing the leader skill frame shows its tip and releasing hides it; see
        // OnPressForwardSkill.
        frameListener.onPress = OnPressForwardSkill;


        Transform fateBack = layerFate.transform;
        // Fate children are numbered from one (fate_1 to fate_6), while the master frames below
        // are numbered from zero (ui_frame_0 to ui_frame_5).
        for (int i = 0; i < maxFateCount; ++i)
        {
            GameObject fate = fateBack.FindChild("fate_" + (1 + i)).gameObject;
            fateList.Add(fate);
        }

        Transform framesTrans = contentTrans.FindChild("layer_view/layer_master_skill/layer_skill");

        for (int i = 0; i < maxMasterCount; ++i)
        {
            GameObject frame = framesTrans.FindChild("ui_frame_" + i).gameObject;
            MyFrame newFrame = new MyFrame(frame);
            masterList.Add(newFrame);
        }


        // Captions depend only on text keys, not on the character, so they are set once here
        // instead of on every show.
        labelDic["attr_name_phys_atk"].text = DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_ATK");//物理攻击
        labelDic["attr_name_phys_def"].text = DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_DEF");//物理防御
        labelDic["attr_name_magic_atk"].text = DataMngr.GetText("UITXT_ATTRIBUTE_MAGIC_ATK");//法术攻击
        labelDic["attr_name_magic_def"].text = DataMngr.GetText("UITXT_ATTRIBUTE_MAGIC_DEF");//法术防御
        labelDic["attr_name_block"].text = DataMngr.GetText("UITXT_ATTRIBUTE_BLOCK");//格档
        labelDic["attr_name_block_factor"].text = DataMngr.GetText("UITXT_ATTRIBUTE_HUAJIE");//化解
        labelDic["attr_name_crithit"].text = DataMngr.GetText("UITXT_ATTRIBUTE_CRIT_HIT");//会心一击
        labelDic["attr_name_critHit_factor"].text = DataMngr.GetText("UITXT_ATTRIBUTE_HUIXIN");//会心 
        labelDic["attr_name_ignoreBlock"].text = DataMngr.GetText("UITXT_ATTRIBUTE_IGNORE_BLOCK");//看破
        labelDic["attr_name_ignoreCrit"].text = DataMngr.GetText("UITXT_ATTRIBUTE_IGNORE_CRIT_HIT");//破击
        labelDic["attr_name_evasion"].text = DataMngr.GetText("UITXT_ATTRIBUTE_EVASION");//闪避
        labelDic["attr_name_hit"].text = DataMngr.GetText("UITXT_ATTRIBUTE_HIT");//精准
        labelDic["attr_name_hp"].text = DataMngr.GetText("UITXT_ATTRIBUTE_MAX_HP");//生命值

    }

    /// <summary>
    /// Clears and nulls the collections, so any later call to OnShow or UpdateChange on this
    /// instance would throw.
    /// </summary>
    public void OnFinish()
    {
        mContentObj = null;

        fateList.Clear();
        fateList = null;

        masterList.Clear();
        masterList = null;

        labelDic.Clear();
        labelDic = null;
    }

    public void OnShow(LogicChar char_, bool isSelf_, bool isMainChar_)
    {
        mChar = char_;
        isSelf = isSelf_;
        isMainChar = isMainChar_;

        // The split button appears only for the player's own non-main characters and the talent
        // button only for the player's own main character; when isSelf is false, both are hidden.
        btnSplit.gameObject.SetActive(isSelf && !isMainChar);
        btnMainChar.gameObject.SetActive(isSelf && isMainChar);

        // UpdateBase must precede UpdateChange, because it decides whether layerFate is active and
        // UpdateChange reads that state.
        UpdateBase();

        UpdateChange();

        // SpringPanel animates the scroll content back to mPosStart with a strength of 100.
        SpringPanel.Begin(layerScrollView, mPosStart, 100);
    }


    /// <summary>
    /// Refreshes only the values that can change without rebuilding the layout. Rates are shown
    /// with a plus sign and percent, so a hitRate of 5 shows as "+5%".
    /// </summary>
    public void UpdateChange()
    {
        labelDic["label_intell"].text = mChar.intell.ToString();
        labelDic["label_strength"].text = mChar.strength.ToString();
        labelDic["label_strong"].text = mChar.strong.ToString();

        labelDic["attr_hp"].text = mChar.maxHp.ToString();
        labelDic["attr_phys_atk"].text = mChar.physAtk.ToString();
        labelDic["attr_phys_def"].text = mChar.physDef.ToString();
        labelDic["attr_magic_atk"].text = mChar.magicAtk.ToString();
        labelDic["attr_magic_def"].text = mChar.magicDef.ToString();

        labelDic["attr_hit"].text = mChar.hitLev.ToString();
        labelDic["attr_rate_hit"].text = string.Format("+{0}%", mChar.hitRate);
        labelDic["attr_evasion"].text = mChar.evasionLev.ToString();
        labelDic["attr_rate_evasion"].text = string.Format("+{0}%", mChar.evasionRate);
        
        labelDic["attr_crithit"].text = mChar.critHitLev.ToString();
        labelDic["attr_rate_crithit"].text = string.Format("+{0}%", mChar.critHitRate);
        labelDic["attr_ignoreCrit"].text = mChar.ignoreCritHitLev.ToString();
        labelDic["attr_rate_ignoreCrit"].text = string.Format("+{0}%", mChar.ignoreCritHitRate);

        labelDic["attr_block"].text = mChar.blockingLev.ToString();
        labelDic["attr_rate_block"].text = string.Format("+{0}%", mChar.blockingRate);
        labelDic["attr_ignoreBlock"].text = mChar.ignoreBlockingLev.ToString();
        labelDic["attr_rate_ignoreBlock"].text = string.Format("+{0}%", mChar.ignoreBlockingRate);

        labelDic["attr_critHit_factor"].text = mChar.critHitFactorLev.ToString();
        labelDic["attr_rate_critHit_factor"].text = string.Format("+{0}%", mChar.critHitFactor);
        labelDic["attr_block_factor"].text = mChar.blockingFactorLev.ToString();
        labelDic["attr_rate_block_factor"].text = string.Format("+{0}%", mChar.blockingFactor);
     

        // A fate entry is drawn in the active colour when mChar.yuanfens contains its index i;
        // otherwise it is drawn in the inactive colour.
        if (layerFate.activeSelf)
        {
            for (int i = 0; i < mChar.charTemplate.yuanfenTemplate.yuanfenList.Count; ++i)
            {
                GameObject fate = fateList[i];
                bool active = mChar.yuanfens.Contains(i);

                UILabel title = fate.transform.FindChild("fate_name").gameObject.GetComponent<UILabel>();
                UILabel desc = fate.transform.FindChild("desc").gameObject.GetComponent<UILabel>();

                SUITools.SetLabelActiveColor(desc, active);
                SUITools.SetLabelActiveColor(title, active);
            }

        }
    }

    /// <summary>
    /// Builds the template-driven content and stacks the detail, fate and story layers vertically,
    /// tracking the running bottom edge in yPos so that layer_view can be sized to the total
    /// height.
    /// </summary>
    private void UpdateBase()
    {

        //master skill
        if (mChar.charTemplate.masterTemplate != null)
        {
            // Every one of the six frames is set. Indexes past attrList get null and are hidden. A
            // slot unlocks when enableStar <= star: at star 3, an entry with enableStar 4 stays
            // grey. The last entry hides its sp_next arrow.
            for (int i = 0; i < masterList.Count; ++i)
            {
                MasterTable.MasterAttrInfo info = null;
                bool unlock = false;
                bool isLast = false;
                if (i < mChar.charTemplate.masterTemplate.attrList.Count)
                {
                    info = mChar.charTemplate.masterTemplate.attrList[i];
                    unlock = info.enableStar <= mChar.charTemplate.star;
                    isLast = (i == mChar.charTemplate.masterTemplate.attrList.Count - 1);
                }

                masterList[i].SetInfo(info, unlock, isLast);
            }
        }
        else
        {
            // Without a master template, every frame is hidden.
            for (int i = 0; i < masterList.Count; ++i)
            {
                masterList[i].SetInfo(null, false, false);
            }
        }
        //forward skill
        if (mChar.charTemplate.leaderSkill != null)
        {
            layerForwardSkill.SetActive(true);
            spForwardSkillIcon.spriteName = mChar.charTemplate.leaderSkill.skillIcon;
        }
        else
        {
            layerForwardSkill.SetActive(false);
        }

        SkillTable.Template skillTemp = null;
        skillTemp = mChar.charTemplate.defaultSkill;
            if (skillTemp == null)
            {
                labelDic["label_normal_skill_title"].text = string.Empty;
                labelDic["label_normal_skill_des"].text = string.Empty;
            }
            else
            {
                // The localized text is a format string into which the skill name is inserted as
                // {0}.
                labelDic["label_normal_skill_title"].text = string.Format(DataMngr.GetText("UITXT_DEFAULT_SKILL"), skillTemp.name);
                labelDic["label_normal_skill_des"].text = skillTemp.skillDesc;
            }

            skillTemp = mChar.charTemplate.xpSkill;
            if (skillTemp == null)
            {
                labelDic["label_char_skill_title"].text = string.Empty;
                labelDic["label_char_skill_des"].text = string.Empty;
            }
            else
            {
                labelDic["label_char_skill_title"].text = string.Format(DataMngr.GetText("UITXT_XP_SKILL"), skillTemp.name);
                labelDic["label_char_skill_des"].text = skillTemp.skillDesc;
            }

            // Starts the running bottom edge at the detail layer's y minus its widget height.
            float yPos = layerDetialAttr.transform.localPosition.y - layerDetialAttr.GetComponent<UIWidget>().height;

            // The fate layer is hidden for the main character and whenever there are no yuanfen
            // entries; yPos then stays at the bottom of the detail layer.
            if (isMainChar || mChar.charTemplate.yuanfenTemplate == null || mChar.charTemplate.yuanfenTemplate.yuanfenList == null || mChar.charTemplate.yuanfenTemplate.yuanfenList.Count == 0)
            {
                layerFate.SetActive(false);
            }
            else
            {
                layerFate.SetActive(true);

                for (int i = 0; i < fateList.Count; ++i)
                {
                    GameObject fate = fateList[i];
                    if (mChar.charTemplate.yuanfenTemplate.yuanfenList.Count <= i)
                    {
                        NGUITools.SetActive(fate, false);
                    }
                    else
                    {
                        NGUITools.SetActive(fate, true);
                        // Reassigned for each visible fate, so the last visible one determines the
                        // height. A fate at y -120 with height 50 gives a layer height of 170.
                        layerFate.GetComponent<UIWidget>().height = (int)(-fate.transform.localPosition.y + fate.GetComponent<UIWidget>().height);
                        YuanfenDetailTable.Template temp = mChar.charTemplate.yuanfenTemplate.yuanfenList[i];

                        UILabel title = fate.transform.FindChild("fate_name").gameObject.GetComponent<UILabel>();
                        UILabel desc = fate.transform.FindChild("desc").gameObject.GetComponent<UILabel>();

                        title.text = temp.yuanfenTitle;
                        desc.text = temp.yuanfenDesc;
                    }
                }
                // Moves the running bottom edge down to the bottom of the fate layer.
                yPos = layerFate.transform.localPosition.y - layerFate.GetComponent<UIWidget>().height;
            }


            if (isMainChar)
            {
                layerStory.SetActive(false);
            }
            else
            {
                layerStory.SetActive(true);
                // Places the story 10 units below whichever layer ended last.
                layerStory.transform.localPosition = new Vector3(layerStory.transform.localPosition.x, yPos - 10, layerStory.transform.localPosition.z);

                UILabel desc = labelDic["label_char_story_des"];
                // Turns literal backslash-n sequences in the template text into real line breaks.
                desc.text = mChar.charTemplate.description.Replace(@"\n", "\n");
                // The story height reaches the bottom of its description label; the label's height
                // is read after its text has been set.
                layerStory.GetComponent<UIWidget>().height = (int)(-desc.gameObject.transform.localPosition.y + desc.gameObject.GetComponent<UIWidget>().height);

                yPos = layerStory.transform.localPosition.y - layerStory.GetComponent<UIWidget>().height;
            }

            // Sets the content extent for the scroll view: a yPos of -850 makes layer_view 850
            // high.
            layerView.GetComponent<UIWidget>().height = (int)(-yPos);
    }

    private void OnMainCharTalent(GameObject obj)
    {
        Game.GetInstance().uiMainCharTalent.ShowSelf();
    }

    /// <summary>
    /// A character currently in the formation cannot be split, so a tip is shown instead. Otherwise
    /// a confirm box runs the parameterless OnSplit overload below when the user accepts.
    /// </summary>
    private void OnSplit(GameObject obj)
    {
        if (mChar.IsFormationChar())
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_CHARACTER_FENJIE_SHANGZHEN"));//该武将正在上阵,无法分解。
        }
        else
        {
            SUIMessagebox.GetInstance().ShowWithAction(OnSplit, DataMngr.GetText("UITXT_CHARACTER_FENJIE_QUEREN"), DataMngr.GetText("UITXT_CHARACTER_FENJIE"), null);
        }
    }

    private void OnPressForwardSkill(GameObject obj, bool isPress)
    {
        if (isPress)
        {
            if (mChar.charTemplate.leaderSkill == null)
            {
                SUIDetailTips.GetInstance().HideSelf();
                return;
            }
            UIWidget widget = obj.GetComponent<UIWidget>();
            // Places the tip at the frame's top-right corner plus 10 in each axis, in the frame's
            // parent space: a width of 80 gives 40 + 10 = 50 right of centre. width / 2 is integer
            // division.
            float offsetX = obj.transform.localPosition.x + widget.width / 2 + 10;
            float offsetY = obj.transform.localPosition.y + widget.height / 2 + 10;
            Vector3 tipsPos = new Vector3(offsetX, offsetY, obj.transform.localPosition.z);
            SUIDetailTips.GetInstance().ShowSkillDetailTips(obj, tipsPos, mChar.charTemplate.leaderSkill.prototypeID, DetailTipsTweenType.Auto);

        }
        else
        {
            SUIDetailTips.GetInstance().HideSelf();
        }
    }

    /// <summary>
    /// Sends the split request for this character's instanceID and shows the waiting overlay while
    /// the request is pending.
    /// </summary>
    private void OnSplit()
    {
        UILogic.GetInstance().HeroSoulSplitRequest(mChar.instanceID);

        SUIWaiting.GetInstance().ShowSelf();
    }




    /// <summary>
    /// Wraps one master skill slot. It keeps the shown attribute info and its lock state so the
    /// press handler can show a matching tip.
    /// </summary>
    private class MyFrame
    {
        private GameObject MyFrameObj;

        private UISprite spIcon;
        private UISprite spIconFrame;
        private GameObject spNext;

        private bool isActive;
        /// <summary>
        /// Cached so SetInfo can skip reassigning the icon when the same attribute prototype is
        /// shown again.
        /// </summary>
        private MasterTable.MasterAttrInfo masterInfo;

        public MyFrame(GameObject frameObj_)
        {
            MyFrameObj = frameObj_;

            Transform trans = MyFrameObj.transform;

            spIcon = trans.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
            spIconFrame = trans.FindChild("sp_frame").gameObject.GetComponent<UISprite>();
            spNext = trans.FindChild("sp_next").gameObject;

            UIEventListener listener = MyFrameObj.GetComponent<UIEventListener>();
            listener.onPress = OnPressSkill;
        }


        public GameObject GetFrameObject()
        {
            return MyFrameObj;
        }

        public void Finish()
        {
            GameObject.Destroy(MyFrameObj);
            masterInfo = null;
            MyFrameObj = null;
        }

        /// <summary>
        /// A null info hides the frame and clears the cache. Otherwise the frame is shown, greyed
        /// when locked, with its next arrow hidden on the last slot.
        /// </summary>
        public void SetInfo(MasterTable.MasterAttrInfo masterInfo_, bool isActive_, bool isLast_)
        {
            if (masterInfo_ == null)
            {
                MyFrameObj.SetActive(false);
                masterInfo = masterInfo_;
                isActive = false;
                return;
            }
            MyFrameObj.SetActive(true);
            isActive = isActive_;
            spNext.SetActive(!isLast_);
            SUITools.SetToGray(spIcon.gameObject, !isActive);
            SUITools.SetToGray(spIconFrame.gameObject, !isActive);

            // When the prototypeStr matches, the icon is already correct; masterInfo then keeps
            // the earlier object, and tips use that object.
            if (masterInfo != null && masterInfo.attrTemplate.prototypeStr == masterInfo_.attrTemplate.prototypeStr)
            {
                return;
            }

            masterInfo = masterInfo_;
            spIcon.spriteName = masterInfo.attrTemplate.icon;
        }


        private void OnPressSkill(GameObject obj, bool isPress)
        {
            if (isPress)
            {
                if (masterInfo == null)
                {
                    SUIDetailTips.GetInstance().HideSelf();
                    return;
                }
                UIWidget widget = obj.GetComponent<UIWidget>();
                // Same corner placement as the leader skill tip, but offset by 25 in each axis.
                float offsetX = obj.transform.localPosition.x + widget.width / 2 + 25;
                float offsetY = obj.transform.localPosition.y + widget.height / 2 + 25;
                Vector3 tipsPos = new Vector3(offsetX, offsetY, obj.transform.localPosition.z);
                SUIDetailTips.GetInstance().ShowMasterDetailTips(obj, tipsPos, masterInfo, isActive, DetailTipsTweenType.BottomLeft);

            }
            else
            {
                SUIDetailTips.GetInstance().HideSelf();
            }
        }

    }
}
