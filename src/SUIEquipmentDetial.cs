/*
 * Fills an equipment detail panel from an EquipInfo and, when a character is given, offers equip
 * or unequip for that character. The constructor looks up every widget once by child path and
 * keeps it in fields. OnShow calls UpdateBase, which sets the template-level text, icon and layout
 * and is skipped when the prototype is unchanged. It then stores the equipment and target and
 * calls UpdateChange, which writes the stats of this exact instance and the bind highlight. The
 * button handlers read the stored mEquipInfo and targetChar and pass their instance IDs to
 * UILogic, and OnFinish drops the cached lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// 装备信息详细面板MVC
class SUIEquipmentDetial : Observer
{
    /// <summary>
    /// Root of the panel; every widget below is found under it, and OnFinish sets it to null.
    /// </summary>
    GameObject mContentObj;

    /// <summary>
    /// Used as the upper anchor for placing the description layer when the bind layer is hidden.
    /// </summary>
    GameObject layerAttr;           // 装备主基础属性Layer
    /// <summary>
    /// Shown only when the template has a yfChar; UpdateChange reads its activeSelf to decide
    /// whether to colour the bind labels.
    /// </summary>
    GameObject layerBind;           // 神兵绑定属性Layer
    /// <summary>
    /// Same child as labelDesc; this reference is only used to move the description vertically.
    /// </summary>
    GameObject layerDesc;           // 装备描述Layer

    UILabel labelName;              // name label
    UILabel labelLevel;             // level label
    UILabel labelDesc;              // desc label
    UILabel labelPrice;             // 单价
    UILabel labelBindChar;          // 自空绑定名
    UILabel labelBindCharTitle;     // 自空绑定名 前缀

    UISprite spIcon;                // icon
    UISprite spFrame;               // frame

    // 主属性
    List<UILabel> labelPropList;
    // 附加属性
    List<UILabel> labelFuPropList;
    // 英雄绑定属性
    List<UILabel> labelBindPropList;
    // 英雄绑定属性对应的数值条目
    List<UILabel> labelBindPropValueList;

    /// <summary>
    /// Holds the equip and unequip buttons; it is visible only when OnShow receives a target
    /// character.
    /// </summary>
    GameObject layerEquipChange;    // 操作中转Layer
    SUIImageButton btnShowSplit;    // 显示分解按钮
    public SUIImageButton btnEquip;        // 装备按钮
    SUIImageButton btnUnequip;      // 卸装按钮

    /// <summary>
    /// Null when the panel is opened without a character, in which case only the split button is
    /// offered.
    /// </summary>
    LogicChar targetChar;           // 当前操作的角色
    /// <summary>
    /// Assigned in OnShow after UpdateBase runs, so during UpdateBase it still refers to the
    /// previously shown equipment.
    /// </summary>
    EquipInfo mEquipInfo;           // 当前装备信息

    /// <summary>
    /// Every child path must exist: Transform.FindChild returns null for a missing child, and the
    /// following .gameObject access would then throw.
    /// </summary>
    public SUIEquipmentDetial(GameObject contentObj_)
    {
        mContentObj = contentObj_;
        labelPropList = new List<UILabel>();
        labelFuPropList = new List<UILabel>();
        labelBindPropList = new List<UILabel>();
        labelBindPropValueList = new List<UILabel>();

        Transform defaultT = mContentObj.transform;
        layerEquipChange = defaultT.transform.FindChild("layer_change_equip").gameObject;
        btnEquip = layerEquipChange.transform.FindChild("btn_equip").gameObject.GetComponent<SUIImageButton>();
        // Assignment replaces any earlier click handler rather than adding to one.
        btnEquip.onBtnClick = OnEquip;
        btnUnequip = layerEquipChange.transform.FindChild("btn_unequip").gameObject.GetComponent<SUIImageButton>();
        btnUnequip.onBtnClick = OnUnquip;
        // The split button is wired to OnShowSell, so clicking it opens the sell panel.
        btnShowSplit = defaultT.transform.FindChild("btn_split").gameObject.GetComponent<SUIImageButton>();
        btnShowSplit.onBtnClick = OnShowSell;

        Transform contentT = mContentObj.transform.FindChild("content");
        layerAttr = contentT.FindChild("layer_attr").gameObject;
        Transform attrT = layerAttr.transform;

        UILabel labelProp0 = attrT.FindChild("label_prop_0").gameObject.GetComponent<UILabel>();
        UILabel labelProp1 = attrT.FindChild("label_prop_1").gameObject.GetComponent<UILabel>();
        // List order is slot order: UpdateChange writes the first non-zero stat into index 0 and
        // the second into index 1.
        labelPropList.Add(labelProp0);
        labelPropList.Add(labelProp1);

        UILabel labelFuProp0 = attrT.FindChild("label_prop_fu_0").gameObject.GetComponent<UILabel>();
        UILabel labelFuProp1 = attrT.FindChild("label_prop_fu_1").gameObject.GetComponent<UILabel>();
        labelFuPropList.Add(labelFuProp0);
        labelFuPropList.Add(labelFuProp1);

        // 神兵绑定相关

        layerBind = contentT.FindChild("layer_bind").gameObject;
        Transform bindT = layerBind.transform;

        // The three name labels pair by index with the three value labels and with yfAttr_0 to
        // yfAttr_2 in UpdateBase.
        UILabel labelBindProp0 = bindT.FindChild("label_bind_prop_0").gameObject.GetComponent<UILabel>();
        UILabel labelBindProp1 = bindT.FindChild("label_bind_prop_1").gameObject.GetComponent<UILabel>();
        UILabel labelBindProp2 = bindT.FindChild("label_bind_prop_2").gameObject.GetComponent<UILabel>();
        labelBindPropList.Add(labelBindProp0);
        labelBindPropList.Add(labelBindProp1);
        labelBindPropList.Add(labelBindProp2);

        UILabel labelBindPropValue0 = bindT.FindChild("label_bind_prop_value_0").gameObject.GetComponent<UILabel>();
        UILabel labelBindPropValue1 = bindT.FindChild("label_bind_prop_value_1").gameObject.GetComponent<UILabel>();
        UILabel labelBindPropValue2 = bindT.FindChild("label_bind_prop_value_2").gameObject.GetComponent<UILabel>();
        labelBindPropValueList.Add(labelBindPropValue0);
        labelBindPropValueList.Add(labelBindPropValue1);
        labelBindPropValueList.Add(labelBindPropValue2);

        labelBindChar = bindT.FindChild("label_bind_char").gameObject.GetComponent<UILabel>();
        labelBindCharTitle = bindT.FindChild("label_bind_char_title").gameObject.GetComponent<UILabel>();

        // 描述
        layerDesc = contentT.FindChild("label_des").gameObject;

        // 其他
        labelName = contentT.FindChild("label_name").gameObject.GetComponent<UILabel>();
        labelLevel = contentT.FindChild("label_level").gameObject.GetComponent<UILabel>();
        // Same "label_des" child as layerDesc; this reference carries the text.
        labelDesc = contentT.FindChild("label_des").gameObject.GetComponent<UILabel>();
        // A slash path finds a child nested under layer_price.
        labelPrice = contentT.FindChild("layer_price/label_price_num").gameObject.GetComponent<UILabel>();
        spIcon = contentT.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
        spFrame = contentT.FindChild("sp_icon_frame").gameObject.GetComponent<UISprite>();
    }

    /// <summary>
    /// After this the label lists are null, so a later OnShow would fail in UpdateChange; it must
    /// be the last call on the panel.
    /// </summary>
    public void OnFinish()
    {
        mContentObj = null;
        labelPropList.Clear();
        labelPropList = null;
        labelFuPropList.Clear();
        labelFuPropList = null;

        labelBindPropList.Clear();
        labelBindPropList = null;
        labelBindPropValueList.Clear();
        labelBindPropValueList = null;
    }

    public void OnShow(EquipInfo equipInfo_,LogicChar targetChar_)
    {
        // Runs before mEquipInfo is replaced so that its prototype check compares against the
        // equipment shown last time.
        UpdateBase(equipInfo_);
        mEquipInfo = equipInfo_;
        targetChar = targetChar_;
        // Without a target there is nothing to equip to, so the change layer is hidden and the
        // split button is shown.
        if (targetChar == null)
        {
            layerEquipChange.SetActive(false);
            btnShowSplit.gameObject.SetActive(true);
        }
        else
        {
            layerEquipChange.SetActive(true);
            // Worn by the target when the IDs match; for example, charInstanceID 7 and target
            // instanceID 7 show only the unequip button.
            bool isEqupiped = mEquipInfo.charInstanceID == targetChar.instanceID;
            btnUnequip.gameObject.SetActive(isEqupiped);
            btnEquip.gameObject.SetActive(!isEqupiped);
            btnShowSplit.gameObject.SetActive(false);
        }

        // Must follow the assignment above because UpdateChange reads mEquipInfo.
        UpdateChange();
    }

    // 基础数据
    void UpdateBase(EquipInfo equipInfo_)
    {
        // Two instances with the same prototypeID share one template, so the text, icon and bind
        // layer are already correct. On the first call mEquipInfo is null and the update always
        // runs.
        if (mEquipInfo != null && mEquipInfo.template.prototypeID == equipInfo_.template.prototypeID)
            return;

        // 计算神兵绑定UI显示
        float startPosY = layerAttr.transform.localPosition.y - layerAttr.GetComponent<UIWidget>().height;
        var eTemplate = equipInfo_.template;
        // A template with no yfChar has no bind attributes, so the layer is hidden and the default
        // position above stands.
        if (eTemplate.yfChar == null)
        {
            NGUITools.SetActive(layerBind, false);
        }
        else
        {
            NGUITools.SetActive(layerBind, true);
            labelBindChar.text = eTemplate.yfChar.name;

            // Exactly three bind attributes are written; the template must provide yfAttr_0 to
            // yfAttr_2 whenever yfChar is set.
            labelBindPropList[0].text = eTemplate.yfAttr_0.titleStr;
            labelBindPropValueList[0].text = eTemplate.yfAttr_0.valueStr;

            labelBindPropList[1].text = eTemplate.yfAttr_1.titleStr;
            labelBindPropValueList[1].text = eTemplate.yfAttr_1.valueStr;

            labelBindPropList[2].text = eTemplate.yfAttr_2.titleStr;
            labelBindPropValueList[2].text = eTemplate.yfAttr_2.valueStr;

            // With the bind layer shown, the description moves below it instead of below the
            // attribute layer.
            startPosY = layerBind.transform.localPosition.y - layerBind.GetComponent<UIWidget>().height;
        }

        // Only y changes; x and z keep their current values.
        layerDesc.transform.localPosition = new Vector3(layerDesc.transform.localPosition.x, startPosY, layerDesc.transform.localPosition.z);


        labelDesc.text = eTemplate.describeText;
        labelName.text = eTemplate.name;
        spIcon.spriteName = eTemplate.iconName;
        // The frame sprite name is built from the quality, e.g. quality 3 gives "frame_3".
        spFrame.spriteName = string.Format("frame_{0}", eTemplate.quality);
        labelPrice.text = eTemplate.price.ToString();
    }

    // 这里显示的是装备当前的属性
    void UpdateChange()
    {
        // These values come from the instance, not the template, which is why this runs on every
        // OnShow even when UpdateBase returns early.
        int physAtkValue = mEquipInfo.physAtk;
        int physDefValue = mEquipInfo.physDef;
        int magicAtkValue = mEquipInfo.magicAtk;
        int magicDefValue = mEquipInfo.magicDef;
        int healtPowerValue = mEquipInfo.healPower;
        int maxHPValue = mEquipInfo.maxHp;

        List<string> allProp = new List<string>();
        if (physAtkValue != 0)
        {
            // "[-]" is NGUI colour markup that restores the previous colour, so a colour opened in
            // the localized name does not carry over to the "+value".
            string physAtk = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_ATK"), physAtkValue.ToString());
            allProp.Add(physAtk);
        }

        if (physDefValue != 0)
        {
            string physDef = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_DEF"), physDefValue.ToString());
            allProp.Add(physDef);
        }

        if (magicAtkValue != 0)
        {
            string magicAtk = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_MAGIC_ATK"), magicAtkValue.ToString());
            allProp.Add(magicAtk);
        }

        if (magicDefValue != 0)
        {
            string magicDef = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_MAGIC_DEF"), magicDefValue.ToString());
            allProp.Add(magicDef);
        }

        if (healtPowerValue != 0)
        {
            string healtPower = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HEAL_POWER"), healtPowerValue.ToString());
            allProp.Add(healtPower);
        }

        if (maxHPValue != 0)
        {
            string maxHP = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_MAX_HP"), maxHPValue.ToString());
            allProp.Add(maxHP);
        }

        // Only two slots exist, so stats after the second non-zero one are not shown. With physDef
        // 15 and maxHp 200, slot 0 shows defence +15 and slot 1 shows HP +200. With no stats, slot
        // 0 shows the localized none text and slot 1 is blank.
        for (int i = 0; i < labelPropList.Count; i++)
        {
            UILabel tempLabel = labelPropList[i];

            if (allProp.Count == 0 && i == 0)
            {
                tempLabel.text = DataMngr.GetText("UITXT_NONE_STR");
                continue;
            }

            if (i < allProp.Count)
                tempLabel.text = allProp[i];
            else
                tempLabel.text = string.Empty;
        }

        // Secondary stats are read from the *Lev fields and shown in the same non-zero-only,
        // fixed-order way.
        int hitValue = mEquipInfo.hitLev;
        int evasionValue = mEquipInfo.evasionLev;
        int critHitValue = mEquipInfo.critHitLev;
        int ignoreCritHitValue = mEquipInfo.ignoreCritHitLev;
        int killerValue = mEquipInfo.critHitFactorLev;
        int blockingValue = mEquipInfo.blockingLev;
        int ignoreBlockingValue = mEquipInfo.ignoreBlockingLev;
        int withoutValue = mEquipInfo.blockingFactorLev;

        List<string> allFuProp = new List<string>();
        if (hitValue != 0)
        {
            string hit = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HIT"), hitValue);
            allFuProp.Add(hit);
        }

        if (evasionValue != 0)
        {
            string evasion = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_EVASION"), evasionValue);
            allFuProp.Add(evasion);
        }

        if (critHitValue != 0)
        {
            string critHit = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_CRIT_HIT"), critHitValue);
            allFuProp.Add(critHit);
        }

        if (ignoreCritHitValue != 0)
        {
            string ignoreCritHit = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_IGNORE_CRIT_HIT"), ignoreCritHitValue);
            allFuProp.Add(ignoreCritHit);
        }

        if (killerValue != 0)
        {
            string killer = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HUIXIN"), killerValue);
            allFuProp.Add(killer);
        }

        if (blockingValue != 0)
        {
            string blocking = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_BLOCK"), blockingValue);
            allFuProp.Add(blocking);
        }

        if (ignoreBlockingValue != 0)
        {
            string ignoreBlocking = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_IGNORE_BLOCK"), ignoreBlockingValue);
            allFuProp.Add(ignoreBlocking);
        }

        if (withoutValue != 0)
        {
            string without = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HUAJIE"), withoutValue);
            allFuProp.Add(without);
        }

        // Same two-slot fill as the main stats, with the same none-text placeholder in slot 0.
        for (int i = 0; i < labelFuPropList.Count; i++)
        {
            UILabel tempLabel = labelFuPropList[i];

            if (allFuProp.Count == 0 && i == 0)
            {
                tempLabel.text = DataMngr.GetText("UITXT_NONE_STR");
                continue;
            }

            if (i < allFuProp.Count)
                tempLabel.text = allFuProp[i];
            else
                tempLabel.text = string.Empty;
        }
       
        // Depends on UpdateBase having already set the layer's active state for this template.
        if(layerBind.activeSelf)
        {
            // 判定是否绑定激活
            bool isBind = false;
            // A charInstanceID of -1 is treated as not worn, so the bind stays inactive.
            if (mEquipInfo != null && mEquipInfo.charInstanceID != -1)
            {
                LogicChar useChar = null;
                // The wearer is looked up in the home character dictionary; if it is not found,
                // the bind stays inactive.
                if (Game.GetInstance().home.logicCharDict.TryGetValue(mEquipInfo.charInstanceID, out useChar))
                {
                    // Active only when the wearer's template is the yfChar named by the
                    // equipment's template, compared by uniqueIndex.
                    if (mEquipInfo.template.yfChar.uniqueIndex == useChar.charTemplate.uniqueIndex)
                        isBind = true;
                }
            }

            for (int i = 0; i < labelBindPropList.Count; i++)
            {
                UILabel tempLabel = labelBindPropList[i];
                // Both name and value labels switch between the active and inactive colour, so all
                // six labels match.
                SUITools.SetLabelActiveColor(tempLabel, isBind);
            }

            for (int i = 0; i < labelBindPropValueList.Count; i++)
            {
                UILabel tempLabel = labelBindPropValueList[i];
                SUITools.SetLabelActiveColor(tempLabel, isBind);
            }

            // The bound character's title and name use the gold style when active and the disabled
            // style otherwise.
            if (isBind)
            {
                SUITools.SetLabelType(SUI_LABEL_TYPE.GOLD, labelBindCharTitle);
                SUITools.SetLabelType(SUI_LABEL_TYPE.GOLD, labelBindChar);
            }
            else
            {
                SUITools.SetLabelType(SUI_LABEL_TYPE.DISABLE, labelBindCharTitle);
                SUITools.SetLabelType(SUI_LABEL_TYPE.DISABLE, labelBindChar);                
            }
        }

        // Level is instance data, so it is set here rather than in UpdateBase.
        labelLevel.text = SUITools.GetLevelString(mEquipInfo.level);
    }

    // 点击出售
    void OnShowSell(GameObject eventObj)
    {
        // Click handler of btnShowSplit; it ignores the clicked object.
        Game.GetInstance().uiEquipmentSell.ShowWithDefaultContent();
    }

    // 点击分解
    void OnSplit(GameObject eventObj)
    {
        // Shows a coming-soon tip and sends no request.
        SUITips.GetInstance().ShowWithComingSoon();
    }

    // 穿上装备
    void OnEquip(GameObject eventObj)
    {
        // The guard covers clicks made before any OnShow and clicks made while no target character
        // is set.
        if (mEquipInfo == null || targetChar == null)
            return;

        // The waiting overlay goes up before the request is sent.
        SUIWaiting.GetInstance().ShowSelf();
        // Sends both instance IDs; the panel itself does not change state here.
        UILogic.GetInstance().EquipToChar(mEquipInfo.equipInstanceID, targetChar.instanceID);
    }

    // 卸载装备
    void OnUnquip(GameObject eventObj)
    {
        // Same guard as OnEquip, even though the request below uses only the equipment ID.
        if (mEquipInfo == null || targetChar == null)
            return;

        SUIWaiting.GetInstance().ShowSelf();
        // The unequip request carries only the equipment instance ID; targetChar serves only as a
        // guard.
        UILogic.GetInstance().EquipUnequip(mEquipInfo.equipInstanceID);
    }
}
