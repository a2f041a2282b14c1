/*
 * Shows the result dialog after a character gains a star. SetDataOld must run before the upgrade
 * to snapshot the old values, and ShowWithNewData then passes in the upgraded character and opens
 * the dialog. On show, UpdateInfo fills up to six rows comparing old and new attributes, plus a
 * master-attribute row and a gained-effect row. Then a chain of tween and effect callbacks plays:
 * title effect, title shrink, icon pop, icon effect, then rows one by one. Only after the last row
 * finishes does the dialog accept a close request and update the tutorial guide.
 */
using UnityEngine;
using System.Collections.Generic;


class SUICharacterStarUpDialog : SUIDialog
{
    /// <summary>
    /// One result row, in one of three states: a before/after attribute pair, a single added-effect
    /// line, or hidden (None). ScaleItemEnd stops revealing rows at the first None.
    /// </summary>
    class MyCharacterStarUpItem
    {
        public GameObject itemObj;
        GameObject layerLevelup;
        GameObject layerAdd;
        UILabel labelAttrOld;
        UILabel labelAttrNew;
        UILabel labelAdd;
        public Item_Type itemType;

        public enum Item_Type
        {
            None,
            Attr,
            Add,
        }

        public MyCharacterStarUpItem(GameObject _obj)
        {
            itemObj = _obj;
            InitItem(itemObj.transform);
        }

        public void FillItemAttrData(string _strOld, string _strNew)
        {
            labelAttrOld.text = _strOld;
            labelAttrNew.text = _strNew;
            layerLevelup.SetActive(true);
            layerAdd.SetActive(false);
            itemType = Item_Type.Attr;
        }       

        public void FillItemAddData(string _strAdd)
        {
            labelAdd.text = _strAdd;
            layerLevelup.SetActive(false);
            layerAdd.SetActive(true);
            itemType = Item_Type.Add;
        }

        public void DisableItem()
        {
            layerLevelup.SetActive(false);
            layerAdd.SetActive(false);
            itemType = Item_Type.None;
        }

        void InitItem(Transform trans)
        {
            layerLevelup = trans.FindChild("container_levelup").gameObject;
            layerAdd = trans.FindChild("container_add").gameObject;
            labelAttrOld = layerLevelup.transform.FindChild("label_attr_old").GetComponent<UILabel>();
            labelAttrNew = layerLevelup.transform.FindChild("label_attr_new").GetComponent<UILabel>();
            labelAdd = layerAdd.transform.FindChild("label_add").GetComponent<UILabel>();
        }

    }

    #region member

    /// <summary>
    /// Duration in seconds of the title shrink and of each row's pop-in.
    /// </summary>
    const float scaleEffectTime = 0.2f;
    /// <summary>
    /// Extra delay in seconds before the first row pops in; later rows start without delay.
    /// </summary>
    const float scaleEffectWaitTime = 0.2f;
    List<MyCharacterStarUpItem> itemList;

    GameObject layerTitle;
    GameObject layerIcon;
    GameObject layerItem;

    UITexture txTitle;
    UITexture txIcon;
    UILabel labelName;

    SUIRenderEffect mEffectTitle = null;
    SUIRenderEffect mEffectIcon = null;

    string strAddEffect;
    string strMasterAttr;   //魂主附加属性

    int currentItemIndex;
    CharStarUpData mCharOld;
    LogicChar mCharNew;

    /// <summary>
    /// The title shrinks to 60% of its size after its effect finishes.
    /// </summary>
    Vector3 scaleEffectTo = Vector3.one * 0.6f;
    /// <summary>
    /// Filled from the title's layout position in InitComponents. PlayTitleAnim moves the title to
    /// the origin and ScaleTitle tweens it back here.
    /// </summary>
    Vector3 posEffectTitle = Vector3.zero;

    /// <summary>
    /// Gate for closing: set to true only once the row reveal has finished, and reset on each show.
    /// </summary>
    bool mClose = false;

    #endregion

    #region interface
    /// <summary>
    /// Copies the character's values into a separate snapshot so later changes to the live
    /// character do not alter the before column.
    /// </summary>
    public void SetDataOld(LogicChar char_)
    {
        mCharOld = new CharStarUpData();
        mCharOld.SetCharData(char_);
    }

