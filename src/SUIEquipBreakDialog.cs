/*
 * Shows the results of an equipment break reply as a column of rows, revealed one at a time with
 * animations. ShowWithEquipBreakReply resets the rows and starts the sequence. ShowEquipBreakItem
 * then springs the scroll view to the current row and fills its reward widgets. Each
 * SweepScrollItem pops in its drop widgets one by one and, after the last one, advances the shared
 * currentItemIndex and calls back into ShowEquipBreakItem. After the final row a sweep effect
 * scales in. The mClose flag blocks closing the dialog until that effect ends or the reply holds
 * no entries.
 */
using UnityEngine;
using System.Collections.Generic;

class SUIEquipBreakDialog : SUIDialog
{
	/// <summary>
	/// Number of row widgets built once in InitComponents and reused for every reply.
	/// </summary>
	const  int   maxSweepTimes = 10;

    /// <summary>
    /// Extra vertical offset added to each spring-scroll target so the row being revealed sits
    /// slightly below the top edge.
    /// </summary>
    const float springOffset = 80f;
    const float springStrength = 12f;

    UIScrollView scrollView;
    UIGrid grid;
	UISprite texEffectSweep;

    Elvaro.Proto.EquipBreakReply equipBreakReply;
    List<SweepScrollItem> sweepScrollItemList;
    ItemTable.Template targetItem;

    /// <summary>
    /// When false, OnSweepDialogClose ignores close requests; it is false only while a reveal
    /// sequence is running.
    /// </summary>
    bool mClose = false;
    UILabel labelDialogTitle;
    /// <summary>
    /// Index of the row being revealed, shared with SweepScrollItem, which increments it to move
    /// the sequence forward.
    /// </summary>
    public int currentItemIndex = 0;
    public float itemHeight = 0.0f;

    public float fromScaleRatio = 0.01f;
    public float scaleDuration = 0.5f;

    static SUIEquipBreakDialog Instance = null;
    /// <summary>
    /// Lazily creates the dialog through SUIMngr; OnDialogFinish clears the cached instance so the
    /// next call builds a fresh one.
    /// </summary>
    public static SUIEquipBreakDialog GetInstance()
    {
        if (Instance == null)
        {
            Instance = SUIMngr.GetInstance().CreateWidget<SUIEquipBreakDialog>();
        }

        return Instance;
    }

    public void ShowWithEquipBreakReply(Elvaro.Proto.EquipBreakReply _equipBreakReply)
    {
        this.equipBreakReply = _equipBreakReply;

        UpdateItemData();

        ShowSelf();
    }

    public ItemTable.Template GetTargetItem()
    {
        return targetItem;
    }

    /// <summary>
    /// Returns null for any index outside breakList, including negatives.
    /// </summary>
    public Elvaro.Proto.BreakInfo GetItemData(int index)
    {
        if (equipBreakReply.breakList.Count - 1 < index || index < 0)
            return null;

        return equipBreakReply.breakList[index];
    }

	/// <summary>
	/// Every pooled row is reset (hidden and placed back in its slot) before the new reply's rows
	/// are shown. An empty breakList starts no animation and leaves the dialog closable.
	/// </summary>
	public void UpdateItemData()
    {
        currentItemIndex = 0;
        for (int i = 0; i < maxSweepTimes; i++)
        {
            sweepScrollItemList[i].ResetItem();
        }

        if (equipBreakReply.breakList.Count > 0)
        {
            currentItemIndex = 0;
            mClose = false;

            ShowEquipBreakItem();
        }
        else
        {
            mClose = true;
        }
    }

