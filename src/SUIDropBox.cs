/*
 * Shows a single pop-up reward box with up to six dropped items, animated in with scale tweens.
 * Callers append parallel template and amount lists through showWin, which converts DropsInfo, or
 * showBabelWin, and both then call ShowSelf. On show, the title pops in and the nested MyDropItem
 * lays out and tweens its slots one after another. The last slot's tween reveals the back layer,
 * which allows closing and runs the guide check. Hiding clears both lists so the next call starts
 * empty, and the nested item reads data back through GetItemData and GetAmount.
 */
using System.Collections.Generic;
using UnityEngine;
using Elvaro.Proto;
using System;

class SUIDropBox : SUIWidget
{
    /// <summary>
    /// Near-zero starting scale for every pop-in tween.
    /// </summary>
    private const float itemFrom = 0.0001f;

    private const float mTime = 0.1f;

    private SUIRenderEffect mEffectBg;

    /// <summary>
    /// Kept parallel to mAmount: index i in both lists describes the same drop.
    /// </summary>
    private List<DropsObjectTable.Template> mDropList;

    private MyDropItem mItem;

    private List<int> mAmount;

    private Transform layer_mid;
    private Transform layer_top;
    private Transform layer_bottom;
    private UILabel label_title;
    private GameObject content_item;
    private GameObject sp_mask;

    private SUIImageButton btn_back;

    /// <summary>
    /// False from show until the back button's tween finishes, so neither the mask nor the back
    /// button can close the box mid-animation.
    /// </summary>
    private bool mCloseEnable;

    private static SUIDropBox instanceDropBox = null;
    /// <summary>
    /// Created lazily through SUIMngr; OnFinish clears the reference so the next call builds a new
    /// one.
    /// </summary>
    public static SUIDropBox GetInstance()
    {
        if (instanceDropBox == null)
        {
            instanceDropBox = SUIMngr.GetInstance().CreateWidget<SUIDropBox>();
        }

        return instanceDropBox;
    }

    public SUIDropBox()
    {
        mDropList = new List<DropsObjectTable.Template>();
        mAmount = new List<int>();
    }

    /// <summary>
    /// Appends to any data already held; the lists are emptied only in OnHideSelf.
    /// </summary>
    public void showWin(List<DropsInfo> pDropsInfo)
    {
        foreach (DropsInfo info in pDropsInfo)
        {
            DropsObjectTable.Template data = DataMngr.GetDropsObjectTemplate(info.prototypeID);
            mDropList.Add(data);
            mAmount.Add(info.dropsNum);
        }

        ShowSelf();
    }

    public void showBabelWin(List<DropsObjectTable.Template> itemData, List<int> amount)
    {
        mDropList.AddRange(itemData);
        mAmount.AddRange(amount);
        ShowSelf();
    }

    public int GetItemDataCount()
    {
        return mDropList.Count;
    }

    public DropsObjectTable.Template GetItemData(int index)
    {
        // Out-of-range indexes return null; with 3 entries, index 3 fails 3 - 1 < 3.
        if (mDropList.Count - 1 < index || index < 0)
        {
            return null;
        }
        return mDropList[index];
    }

    public int GetAmount(int index)
    {
        // With a shorter amount list, the extra templates get an amount of 0.
        if (mAmount.Count - 1 < index || index < 0)
        {
            return 0;
        }
        return mAmount[index];
    }

    private void InitComponents()
    {
        Transform root = wgInstance.GetComponent<Transform>();

        sp_mask = root.FindChild(@"sp_mask").gameObject;
        if (null != sp_mask)
        {
            UISprite uip = sp_mask.GetComponent<UISprite>();
            // The mask is 20 larger than the full screen in each dimension so its edges stay
            // off-screen, and it is drawn at 0.8 alpha.
            uip.width = (int)(SUIMngr.GetInstance().GetFullWidth() + 20);
            uip.height = (int)(SUIMngr.GetInstance().GetFullHeight() + 20);
            uip.color = new Color(1, 1, 1, 0.8f);
        }
        // Tapping the mask and pressing the back button both go through clickHide and share the
        // same mCloseEnable gate.
        UIEventListener.Get(sp_mask).onClick = clickHide;

        //layer_top
        layer_top = root.FindChild(@"layer_top").transform;
        label_title = layer_top.FindChild(@"label_title").GetComponent<UILabel>();
        label_title.text = DataMngr.GetText("UITXT_COMMON_GET_REWARD");

        //layer_mid
        layer_mid = root.FindChild(@"layer_mid").transform;
        content_item = layer_mid.FindChild(@"content_item").gameObject;
        // One MyDropItem holds all six slots; it is not a scrolling list of items.
        mItem = new MyDropItem(this, content_item, 0);

        //layer_bottom
        layer_bottom = root.FindChild(@"layer_bottom").transform;
        btn_back = layer_bottom.FindChild(@"btn_back").GetComponent<SUIImageButton>();
        btn_back.onBtnClick = clickHide;

        // One shared render effect; playAnimation assigns its texture to the background of every
        // visible slot.
        mEffectBg = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_item_frame_reward"); ;

    }

