/*
 * Fills an existing panel with one equipment piece's star-up details: name, icon, level, main and
 * secondary attribute lines, and the items the next evolution consumes. UpdateData is the entry
 * point. It refreshes the static parts only when the prototype changes, then redraws every value
 * that depends on the piece. Pieces with no evolution template show the max label instead of the
 * cost and button. The star-up click passes the current piece to the star-up dialog before sending
 * the request.
 */
using System.Collections.Generic;
using UnityEngine;

class SUIEquipmentStarup : Observer
{
    /// <summary>
    /// Number of consume-item slots read from the panel, item_0 to item_4.
    /// </summary>
    const int maxFrameCount = 5;
    //////////////////////////////////////////////////////////////////////////
    //  components 
    //////////////////////////////////////////////////////////////////////////
    GameObject mContentObj;

    UILabel labelName;
    UILabel labelLevel;
    UISprite spIcon;
    UISprite spFrame;

    GameObject layerConsume;

    UILabel labelMax;

    /// <summary>
    /// Two labels each for main and secondary attributes; extra non-zero attributes beyond two are
    /// not shown.
    /// </summary>
    List<UILabel> labelPropList;
    List<UILabel> labelFuPropList;
    SUIImageButton btnStarUp;

    //////////////////////////////////////////////////////////////////////////
    //  local data
    //////////////////////////////////////////////////////////////////////////
    EquipInfo mEquipInfo;

    /// <summary>
    /// Consume slots in panel order; slot i shows the evolution template's consume entry i, if
    /// there is one.
    /// </summary>
    List<SUIItemWidget> mConsumeFrameList;

    //////////////////////////////////////////////////////////////////////////
    public SUIEquipmentStarup(GameObject contentObj_)
    {

        mContentObj = contentObj_;

        labelPropList = new List<UILabel>();
        labelFuPropList = new List<UILabel>();

        Transform contentTransform = mContentObj.transform.FindChild("content");
        
        btnStarUp = mContentObj.transform.FindChild("btn_starUp").gameObject.GetComponent<SUIImageButton>();
        btnStarUp.onBtnClick = OnStarUp;

        Transform xf = contentTransform.FindChild("layer_attr");
        UILabel temp = xf.FindChild("label_prop_0").gameObject.GetComponent<UILabel>();
        UILabel temp1 = xf.FindChild("label_prop_1").gameObject.GetComponent<UILabel>();

        labelPropList.Add(temp);
        labelPropList.Add(temp1);

        UILabel temp2 = xf.FindChild("label_prop_fu_0").gameObject.GetComponent<UILabel>();
        UILabel temp3 = xf.FindChild("label_prop_fu_1").gameObject.GetComponent<UILabel>();

        labelFuPropList.Add(temp2);
        labelFuPropList.Add(temp3);

        labelName = contentTransform.FindChild("label_name").gameObject.GetComponent<UILabel>();
        labelLevel = contentTransform.FindChild("label_level").gameObject.GetComponent<UILabel>();

        spIcon = contentTransform.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
        spFrame = contentTransform.FindChild("sp_icon_frame").gameObject.GetComponent<UISprite>();

        layerConsume = contentTransform.FindChild("layer_consum").gameObject;

        mConsumeFrameList = new List<SUIItemWidget>();

        for (int index = 0; index < maxFrameCount; index++)
        {
            GameObject tempObj = layerConsume.transform.FindChild(string.Format("item_{0}", index)).gameObject;
            SUIItemWidget tempItemWidget = new SUIItemWidget(tempObj);
            mConsumeFrameList.Add(tempItemWidget);
        }

        labelMax = contentTransform.FindChild("label_max").gameObject.GetComponent<UILabel>();
    }

