/*
 * Fills the equipment detail panel of the manual from an EquipTable template. The constructor
 * caches labels by fixed child paths: two slots for main stats, two for secondary stats, and three
 * title/value pairs in the bound-character layer. OnShow first runs UpdateBase, which fills the
 * name, icon, quality frame, price and description, shows or hides the bound-character block, and
 * moves the description below whichever block is last. It then stores the template and runs
 * UpdateChange, which writes the non-zero stats into the slots and recolours the bound-character
 * labels. OnFinish clears and nulls the label lists, so OnShow cannot run again afterwards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class SUIManualEquipmentDetial : Observer
{
    /// <summary>
    /// Labels are added to each list in suffix order 0, 1, 2. The display loops rely on this order,
    /// because stat string i goes to the label at index i.
    /// </summary>
    public SUIManualEquipmentDetial(UnityEngine.GameObject contentObj_)
    {
        this.mContentObj = contentObj_;
        this.labelPropList = new List<UILabel>();
        this.labelFuPropList = new List<UILabel>();
        this.labelBindPropList = new List<UILabel>();
        this.labelBindPropValueList = new List<UILabel>();
        UnityEngine.Transform transform = this.mContentObj.transform;
        // Every lookup below is relative to the "content" child, not the root object.
        transform = this.mContentObj.transform.FindChild("content");
        this.layerAttr = transform.FindChild("layer_attr").gameObject;
        UnityEngine.Transform attrTrans = this.layerAttr.transform;
        UILabel labelProp0 = attrTrans.FindChild("label_prop_0").gameObject.GetComponent<UILabel>();
        UILabel labelProp1 = attrTrans.FindChild("label_prop_1").gameObject.GetComponent<UILabel>();
        this.labelPropList.Add(labelProp0);
        this.labelPropList.Add(labelProp1);
        UILabel labelFuProp0 = attrTrans.FindChild("label_prop_fu_0").gameObject.GetComponent<UILabel>();
        UILabel labelFuProp1 = attrTrans.FindChild("label_prop_fu_1").gameObject.GetComponent<UILabel>();
        this.labelFuPropList.Add(labelFuProp0);
        this.labelFuPropList.Add(labelFuProp1);
        this.layerBind = transform.FindChild("layer_bind").gameObject;
        UnityEngine.Transform bindTrans = this.layerBind.transform;
        UILabel labelBindProp0 = bindTrans.FindChild("label_bind_prop_0").gameObject.GetComponent<UILabel>();
        UILabel labelBindProp1 = bindTrans.FindChild("label_bind_prop_1").gameObject.GetComponent<UILabel>();
        UILabel labelBindProp2 = bindTrans.FindChild("label_bind_prop_2").gameObject.GetComponent<UILabel>();
        this.labelBindPropList.Add(labelBindProp0);
        this.labelBindPropList.Add(labelBindProp1);
        this.labelBindPropList.Add(labelBindProp2);
        UILabel labelBindPropValue0 = bindTrans.FindChild("label_bind_prop_value_0").gameObject.GetComponent<UILabel>();
        UILabel labelBindPropValue1 = bindTrans.FindChild("label_bind_prop_value_1").gameObject.GetComponent<UILabel>();
        UILabel labelBindPropValue2 = bindTrans.FindChild("label_bind_prop_value_2").gameObject.GetComponent<UILabel>();
        this.labelBindPropValueList.Add(labelBindPropValue0);
        this.labelBindPropValueList.Add(labelBindPropValue1);
        this.labelBindPropValueList.Add(labelBindPropValue2);
        this.labelBindChar = bindTrans.FindChild("label_bind_char").gameObject.GetComponent<UILabel>();
        this.labelBindCharTitle = bindTrans.FindChild("label_bind_char_title").gameObject.GetComponent<UILabel>();
        // The same "label_des" child backs both layerDesc and labelDesc. layerDesc is used to move
        // it and labelDesc to set its text.
        this.layerDesc = transform.FindChild("label_des").gameObject;
        this.labelName = transform.FindChild("label_name").gameObject.GetComponent<UILabel>();
        this.labelDesc = transform.FindChild("label_des").gameObject.GetComponent<UILabel>();
        this.labelPrice = transform.FindChild("layer_price/label_price_num").gameObject.GetComponent<UILabel>();
        this.spIcon = transform.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
        this.spFrame = transform.FindChild("sp_icon_frame").gameObject.GetComponent<UISprite>();
    }

    /// <summary>
    /// After this the label lists are null, so a later OnShow would throw in UpdateChange.
    /// </summary>
    public void OnFinish()
    {
        this.mContentObj = null;
        this.labelPropList.Clear();
        this.labelPropList = null;
        this.labelFuPropList.Clear();
        this.labelFuPropList = null;
        this.labelBindPropList.Clear();
        this.labelBindPropList = null;
        this.labelBindPropValueList.Clear();
        this.labelBindPropValueList = null;
    }

    public void OnShow(EquipTable.Template equipTemplate_)
    {
        // UpdateBase works from the parameter, but UpdateChange reads mEquipmentTemplate, so the
        // field must be set before UpdateChange runs.
        this.UpdateBase(equipTemplate_);
        this.mEquipmentTemplate = equipTemplate_;
        this.UpdateChange();
    }

    private void UpdateBase(EquipTable.Template equipTemplate_)
    {
        // The default description y is the attribute layer's local y minus its height. For
        // example, y -20 and height 80 give -100.
        float num = this.layerAttr.transform.localPosition.y - this.layerAttr.GetComponent<UIWidget>().height;
        EquipTable.Template template = equipTemplate_;
        // With no bound character, the bind layer is hidden and the description stays just under
        // the attribute layer.
        if (template.yfChar == null)
        {
            NGUITools.SetActive(this.layerBind, false);
        }
        else
        {
            NGUITools.SetActive(this.layerBind, true);
            this.labelBindChar.text = template.yfChar.name;
            // When a bound character exists, all three yfAttr entries are read without null
            // checks.
            this.labelBindPropList[0].text = template.yfAttr_0.titleStr;
            this.labelBindPropValueList[0].text = template.yfAttr_0.valueStr;
            this.labelBindPropList[1].text = template.yfAttr_1.titleStr;
            this.labelBindPropValueList[1].text = template.yfAttr_1.valueStr;
            this.labelBindPropList[2].text = template.yfAttr_2.titleStr;
            this.labelBindPropValueList[2].text = template.yfAttr_2.valueStr;
            // With the bind layer shown, the description moves below that layer instead, using the
            // same y minus height rule.
            num = this.layerBind.transform.localPosition.y - this.layerBind.GetComponent<UIWidget>().height;
        }
        // Only the y coordinate changes; x and z keep the description's current values.
        this.layerDesc.transform.localPosition = new UnityEngine.Vector3(this.layerDesc.transform.localPosition.x, num, this.layerDesc.transform.localPosition.z);
        this.labelDesc.text = template.describeText;
        this.labelName.text = template.name;
        this.spIcon.spriteName = template.iconName;
        // The frame sprite is picked by quality; for example, quality 3 selects "frame_3".
        this.spFrame.spriteName = string.Format("frame_{0}", template.quality);
        this.labelPrice.text = template.price.ToString();
    }

    /// <summary>
    /// Builds display strings for the six main stats in a fixed order, skipping zeros, then repeats
    /// the same scheme for the eight secondary stats. Only as many strings as there are labels (two
    /// each) are shown, so a third non-zero stat is not displayed. For example, physAtk 12,
    /// magicDef 0 and maxHp 30 fill the two main slots with the physical attack line and then the
    /// max HP line.
    /// </summary>
    private void UpdateChange()
    {
        int physAtk = this.mEquipmentTemplate.physAtk;
        int physDef = this.mEquipmentTemplate.physDef;
        int magicAtk = this.mEquipmentTemplate.magicAtk;
        int magicDef = this.mEquipmentTemplate.magicDef;
        int healPower = this.mEquipmentTemplate.healPower;
        int maxHp = this.mEquipmentTemplate.maxHp;
        List<string> propStrList = new List<string>();
        if (physAtk != 0)
        {
            // Each entry is the localized stat name, NGUI's "[-]" tag to end any colour opened in
            // that text, then "+" and the value, as in "...[-]+12".
            string physAtkStr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_ATK"), physAtk.ToString());
            propStrList.Add(physAtkStr);
        }
        if (physDef != 0)
        {
            string physDefStr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_DEF"), physDef.ToString());
            propStrList.Add(physDefStr);
        }
        if (magicAtk != 0)
        {
            string magicAtkStr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_MAGIC_ATK"), magicAtk.ToString());
            propStrList.Add(magicAtkStr);
        }
        if (magicDef != 0)
        {
            string magicDefStr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_MAGIC_DEF"), magicDef.ToString());
            propStrList.Add(magicDefStr);
        }
        if (healPower != 0)
        {
            string healPowerStr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HEAL_POWER"), healPower.ToString());
            propStrList.Add(healPowerStr);
        }
        if (maxHp != 0)
        {
            string maxHpStr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_MAX_HP"), maxHp.ToString());
            propStrList.Add(maxHpStr);
        }
        // If no main stat is non-zero, slot 0 shows the localized "none" text and slot 1 is
        // blanked. Otherwise slot i gets string i, or an empty string when there are fewer strings
        // than slots.
        for (int i = 0; i < this.labelPropList.Count; i++)
        {
            UILabel propLabel = this.labelPropList[i];
            if (propStrList.Count == 0 && i == 0)
            {
                propLabel.text = DataMngr.GetText("UITXT_NONE_STR");
            }
            else if (i < propStrList.Count)
            {
                propLabel.text = propStrList[i];
            }
            else
            {
                propLabel.text = string.Empty;
            }
        }
        // The secondary stats follow the same skip-zero rule; each value goes to string.Format
        // directly rather than through ToString.
        int hitLev = this.mEquipmentTemplate.hitLev;
        int evasionLev = this.mEquipmentTemplate.evasionLev;
        int critHitLev = this.mEquipmentTemplate.critHitLev;
        int ignoreCritHitLev = this.mEquipmentTemplate.ignoreCritHitLev;
        int critHitFactorLev = this.mEquipmentTemplate.critHitFactorLev;
        int blockingLev = this.mEquipmentTemplate.blockingLev;
        int ignoreBlockingLev = this.mEquipmentTemplate.ignoreBlockingLev;
        int blockingFactorLev = this.mEquipmentTemplate.blockingFactorLev;
        List<string> fuPropStrList = new List<string>();
        if (hitLev != 0)
        {
            string hitStr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HIT"), hitLev);
            fuPropStrList.Add(hitStr);
        }
        if (evasionLev != 0)
        {
            string evasionStr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_EVASION"), evasionLev);
            fuPropStrList.Add(evasionStr);
        }
        if (critHitLev != 0)
        {
            string critHitStr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_CRIT_HIT"), critHitLev);
            fuPropStrList.Add(critHitStr);
        }
        if (ignoreCritHitLev != 0)
        {
            string ignoreCritHitStr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_IGNORE_CRIT_HIT"), ignoreCritHitLev);
            fuPropStrList.Add(ignoreCritHitStr);
        }
        if (critHitFactorLev != 0)
        {
            string critHitFactorStr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HUIXIN"), critHitFactorLev);
            fuPropStrList.Add(critHitFactorStr);
        }
        if (blockingLev != 0)
        {
            string blockingStr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_BLOCK"), blockingLev);
            fuPropStrList.Add(blockingStr);
        }
        if (ignoreBlockingLev != 0)
        {
            string ignoreBlockingStr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_IGNORE_BLOCK"), ignoreBlockingLev);
            fuPropStrList.Add(ignoreBlockingStr);
        }
        if (blockingFactorLev != 0)
        {
            string blockingFactorStr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HUAJIE"), blockingFactorLev);
            fuPropStrList.Add(blockingFactorStr);
        }
        // Same slot rule as the main stats: "none" in slot 0 when the list is empty, then strings
        // by index, then blanks.
        for (int j = 0; j < this.labelFuPropList.Count; j++)
        {
            UILabel fuPropLabel = this.labelFuPropList[j];
            if (fuPropStrList.Count == 0 && j == 0)
            {
                fuPropLabel.text = DataMngr.GetText("UITXT_NONE_STR");
            }
            else if (j < fuPropStrList.Count)
            {
                fuPropLabel.text = fuPropStrList[j];
            }
            else
            {
                fuPropLabel.text = string.Empty;
            }
        }
        // Runs only when UpdateBase made the bind layer visible, that is, when the template has a
        // bound character.
        if (this.layerBind.activeSelf)
        {
            // isActive is never changed below, so every bind title, value and character label is
            // passed false.
            bool isActive = false;
            for (int k = 0; k < this.labelBindPropList.Count; k++)
            {
                UILabel bindPropLabel = this.labelBindPropList[k];
                SUITools.SetLabelActiveColor(bindPropLabel, isActive);
            }
            for (int l = 0; l < this.labelBindPropValueList.Count; l++)
            {
                UILabel bindPropValueLabel = this.labelBindPropValueList[l];
                SUITools.SetLabelActiveColor(bindPropValueLabel, isActive);
            }
            SUITools.SetLabelActiveColor(this.labelBindCharTitle, isActive);
            SUITools.SetLabelActiveColor(this.labelBindChar, isActive);
        }
    }

    private UnityEngine.GameObject mContentObj;

    private UnityEngine.GameObject layerAttr;

    private UnityEngine.GameObject layerBind;

    private UnityEngine.GameObject layerDesc;

    private UILabel labelName;

    private UILabel labelDesc;

    private UILabel labelPrice;

    private UILabel labelBindChar;

    private UILabel labelBindCharTitle;

    private UISprite spIcon;

    private UISprite spFrame;

    private List<UILabel> labelPropList;

    private List<UILabel> labelFuPropList;

    private List<UILabel> labelBindPropList;

    private List<UILabel> labelBindPropValueList;

    /// <summary>
    /// Set in OnShow and read only by UpdateChange.
    /// </summary>
    private EquipTable.Template mEquipmentTemplate;
}
