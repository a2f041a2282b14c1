/*
 * Plays back a mission sweep result as an animated list of up to ten reward rows. A Show method
 * records the reply, the target goods kind and the target, then UpdateItemData resets the rows and
 * starts a chain. ShowSweepItem fills row currentItemIndex and springs the panel to it. The row's
 * FillItemData then pops its drops in one by one with scale tweens; the last tween advances
 * currentItemIndex and calls ShowSweepItem again. After the final row, a sweep effect scales in
 * and OnItemTweenEnd re-enables scrolling. mClose stays false during the chain, and closing only
 * hides the dialog while mClose is true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Elvaro.Proto;

internal class SUIMissionSweepDialog : SUIDialog
{
    /// <summary>
    /// One reward row, positioned by its fixed index; it reads the row height, start scale and row
    /// counter from the dialog.
    /// </summary>
    private class SweepScrollItem
    {
        /// <summary>
        /// Total time for one row's drop pop-ins, split evenly across its drops.
        /// </summary>
        private const float frameScaleDuration = 0.4f;

        private SUIMissionSweepDialog pUIThis;

        private int index;
        public GameObject itemObject;
        public GameObject itemScroll;

        private Elvaro.Proto.MissionReward itemData;

        private UILabel labelCount;
        private UILabel labelExp;
        private UILabel labelCoin;
        private UILabel labelRewardNone;

        /// <summary>
        /// The five drop widgets container_reward0 to container_reward4; a row has that many drop
        /// slots.
        /// </summary>
        public List<SweepDropItem> itemWidgetList;

        /// <summary>
        /// Next drop for ShowItemFrame to reveal.
        /// </summary>
        private int currentFrameIndex;
        public SweepScrollItem(SUIMissionSweepDialog _pThis, GameObject parent, int _index)
        {
            pUIThis = _pThis;
            index = _index;

            itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_mission/ui_sweep_reward_item", parent);

            itemObject.name = string.Format("ui_sweep_reward_item_{0}", _index);

            Transform trans = itemObject.transform;
            InitItem(trans);
        }

        private void InitItem(Transform trans)
        {

            itemWidgetList = new List<SweepDropItem>();

            labelCount = trans.FindChild("label_count").GetComponent<UILabel>();
            labelExp = trans.FindChild("label_exp_num").GetComponent<UILabel>();
            labelCoin = trans.FindChild("label_coin_num").GetComponent<UILabel>();
            labelRewardNone = trans.FindChild("label_reward_none").GetComponent<UILabel>();

            itemScroll = trans.FindChild("btn_scroll").gameObject;

            labelRewardNone.text = DataMngr.GetText("UITXT_MISSION_SAO_DANG_NO_ITEM");

            for (int i = 0; i < 5; i++)
            {

                GameObject itemWidgetObject = trans.FindChild(string.Format("container_reward{0}", i)).gameObject;


                itemWidgetList.Add(new SweepDropItem(itemWidgetObject));

            }
            ResetItem();
        }
        /// <summary>
        /// 重置item
        /// </summary>
        public void ResetItem()
        {
            // Rows stack downward at y = -itemHeight * index, so with a height of 100, row 3 sits
            // at -300; the row and its none label start hidden.
            for (int i = 0; i < itemWidgetList.Count; ++i)
            {
                itemWidgetList[i].widgetObj.SetActive(false);
            }

            itemObject.transform.localPosition = new Vector3(0f, pUIThis.itemHeight * index * -1f, 0f);
            itemObject.SetActive(false);
            labelRewardNone.gameObject.SetActive(false);
        }

        public void FillBaseAwardData(Elvaro.Proto.MissionReward _itemData)
        {

            itemData = _itemData;
            // The row label shows a 1-based run number through the text format.
            labelCount.text = string.Format(DataMngr.GetText("UITXT_MISSION_SAO_DANG_CHANG"), index + 1);
            labelExp.text = itemData.exp.ToString();
            labelCoin.text = itemData.money.ToString();
        }

        /// <summary>
        /// Each drop widget up to the drop count is shrunk to fromScaleRatio and configured, then
        /// every widget is hidden so ShowItemFrame can reveal them in order.
        /// </summary>
        public void FillItemData(Elvaro.Proto.MissionReward _itemData)
        {
            currentFrameIndex = 0;
            itemData = _itemData;

            for (int i = 0; i < itemWidgetList.Count; i++)
            {

                if (i < itemData.dropsList.Count)
                {

                    itemWidgetList[i].widgetObj.transform.localScale = pUIThis.fromScaleRatio * Vector3.one;

                    bool isTarget = false;
                    DropsObjectTable.Template itemTemplate = DataMngr.GetDropsObjectTemplate(itemData.dropsList[i].prototypeID);

                    isTarget = GetTargetValue(itemData.dropsList[i]);

                    itemWidgetList[i].ShowWithDropTemplateAndTarget(itemTemplate, 0, isTarget);
                }

                itemWidgetList[i].widgetObj.SetActive(false);
            }

            // A row with no drops shows the none label and advances the chain at once, since no
            // tween would do it.
            if (itemData.dropsList == null || itemData.dropsList.Count == 0)
            {

                labelRewardNone.gameObject.SetActive(true);
                pUIThis.currentItemIndex++;
                pUIThis.ShowSweepItem();
            }

            if (itemData.dropsList.Count > 0)
            {

                if (labelRewardNone.gameObject.activeSelf)
                {

                    labelRewardNone.gameObject.SetActive(false);
                }

                currentFrameIndex = 0;
                ShowItemFrame();
            }

        }

        /// <summary>
        /// Reveals one drop and scales it to full size; each tween's end calls this again for the
        /// next drop. The row counter is raised when the last tween starts, and ShowSweepItem runs
        /// when it ends. With 4 drops, each tween lasts 0.4 / 4 = 0.1 seconds.
        /// </summary>
        void ShowItemFrame()
        {

            if (currentFrameIndex < itemData.dropsList.Count)
            {

                itemWidgetList[currentFrameIndex].widgetObj.SetActive(true);

                TweenScale frameTween = TweenScale.Begin(itemWidgetList[currentFrameIndex].widgetObj, SweepScrollItem.frameScaleDuration / (float)itemData.dropsList.Count, Vector3.one);

                frameTween.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
                // TweenScale.Begin reuses a tween already on the widget, so its old callbacks are
                // cleared before the new one is added.
                frameTween.onFinished.Clear();

                if (currentFrameIndex != itemData.dropsList.Count - 1)
                {

                    EventDelegate.Add(frameTween.onFinished, new EventDelegate.Callback(ShowItemFrame), true);
                }
                else
                {

                    pUIThis.currentItemIndex++;
                    EventDelegate.Add(frameTween.onFinished, new EventDelegate.Callback(pUIThis.ShowSweepItem), true);
                }

                currentFrameIndex++;
            }
        }

        /// <summary>
        /// 获取该物品是否为目标道具
        /// </summary>
        /// <returns></returns>
        private bool GetTargetValue(DropsInfo _dropsInfo)
        {
            // A drop counts as the target only when its item or hero soul prototype ID equals the
            // target's for the current goods kind; a missing target or template gives false.
            DropsObjectTable.Template _dropItemData = DataMngr.GetDropsObjectTemplate(_dropsInfo.prototypeID);
            if (pUIThis.mGoodsType == SUIDropsGuideDialog.GoodsType.Item)
            {
                //物品
                ItemTable.Template targetItem = pUIThis.GetTargetItem();//获得目标物品
                if (targetItem != null && _dropItemData.itemTemplate != null)
                {
                    if (targetItem.prototypeID == _dropItemData.itemTemplate.prototypeID)
                    {
                        return true;
                    }
                }
                return false;
            }
            else if (pUIThis.mGoodsType == SUIDropsGuideDialog.GoodsType.Soul)
            {
                //魂值
                HeroSoulTable.Template targetSoul = pUIThis.GetTargetSoul();
                if (targetSoul != null && _dropItemData.heroSoulTemplate != null)
                {
                    if (targetSoul.prototypeID == _dropItemData.heroSoulTemplate.prototypeID)
                    {
                        return true;
                    }
                }
                return false;
            }
            return false;
        }
    }

    /// <summary>
    /// Drop widget with an extra flag that marks the target goods.
    /// </summary>
    private class SweepDropItem : SUITooltipItemWidget
    {
        private GameObject targetFlag;

        public SweepDropItem(GameObject obj)
            : base(obj)
        {
            targetFlag = widgetObj.transform.FindChild("sp_target_flag").gameObject;
        }

        public void ShowWithDropTemplateAndTarget(DropsObjectTable.Template _dropItemData, int amountModify, bool isTarget)
        {
            ShowWithDropTemplate(_dropItemData, amountModify);
            targetFlag.SetActive(isTarget);
        }
    }

    /// <summary>
    /// Number of row widgets built; UpdateItemData and InitComponents both loop over this many.
    /// </summary>
    private const int maxSweepTimes = 10;
    /// <summary>
    /// Added to each spring target; see ShowSweepItem.
    /// </summary>
    private const float springOffset = 80f;
    private const float springStrength = 12f;
    private UIScrollView scrollView;
    private UIGrid grid;

    private UISprite texEffectSweep;

    private MissionSweepReply sweepReply;
    private List<SweepScrollItem> sweepScrollItemList;
    private ItemTable.Template targetItem;
    private HeroSoulTable.Template targetSoul;

    /// <summary>
    /// Gates closing: false while the reward animation runs, true once it ends or when there are no
    /// rewards.
    /// </summary>
    private bool mClose;

    public SUIDropsGuideDialog.GoodsType mGoodsType;
    /// <summary>
    /// Row currently being animated; the rows themselves advance it.
    /// </summary>
    public int currentItemIndex;
    /// <summary>
    /// Row spacing, taken from the grid's cell height.
    /// </summary>
    public float itemHeight;
	private static SUIMissionSweepDialog Instance;

    /// <summary>
    /// Start scale for drop widgets and the sweep effect before they tween to full size.
    /// </summary>
    public float fromScaleRatio = 0.01f;
    public float scaleDuration = 0.5f;

	/// <summary>
	/// Creates the dialog on first use; OnDialogFinish clears Instance, so the next call creates a
	/// new one.
	/// </summary>
	public static SUIMissionSweepDialog GetInstance()
	{
		if(Instance == null)
		{
			Instance = SUIMngr.GetInstance().CreateWidget<SUIMissionSweepDialog>();
		}
		return Instance;
	}

	/// <summary>
	/// Records the item target that GetTargetValue compares drops against, then starts playback and
	/// shows the dialog.
	/// </summary>
	public void ShowWithSweepReplyAndItem(MissionSweepReply _sweepReply, ItemTable.Template targetItem_)
	{
        mGoodsType = SUIDropsGuideDialog.GoodsType.Item;
        sweepReply = _sweepReply;
        targetItem = targetItem_;
        UpdateItemData();
		ShowSelf();
	}

    public void ShowWithSweepReplyAndSoul(MissionSweepReply _sweepReply, HeroSoulTable.Template targetSoul_)
    {
        mGoodsType = SUIDropsGuideDialog.GoodsType.Soul;
        sweepReply = _sweepReply;
        targetSoul = targetSoul_;
        UpdateItemData();
        ShowSelf();
    }
    public ItemTable.Template GetTargetItem()
    {
        return targetItem;
    }
    public HeroSoulTable.Template GetTargetSoul()
    {
        return targetSoul;
    }
    /// <summary>
    /// Returns null for indices outside the reply's rewards.
    /// </summary>
    public Elvaro.Proto.MissionReward GetItemData(int index)
    {
        if (sweepReply.rewards.Count - 1 < index || index < 0)
        {
            return null;
        }
        return sweepReply.rewards[index];
    }

    /// <summary>
    /// All ten rows are reset before playback; an empty reward list leaves the dialog closable
    /// straight away.
    /// </summary>
    public void UpdateItemData()
    {
        currentItemIndex = 0;

        for (int i = 0; i < maxSweepTimes; i++)
        {
            sweepScrollItemList[i].ResetItem();
        }

        if (sweepReply.rewards.Count > 0)
        {
            currentItemIndex = 0;

            mClose = false;
            ShowSweepItem();
        }
        else
        {

            mClose = true;
        }
    }

    /// <summary>
    /// Scrolling is disabled while a row animates. Row 0 fills its drops at once. Later rows first
    /// spring the panel to y = itemHeight * (index - 1) + 80 (for example 280 for index 3 and
    /// height 100), then fill in PlaySweepItemTween when the spring ends.
    /// </summary>
    public void ShowSweepItem()
    {
        if (currentItemIndex < sweepReply.rewards.Count)
        {

            scrollView.enabled = false;

            sweepScrollItemList[currentItemIndex].itemScroll.SetActive(false);
            sweepScrollItemList[currentItemIndex].FillBaseAwardData(sweepReply.rewards[currentItemIndex]);
            sweepScrollItemList[currentItemIndex].itemObject.SetActive(true);

            if (currentItemIndex < 1)
            {
                sweepScrollItemList[currentItemIndex].FillItemData(sweepReply.rewards[currentItemIndex]);
            }
            else
            {

                SpringPanel springPanel = SpringPanel.Begin(scrollView.gameObject, new Vector3(0f, itemHeight * (currentItemIndex - 1) + springOffset, 0f), springStrength);
                springPanel.onFinished = PlaySweepItemTween;
            }
        }
        else if (currentItemIndex == sweepReply.rewards.Count)
        {

            // Once every row has played, the counter equals the reward count; one last spring
            // runs, followed by the sweep effect.
            SpringPanel springPanel = SpringPanel.Begin(scrollView.gameObject, new Vector3(0f, itemHeight * (currentItemIndex - 1) + springOffset, 0f), springStrength);
            springPanel.onFinished = ShowSweepEffect;
        }
    }

    /// <summary>
    /// Fills the row at the counter once the spring ends, which starts its drop tweens.
    /// </summary>
    public void PlaySweepItemTween()
    {

        sweepScrollItemList[currentItemIndex].FillItemData(sweepReply.rewards[currentItemIndex]);
    }

    /// <summary>
    /// Places the effect half a row into the slot after the last row, so 3 rows of height 100 put
    /// it at -350. It then scales the effect up and ends playback when the tween finishes.
    /// </summary>
    public void ShowSweepEffect()
    {
        texEffectSweep.transform.localPosition = new Vector3(0f, itemHeight * (currentItemIndex + 0.5f) * -1f, 0f);
        texEffectSweep.transform.localScale = Vector3.one * fromScaleRatio;
        texEffectSweep.gameObject.SetActive(true);

        TweenScale frameScale = TweenScale.Begin(texEffectSweep.gameObject, scaleDuration, Vector3.one);
        frameScale.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);

        frameScale.onFinished.Clear();
        EventDelegate.Add(frameScale.onFinished, new EventDelegate.Callback(OnItemTweenEnd), true);
    }

    /// <summary>
    /// End of playback: scrolling returns, each played row shows its scroll button, and closing is
    /// allowed.
    /// </summary>
    private void OnItemTweenEnd()
    {
        scrollView.enabled = true;
        for (int i = 0; i < sweepReply.rewards.Count; i++)
        {
            sweepScrollItemList[i].itemScroll.SetActive(true);
        }
        mClose = true;
    }

    /// <summary>
    /// The row list is created before InitComponents fills it. mClose starts true, and close
    /// requests are routed through OnSweepDialogClose.
    /// </summary>
    protected override bool OnDialogInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_mission/ui_sweep_dialog", parent))
            return false;

        if (null == wgInstance)
		{
			Debug.LogError("not found widget profeb [ui_sweep_dialog]");
			return false;
		}

        sweepScrollItemList = new List<SweepScrollItem>();

        mThisLayer = SUIWidget.UI_LAYER_SPECIAL;

        mClose = true;

        mOnDialogClose = OnSweepDialogClose;

        InitComponents();

        return true;
    }

    protected override bool OnDialogRefresh()
    {
        return true;
    }

    protected override void OnDialogShowSelf()
    {
    }

    /// <summary>
    /// Moving by minus the current y returns the scroll panel to y 0, so the next playback starts
    /// from the top.
    /// </summary>
    protected override void OnDialogHideSelf()
    {
        texEffectSweep.gameObject.SetActive(false);
        scrollView.MoveRelative(new Vector3(0f, scrollView.transform.localPosition.y * -1f, 0f));

        for (int i = 0; i < sweepScrollItemList.Count; i++)
        {
            sweepScrollItemList[i].ResetItem();
        }
    }

    protected override void OnDialogFinish()
    {
        Instance = null;
    }

    /// <summary>
    /// itemHeight is read from the grid before the rows are built, because each row's constructor
    /// calls ResetItem, which uses it.
    /// </summary>
    private void InitComponents()
    {
        Transform trans = wgInstance.transform;

        scrollView = trans.FindChild("scroll_view").GetComponent<UIScrollView>();
        grid = scrollView.transform.FindChild("Grid").GetComponent<UIGrid>();
        
        texEffectSweep = grid.transform.FindChild("effect_sweep").GetComponent<UISprite>();
        texEffectSweep.gameObject.SetActive(false);

        itemHeight = grid.cellHeight;

        for (int i = 0; i < SUIMissionSweepDialog.maxSweepTimes; i++)
        {

            sweepScrollItemList.Add(new SweepScrollItem(this, grid.gameObject, i));

        }

    }

    /// <summary>
    /// Close requests during playback are ignored; the dialog hides only when mClose is true.
    /// </summary>
    private void OnSweepDialogClose()
    {

        if (mClose)
        {
            HideSelf();
        }
        else
        {

            return;
        }

    }

}