    /// <summary>
    /// Drops references only; the panel's objects stay in place.
    /// </summary>
    public void OnFinish()
    {
        mContentObj = null;

        labelPropList.Clear();
        labelPropList = null;

        labelFuPropList.Clear();
        labelFuPropList = null;

        mConsumeFrameList.Clear();
        mConsumeFrameList = null;
    }

    public void OnShow(EquipInfo equipInfo_)
    {
        UpdateData(equipInfo_);
    }

    /// <summary>
    /// UpdateBase must run before mEquipInfo is replaced, because it compares the new piece with
    /// the previous one to decide whether to repaint.
    /// </summary>
    public void UpdateData(EquipInfo equipInfo_)
    {
        UpdateBase(equipInfo_);

        mEquipInfo = equipInfo_;

        UpdateChange();
    }

    /// <summary>
    /// Repaints name, icon and frame unless the piece shown before has the same prototypeID. The
    /// first call always repaints, since mEquipInfo starts as null.
    /// </summary>
    void UpdateBase(EquipInfo equipInfo_)
    {
        if (null != mEquipInfo)
        {
            if (mEquipInfo.template.prototypeID == equipInfo_.template.prototypeID)
            {
                return;
            }
        }

        EquipTable.Template temp = equipInfo_.template;

        labelName.text = temp.name;
        spIcon.spriteName = temp.iconName;
        spFrame.spriteName = string.Format("frame_{0}", temp.quality);
    }
    