    //显示信息
    public void ShowWithNewData(LogicChar char_)
    {
        mCharNew = char_;
        ShowSelf();
    }
    #endregion


    protected override bool OnDialogInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_character/character_details/ui_character_starup_dialog", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_equip_levelup]");
            return false;
        }

        mClose = false;
        // Routes the dialog's close request through OnStarUpDialogClose, so the close gate is
        // checked first.
        mOnDialogClose = OnStarUpDialogClose;
        itemList = new List<MyCharacterStarUpItem>();
        InitComponents();
        return true;
    }


    protected override void OnDialogFinish()
    {
    }

    protected override bool OnDialogRefresh()
    {
        return true;
    }

    protected override void OnDialogShowSelf()
    {
        // Listens for guide progress while visible, so the guide step handled in OnGuide can
        // dismiss the dialog.
        RegisterMsg(UIMsgEnum.GUIDE_TO_NEXT, new Observer.OnEvent(OnGuide));
        mClose = false;
        UpdateInfo();

        // The icon and rows start hidden; the animation chain reveals them in order.
        layerIcon.SetActive(false);
        layerItem.SetActive(false);
        PlayTitleAnim();
    }

    /// <summary>
    /// Unregisters the guide listener added on show, and stops both effects and hides their
    /// textures so the next show starts clean.
    /// </summary>
    protected override void OnDialogHideSelf()
    {
        UnregisterMsg(UIMsgEnum.GUIDE_TO_NEXT, new Observer.OnEvent(OnGuide));
        if(txIcon.gameObject.activeSelf)
        {
            txIcon.gameObject.SetActive(false);
        }
        if(txTitle.gameObject.activeSelf)
        {
            txTitle.gameObject.SetActive(false);
        }
        if (mEffectTitle != null)
        {
            mEffectTitle.Disable();
        }
        if (mEffectIcon != null)
        {
            mEffectIcon.Disable();
        }
    }


    private void InitComponents()
    {
        layerTitle  =   wgInstance.transform.FindChild("layer_title").gameObject;
        posEffectTitle = layerTitle.transform.localPosition;
        txTitle     =   layerTitle.transform.FindChild("tx_bg").GetComponent<UITexture>();

        layerIcon   =   wgInstance.transform.FindChild("layer_icon").gameObject;
        txIcon      =   layerIcon.transform.FindChild("tx_bg").GetComponent<UITexture>();
        labelName   =   layerIcon.transform.FindChild("label_name").GetComponent<UILabel>();

        layerItem   =   wgInstance.transform.FindChild("layer_item").gameObject;
        // Expects exactly six row children named item1 through item6, one for each
        // MyCharacterStarUpItem in row order.
        for (int i = 0; i < 6; ++i)
        {
            GameObject itemObj = layerItem.transform.FindChild(string.Format("item{0}", i + 1)).gameObject;
            MyCharacterStarUpItem item = new MyCharacterStarUpItem(itemObj);
            itemList.Add(item);
        }

        // The title effect's PlayFinish callback starts the rest of the reveal chain through
        // EffectTitleEnd.
        mEffectTitle = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_char_star_up");
        mEffectTitle.SetCallback(SUIRenderEffect.eType.PlayFinish, EffectTitleEnd);

        mEffectIcon = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_item_frame_reward");
        mEffectIcon.SetCallback(SUIRenderEffect.eType.PlayFinish, EffectIconEnd);
    }

    /// <summary>
    /// Close requests that arrive before the reveal finishes are ignored.
    /// </summary>
    private void OnStarUpDialogClose()
    {
        if (!mClose)
        {
            return;
        }
        HideSelf();
    }

    /// <summary>
    /// Resets the title's position and scale from any earlier show, then restarts its effect from
    /// the beginning on the title texture.
    /// </summary>
    private void PlayTitleAnim()
    {
        layerTitle.transform.localPosition = Vector3.zero;
        layerTitle.transform.localScale = Vector3.one;

        if(!txTitle.gameObject.activeSelf)
        {
            txTitle.gameObject.SetActive(true);
        }

        if (mEffectTitle != null)
        {
            mEffectTitle.Enable();
            mEffectTitle.Stop();
            txTitle.mainTexture = mEffectTitle.texture;
            mEffectTitle.Play();
        }
    }

    /// <summary>
    /// Runs two tweens at once over 0.2 s: a scale to 0.6 and a move back to the saved title
    /// position. Only the scale tween's finish continues the chain.
    /// </summary>
    private void ScaleTitle()
    {
        UITweener tw = TweenScale.Begin(layerTitle, scaleEffectTime, scaleEffectTo);
        tw.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_OUT);
        // Begin can return a tweener already on the object, so clearing first stops callbacks from
        // an earlier show. The one-shot add fires once.
        tw.onFinished.Clear();
        EventDelegate.Add(tw.onFinished, ScaleTitleEnd, true);

        tw = TweenPosition.Begin(layerTitle, scaleEffectTime, posEffectTitle);
        tw.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN); 
    }

    private void EffectTitleEnd()
    {
        ScaleTitle();
    }

    private void ScaleTitleEnd()
    {
        PlayIconAnim();
    }

    private void PlayIconAnim()
    {
        // Starts the icon at 1% scale, with the name hidden until the pop finishes.
        layerIcon.transform.localScale = Vector3.one * 0.01f;
        labelName.gameObject.SetActive(false);
        layerIcon.SetActive(true);
        ScaleIcon();
        

    }

    private void ScaleIcon()
    {
        UITweener tw = TweenScale.Begin(layerIcon, 0.4f, Vector3.one);
        tw.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
        tw.onFinished.Clear();
        EventDelegate.Add(tw.onFinished, ScaleIconEnd, true);
    }

    private void EffectIconEnd()
    {

    }

    /// <summary>
    /// After the icon pop, plays the frame-reward effect on the icon texture, shows the name, and
    /// starts the row reveal.
    /// </summary>
    private void ScaleIconEnd()
    {
        if(!txIcon.gameObject.activeSelf)
        {
            txIcon.gameObject.SetActive(true);
        }

        if (mEffectIcon != null)
        {
            mEffectIcon.Enable();
            mEffectIcon.Stop();
            txIcon.mainTexture = mEffectIcon.texture;
            mEffectIcon.Play();
        }

        labelName.gameObject.SetActive(true);
        PlayItemAnim();
    }

    /// <summary>
    /// Shrinks and hides every row, then reveals them from row 0. A row's type, set earlier by
    /// UpdateInfo, decides whether it is reached.
    /// </summary>
    private void PlayItemAnim()
    {
        layerItem.SetActive(true);
        foreach (MyCharacterStarUpItem item in itemList)
        {
            item.itemObj.transform.localScale = Vector3.one * 0.01f;
            item.itemObj.SetActive(false);
        }

        currentItemIndex = 0;
        ScaleItem();
    }

    /// <summary>
    /// Shows the current row and pops it from 0.01 to full scale. Only the first row waits
    /// scaleEffectWaitTime, giving a short pause after the icon.
    /// </summary>
    private void ScaleItem()
    {
        itemList[currentItemIndex].itemObj.SetActive(true);
        UITweener tw = TweenScale.Begin(itemList[currentItemIndex].itemObj, scaleEffectTime, Vector3.one);
        tw.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
        tw.onFinished.Clear();
        if (currentItemIndex == 0)
        {
            tw.delay = scaleEffectWaitTime;
        }
        else
        {
            tw.delay = 0;
        }
        EventDelegate.Add(tw.onFinished, ScaleItemEnd, true);
    }

    /// <summary>
    /// Continues to the next row unless the end of the list or a None row is reached. For example,
    /// with rows of types Attr, Attr, Add, None, rows 0 to 2 appear and the chain ends at row 3.
    /// </summary>
    private void ScaleItemEnd()
    {
        currentItemIndex++;
        if (currentItemIndex < itemList.Count && MyCharacterStarUpItem.Item_Type.None != itemList[currentItemIndex].itemType)
        {
            ScaleItem();
        }
        else
        {
            // The end of the chain is the only place that unlocks closing and advances the guide.
            CheckGuide();
            mClose = true;
        }
    }

    /// <summary>
    /// Builds all row contents before any animation runs. The add and master strings are cleared
    /// first because GetAddData may leave its string unchanged.
    /// </summary>
    private void UpdateInfo()
    {
        strAddEffect = string.Empty;
        strMasterAttr = string.Empty;

        SUITooltipItemWidget wg = new SUITooltipItemWidget(layerIcon);
        wg.ShowWithCommonTemplate(mCharNew.charTemplate);
        labelName.text = mCharNew.charTemplate.name;

        int nIntellOld = mCharOld.intell;
        int nStrengthOld = mCharOld.strength;
        int nStrongOld = mCharOld.strong;
        List<string> attrOldList = new List<string>();
        // Only non-zero stats get a row, so a character with intellect 0 lists just strength and
        // strong. The [-] in the format string ends label colouring.
        if (nIntellOld != 0)
        {
            string strTemp = string.Format("{0}[-]+{1}",DataMngr.GetText("UITXT_ATTRIBUTE_INTELL"), nIntellOld.ToString());
            attrOldList.Add(strTemp);
        }
        if (nStrengthOld != 0)
        {
            string strTemp = string.Format("{0}[-]+{1}",DataMngr.GetText("UITXT_ATTRIBUTE_STENGTH"), nStrengthOld.ToString());
            attrOldList.Add(strTemp);
        }
        if (nStrongOld != 0)
        {
            string strTemp = string.Format("{0}[-]+{1}",DataMngr.GetText("UITXT_ATTRIBUTE_STRONG"), nStrongOld.ToString());
            attrOldList.Add(strTemp);
        }
        
        int nIntellNew = mCharNew.intell;
        int nStrengthNew = mCharNew.strength;
        int nStrongNew = mCharNew.strong;
        List<string> attrNewList = new List<string>();
        {
            string strTemp = "{0}[-]+{1}";
            if (nIntellNew != 0)
            {
                string strName = string.Format(strTemp,DataMngr.GetText("UITXT_ATTRIBUTE_INTELL"), nIntellNew.ToString());
                attrNewList.Add(strName);
            }
            if (nStrengthNew != 0)
            {
                string strName = string.Format(strTemp,DataMngr.GetText("UITXT_ATTRIBUTE_STENGTH"), nStrengthNew.ToString());
                attrNewList.Add(strName);
            }
            if (nStrongNew != 0)
            {
                string strName = string.Format(strTemp, DataMngr.GetText("UITXT_ATTRIBUTE_STRONG"), nStrongNew.ToString());
                attrNewList.Add(strName);
            }
        }


        GetAddData();
        GetMasterAttr();

        // Row order: one row per old attribute with its new value beside it, then the master
        // attribute if any, otherwise the added effect. The added effect takes the next row only
        // when the master attribute took the one before. For example, with two attributes, a
        // master attribute and an added effect, rows 0 and 1 are attributes, row 2 is master, row
        // 3 is the effect, and rows 4 and 5 are hidden.
        for (int i = 0; i < itemList.Count; ++i)
        {
            if (i < attrOldList.Count)
            {
                // The new value is read at the same index as the old one, so both lists are taken
                // to list the same stats in the same order.
                itemList[i].FillItemAttrData(attrOldList[i], attrNewList[i]);
            }
            else if (i == attrOldList.Count)
            {
                if (strMasterAttr != string.Empty)
                {
                    itemList[i].FillItemAddData(strMasterAttr);
                }
                else if (strAddEffect != string.Empty)
                {
                    itemList[i].FillItemAddData(strAddEffect);
                }
                else
                {
                    itemList[i].DisableItem();
                }

            }
            else if (i == attrOldList.Count + 1)
            {
                if (strMasterAttr != string.Empty)
                {
                    if (strAddEffect != string.Empty)
                    {
                        itemList[i].FillItemAddData(strAddEffect);
                    }
                    else
                    {
                        itemList[i].DisableItem();
                    }

                }
                else
                {
                    itemList[i].DisableItem();
                }
            }
            else
            {
                itemList[i].DisableItem();
            }
        }
    }

    //魂主附加属性
    private void GetMasterAttr()
    {
        CharTable.Template   newTemplate    =   mCharNew.charTemplate;

        MasterTable.MasterAttrInfo starAttr = null;
        if(newTemplate.masterTemplate != null)
        {
            foreach (MasterTable.MasterAttrInfo starInfo in newTemplate.masterTemplate.attrList)
            {
                if (starInfo.enableStar == newTemplate.star)
                {
                    starAttr = starInfo;
                    break;
                }
            }
        }

        if (starAttr != null)
        {
            strMasterAttr = string.Format(DataMngr.GetText("UITXT_MASTER_SHU_XING"), starAttr.attrTemplate.name);
        }
        else
        {
            
            strMasterAttr = string.Empty;
        }
    }

    /// <summary>
    /// Reports at most one change, checked in order: default skill, XP skill, leader skill, then XP
    /// value. A skill counts as changed when the new one is present and the old one is missing or
    /// has a different prototypeID. The first match returns. If the XP value rises from 100 to 150,
    /// the text ends in +50.
    /// </summary>
    private void GetAddData()
    {
        CharTable.Template oldTemplate = mCharOld.charTemplate;
        CharTable.Template newTemplate = mCharNew.charTemplate;

        if (newTemplate.defaultSkill != null)
        {
            if (oldTemplate.defaultSkill == null)
            {
                strAddEffect = string.Format(DataMngr.GetText("UITXT_DEFAULT_SKILL"), newTemplate.defaultSkill.name);
                return;
            }
            else if (oldTemplate.defaultSkill.prototypeID != newTemplate.defaultSkill.prototypeID)
            {
                strAddEffect = string.Format(DataMngr.GetText("UITXT_DEFAULT_SKILL"), newTemplate.defaultSkill.name);
                return;
            }
        }

        if (newTemplate.xpSkill != null)
        {
            if (oldTemplate.xpSkill == null)
            {
                strAddEffect = string.Format(DataMngr.GetText("UITXT_XP_SKILL"), newTemplate.xpSkill.name);
                return;
            }
            else if (oldTemplate.xpSkill.prototypeID != newTemplate.xpSkill.prototypeID)
            {
                strAddEffect = string.Format(DataMngr.GetText("UITXT_XP_SKILL"), newTemplate.xpSkill.name);
                return;
            }
        }

        if (newTemplate.leaderSkill != null)
        {
            if (oldTemplate.leaderSkill == null)
            {
                strAddEffect = string.Format(DataMngr.GetText("UITXT_FORWARD_SKILL"), newTemplate.leaderSkill.name);
                return;
            }
            else if (oldTemplate.leaderSkill.prototypeID != newTemplate.leaderSkill.prototypeID)
            {
                strAddEffect = string.Format(DataMngr.GetText("UITXT_FORWARD_SKILL"), newTemplate.leaderSkill.name);
                return;
            }
        }
        if (oldTemplate.xpValue < newTemplate.xpValue)
        {
            strAddEffect = string.Format("{0}+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_XP"), (newTemplate.xpValue - oldTemplate.xpValue));
            return;
        }
    }

    private void SetAddProp(string strTemp)
    {
        strAddEffect = strTemp;
    }

	/// <summary>
	/// Hides the guide when the fresh-player group is complete or the result step is done;
	/// otherwise shows that step's text at the bottom left.
	/// </summary>
	private void CheckGuide()
	{		
		if (Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH))
        {
            SUIGuide.GetInstance().HideSelf();
            return;
        }

        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击升星结果"))
        {
			SUIGuide.GetInstance().ShowWithOnlyText("引导_点击升星结果", SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
		}
        else
        {
            SUIGuide.GetInstance().HideSelf();
        }
	}
	
    /// <summary>
    /// Closes the dialog when the guide moves on from the star-up result step. The event payload is
    /// cast directly to GuideNotify.
    /// </summary>
    private void OnGuide(object eventParam, Subject subject)
    {
        MyGuide.GuideNotify notify = (MyGuide.GuideNotify)eventParam;
        if(notify.m_curGuideIdx == "引导_点击升星结果")
        {
            HideSelf();
        }
    }

    /// <summary>
    /// Snapshot of the three stats and the template reference taken before the upgrade, used as the
    /// old side in UpdateInfo and GetAddData.
    /// </summary>
    class CharStarUpData
    {
        public int strength;
        public int intell;
        public int strong;
        public CharTable.Template   charTemplate;
        public CharStarUpData()
        {
        }

        public void SetCharData(LogicChar   char_)
        {
            strength = char_.strength;
            intell = char_.intell;
            strong = char_.strong;
            charTemplate = char_.charTemplate;
        }
    }
}