    /// <summary>
    /// Advances the reveal sequence by one step. The first row is filled immediately because no
    /// scrolling is needed. Each later row scrolls first and is filled in PlaySweepItemTween once
    /// the spring settles. Once the index equals the count, it scrolls to the end and plays the
    /// sweep effect instead.
    /// </summary>
    public void ShowEquipBreakItem()
    {
        if (currentItemIndex < equipBreakReply.breakList.Count)
        {
            // User scrolling stays off while rows animate, and the row's scroll button stays
            // hidden until OnItemTweenEnd.
            scrollView.enabled = false;
            sweepScrollItemList[currentItemIndex].itemScroll.SetActive(false);

            sweepScrollItemList[currentItemIndex].FillBaseAwardData(equipBreakReply.breakList[currentItemIndex]);
            sweepScrollItemList[currentItemIndex].itemObject.SetActive(true);

            if (currentItemIndex < 1)
            {
                sweepScrollItemList[currentItemIndex].FillItemData(equipBreakReply.breakList[currentItemIndex]);
            }
            else
            {
                // The target y is one row above the current one plus springOffset, e.g. itemHeight
                // 100 and index 3 give 100*2+80 = 280.
                SpringPanel sp = SpringPanel.Begin(scrollView.gameObject, new Vector3(0f, itemHeight * (currentItemIndex - 1) + springOffset, 0f), springStrength);
                sp.onFinished = PlaySweepItemTween;
            }
        }
        else if (currentItemIndex == equipBreakReply.breakList.Count)
        {
            SpringPanel sp = SpringPanel.Begin(scrollView.gameObject, new Vector3(0f, itemHeight * (currentItemIndex - 1) + springOffset, 0f), springStrength);
            sp.onFinished = ShowSweepEffect;
        }

    }
    /// <summary>
    /// Spring-finished callback: fills the current row's drops, which in turn continues the chain.
    /// </summary>
    public void PlaySweepItemTween()
    {
        sweepScrollItemList[currentItemIndex].FillItemData(equipBreakReply.breakList[currentItemIndex]);
    }

	public void ShowSweepEffect()
	{
        // Rows sit at y = -i*itemHeight, so with 3 entries and itemHeight 100 (currentItemIndex 3)
        // the effect is placed at -350, half a cell into the slot after the last row.
        texEffectSweep.transform.localPosition = new Vector3(0, itemHeight * (currentItemIndex + 0.5f) * -1, 0);
		texEffectSweep.transform.localScale = Vector3.one * fromScaleRatio;
		texEffectSweep.gameObject.SetActive(true);

		TweenScale tweenScale;
		tweenScale = TweenScale.Begin(texEffectSweep.gameObject, scaleDuration, Vector3.one);
		tweenScale.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);

