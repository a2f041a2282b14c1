/*
 * Drives the equipment enhancement panel, showing current stats, the gain from the next level, and
 * that level's cost, or a cap message at the top level. UpdateData refreshes the icon through
 * UpdateBase, stores the equipment, and rebuilds the stats, gains, cost and button visibility in
 * UpdateChange. The two buttons check the cap and the material count, set mIsUpFull, and send an
 * upgrade request through UILogic. PlayLevelUp plays the upgrade effect and, after a to-cap
 * request, the active effect, and EffectUpEnd hides both. The constructor registers the two
 * render-texture effects with SUIRenderTextureMngr, and OnFinish removes them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 装备强化面板
class SUIEquipmentLvup : Observer
{
    /// <summary>
    /// Root of the panel; every widget is found under it in the constructor.
    /// </summary>
    GameObject mContentObj;

    /// <summary>
    /// Hidden at the top level together with the cost layer and both buttons.
    /// </summary>
    GameObject layerPropUp;         // 装备属性升级对比layer
    GameObject layerConsume;        // 材料消耗layer

    /// <summary>
    /// Shown only at the top level, in place of the cost, gain and button widgets.
    /// </summary>
    UILabel labelMax;               // 达到上限文本
    UILabel labelMoneyNum;          // 升级装备需要的金币数
    UILabel labelStoneNum;          // 升级装备需要的材料数

    UISprite spIcon;                // icon
    UISprite spFrame;               // frame

    /// <summary>
    /// Displays the upgrade effect's render texture while it plays.
    /// </summary>
    UITexture txUp;                 // 强化效果动画
    /// <summary>
    /// Displays the second effect's texture; it is shown only after a to-cap request.
    /// </summary>
    UITexture txActive;             // 装备强化激活特效

    SUIImageButton btnLvUp;         // 强化按钮
    SUIImageButton btnLvUpFull;     // 强化至上限按钮

    // 主属性
    List<UILabel> labelPropList;
    // 附加属性
    List<UILabel> labelFuPropList;
    // 基础装备强化加成
    List<UILabel> labelPropUpList;

    /// <summary>
    /// Assigned in UpdateData after UpdateBase runs, so UpdateBase compares against the previous
    /// equipment.
    /// </summary>
    EquipInfo mEquipInfo;           // 当前装备信息

    /// <summary>
    /// Its end callback is EffectUpEnd, which hides both effect textures.
    /// </summary>
    SUIRenderEffect mEffectObject;  // 强化动画对象
    SUIRenderEffect mEffectActiveObject; // 激活动画对象
    /// <summary>
    /// Set by the button that sent the last request and read by PlayLevelUp to decide whether the
    /// second effect plays.
    /// </summary>
    bool mIsUpFull;                 // 一键强化

    /// <summary>
    /// Child paths must exist, or the .gameObject access throws. The two effect units are created
    /// here and stay registered until OnFinish.
    /// </summary>
    public SUIEquipmentLvup(GameObject contentObj_)
    {
        mContentObj = contentObj_;
        labelPropList = new List<UILabel>();
        labelFuPropList = new List<UILabel>();
        labelPropUpList = new List<UILabel>();

        btnLvUp = mContentObj.transform.FindChild("btn_lvUp").gameObject.GetComponent<SUIImageButton>();
        btnLvUp.onBtnClick = OnLvUp;
        btnLvUpFull = mContentObj.transform.FindChild("btn_lvUp_full").gameObject.GetComponent<SUIImageButton>();
        btnLvUpFull.onBtnClick = OnLvUpFull;

        Transform contentT = mContentObj.transform.FindChild("content");

        Transform attrT = contentT.FindChild("layer_attr");
        UILabel labelProp0 = attrT.FindChild("label_prop_0").gameObject.GetComponent<UILabel>();
        UILabel labelProp1 = attrT.FindChild("label_prop_1").gameObject.GetComponent<UILabel>();
        labelPropList.Add(labelProp0);
        labelPropList.Add(labelProp1);

        UILabel labelFuProp0 = attrT.FindChild("label_prop_fu_0").gameObject.GetComponent<UILabel>();
        UILabel labelFuProp1 = attrT.FindChild("label_prop_fu_1").gameObject.GetComponent<UILabel>();
        labelFuPropList.Add(labelFuProp0);
        labelFuPropList.Add(labelFuProp1);

        layerPropUp = attrT.FindChild("layer_prop_up").gameObject;
        // The gain labels sit under layer_prop_up, so hiding that layer hides both of them.
        UILabel labelUp0 = attrT.FindChild("layer_prop_up/label_prop_0_up").gameObject.GetComponent<UILabel>();
        UILabel labelUp1 = attrT.FindChild("layer_prop_up/label_prop_1_up").gameObject.GetComponent<UILabel>();
        labelPropUpList.Add(labelUp0);
        labelPropUpList.Add(labelUp1);

        // 升级相关

        layerConsume = contentT.FindChild("layer_consum").gameObject;
        // The money and material labels live under the consume layer, so hiding the layer at the
        // top level hides them as well.
        labelMoneyNum = contentT.FindChild("layer_consum/label_consum_money").gameObject.GetComponent<UILabel>();
        labelStoneNum = contentT.FindChild("layer_consum/label_consum_stone").gameObject.GetComponent<UILabel>();
        labelMax = contentT.FindChild("label_max").gameObject.GetComponent<UILabel>();

        // 其他
        spIcon = contentT.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
        spFrame = contentT.FindChild("sp_icon_frame").gameObject.GetComponent<UISprite>();

        // 升级特效
        txUp = contentT.FindChild("tx_up").gameObject.GetComponent<UITexture>();
        // 强化激活特效
        txActive = contentT.FindChild("txActive").gameObject.GetComponent<UITexture>();

        // 注册特效
        mEffectObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_equip_lv_up");
        // The effect names are resource identifiers passed to the render-texture manager.
        mEffectActiveObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_active_frame_0");
        // Only the upgrade effect gets a callback; EffectUpEnd also disables the active effect, so
        // both stop when the upgrade effect ends.
        mEffectObject.SetCallback(1, EffectUpEnd);
    }

    /// <summary>
    /// The effect units are removed from the manager and nulled; the null checks in PlayLevelUp and
    /// EffectUpEnd rely on this.
    /// </summary>
    public void OnFinish()
    {
        mContentObj = null;
        labelPropList.Clear();
        labelPropList = null;
        labelFuPropList.Clear();
        labelFuPropList = null;
        labelPropUpList.Clear();
        labelPropUpList = null;

        if (mEffectObject != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectObject);
            mEffectObject = null;
        }

        if (mEffectActiveObject != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectActiveObject);
            mEffectActiveObject = null;
        }
    }

    /// <summary>
    /// Both effect textures are hidden so that a reopened panel does not show a leftover frame.
    /// </summary>
    public void OnShow(EquipInfo equipInfo_)
    {
        UpdateData(equipInfo_);
        txUp.gameObject.SetActive(false);
        txActive.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reuses the end-of-effect cleanup so that effects are disabled when the panel hides mid-play.
    /// </summary>
    public void OnHide()
    {
        EffectUpEnd();
    }

    // 因为强化后面板不刷新所以不走正常刷新逻辑
    public void UpdateData(EquipInfo equipInfo_)
    {
        // Public so the caller can refresh after an upgrade; the order matters because UpdateBase
        // must see the old mEquipInfo.
        UpdateBase(equipInfo_);
        mEquipInfo = equipInfo_;
        UpdateChange();
    }

    // 播放升级效果
    public void PlayLevelUp()
    {
        // Enable, then Stop, then Play restarts the effect from the beginning even if it was
        // already running. The texture is reassigned each time before Play.
        if (mEffectObject != null)
        {
            mEffectObject.Enable();
            mEffectObject.Stop();
            txUp.gameObject.SetActive(true);
            txUp.mainTexture = mEffectObject.texture;
            mEffectObject.Play();
            SUISound.PlaySound("ui/ui_effect_duanzao");
        }
        
        // The second effect and its sound play only when the last request came from the to-cap
        // button.
        if(mIsUpFull && mEffectObject != null)
        {
            mEffectActiveObject.Enable();
            mEffectActiveObject.Stop();
            txActive.gameObject.SetActive(true);
            txActive.mainTexture = mEffectActiveObject.texture;
            mEffectActiveObject.Play();
            SUISound.PlaySound("ui/ui_effect_duanzaomax");
        }
    }

    // 升级特效播放结束
    void EffectUpEnd()
    {
        // Hides both textures before disabling the units, so no stale frame stays on screen.
        txUp.gameObject.SetActive(false);
        txActive.gameObject.SetActive(false);
        if (mEffectObject != null)
        {
            mEffectObject.Disable();
        }
        if(mEffectActiveObject != null)
        {
            mEffectActiveObject.Disable();
        }
    }

    // 基础数据
    void UpdateBase(EquipInfo equipInfo_)
    {
        // Only the icon and frame depend on the template here, so the same prototype needs no
        // update.
        if (mEquipInfo != null && mEquipInfo.template.prototypeID == equipInfo_.template.prototypeID)
            return;

        spIcon.spriteName = equipInfo_.template.iconName;
        spFrame.spriteName = string.Format("frame_{0}", equipInfo_.template.quality);
    }

    // 这里显示装备当前的属性以及强化下一级的加成
    void UpdateChange()
    {
        #region 装备属性
        // Current stats come from the instance; zero values are skipped, and the first two
        // non-zero ones fill the two slots.
        int physAtkValue = mEquipInfo.physAtk;
        int physDefValue = mEquipInfo.physDef;
        int magicAtkValue = mEquipInfo.magicAtk;
        int magicDefValue = mEquipInfo.magicDef;
        int healtPowerValue = mEquipInfo.healPower;
        int maxHPValue = mEquipInfo.maxHp;

        List<string> allProp = new List<string>();
        if (physAtkValue != 0)
        {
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

        // With no main stats, slot 0 shows the none text and slot 1 is blank.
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
        #endregion

        #region 装备附加属性
        // Secondary stats are shown in a fixed order, skipping zeros, in two slots.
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

        // Same fill rule as the main stats, including the none-text placeholder.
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
        #endregion
        
        #region 装备强化比较

        //屏蔽消费展示以及加成展示(已满级时)
        if (mEquipInfo.IsTheBestLevel())
        {
            // At the top level there is no next level to compare or pay for, so cost, gains and
            // both buttons are hidden.
            NGUITools.SetActive(layerConsume, false);
            NGUITools.SetActive(layerPropUp, false);
            NGUITools.SetActive(btnLvUp.gameObject, false);
            NGUITools.SetActive(btnLvUpFull.gameObject, false);
            NGUITools.SetActive(labelMax.gameObject, true);
            // The cap message is a localized format string that receives maxLevel.
            labelMax.text = string.Format(DataMngr.GetText("UITXT_EQUIP_IMPROVE_SHANG_XIAN"), mEquipInfo.maxLevel);
        }
        else
        {
            // Below the top level, everything hidden in the other branch is shown again; each
            // refresh sets the visibility explicitly.
            NGUITools.SetActive(layerConsume, true);
            NGUITools.SetActive(layerPropUp, true);
            NGUITools.SetActive(btnLvUp.gameObject, true);
            NGUITools.SetActive(btnLvUpFull.gameObject, true);
            NGUITools.SetActive(labelMax.gameObject, false);

            // Gain is the next-level value minus the current one; for example, physAtkUp 120 and
            // physAtk 100 show "+20".
            int physAtkUp = mEquipInfo.physAtkUp - mEquipInfo.physAtk;
            int physDefUp = mEquipInfo.physDefUp - mEquipInfo.physDef;
            int magicAtkUp = mEquipInfo.magicAtkUp - mEquipInfo.magicAtk;
            int magicDefUp = mEquipInfo.magicDefUp - mEquipInfo.magicDef;
            int healtPowerUp = mEquipInfo.healPowerUp - mEquipInfo.healPower;
            int maxHPUp = mEquipInfo.maxHpUp - mEquipInfo.maxHp;

            List<string> allProUp = new List<string>();
            // Gain labels show only the number, because the stat name is already on the matching
            // stat label.
            string formatStr = "+{0}";

            // Zero gains are skipped, and non-zero ones are added in the same stat order as above.
            if (physAtkUp != 0)
            {
                string tempStr = string.Format(formatStr, physAtkUp.ToString());
                allProUp.Add(tempStr);
            }

            if (physDefUp != 0)
            {
                string tempStr = string.Format(formatStr, physDefUp.ToString());
                allProUp.Add(tempStr);
            }

            if (magicAtkUp != 0)
            {
                string tempStr = string.Format(formatStr, magicAtkUp.ToString());
                allProUp.Add(tempStr);
            }

            if (magicDefUp != 0)
            {
                string tempStr = string.Format(formatStr, magicDefUp.ToString());
                allProUp.Add(tempStr);
            }

            if (healtPowerUp != 0)
            {
                string tempStr = string.Format(formatStr, healtPowerUp.ToString());
                allProUp.Add(tempStr);
            }

            if (maxHPUp != 0)
            {
                string tempStr = string.Format(formatStr, maxHPUp.ToString());
                allProUp.Add(tempStr);
            }

            // Unlike the stat slots, an empty gain list leaves both labels blank, with no none
            // text.
            for (int i = 0; i < labelPropUpList.Count; i++)
            {
                UILabel tempLabel = labelPropUpList[i];
                if (i < allProUp.Count)
                    tempLabel.text = allProUp[i];
                else
                    tempLabel.text = string.Empty;
            }

            //装备强化根据等级不同消耗不同
            EquipUpTable.LevelData levelData = mEquipInfo.template.upTempalte.GetLevelData(mEquipInfo.level);
            // The cost is for upgrading from the current level; with no level data for it, both
            // numbers show 0.
            int money = 0;
            int stoneNum = 0;
            if (levelData != null)
            {
                money = levelData.consumeMoney;
                stoneNum = levelData.consumeItemCount;
            }

            labelMoneyNum.text = money.ToString();
            labelStoneNum.text = stoneNum.ToString();
        }
        #endregion
    }

    // 检验是否有消耗材料
    bool CheckConsume()
    {
        // Uses the same level data as the cost display, so the check matches the numbers the
        // player sees.
        EquipUpTable.LevelData levelData = mEquipInfo.template.upTempalte.GetLevelData(mEquipInfo.level);
        int needItemCount = 0;
        int currItemCount = 0;
        if (levelData != null)
        {
            // With no level data, the need stays 0 and the check passes.
            needItemCount = levelData.consumeItemCount;

            // The owned count comes from the main character's items, looked up by the material's
            // prototypeID; a missing item counts as 0.
            ItemInfo currItem = Game.GetInstance().home.logicMainChar.myItem.GetItem(levelData.consumeItem.prototypeID);
            if (currItem != null)
                currItemCount = currItem.count;
        }

        // For example, needing 5 with 3 owned returns false; needing 5 with 5 owned returns true.
        return currItemCount >= needItemCount;
    }

    // 单级强化
    void OnLvUp(GameObject eventObj)
    {
        // 达到强化上限
        if (mEquipInfo.IsMaxRoleLevel())
        {
            // At the cap a tip is shown and no request is sent.
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_EQUIP_MAX"));
            return;
        }
            
        // 判定强化材料是否足够
        bool isEnough = CheckConsume();
        if (!isEnough)
        {
            // CheckConsume compares only the material count. When it is short, the flow passes to
            // SUIEasyPay instead of sending a request.
            SUIEasyPay.GetInstance().EasyEquipStone();
            return;
        }

        SUIWaiting.GetInstance().ShowSelf();
        // Cleared before sending so that PlayLevelUp plays only the upgrade effect for this
        // request.
        mIsUpFull = false;
        // Sends 1 as the count argument for a single level.
        UILogic.GetInstance().EquipImproveDuanZao(mEquipInfo.equipInstanceID, 1);
    }

    // 强化至上限
    void OnLvUpFull(GameObject eventObj)
    {
        // 达到强化上限
        if (mEquipInfo.IsMaxRoleLevel())
        {
            // Same cap check as OnLvUp, using IsMaxRoleLevel rather than the IsTheBestLevel check
            // that drives the display.
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_EQUIP_MAX"));
            return;
        }
            
        // 判定强化材料是否足够
        bool isEnough = CheckConsume();
        if (!isEnough)
        {
            // The check covers only the next level's materials, not the total needed to reach the
            // cap.
            SUIEasyPay.GetInstance().EasyEquipStone();
            return;
        }

        // The waiting overlay is shown before the request, as with the single-level button.
        SUIWaiting.GetInstance().ShowSelf();
        // Set so that PlayLevelUp also plays the active effect and its sound.
        mIsUpFull = true;
        // This button sends 0 as the count argument, where the single-level button sends 1.
        UILogic.GetInstance().EquipImproveDuanZao(mEquipInfo.equipInstanceID, 0);
    }
}