    private void playTitle()
    {
        Vector3 toS = Vector3.one;
        Vector3 formS = Vector3.one * itemFrom;
        // The scale is set before the tween starts, so there is no one-frame flash at full size;
        // the tween then bounces to full size in 0.2 s.
        layer_top.localScale = formS;

        TweenScale ts = TweenScale.Begin(layer_top.gameObject, 0.2f, toS);

        ts.from = formS;
        ts.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
    }

    private void playBack()
    {
        // OnShowSelf hides this layer; it comes back only here, after the slots have animated.
        layer_bottom.gameObject.SetActive(true);

        Vector3 toS = Vector3.one;
        Vector3 formS = Vector3.one * itemFrom;
        layer_bottom.localScale = formS;

        TweenScale ts = TweenScale.Begin(layer_bottom.gameObject, 0.2f, toS);

        ts.from = formS;
        ts.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
        // Old handlers are cleared so only this one-shot OnBackPlayEnd runs when the tween ends.
        ts.onFinished.Clear();
        EventDelegate.Add(ts.onFinished, OnBackPlayEnd, true);

    }

    private void OnBackPlayEnd()
    {
    	mCurrRebuidCount = 0;

        mCloseEnable = true;

        CheckGuide();
    }

    private void clickHide(GameObject o)
    {
        if (!mCloseEnable)
        {
            return;
        }

        HideSelf();
    }