		// 重複しないように消してから追加しておく
		tweenScale.onFinished.Clear ();
		EventDelegate.Add (tweenScale.onFinished, OnItemTweenEnd, true);
	}

    /// <summary>
    /// Ends the sequence: re-enables scrolling, shows each filled row's scroll button and allows
    /// the dialog to close.
    /// </summary>
    void OnItemTweenEnd()
    {
        scrollView.enabled = true;
        for (int i = 0; i < equipBreakReply.breakList.Count; i++)
        {
            sweepScrollItemList[i].itemScroll.SetActive(true);
        }
        mClose = true;
    }

	protected override bool OnDialogInit(GameObject parent)
	{
        if (!CreateByRes("UI/widgets/ui_equip/ui_equip_break_dialog", parent))
			return false;

		if (null == wgInstance)
		{
			Debug.LogError("not found widget profeb [ui_sweep_dialog]");
			return false;
		}

        sweepScrollItemList = new List<SweepScrollItem>();

        // mClose starts true so the dialog can be closed before any reply has been shown.
        mThisLayer = UI_LAYER_SPECIAL;
        mClose = true;

        // Close requests are routed through OnSweepDialogClose so they can be ignored
        // mid-animation.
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

    protected override void OnDialogHideSelf()
    {
        texEffectSweep.gameObject.SetActive(false);
        // Moves the scroll view by the negative of its current local y, returning it to y 0 for
        // the next show.
        scrollView.MoveRelative(new Vector3(0.0f, scrollView.transform.localPosition.y * -1f, 0.0f));
        for (int i = 0; i < sweepScrollItemList.Count; i++)
        {
            sweepScrollItemList[i].ResetItem();
        }
    }

	protected override void OnDialogFinish()
	{
        Instance = null;
	}

	private void InitComponents()
	{
        Transform trans = wgInstance.transform;
        labelDialogTitle = trans.FindChild("label_equip_break_title").GetComponent<UILabel>();
        labelDialogTitle.text = DataMngr.GetText("UITXT_EQUIP_BREAK_TITLE1");

        scrollView = trans.FindChild("scroll_view").GetComponent<UIScrollView>();
        grid = scrollView.transform.FindChild("Grid").GetComponent<UIGrid>();

        texEffectSweep = grid.transform.FindChild("effect_sweep").GetComponent<UISprite>();

        texEffectSweep.gameObject.SetActive(false);

        // Rows are positioned from the grid's cell height by hand, so this must be read before the
        // rows are built, since ResetItem uses it.
        itemHeight = grid.cellHeight;
        
        for (int i = 0; i < maxSweepTimes; i++)
        {
            sweepScrollItemList.Add(new SweepScrollItem(this, grid.gameObject, i));
        }
	}

    /// <summary>
    /// Hides the dialog only when mClose is true; otherwise the request is dropped.
    /// </summary>
    void OnSweepDialogClose()
    {
        if (mClose)
            HideSelf();
        else
            return;
    }

    /// <summary>
    /// One pooled result row: a header with equipment name, level, coin and stone counts, plus five
    /// drop widget slots.
    /// </summary>
    class SweepScrollItem
    {
        const float frameScaleDuration = 0.4f;
        SUIEquipBreakDialog pUIThis;
        int index = 0;
        public GameObject itemObject;
        public GameObject itemScroll;

        Elvaro.Proto.BreakInfo itemData;

        UISprite spStoneIcon;
        UILabel labelTitle;
        UILabel labelCoin;
        UILabel labelStone;
        UILabel labelRewardNone;
        public List<SweepDropItem> itemWidgetList;

        int currentFrameIndex;

        public SweepScrollItem(SUIEquipBreakDialog _pThis, GameObject parent, int _index)
        {
            pUIThis = _pThis;

            index = _index;

            itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_equip/ui_equip_break_item", parent);
            itemObject.name = string.Format("ui_equip_break_item_{0}", _index);

            Transform trans = itemObject.transform;

            InitItem(trans);
        }

        void InitItem(Transform trans)
        {
            itemWidgetList = new List<SweepDropItem>();

            labelTitle = trans.FindChild("label_title").GetComponent<UILabel>();
            labelCoin = trans.FindChild("label_coin_num").GetComponent<UILabel>();
            labelStone = trans.FindChild("label_stone_num").GetComponent<UILabel>();
            labelRewardNone = trans.FindChild("label_reward_none").GetComponent<UILabel>();

            spStoneIcon = trans.FindChild("sp_stone_icon").GetComponent<UISprite>();
            itemScroll = trans.FindChild("btn_scroll").gameObject;

            labelRewardNone.text = DataMngr.GetText("UITXT_MISSION_SAO_DANG_NO_ITEM");

            // Five reward slots; FillItemData shows at most this many drops per row.
            for (int i = 0; i < 5; i++)
            {
                GameObject temp = trans.FindChild(string.Format("container_reward{0}", i)).gameObject;
                itemWidgetList.Add(new SweepDropItem(temp));
            }

            ResetItem();
        }

        public void ResetItem()
        {
            for (int i = 0; i < itemWidgetList.Count; i++)
            {
                itemWidgetList[i].widgetObj.SetActive(false);
            }

            // Places the row at its fixed grid slot, e.g. index 2 with itemHeight 100 sits at y =
            // -200.
            itemObject.transform.localPosition = new Vector3(0, pUIThis.itemHeight * index * -1, 0);
            itemObject.SetActive(false);

            labelRewardNone.gameObject.SetActive(false);
        }

        public void FillBaseAwardData(Elvaro.Proto.BreakInfo _itemData)
        {
            itemData = _itemData;
            labelStone.gameObject.SetActive(false);
            spStoneIcon.gameObject.SetActive(false);

            labelTitle.text = string.Format("{0}  Lv.{1}", DataMngr.GetEquipTemplate(itemData.equipPrototypeID).name, itemData.equipLevel);
            labelCoin.text = itemData.moneyCount + "";

            // The stone label and icon are shown only for a non-zero stone count.
            if (itemData.stoneCount == 0)
                return;

            labelStone.gameObject.SetActive(true);
            spStoneIcon.gameObject.SetActive(true);
            labelStone.text = itemData.stoneCount + "";
        }

		/// <summary>
		/// Prepares each slot that has a drop, shrinking it to fromScaleRatio and filling it, then
		/// hides every slot so ShowItemFrame can reveal them in order. A row with no drops shows
		/// the no-reward label and advances the dialog to the next row at once.
		/// </summary>
		public void FillItemData(Elvaro.Proto.BreakInfo _itemData)
        {
            currentFrameIndex = 0;

            itemData = _itemData;

            for (int i = 0; i < itemWidgetList.Count; i++)
            {
                if (i < itemData.dropsList.Count)
                {
                    itemWidgetList[i].widgetObj.transform.localScale = pUIThis.fromScaleRatio * Vector3.one;
                    ItemTable.Template itemDataTemplate = pUIThis.GetTargetItem();
                    DropsObjectTable.Template dropDataTemplate = DataMngr.GetDropsObjectTemplate(itemData.dropsList[i].prototypeID);
                    itemWidgetList[i].ShowWithDropTemplateAndTarget(dropDataTemplate, itemData.dropsList[i].dropsNum, false);
                }
                itemWidgetList[i].widgetObj.SetActive(false);
            }

            if (itemData.dropsList == null || itemData.dropsList.Count == 0)
            {
                labelRewardNone.gameObject.SetActive(true);
                pUIThis.currentItemIndex++;
                pUIThis.ShowEquipBreakItem();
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

        void ShowItemFrame()
        {
            if (currentFrameIndex < itemData.dropsList.Count)
            {
                itemWidgetList[currentFrameIndex].widgetObj.SetActive(true);
                TweenScale tweenScale;
                // The row's 0.4 s is split across its drops, e.g. 4 drops give 0.1 s each.
                tweenScale = TweenScale.Begin(itemWidgetList[currentFrameIndex].widgetObj, (frameScaleDuration / itemData.dropsList.Count), Vector3.one);
                tweenScale.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);

                // 重複しないように消してから追加しておく
                tweenScale.onFinished.Clear();
                // Each tween chains to the next slot. The last one advances the dialog index and
                // hands control back to ShowEquipBreakItem for the next row.
                if (currentFrameIndex != itemData.dropsList.Count - 1)
                {
                    EventDelegate.Add(tweenScale.onFinished, ShowItemFrame, true);
                }
                else
                {
                    pUIThis.currentItemIndex++;
                    EventDelegate.Add(tweenScale.onFinished, pUIThis.ShowEquipBreakItem, true);                
                }
                currentFrameIndex++;
            }
        }

    }

    /// <summary>
    /// Tooltip item widget with an extra target-flag sprite that ShowWithDropTemplateAndTarget
    /// turns on or off.
    /// </summary>
    class SweepDropItem : SUITooltipItemWidget
    {
        GameObject targetFlag;

        public SweepDropItem (GameObject obj) : base(obj)
        {
            targetFlag = widgetObj.transform.FindChild("sp_target_flag").gameObject;
        }

        public void ShowWithDropTemplateAndTarget(DropsObjectTable.Template _dropItemData, int amountModify, bool isTarget)
        {
            ShowWithDropTemplate(_dropItemData, amountModify);
            targetFlag.SetActive(isTarget);
        }
    }
}
