/*
 * Shows the result of an equipment star-up as a before/after comparison of stats, played as a
 * chain of animations. The caller first passes the old stats to SetEquipInfoOld and then the new
 * ones to ShowWithEquipInfo; UpdateInfo reads both when the dialog is shown, so that order
 * matters. OnDialogShowSelf fills the rows and starts the chain: title effect, then title shrink
 * and move, then icon grow, then icon effect and name, then each filled row in turn. Each step
 * starts the next from a finish callback. Only after the last row does mClose become true, and
 * only then does the close callback hide the dialog.
 */
using System.Collections.Generic;
using UnityEngine;

/////////////////////////////////////////////////////
// SUIEquipStarUpDialog
//          装备升星成功弹出框
/////////////////////////////////////////////////////
class SUIEquipStarUpDialog : SUIDialog
{
    /// <summary>
    /// Seconds for the title scale and move and for each row's growth; the icon uses twice this,
    /// 0.4 s.
    /// </summary>
    const float scaleEffectTime = 0.2f;
    /// <summary>
    /// Extra delay, in seconds, before the first row starts growing after the icon has finished.
    /// </summary>
    const float scaleEffectWaitTime = 0.2f;

    /// <summary>
    /// The title ends at 60% of its size once its effect has played.
    /// </summary>
    Vector3 scaleEffectTo = Vector3.one * 0.6f;
    /// <summary>
    /// Taken from the prefab layout in InitComponents; the title starts at zero on each show and
    /// tweens back to this point.
    /// </summary>
    Vector3 posEffectTitle = Vector3.zero;
    /// <summary>
    /// Exactly five rows, item1..item5 in prefab order; UpdateInfo fills them and the animation
    /// reveals them in the same order.
    /// </summary>
    List<MyEquipStarUpItem> itemList;
    GameObject layerTitle;
    GameObject layerIcon;
    GameObject layerItem;
    /// <summary>
    /// Displays the render texture of mEffectTitle; txIcon does the same for mEffectIcon.
    /// </summary>
    UITexture txTitle;
    UITexture txIcon;
    UILabel labelName;
    SUIRenderEffect mEffectTitle;         // 渲染贴图
    SUIRenderEffect mEffectIcon;         // 渲染贴图

    /// <summary>
    /// Label of the one attribute the new equipment has and the old did not; UpdateInfo resets it
    /// to empty, and empty means no such row.
    /// </summary>
    string strAdd;
    /// <summary>
    /// Index of the row being animated; PlayItemAnim sets it to 0 and ScaleItemEnd advances it.
    /// </summary>
    int currentItemIndex;

    /// <summary>
    /// Filled by CopyEquipInfo into a fresh object this dialog creates, rather than kept as the
    /// caller's reference.
    /// </summary>
    EquipInfo mEquipInfoOld;
    /// <summary>
    /// Stored as given; the dialog keeps the caller's object here.
    /// </summary>
    EquipInfo mEquipInfoNew;
    /// <summary>
    /// False while the animation chain runs; OnStarUpDialogClose ignores close requests until it is
    /// true.
    /// </summary>
    bool mClose;

    public SUIEquipStarUpDialog()
        : base()
    {
    }

    /// <summary>
    /// Must be called before ShowWithEquipInfo, because UpdateInfo reads mEquipInfoOld as soon as
    /// the dialog is shown.
    /// </summary>
    public void SetEquipInfoOld(EquipInfo equipInfo_)
    {
        mEquipInfoOld = null;
        mEquipInfoOld = new EquipInfo();
        Game.GetInstance().home.logicMainChar.myEquip.CopyEquipInfo(mEquipInfoOld, equipInfo_);
    }

    /// <summary>
    /// Stores the new stats and shows the dialog, which builds the rows and starts the animation.
    /// </summary>
    public void ShowWithEquipInfo(EquipInfo equipInfo_)
    {
        mEquipInfoNew = equipInfo_;
        ShowSelf();
    }