    /// <summary>
    /// The widget is activated so it can be set up, kept across scene loads, laid out, registered
    /// as a pop widget and localised. It is then deactivated, so it stays hidden until ShowSelf.
    /// </summary>
    protected override bool OnInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_dropbox/ui_dropbox", parent))
        {
            return false;
        }
        if (null == (UnityEngine.Object)wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_dropbox]");
            return false;
        }
        NGUITools.SetActive(wgInstance, true);

        SetDepth(UI_LAYER_REWARD);

        UnityEngine.Object.DontDestroyOnLoad(wgInstance);

        InitComponents();

        MoveToCenter();

        InitAnchor();

        SUIMngr.GetInstance().PushPopWidget(this);

        SUITools.SetLabelLocalization(wgInstance.transform);

        NGUITools.SetActive(wgInstance, false);

        return true;
    }

    protected override void OnFinish()
    {
        // Clearing the static reference lets GetInstance create a fresh box after this one is
        // finished.
        instanceDropBox = null;

        mDropList.Clear();
        mDropList = null;

        mAmount.Clear();
        mAmount = null;

        mItem.Finish();
    }

    protected override bool OnRefresh()
    {
        RebuildPanel();
        return true;
    }

    protected override void OnShowSelf()
    {
        SUISound.PlaySound("ui/ui_effect_openbox");

        mCloseEnable = false;

        layer_bottom.gameObject.SetActive(false);
        playTitle();

        // Slots are filled and activated before the tweens start, because playAnimation scales
        // only the slots that have data.
        mItem.UpdateItemData();
        mItem.playAnimation();
    }

    protected override void OnHideSelf()
    {
        // Clearing here is what keeps the next showWin or showBabelWin from adding to old rewards.
        mDropList.Clear();
        mAmount.Clear();

        if (mEffectBg != null)
        {
            mEffectBg.Disable();
        }

        CheckGuide();
    }

    void CheckGuide()
    {
        // Guide chain: a finished tutorial group hides the guide; otherwise the first unfinished
        // step either points at the back button or opens the character window.
        if (Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH))
        {
            SUIGuide.GetInstance().HideSelf();
        }
        else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_关闭领奖按钮"))
        {
            SUIGuide.GetInstance().ShowWithTouchUI("引导_关闭领奖按钮", btn_back.gameObject, SUIGuide.GUIDE_TEXT_POS.TOP_LEFT);
        }
        else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击去升星标签"))
        {
            Game.GetInstance().uiCharacter.ShowWithChar(Game.GetInstance().home.logicMainChar.character);
        }
    }

    private class MyDropItem : SUIScrollItem
    {
        private SUIDropBox pUIThis;
        private List<SUITooltipItemWidget> dropItemList;
        private List<GameObject> frameObjList;

        private int mItemW;
        private int mItemOffset;

        private Transform content_0;
        private Transform content_1;

        /// <summary>
        /// Three slots per row and six in all; content_0 holds ui_item0 to ui_item2 and content_1
        /// holds ui_item3 to ui_item5.
        /// </summary>
        private int mMaxItem = 3;
        private int mItemAll = 6;

        public MyDropItem(SUIDropBox pDrop, GameObject parent, int index)
        {
            pUIThis = pDrop;

            dropItemList = new List<SUITooltipItemWidget>();
            frameObjList = new List<GameObject>();

            itemObject = SUIWidget.CreateChildByRes(@"UI/widgets/ui_dropbox/ui_dropbox_item", parent);
            itemObject.name = string.Format(@"ui_dropbox_item_{0}", index);
            
            Transform objTrans = itemObject.transform;
            content_0 = objTrans.FindChild(@"content_0").transform;
            for (int i=0;i < mMaxItem; ++i)
            {
                string itemName = string.Format(@"ui_item{0}", i);
                GameObject itemObj = content_0.FindChild(itemName).gameObject;
                frameObjList.Add(itemObj);
                SUITooltipItemWidget dropItem = new SUITooltipItemWidget(itemObj);
                dropItemList.Add(dropItem);

                if (i == 0)
                {
                    mItemW = itemObj.GetComponent<UIWidget>().width;
                }
            }
            // The gap is the distance between slot 0 and slot 1 minus one slot width; positions 0
            // and 110 with a width of 100 give 10.
            mItemOffset = (int)(frameObjList[1].transform.localPosition.x - frameObjList[0].transform.localPosition.x - mItemW);

            content_1 = objTrans.FindChild(@"content_1").transform;
            for (int i = mMaxItem; i < mItemAll; ++i)
            {
                string itemName = string.Format(@"ui_item{0}", i);
                GameObject itemObj = content_1.FindChild(itemName).gameObject;
                frameObjList.Add(itemObj);
                SUITooltipItemWidget dropItem = new SUITooltipItemWidget(itemObj);
                dropItemList.Add(dropItem);
            }
        }

        public override void Finish()
        {
            if (dropItemList != null)
            {
                dropItemList.Clear();
                dropItemList = null;
            }
            UnityEngine.Object.Destroy(itemObject);
            itemObject = null;
        }

        public override void UpdateItemData()
        {
            int count = this.pUIThis.GetItemDataCount();
            // Slots past the data count are hidden, and drops beyond the sixth are never shown.
            for (int i = 0; i < mItemAll; i++)
            {
                if (i >= count)
                {
                    dropItemList[i].widgetObj.SetActive(false);
                }
                else
                {
                    dropItemList[i].widgetObj.SetActive(true);

                    dropItemList[i].ShowWithDropTemplate(pUIThis.GetItemData(i), pUIThis.GetAmount(i));
                }
            }

            //Update content_0
            int w0 = count < mMaxItem ? count : mMaxItem;
            Vector3 current_1 = content_0.localPosition;
            UIWidget uiWidget1 = content_0.GetComponent<UIWidget>();
            // Row width is the slot widths plus the gaps between them; 2 items with a width of 100
            // and a gap of 10 give 210, and the row moves to x = -105 to centre it.
            uiWidget1.width = w0 * mItemW + (w0 - 1) * mItemOffset;
            content_0.localPosition = new Vector3(-uiWidget1.width / 2, current_1.y, current_1.z);

            //Update content_1
            if (mMaxItem < count)
            {
                int w1 = (count - mMaxItem) < mMaxItem ? (count - mMaxItem) : mMaxItem;
                Vector3 current_2 = content_1.localPosition;
                UIWidget uiWidget2 = content_1.GetComponent<UIWidget>();
                uiWidget2.width = w1 * mItemW + (w1 - 1) * mItemOffset;
                content_1.localPosition = new Vector3(-uiWidget2.width / 2, current_2.y, current_2.z);
            }
        }

        public void playAnimation()
        {

            Vector3 toS = Vector3.one;
            Vector3 formS = Vector3.one * itemFrom;
            // Only slots that have data are animated, capped at the six slots that exist.
            int Min = dropItemList.Count < pUIThis.GetItemDataCount() ? dropItemList.Count : pUIThis.GetItemDataCount();
            for (int i = 0; i < Min; i++)
            {
                
                frameObjList[i].transform.localScale = formS;

                TweenScale ts = TweenScale.Begin(frameObjList[i], 0.2f, toS);
                // The slots start one after another: 0.3 s, 0.5 s, 0.7 s, and so on.
                ts.delay = 0.2f * i + 0.3f;
                ts.from = formS;
                ts.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);

                // The shared effect is restarted for each slot and its texture is set as that
                // slot's background.
                if (pUIThis.mEffectBg != null)
                {
                    pUIThis.mEffectBg.Enable();
                    pUIThis.mEffectBg.Stop();

                    UITexture uiBg = frameObjList[i].transform.FindChild(@"texture_bg").GetComponent<UITexture>();
                    uiBg.mainTexture = pUIThis.mEffectBg.texture;

                    pUIThis.mEffectBg.Play();

                }


                // Only the last item's tween triggers the back button, so it appears after every
                // item has popped in. With no items the back button is shown at once.
                if (i == Min - 1)
                {
                    ts.onFinished.Clear();
                    EventDelegate.Add(ts.onFinished, OnPlayEnd, true);
                }
            }
            if (Min == 0)
            {
                OnPlayEnd();
            }
        }

        private void OnPlayEnd()
        {
            this.pUIThis.playBack();
        }
    }
}