    /// <summary>
    /// Redraws everything that depends on the piece itself: attributes, level, and either the
    /// consume slots with the button or the max label.
    /// </summary>
    void UpdateChange()
    {
        // 主属性
        int tempPhysAtk = mEquipInfo.physAtk;
        int tempPhysDef = mEquipInfo.physDef;
        int tempMagicAtk = mEquipInfo.magicAtk;
        int tempMagicDef = mEquipInfo.magicDef;
        int tempHealPower = mEquipInfo.healPower;
        int tempMaxHp = mEquipInfo.maxHp;
        List<string> attrList = new List<string>();
        // Only non-zero attributes become lines, in a fixed order, formatted as the localized name
        // then "[-]+" and the value.
        if (0 != tempPhysAtk)
        {
            string attrName = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_ATK"), tempPhysAtk.ToString());
            attrList.Add(attrName);
        }

        if (0 != tempPhysDef)
        {
            string attrName = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_DEF"), tempPhysDef.ToString());
            attrList.Add(attrName);
        }

        if (0 != tempMagicAtk)
        {
            string attrName = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_MAGIC_ATK"), tempMagicAtk.ToString());
            attrList.Add(attrName);
        }

        if (0 != tempMagicDef)
        {
            string attrName = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_MAGIC_DEF"), tempMagicDef.ToString());
            attrList.Add(attrName);
        }

        if (0 != tempHealPower)
        {
            string attrName = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HEAL_POWER"), tempHealPower.ToString());
            attrList.Add(attrName);
        }

        if (0 != tempMaxHp)
        {
            string attrName = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_MAX_HP"), tempMaxHp.ToString());
            attrList.Add(attrName);
        }

        // Fills labels from the list in order: no attributes gives the none text on label 0 and
        // empty on label 1; one gives it and empty; three shows only the first two.
        for (int index = 0; index < labelPropList.Count; index++)
        {
            UILabel labelProp = labelPropList[index];

            if (0 == attrList.Count && 0 == index)
            {
                labelProp.text = DataMngr.GetText("UITXT_NONE_STR");
            }
            else if (index < attrList.Count)
            {
                labelProp.text = attrList[index];
            }
            else
            {
                labelProp.text = string.Empty;
            }
        }

        // 附属性
        int tempHitLev = mEquipInfo.hitLev;
        int tempEvasionLev = mEquipInfo.evasionLev;
        int tempCritHitLev = mEquipInfo.critHitLev;
        int tempIgnoreCritHitLev = mEquipInfo.ignoreCritHitLev;
        int tempCritHitFactorLev = mEquipInfo.critHitFactorLev;
        int tempBlockingLev = mEquipInfo.blockingLev;
        int tempIgnoreBlockingLev = mEquipInfo.ignoreBlockingLev;
        int tempBlockingFactorLev = mEquipInfo.blockingFactorLev;

        List<string> fuAttrList = new List<string>();
        if (0 != tempHitLev)
        {
            string attrName = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HIT"), tempHitLev);
            fuAttrList.Add(attrName);
        }

        if (0 != tempEvasionLev)
        {
            string attrName = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_EVASION"), tempEvasionLev);
            fuAttrList.Add(attrName);
        }

        if (0 != tempCritHitLev)
        {
            string attrName = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_CRIT_HIT"), tempCritHitLev);
            fuAttrList.Add(attrName);
        }

        if (0 != tempIgnoreCritHitLev)
        {
            string attrName = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_IGNORE_CRIT_HIT"), tempIgnoreCritHitLev);
            fuAttrList.Add(attrName);
        }

        if (0 != tempCritHitFactorLev)
        {
            string attrName = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HUIXIN"), tempCritHitFactorLev);
            fuAttrList.Add(attrName);
        }

        if (0 != tempBlockingLev)
        {
            string attrName = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_BLOCK"), tempBlockingLev);
            fuAttrList.Add(attrName);
        }

        if (0 != tempIgnoreBlockingLev)
        {
            string attrName = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_IGNORE_BLOCK"), tempIgnoreBlockingLev);
            fuAttrList.Add(attrName);
        }
        
        if (0 != tempBlockingFactorLev)
        {
            string attrName = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HUAJIE"), tempBlockingFactorLev);
            fuAttrList.Add(attrName);
        }

        for (int index = 0; index < labelFuPropList.Count; index++)
        {
            UILabel labelProp = labelFuPropList[index];

            if (0 == fuAttrList.Count && 0 == index)
            {
                labelProp.text = DataMngr.GetText("UITXT_NONE_STR");
            }
            else if (index < fuAttrList.Count)
            {
                labelProp.text = fuAttrList[index];
            }
            else
            {
                labelProp.text = string.Empty;
            }
        }

        labelLevel.text = SUITools.GetLevelString(mEquipInfo.level);

        // A missing evolution template hides the consume layer and the star-up button and shows
        // the max label instead.
        if (null == mEquipInfo.template.evolutionTemplate)
        {
            layerConsume.SetActive(false);

            btnStarUp.gameObject.SetActive(false);
            labelMax.gameObject.SetActive(true);
        }
        else
        {
            layerConsume.SetActive(true);

            btnStarUp.gameObject.SetActive(true);
            labelMax.gameObject.SetActive(false);

            // Slots past the consume list are cleared with a null template and count 0; with 2
            // consume items, slots 2 to 4 are cleared.
            for (int index = 0; index < mConsumeFrameList.Count; index++)
            {
                SUIItemWidget widget = mConsumeFrameList[index];

                if (index < mEquipInfo.template.evolutionTemplate.consumeItemList.Count)
                {
                    EquipEvolutionTable.ItemInfo itemInfo = mEquipInfo.template.evolutionTemplate.consumeItemList[index];
                    widget.UpdateItemData(itemInfo.itemTemplate, itemInfo.count);
                }
                else
                {
                    widget.UpdateItemData(null, 0);
                }
            }
        }
    }

    /// <summary>
    /// The piece is stored in the star-up dialog as the old state before the request goes out. The
    /// waiting overlay is shown at the same time.
    /// </summary>
    void OnStarUp(GameObject eventObj)
    {
        SUIWaiting.GetInstance().ShowSelf();
        Game.GetInstance().uiEquipment.mEquipStarUpDialog.SetEquipInfoOld(mEquipInfo);
        UILogic.GetInstance().EquipEvolutionRequest(mEquipInfo.equipInstanceID);
    }
}