    //------------------------------------------------
    // 资源初始化
    protected override bool OnDialogInit(GameObject parent)
    {
        // If the prefab cannot be created, init fails and nothing below runs.
        if (!CreateByRes("UI/widgets/ui_equip/ui_equip_starup_dialog", parent))
        {
            return false;
        }
        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_equip_levelup]");
            return false;
        }

        // The close callback is installed here, and the row list exists before InitComponents adds
        // to it.
        mClose = false;
        mOnDialogClose = OnStarUpDialogClose;
        itemList = new List<MyEquipStarUpItem>();

        InitComponents();

        return true;
    }

    //------------------------------------------------
    protected override void OnDialogFinish()
    {
    }

    //------------------------------------------------
    protected override bool OnDialogRefresh()
    {
        return true;
    }

    //------------------------------------------------
    protected override void OnDialogShowSelf()
    {
        // Re-arm the close guard so that each new show again waits for its full animation.
        mClose = false;
        UpdateInfo();

        // Icon and rows stay hidden until their step in the chain turns them on.
        layerIcon.SetActive(false);
        layerItem.SetActive(false);
        PlayTitleAnim();
    }

    //------------------------------------------------
    protected override void OnDialogHideSelf()
    {
        // Hiding turns off both effect textures and disables the effects; PlayTitleAnim and
        // ScaleIconEnd enable them again on the next show.
        if (txIcon.gameObject.activeSelf)
        {
            txIcon.gameObject.SetActive(false);
        }
        if (txTitle.gameObject.activeSelf)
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

    #region Private Functions

    void InitComponents()
    {
        // Child names must match the prefab; a missing child makes .gameObject or GetComponent
        // fail here.
        layerTitle = wgInstance.transform.FindChild("layer_title").gameObject;
        posEffectTitle = layerTitle.transform.localPosition;
        txTitle = layerTitle.transform.FindChild("tx_bg").GetComponent<UITexture>();
        layerIcon = wgInstance.transform.FindChild("layer_icon").gameObject;
        txIcon = layerIcon.transform.FindChild("tx_bg").GetComponent<UITexture>();
        labelName = layerIcon.transform.FindChild("label_name").GetComponent<UILabel>();
        layerItem = wgInstance.transform.FindChild("layer_item").gameObject;

        // Always five rows; the prefab needs children item1 through item5.
        for (int i = 0; i < 5; ++i)
        {
            GameObject obj = layerItem.transform.FindChild(string.Format("item{0}", i + 1)).gameObject;
            MyEquipStarUpItem item = new MyEquipStarUpItem(obj);
            itemList.Add(item);
        }

        // 渲染贴图
        mEffectTitle = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_equip_star_up");
        // EffectTitleEnd, registered as callback 1 on the title effect, is what moves the chain on
        // to ScaleTitle.
        mEffectTitle.SetCallback(1, EffectTitleEnd);
        mEffectIcon = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_item_frame_reward");
        // EffectIconEnd is empty, so the icon effect does not drive the chain; the rows start from
        // ScaleIconEnd instead.
        mEffectIcon.SetCallback(1, EffectIconEnd);
    }

    //------------------------------------------------
    // 界面生命周期结束
    void OnStarUpDialogClose()
    {
        // A close request during the animation is ignored; after the last row it hides the dialog.
        if (mClose)
            HideSelf();
        return;
    }

    #region 动画
    /// <summary>
    /// 播放标题动画
    /// </summary>
    void PlayTitleAnim()
    {
        // Reset to the centre at full size so that each show starts the same way before ScaleTitle
        // moves it to posEffectTitle at 0.6 scale.
        layerTitle.transform.localPosition = Vector3.zero;
        layerTitle.transform.localScale = Vector3.one;
        if (!txTitle.gameObject.activeSelf)
        {
            txTitle.gameObject.SetActive(true);
        }
        if (mEffectTitle != null)
        {
            mEffectTitle.Enable();
            // Stop before Play restarts the effect from its beginning, and the texture is bound
            // before playback starts.
            mEffectTitle.Stop();
            txTitle.mainTexture = mEffectTitle.texture;
            mEffectTitle.Play();
        }
    }

    void ScaleTitle()
    {
        // Scale and position tweens run together for 0.2 s; only the scale tween's finish
        // continues the chain. NGUI Begin reuses an existing tweener on the object, so old finish
        // handlers are cleared first.
        UITweener tweener = TweenScale.Begin(layerTitle, scaleEffectTime, scaleEffectTo);
        tweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_OUT);
        tweener.onFinished.Clear();
        // Added as one-shot, so ScaleTitleEnd fires once per show.
        EventDelegate.Add(tweener.onFinished, ScaleTitleEnd, true);

        tweener = TweenPosition.Begin(layerTitle, scaleEffectTime, posEffectTitle);
        tweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
    }
    void EffectTitleEnd()
    {
        ScaleTitle();
    }
    void ScaleTitleEnd()
    {
        PlayIconAnim();
    }

    /// <summary>
    /// 播放物品icon动画
    /// </summary>
    void PlayIconAnim()
    {
        // The icon starts at 1% size with its name hidden, then grows to full size over 0.4 s.
        layerIcon.transform.localScale = Vector3.one * 0.01f;
        labelName.gameObject.SetActive(false);
        layerIcon.SetActive(true);
        ScaleIcon();
    }

    void ScaleIcon()
    {
        // As with the title, the reused tweener's handlers are cleared before ScaleIconEnd is
        // attached as one-shot.
        UITweener tweener = TweenScale.Begin(layerIcon, scaleEffectTime * 2.0f, Vector3.one);
        tweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
        tweener.onFinished.Clear();
        EventDelegate.Add(tweener.onFinished, ScaleIconEnd, true);
    }
    void EffectIconEnd()
    {
    }
    void ScaleIconEnd()
    {
        // Once the icon reaches full size, its frame effect starts and the name appears, and then
        // the rows begin.
        if (!txIcon.gameObject.activeSelf)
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
        // 播放条目动画
        PlayItemAnim();
    }

    /// <summary>
    /// 播放物品详细数据动画
    /// </summary>
    void PlayItemAnim()
    {
        // Every row is shrunk to 1% and deactivated, so they appear one by one starting at index
        // 0.
        layerItem.SetActive(true);
        foreach (MyEquipStarUpItem item in itemList)
        {
            item.itemObj.transform.localScale = Vector3.one * 0.01f;
            item.itemObj.SetActive(false);
        }
        currentItemIndex = 0;
        ScaleItem();
    }

    /// <summary>
    /// 条目放大显示
    /// </summary>
    void ScaleItem()
    {
        // The row is activated before its scale tween so the growth is visible.
        itemList[currentItemIndex].itemObj.SetActive(true);
        UITweener tweener = TweenScale.Begin(itemList[currentItemIndex].itemObj, scaleEffectTime, Vector3.one);
        tweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
        tweener.onFinished.Clear();
        // icon 动画完成后延时出现
        if (currentItemIndex == 0)
        {
            tweener.delay = scaleEffectWaitTime;
        }
        else
        {
            tweener.delay = 0.0f;
        }
        EventDelegate.Add(tweener.onFinished, ScaleItemEnd, true);
    }

    void ScaleItemEnd()
    {
        ++currentItemIndex;
        // The chain stops at the first row marked None or after row 4. For example, two stat rows
        // plus an added row animate rows 0, 1 and 2; row 3 is None, so mClose becomes true.
        if (currentItemIndex < itemList.Count && itemList[currentItemIndex].itemType != MyEquipStarUpItem.Item_Type.None)
        {
            ScaleItem();
        }
        else
        {
            mClose = true;
        }
    }
    #endregion

    private void UpdateInfo()
    {
        // Cleared so that a stat added on an earlier show is not carried over.
        strAdd = string.Empty;

        // 装备图标信息
        SUITooltipItemWidget item = new SUITooltipItemWidget(layerIcon);
        // The icon and name come from the new equipment's template.
        item.ShowWithCommonTemplate(mEquipInfoNew.template);

        // 装备名称
        labelName.text = mEquipInfoNew.template.name;

        // 装备属性
        int physAtk = mEquipInfoOld.physAtk;
        int physDef = mEquipInfoOld.physDef;
        int magicAtk = mEquipInfoOld.magicAtk;
        int magicDef = mEquipInfoOld.magicDef;
        int healPower = mEquipInfoOld.healPower;
        int maxHp = mEquipInfoOld.maxHp;

        int hit = mEquipInfoOld.hitLev;
        int evasion = mEquipInfoOld.evasionLev;
        int critHit = mEquipInfoOld.critHitLev;
        int ignoreCritHit = mEquipInfoOld.ignoreCritHitLev;
        int critHitFactor = mEquipInfoOld.critHitFactorLev;
        int blocking = mEquipInfoOld.blockingLev;
        int ignoreBlocking = mEquipInfoOld.ignoreBlockingLev;
        int blockingFactor = mEquipInfoOld.blockingFactorLev;

        // One label for each nonzero old stat, in a fixed order; "[-]" is NGUI markup that ends a
        // colour run.
        List<string> attrOldList = new List<string>();
        if (physAtk != 0)
        {
            // 物理攻击
            string attr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_ATK"), physAtk.ToString());
            attrOldList.Add(attr);
        }

        if (physDef != 0)
        {
            // 物理防御
            string attr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_DEF"), physDef.ToString());
            attrOldList.Add(attr);
        }

        if (magicAtk != 0)
        {
            // 魔法攻击
            string attr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_MAGIC_ATK"), magicAtk.ToString());
            attrOldList.Add(attr);
        }

        if (magicDef != 0)
        {
            // 魔法防御
            string attr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_MAGIC_DEF"), magicDef.ToString());
            attrOldList.Add(attr);
        }

        if (healPower != 0)
        {
            // 治疗效果
            string attr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HEAL_POWER"), healPower.ToString());
            attrOldList.Add(attr);
        }

        if (maxHp != 0)
        {
            // 最大生命值
            string attr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_MAX_HP"), maxHp.ToString());
            attrOldList.Add(attr);
        }

        if (hit != 0)
        {
            // 命中
            string attr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HIT"), hit);
            attrOldList.Add(attr);
        }

        if (evasion != 0)
        {
            // 闪避
            string attr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_EVASION"), evasion);
            attrOldList.Add(attr);
        }

        if (critHit != 0)
        {
            // 暴击
            string attr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_CRIT_HIT"), critHit);
            attrOldList.Add(attr);
        }

        if (ignoreCritHit != 0)
        {
            // 抗暴击
            string attr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_IGNORE_CRIT_HIT"), ignoreCritHit);
            attrOldList.Add(attr);
        }

        if (critHitFactor != 0)
        {
            // 会心
            string attr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HUIXIN"), critHitFactor);
            attrOldList.Add(attr);
        }

        if (blocking != 0)
        {
            // 格挡
            string attr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_BLOCK"), blocking);
            attrOldList.Add(attr);
        }

        if (ignoreBlocking != 0)
        {
            // 穿透
            string attr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_IGNORE_BLOCK"), ignoreBlocking);
            attrOldList.Add(attr);
        }

        if (blockingFactor != 0)
        {
            // 化解
            string attr = string.Format("{0}[-]+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_HUAJIE"), blockingFactor);
            attrOldList.Add(attr);
        }

        // The same locals are reused for the new values, in the same order as the old ones.
        physAtk = mEquipInfoNew.physAtk;
        physDef = mEquipInfoNew.physDef;
        magicAtk = mEquipInfoNew.magicAtk;
        magicDef = mEquipInfoNew.magicDef;
        healPower = mEquipInfoNew.healPower;
        maxHp = mEquipInfoNew.maxHp;

        hit = mEquipInfoNew.hitLev;
        evasion = mEquipInfoNew.evasionLev;
        critHit = mEquipInfoNew.critHitLev;
        ignoreCritHit = mEquipInfoNew.ignoreCritHitLev;
        critHitFactor = mEquipInfoNew.critHitFactorLev;
        blocking = mEquipInfoNew.blockingLev;
        ignoreBlocking = mEquipInfoNew.ignoreBlockingLev;
        blockingFactor = mEquipInfoNew.blockingFactorLev;

        // A new stat goes in this list only if the old value was also nonzero. This keeps index i
        // aligned with attrOldList[i] when both have the same set of nonzero stats.
        List<string> attrNewList = new List<string>();
        var format = "{0}[-]+{1}";
        if (physAtk != 0)
        {
            // 物理攻击
            string attr_Base = string.Format(format, DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_ATK"), physAtk.ToString());
            // Example: old physAtk 0 and new physAtk 15 puts neither in a list; the label becomes
            // strAdd and gets its own row.
            if (mEquipInfoOld.physAtk == 0)
            {
                SetAddProp(attr_Base);
            }
            else
            {
                attrNewList.Add(attr_Base);
            }
        }

        if (physDef != 0)
        {
            // 物理防御
            string attr_Base = string.Format(format, DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_DEF"), physDef.ToString());
            if (mEquipInfoOld.physDef == 0)
            {
                SetAddProp(attr_Base);
            }
            else
            {
                attrNewList.Add(attr_Base);
            }
        }

        if (magicAtk != 0)
        {
            // 魔法攻击
            string attr_Base = string.Format(format, DataMngr.GetText("UITXT_ATTRIBUTE_MAGIC_ATK"), magicAtk.ToString());
            if (mEquipInfoOld.magicAtk == 0)
            {
                SetAddProp(attr_Base);
            }
            else
            {
                attrNewList.Add(attr_Base);
            }
        }

        if (magicDef != 0)
        {
            // 魔法防御
            string attr_Base = string.Format(format, DataMngr.GetText("UITXT_ATTRIBUTE_MAGIC_DEF"), magicDef.ToString());
            if (mEquipInfoOld.magicDef == 0)
            {
                SetAddProp(attr_Base);
            }
            else
            {
                attrNewList.Add(attr_Base);
            }
        }

        if (healPower != 0)
        {
            // 治疗效果
            string attr_Base = string.Format(format, DataMngr.GetText("UITXT_ATTRIBUTE_HEAL_POWER"), healPower.ToString());
            if (mEquipInfoOld.healPower == 0)
            {
                SetAddProp(attr_Base);
            }
            else
            {
                attrNewList.Add(attr_Base);
            }
        }

        if (maxHp != 0)
        {
            // 最大生命值
            string attr_Base = string.Format(format, DataMngr.GetText("UITXT_ATTRIBUTE_MAX_HP"), maxHp.ToString());
            if (mEquipInfoOld.maxHp == 0)
            {
                SetAddProp(attr_Base);
            }
            else
            {
                attrNewList.Add(attr_Base);
            }

        }

        if (hit != 0)
        {
            // 命中
            string attr_Base = string.Format(format, DataMngr.GetText("UITXT_ATTRIBUTE_HIT"), hit.ToString());
            if (mEquipInfoOld.hitLev == 0)
            {
                SetAddProp(attr_Base);
            }
            else
            {
                attrNewList.Add(attr_Base);
            }
        }

        if (evasion != 0)
        {
            // 闪避
            string attr_Base = string.Format(format, DataMngr.GetText("UITXT_ATTRIBUTE_EVASION"), evasion.ToString());
            if (mEquipInfoOld.evasionLev == 0)
            {
                SetAddProp(attr_Base);
            }
            else
            {
                attrNewList.Add(attr_Base);
            }
        }

        if (critHit != 0)
        {
            // 暴击
            string attr_Base = string.Format(format, DataMngr.GetText("UITXT_ATTRIBUTE_CRIT_HIT"), critHit.ToString());
            if (mEquipInfoOld.critHitLev == 0)
            {
                SetAddProp(attr_Base);
            }
            else
            {
                attrNewList.Add(attr_Base);
            }
        }

        if (ignoreCritHit != 0)
        {
            // 抗暴击
            string attr_Base = string.Format(format, DataMngr.GetText("UITXT_ATTRIBUTE_IGNORE_CRIT_HIT"), ignoreCritHit.ToString());
            if (mEquipInfoOld.ignoreCritHitLev == 0)
            {
                SetAddProp(attr_Base);
            }
            else
            {
                attrNewList.Add(attr_Base);
            }
        }

        if (critHitFactor != 0)
        {
            // 会心
            string attr_Base = string.Format(format, DataMngr.GetText("UITXT_ATTRIBUTE_HUIXIN"), critHitFactor.ToString());
            if (mEquipInfoOld.critHitFactorLev == 0)
            {
                SetAddProp(attr_Base);
            }
            else
            {
                attrNewList.Add(attr_Base);
            }
        }

        if (blocking != 0)
        {
            // 格挡
            string attr_Base = string.Format(format, DataMngr.GetText("UITXT_ATTRIBUTE_BLOCK"), blocking.ToString());
            if (mEquipInfoOld.blockingLev == 0)
            {
                SetAddProp(attr_Base);
            }
            else
            {
                attrNewList.Add(attr_Base);
            }
        }

        if (ignoreBlocking != 0)
        {
            // 穿透
            string attr_Base = string.Format(format, DataMngr.GetText("UITXT_ATTRIBUTE_IGNORE_BLOCK"), ignoreBlocking.ToString());
            if (mEquipInfoOld.ignoreBlockingLev == 0)
            {
                SetAddProp(attr_Base);
            }
            else
            {
                attrNewList.Add(attr_Base);
            }
        }

        if (blockingFactor != 0)
        {
            // 化解
            string attr_Base = string.Format(format, DataMngr.GetText("UITXT_ATTRIBUTE_HUAJIE"), blockingFactor.ToString());
            if (mEquipInfoOld.blockingFactorLev == 0)
            {
                SetAddProp(attr_Base);
            }
            else
            {
                attrNewList.Add(attr_Base);
            }
        }

        // Rows are mapped in three bands. Indexes below the old count get old/new pairs, the next
        // row gets the added stat or is disabled, and the rest are disabled. Example: 3 old stats
        // and 1 added gives rows 0–2 as pairs, row 3 as added, and row 4 disabled.
        for (int i = 0; i < itemList.Count; ++i)
        {
            if (i < attrOldList.Count)
            {
                itemList[i].FillItemAttrData(attrOldList[i], attrNewList[i]);
            }
            else if (i == attrOldList.Count)
            {
                // With five or more old stats this branch is never reached, so the added-stat row
                // does not appear.
                if (strAdd != string.Empty)
                {
                    itemList[i].FillItemAddData(strAdd);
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

    /// <summary>
    /// Each call overwrites the last, so only the final newly gained stat in the order above is
    /// shown.
    /// </summary>
    void SetAddProp(string strTemp)
    {
        strAdd = strTemp;
    }

    /// <summary>
    /// Wraps one row prefab, which has two layouts: an old/new comparison and a single added stat.
    /// </summary>
    class MyEquipStarUpItem
    {
        public GameObject itemObj;
        GameObject layerLevelup;
        GameObject layerAdd;
        UILabel labelAttrOld;
        UILabel labelAttrNew;
        UILabel labelAdd;

        /// <summary>
        /// None marks an empty row; ScaleItemEnd ends the animation chain when it reaches one.
        /// </summary>
        public enum Item_Type
        {
            None = 0,
            Attr,
            Add,
        }
        public Item_Type itemType;

        public MyEquipStarUpItem(GameObject _obj)
        {
            itemObj = _obj;
            InitItem(itemObj.transform);
        }

        /// <summary>
        /// Shows the comparison layout and marks the row as a stat row so it is animated.
        /// </summary>
        public void FillItemAttrData(string _strOld, string _strNew)
        {
            labelAttrOld.text = _strOld;
            labelAttrNew.text = _strNew;
            layerLevelup.SetActive(true);
            layerAdd.SetActive(false);
            itemType = Item_Type.Attr;
        }

        /// <summary>
        /// Shows the single-label layout for a newly gained stat.
        /// </summary>
        public void FillItemAddData(string _strAdd)
        {
            labelAdd.text = _strAdd;
            layerLevelup.SetActive(false);
            layerAdd.SetActive(true);
            itemType = Item_Type.Add;
        }

        /// <summary>
        /// Hides both layouts; the row object itself stays and is only excluded from the animation.
        /// </summary>
        public void DisableItem()
        {
            layerLevelup.SetActive(false);
            layerAdd.SetActive(false);
            itemType = Item_Type.None;
        }
        /// <summary>
        /// Child names must match the row prefab; a missing child fails here while the dialog
        /// initializes.
        /// </summary>
        void InitItem(Transform trans)
        {
            layerLevelup = trans.FindChild("container_levelup").gameObject;
            layerAdd = trans.FindChild("container_add").gameObject;
            labelAttrOld = layerLevelup.transform.FindChild("label_attr_old").GetComponent<UILabel>();
            labelAttrNew = layerLevelup.transform.FindChild("label_attr_new").GetComponent<UILabel>();
            labelAdd = layerAdd.transform.FindChild("label_add").GetComponent<UILabel>();
        }
    };

    #endregion
}
