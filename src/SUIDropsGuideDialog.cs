/*
 * Shows where one item or hero soul can be obtained. A left panel shows its details and how many
 * the player owns, and a scrolling right list has one row per source: shop purchase, missions and
 * trials. ShowWithItemTemp or ShowWithSoulTemp looks up the drops-guide template, picks the left
 * panel and shows the dialog. Showing it fills dropsGuideDataList, which each pooled MyScrollItem
 * row reads by its index to set its buttons and status from the player's state. While the dialog
 * is visible, server replies refresh the owned counts or re-render the rows; hiding it drops those
 * subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;
using Elvaro.Proto;


/// <summary>
/// Lazily created singleton dialog. The base class drives it through OnDialogInit,
/// OnDialogShowSelf, OnDialogHideSelf, OnDialogRefresh and OnDialogFinish, and MyScrollItem rows
/// call back into GetItemData.
/// </summary>
class SUIDropsGuideDialog : SUIDialog
{
    //存储掉落获得条件数据
    public List<DropsGuideData> dropsGuideDataList = new List<DropsGuideData>();

    /// <summary>
    /// Right-side container of the scroll view. The two detail containers below are the left-side
    /// panels that SetGoodsType switches between.
    /// </summary>
    GameObject contentList;
    GameObject contentDetialItem;
    GameObject contentDetialSoul;

    private UISprite spIconItem;
    private UISprite spFrameItem;

    private UILabel labelNameItem;
    private UILabel labelNumItem;
    private UILabel labelEffectItem;
    private UILabel labelDesItem;

    private UISprite spIconSoul;
    private UISprite spFrameSoul;

    private UILabel labelNameSoul;
    private UILabel labelNumSoul;
    private UILabel labelEffectSoul;
    private UILabel labelNeedNumSoul;
    private UILabel labelNeedNumTitle;

    /// <summary>
    /// Tells which template the left panel and sweep replies use. None is the default before either
    /// ShowWith method has run.
    /// </summary>
    public enum GoodsType
    {
        None,
        Item,
        Soul,
    }

    /// <summary>
    /// Only the template matching mGoodsType is meaningful. The other may still hold a value from
    /// an earlier show.
    /// </summary>
    private ItemTable.Template itemTemplate;
    private HeroSoulTable.Template soulTemplate;
    private SUIScrollView mScrollView;
    //物品来源数据
    DropsGuideTable.Template dropsGuideTemp;
    //物品类型
    GoodsType mGoodsType;
    //标记正在被查看的物品
    GoodsType SetGoodsType
    {
        // Setting Item or Soul shows the matching detail panel and hides the other. None stores
        // the value and leaves both panels as they were.
        set
        {
            mGoodsType = value;
            if (mGoodsType == GoodsType.Item)
            {
                contentDetialItem.SetActive(true);
                contentDetialSoul.SetActive(false);
            }
            else if (mGoodsType == GoodsType.Soul)
            {
                contentDetialItem.SetActive(false);
                contentDetialSoul.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Kind of source a row stands for. It also picks which layer in a row is visible.
    /// </summary>
    public enum DropsGuideType
    {
        None,
        Purchase,
        Mission,
        Trials,
    }
    /// <summary>
    /// One row's source. For Purchase, data holds the template's prototypeStr string; for Mission
    /// and Trials it holds a MissionTable.Template. The row handlers cast it back to these types.
    /// </summary>
    public class DropsGuideData
    {
        public DropsGuideType type;
        public object data;
    }


    //单例对象
    static SUIDropsGuideDialog Instance = null;
    /// <summary>
    /// Creates the widget through SUIMngr on first use. OnDialogFinish clears Instance, so the next
    /// call builds a fresh widget.
    /// </summary>
    public static SUIDropsGuideDialog GetInstance()
    {
        if (Instance == null)
        {
            Instance = SUIMngr.GetInstance().CreateWidget<SUIDropsGuideDialog>();
        }

        return Instance;
    }

    //显示物品
    public void ShowWithItemTemp(ItemTable.Template _itemTemplate)
    {
        // The template and the drops-guide lookup are stored before the empty check. A lookup with
        // no sources therefore still overwrites the fields, even though the dialog is not shown.
        itemTemplate = _itemTemplate;
        dropsGuideTemp = DataMngr.GetDropsGuideTemplate(itemTemplate.prototypeStr);
        //如果没有找到这个物品的来源数据  或  数据中购买途径、副本列表、竞技场次数都没有配   弹出tips：暂无产出途径，敬请期待
        if (dropsGuideTemp == null || (dropsGuideTemp.missionsList.Count == 0 && dropsGuideTemp.trialsList.Count == 0 && dropsGuideTemp.purchaseType == 0))
        {
            // Shows only a tip and returns. A purchaseType of 0 counts as no purchase route, and
            // UpdateScrollItemData adds a purchase row only when purchaseType is 1.
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_DROPS_TISHI_NO"));
            return;
        }
        
        // Must come before ShowSelf, because OnDialogShowSelf calls UpdateLeft, which reads
        // mGoodsType to pick the panel to fill.
        SetGoodsType = GoodsType.Item;
        ShowSelf();
    }
    //显示魂魄
    public void ShowWithSoulTemp(HeroSoulTable.Template _soulTemplate)
    {
        // Same flow as ShowWithItemTemp, keyed by the soul template's prototypeStr.
        soulTemplate = _soulTemplate;
        dropsGuideTemp = DataMngr.GetDropsGuideTemplate(soulTemplate.prototypeStr);
        //如果没有找到这个物品的来源数据  或  数据中购买途径、副本列表、竞技场次数都没有配   弹出tips：暂无产出途径，敬请期待
        if (dropsGuideTemp == null || (dropsGuideTemp.missionsList.Count == 0 && dropsGuideTemp.trialsList.Count == 0 && dropsGuideTemp.purchaseType == 0))
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_DROPS_TISHI_NO"));
            return;
        }
        SetGoodsType = GoodsType.Soul;
        ShowSelf();
    }

    /// <summary>
    /// Rows call this with their own index. For example, with 3 entries, index 3 or -1 returns
    /// null, and the row hides itself.
    /// </summary>
    public DropsGuideData GetItemData(int index)
    {
        if (dropsGuideDataList.Count - 1 < index || index < 0)
        {
            return null;
        }
        return dropsGuideDataList[index];
    }

    /// <summary>
    /// Loads the prefab, places it on the layer below dialogs, and caches child widgets. Returning
    /// false on either failure stops initialization before InitComponents touches wgInstance.
    /// </summary>
    protected override bool OnDialogInit(GameObject parent)
    {
        //创建控件对象
        if (!CreateByRes("UI/widgets/ui_drops_guide/ui_drops_guide", parent))
        {
            return false;
        }

        //检查控件是否正确实例化
        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_drops_guide]");
            return false;
        }

        //设置显示层次
        mThisLayer = SUIWidget.UI_LAYER_BELOW_DIALOG;

        //初始化界面上的其它控件
        InitComponents();

        return true;

    }

    /// <summary>
    /// Clears and nulls the data list and the singleton, then finishes the scroll view. The null
    /// list is why RefreshAllItem guards against null.
    /// </summary>
    protected override void OnDialogFinish()
    {
        dropsGuideDataList.Clear();
        dropsGuideDataList = null;
        Instance = null;
        mScrollView.OnFinish();
    }

    /// <summary>
    /// Forwards a refresh to the scroll view when it exists. This always reports success.
    /// </summary>
    protected override bool OnDialogRefresh()
    {
        if (mScrollView != null)
        {
            mScrollView.OnRefresh();
        }
        return true;
    }

    protected override void OnDialogShowSelf()
    {
        // Each of these six subscriptions is removed in OnDialogHideSelf with the same handler.
        // The two lists must stay paired, or handlers would fire after the dialog is hidden.
        RegisterMsg(UIMsgEnum.MISSION_START_REPLY, OnMissionStartReply);
        RegisterMsg(UIMsgEnum.MISSION_SWEEP_REPLY, OnMissionSweepReply);
        RegisterMsg(UIMsgEnum.SHOP_BUY_RESULT, OnBuyReply);
        RegisterMsg(UIMsgEnum.SYNC_MISSION, OnMissionSync);
        RegisterMsg(UIMsgEnum.ITEM_USE_REPLY, OnUseItemReply);
        RegisterMsg(UIMsgEnum.SYNC_ITEM, OnItemSync);

        // A full left-panel refresh (true) also sets icon, name and text. After it, the row list
        // is rebuilt from dropsGuideTemp.
        UpdateLeft(true);
        UpdateScrollItemData();
    }

    protected override void OnDialogHideSelf()
    {
        UnregisterMsg(UIMsgEnum.MISSION_START_REPLY, OnMissionStartReply);
        UnregisterMsg(UIMsgEnum.MISSION_SWEEP_REPLY, OnMissionSweepReply);
        UnregisterMsg(UIMsgEnum.SHOP_BUY_RESULT, OnBuyReply);
        UnregisterMsg(UIMsgEnum.SYNC_MISSION, OnMissionSync);
        UnregisterMsg(UIMsgEnum.ITEM_USE_REPLY, OnUseItemReply);
        UnregisterMsg(UIMsgEnum.SYNC_ITEM, OnItemSync);
    }

    /// <summary>
    /// Finds the widgets by fixed child paths under the prefab. The number of MyScrollItem rows
    /// comes from the scroll view's GetItemCount, not from the data list, so rows beyond the data
    /// hide themselves in UpdateItemData.
    /// </summary>
    private void InitComponents()
    {
        Transform transRoot = wgInstance.GetComponent<Transform>();

        Transform rootTransform = null;

        //右侧
        rootTransform = transRoot.FindChild("content_right");

        contentList = rootTransform.FindChild("content_list").gameObject;
        UIScrollView _scrollView = contentList.transform.FindChild("scroll_view").gameObject.GetComponent<UIScrollView>();
        UIGrid _grid = contentList.transform.FindChild("scroll_view/grid").gameObject.GetComponent<UIGrid>();
        // Wraps the NGUI scroll view and grid. It receives the pooled rows and drives their
        // refreshes.
        mScrollView = new SUIScrollView(_scrollView, _grid);

        for (int count = mScrollView.GetItemCount(), i = 0; i < count; i++)
        {
            // Each row gets its slot index and a back-reference to this dialog for fetching data.
            MyScrollItem _ScrollItem = new MyScrollItem(this, _grid.gameObject, i);
            mScrollView.AddItem(_ScrollItem);
        }

        //左侧
        rootTransform = transRoot.FindChild("content_left");

        // The item and soul panels share child names, so the same paths are looked up under each
        // panel's content node.
        contentDetialItem = rootTransform.FindChild("content_detial_item").gameObject;
        Transform _contentItem = contentDetialItem.transform.FindChild("content");
        spIconItem = _contentItem.FindChild("sp_icon").GetComponent<UISprite>();
        spFrameItem = _contentItem.FindChild("sp_icon_frame").GetComponent<UISprite>();
        labelNameItem = _contentItem.FindChild("label_name").GetComponent<UILabel>();
        labelNumItem = _contentItem.FindChild("label_num").GetComponent<UILabel>();
        labelEffectItem = _contentItem.FindChild("label_effect").GetComponent<UILabel>();
        labelDesItem = _contentItem.FindChild("label_des").GetComponent<UILabel>();
        contentDetialSoul = rootTransform.FindChild("content_detial_soul").gameObject;
        Transform _contentSoul = contentDetialSoul.transform.FindChild("content");
        spIconSoul = _contentSoul.FindChild("sp_icon").GetComponent<UISprite>();
        spFrameSoul = _contentSoul.FindChild("sp_icon_frame").GetComponent<UISprite>();
        labelNameSoul = _contentSoul.FindChild("label_name").GetComponent<UILabel>();
        labelNumSoul = _contentSoul.FindChild("label_num").GetComponent<UILabel>();
        labelEffectSoul = _contentSoul.FindChild("label_effect").GetComponent<UILabel>();
        labelNeedNumSoul = _contentSoul.FindChild("label_need_num").GetComponent<UILabel>();
        labelNeedNumTitle = _contentSoul.FindChild("label_need_title").GetComponent<UILabel>();
    }

    //刷新详情信息
    private void UpdateLeft(bool isFromOpen)
    {
        // Dispatches on mGoodsType. With None, neither panel is updated.
        if (mGoodsType == GoodsType.Item)
        {
            UpdateItemDetial(isFromOpen);
        }
        else if (mGoodsType == GoodsType.Soul)
        {
            UpdateSoulDetial(isFromOpen);
        }
    }

    private void UpdateItemDetial(bool isFromOpen)
    {
        // The owned count comes from the player's inventory. A missing entry shows as 0.
        ItemInfo _itemInfo = Game.GetInstance().home.logicMainChar.myItem.GetItem(itemTemplate.prototypeID);
        int itemHave = 0;
        if (_itemInfo != null)
        {
            itemHave = _itemInfo.count;
        }
        labelNumItem.text = itemHave.ToString();

        // Buy and item-sync replies pass false, so only the count above changes. The static icon,
        // frame and text fields are set only when the dialog opens.
        if (isFromOpen == false)
        {
            return;
        }
        //刷新显示图标
        spIconItem.spriteName = itemTemplate.iconName;
        //刷新显示品质框
        spFrameItem.spriteName = string.Format("frame_{0}", itemTemplate.quality);
        //刷新物品名字
        labelNameItem.text = itemTemplate.name;
        //刷新物品效果
        labelEffectItem.text = itemTemplate.effectText;
        //刷新物品描述
        labelDesItem.text = itemTemplate.describeText.Replace("\\n", "\n");
    }

    private void UpdateSoulDetial(bool isFromOpen)
    {
        // A soul with no record counts as 0 owned.
        HeroSoulInfo _soulInfo = Game.GetInstance().home.logicMainChar.myHeroSoul.GetHeroSoul(soulTemplate.prototypeID);
        int itemHave = 0;
        if (_soulInfo != null)
        {
            itemHave = _soulInfo.count;
        }
        labelNumSoul.text = itemHave.ToString();
        // For example, 7 owned with soulNumOfRecruit 30 gives "7/30". This text is updated on
        // every call, but its visibility only changes on an open refresh.
        labelNeedNumSoul.text = string.Format("{0}/{1}", itemHave, soulTemplate.soulNumOfRecruit);

        if (isFromOpen == false)
        {
            return;
        }
        //刷新显示图标
        spIconSoul.spriteName = soulTemplate.recruitChar.headID;
        //刷新显示品质框
        SUITools.SetCharFrame(spFrameSoul, soulTemplate.recruitChar, true);
        //刷新物品名字
        labelNameSoul.text = soulTemplate.recruitChar.name;
        // The need-count widgets start hidden and are shown again only in the recruitable branch
        // below.
        labelNeedNumSoul.gameObject.SetActive(false);
        labelNeedNumTitle.gameObject.SetActive(false);
        // A soul that cannot be recruited, or whose record already reports IsZhaoMu, gets the
        // first text and no need counter. Otherwise the counter and its title are shown.
        if (soulTemplate.allowRecruit == false || (_soulInfo != null && _soulInfo.IsZhaoMu()))
        {
            //刷新物品效果
            labelEffectSoul.text = DataMngr.GetText("UITXT_CHARACTER_SOUL_TEXT2");  //激活武将
            return;
        }
        else
        {
            labelNeedNumSoul.gameObject.SetActive(true);
            labelNeedNumTitle.gameObject.SetActive(true);
            labelEffectSoul.text = DataMngr.GetText("UITXT_CHARACTER_SOUL_TEXT1");  //魂魄拥有数：
        }
    }

    //刷新滚动条中的数据
    private void UpdateScrollItemData()
    {
        // Clearing first keeps earlier shows from adding duplicate entries.
        dropsGuideDataList.Clear();

        // Only a purchaseType of 1 adds the single purchase row, whose data is the prototypeStr
        // string that OnClickBtnPurchase matches against shop entries.
        if (dropsGuideTemp.purchaseType == 1)
        {
            SUIDropsGuideDialog.DropsGuideData _dropsGuideData = new DropsGuideData();
            _dropsGuideData.type = DropsGuideType.Purchase;
            _dropsGuideData.data = dropsGuideTemp.prototypeStr;
            dropsGuideDataList.Add(_dropsGuideData);
        }
        if (dropsGuideTemp.missionsList.Count > 0)
        {
            // Each configured mission becomes one row, in the template's order.
            foreach (MissionTable.Template _temp in dropsGuideTemp.missionsList)
            {
                SUIDropsGuideDialog.DropsGuideData _dropsGuideData = new DropsGuideData();
                _dropsGuideData.type = DropsGuideType.Mission;
                _dropsGuideData.data = _temp;
                dropsGuideDataList.Add(_dropsGuideData);
            }
        }

        if (dropsGuideTemp.trialsList.Count > 0)
        {
            // The player's level picks which trial entries are listed.
            int charLevel = Game.GetInstance().home.logicMainChar.character.level;

            //寻找等级符合的竞技场最大值
            int trialsTempIndex = 0;
            // Scans from the last index down to 1 for the first entry whose permitLevel fits. With
            // permitLevels 10, 20, 30 and level 25, index 1 is chosen. If no index above 0 fits,
            // for example at level 5, the index stays 0 whatever that entry's level is.
            for (int i = dropsGuideTemp.trialsList.Count - 1; i > 0; i--)
            {
                if (dropsGuideTemp.trialsList[i].permitLevel <= charLevel)
                {
                    trialsTempIndex = i;
                    break;
                }
            }
            //增加等级最大的副本
            SUIDropsGuideDialog.DropsGuideData _DropsGuideData1 = new DropsGuideData();
            // At most two trial rows are added: the chosen entry, then the one just before it in
            // the list when that exists.
            _DropsGuideData1.type = DropsGuideType.Trials;
            _DropsGuideData1.data = dropsGuideTemp.trialsList[trialsTempIndex];
            dropsGuideDataList.Add(_DropsGuideData1);

            //增加比这个副本低一级的副本
            if (trialsTempIndex - 1 >= 0)
            {
                SUIDropsGuideDialog.DropsGuideData _DropsGuideData2 = new DropsGuideData();
                _DropsGuideData2.type = DropsGuideType.Trials;
                _DropsGuideData2.data = dropsGuideTemp.trialsList[trialsTempIndex - 1];
                dropsGuideDataList.Add(_DropsGuideData2);
            }
        }

        // Starts the rows from index 0 with the new count. RefreshAllItem passes -1 instead when
        // only re-rendering.
        mScrollView.ShowToIndex(0, dropsGuideDataList.Count);
    }


    //刷新所有的Item，某些操作不会刷新副本来源
    private void RefreshAllItem()
    {
        // The list is null after OnDialogFinish, so a late message must not reach the scroll view.
        if (dropsGuideDataList == null)
        {
            return;
        }
        mScrollView.ShowToIndex(-1, dropsGuideDataList.Count);
    }

    /// <summary>
    /// Hides the waiting indicator first, so it is cleared even when the item is a container and no
    /// tip follows.
    /// </summary>
    private void OnUseItemReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        // The cast assumes the message carries an ItemUseReply. The template lookup is then used
        // without a null check.
        Elvaro.Proto.ItemUseReply _reply = (Elvaro.Proto.ItemUseReply)eventParam;
        int _id = _reply.prototypeID;
        ItemTable.Template _temp = DataMngr.GetItemTemplate(_id);

        //礼包直接使用没有弹框
        if (_temp.effectType == ItemTable.eEffectType.ITEM_CONTAINER)
        {
            return;
        }
        string _str = string.Format(DataMngr.GetText("UITXT_ITEM_SHI_YONG_CHENG_GONG"), _temp.effectText);
        SUITips.GetInstance().ShowWithMsg(_str);

        RefreshAllItem();
    }

    //购买响应函数
    private void OnBuyReply(object eventParam, Subject subject)
    {
        // A purchase changes only the owned count, so the rows are not rebuilt.
        UpdateLeft(false);
    }


    /// <summary>
    /// Hiding this dialog after entering the battle also unsubscribes all six handlers.
    /// </summary>
    private void OnMissionStartReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        UILogic.GetInstance().EnterLevel(); //进入战斗
        this.HideSelf();
    }

    /// <summary>
    /// The sweep result dialog gets whichever template matches mGoodsType. With None, no dialog
    /// opens.
    /// </summary>
    private void OnMissionSweepReply(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        MissionSweepReply _reply = (MissionSweepReply)eventParam;

        if (mGoodsType == GoodsType.Item)
        {
            SUIMissionSweepDialog.GetInstance().ShowWithSweepReplyAndItem(_reply, itemTemplate);
        }
        else if (mGoodsType == GoodsType.Soul)
        {
            SUIMissionSweepDialog.GetInstance().ShowWithSweepReplyAndSoul(_reply, soulTemplate);
        }
    }

    /// <summary>
    /// Mission counts, stars or resets may have changed, so every row re-evaluates its buttons and
    /// status.
    /// </summary>
    private void OnMissionSync(object eventParam, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        RefreshAllItem();
    }

    //物品同步，刷新左侧信息区中物品拥有数
    private void OnItemSync(object eventParam, Subject subject)
    {
        // Updates only the owned-count labels on the left panel.
        UpdateLeft(false);
    }


    //item控件对象
    //=============================================
    public class MyScrollItem : SUIScrollItem
    {
        /// <summary>
        /// Back-reference used to fetch this row's entry by currIndex.
        /// </summary>
        SUIDropsGuideDialog pUIThis;
        UISprite spBg;
        UISprite spIcon;
        UISprite spFrame;
        GameObject layerPurchase;
        GameObject layerMission;
        UILabel labelMissionMapName;
        UILabel labelMissionName;
        UILabel labelMissionNum;
        UILabel labelSweepTimes;
        UILabel labelMissionLock;
        GameObject layerTrials;
        UILabel labelTrialsMapName;
        UILabel labelTrialsName;
        UILabel labelTrialsNum;
        GameObject containerFightInfo;
        UILabel labelFightTime;
        UILabel labelTrialsLock;

        SUIImageButton btnItemBg;
        SUIImageButton btnPurchase;
        SUIImageButton btnFight;
        SUIImageButton btnSweepOnce;
        SUIImageButton btnSweepTimes;
        SUIImageButton btnAddStamina;
        SUIImageButton btnResetMission;
        SUIImageButton btnTrials;

        /// <summary>
        /// Entry currently shown. It is null when the row is hidden. The click handlers cast its
        /// data to the type matching the row's layer.
        /// </summary>
        DropsGuideData itemData;

        long lastUpdateTicks = 0;
        //本关卡的挑战次数
        int fightTimesNum;
        //关卡状态。Unfinished：未完成,活动关卡不显示，活动关卡需要录制Start跳转， 普通关卡需要给玩家跳转到主线关卡处， Freeze：CD中，Unopened：该活动未开启。
        enum ItemStatus { None, CanSweep, CanFight, Unfinished, CanTrial, Freeze, Unopened, LevelLimit, CountLimit }
        //标记是否更新竞技场时间
        bool isRefreshTrialsTime = false;
        /// <summary>
        /// Read by OnClickBtnItemBg to choose a tip. UpdateItemData writes the field directly, and
        /// the ItemStatusValue setter writes it and repaints the background.
        /// </summary>
        ItemStatus itemStatus;

        /// <summary>
        /// One layer per source type. None has no entry, so ActiveCurrentLayer(None) hides all
        /// three.
        /// </summary>
        Dictionary<DropsGuideType, GameObject> layerDict = new Dictionary<DropsGuideType, GameObject>();


        //构造
        public MyScrollItem(SUIDropsGuideDialog pThis_, GameObject parent, int index) 
        {
            // Creates this row's prefab under the grid, named by slot index, and caches its child
            // widgets.
            pUIThis = pThis_;

            isRefreshTrialsTime = false;
            itemObject = SUIWidget.CreateChildByRes("UI/widgets/ui_drops_guide/ui_drops_guide_Item", parent);
            itemObject.name = string.Format("ui_item_{0}", index);

            //第一层item_layer_1对象
            Transform itemTransform = itemObject.transform;
            this.spBg = itemTransform.FindChild("bg").GetComponent<UISprite>();
            this.spIcon = itemTransform.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
            this.spFrame = itemTransform.FindChild("sp_icon_frame").gameObject.GetComponent<UISprite>();

            //第二层item_layer_2对象
            layerPurchase = itemTransform.FindChild("layer_purchase").gameObject;
            layerMission = itemTransform.FindChild("layer_mission").gameObject;
            this.labelMissionMapName = layerMission.transform.FindChild("label_name").GetComponent<UILabel>();
            this.labelMissionName = layerMission.transform.FindChild("label_effect").GetComponent<UILabel>();
            this.labelMissionNum = layerMission.transform.FindChild("label_num").GetComponent<UILabel>();
            this.labelMissionLock = layerMission.transform.FindChild("label_lock").GetComponent<UILabel>();
            layerTrials = itemTransform.FindChild("layer_trials").gameObject;
            this.labelTrialsMapName = layerTrials.transform.FindChild("label_name").GetComponent<UILabel>();
            this.labelTrialsName = layerTrials.transform.FindChild("label_effect").GetComponent<UILabel>();
            this.labelTrialsNum = layerTrials.transform.FindChild("label_num").GetComponent<UILabel>();
            containerFightInfo = layerTrials.transform.FindChild("container_fight_info").gameObject;
            this.labelFightTime = containerFightInfo.transform.FindChild("label_fight_time").GetComponent<UILabel>();
            this.labelTrialsLock = layerTrials.transform.FindChild("label_lock").GetComponent<UILabel>();

            this.btnPurchase = layerPurchase.transform.FindChild("btn_purchase").GetComponent<SUIImageButton>();
            // Every button is wired once here. The handlers read itemData when clicked, so they
            // always act on the row's current entry.
            btnPurchase.onBtnClick = OnClickBtnPurchase;
            this.btnFight = layerMission.transform.FindChild("btn_fight").GetComponent<SUIImageButton>();
            this.btnFight.onBtnClick = OnClickBtnFight;
            this.btnAddStamina = layerMission.transform.FindChild("btn_add_stamina").GetComponent<SUIImageButton>();
            this.btnAddStamina.onBtnClick = OnAddStamina;
            this.btnResetMission = layerMission.transform.FindChild("btn_reset_mission").GetComponent<SUIImageButton>();
            this.btnResetMission.onBtnClick = OnClickResetMission;
            this.btnSweepOnce = layerMission.transform.FindChild("btn_sweep_once").GetComponent<SUIImageButton>();
            this.btnSweepOnce.onBtnClick = OnClickSweepOnce;
            this.btnSweepTimes = layerMission.transform.FindChild("btn_sweep_times").GetComponent<SUIImageButton>();
            this.btnSweepTimes.onBtnClick = OnClickSweepTimes;
            this.labelSweepTimes = this.btnSweepTimes.transform.FindChild("label").GetComponent<UILabel>();
            this.btnTrials = layerTrials.transform.FindChild("btn_trials").GetComponent<SUIImageButton>();
            this.btnTrials.onBtnClick = OnClickBtnTrials;

            // The three keys are distinct, so Dictionary.Add does not throw here.
            layerDict.Add(DropsGuideType.Purchase, layerPurchase);
            layerDict.Add(DropsGuideType.Mission, layerMission);
            layerDict.Add(DropsGuideType.Trials, layerTrials);


            //点击背景按钮响应
            btnItemBg = itemTransform.GetComponent<SUIImageButton>();
            // The row root's own button shows a tip explaining why the row is locked.
            btnItemBg.onBtnClick = OnClickBtnItemBg;
        }

        //自身状态set
        ItemStatus ItemStatusValue
        {
            // Setting through this property also repaints the background and the gray state for
            // the new status.
            set
            {
                itemStatus = value;
                SetBgType(itemStatus);
            }
        }


        //销毁函数
        public override void Finish()
        {
            // Destroys the row's GameObject and drops the reference.
            UnityEngine.Object.Destroy(itemObject);
            itemObject = null;
        }

        //刷新数据
        public override void UpdateItemData()
        {
            // Direct writes reset the status read by clicks and stop the trial timer refresh,
            // without repainting the background.
            itemStatus = ItemStatus.None;
            isRefreshTrialsTime = false;
            //从父窗口中获得数据
            DropsGuideData _itemData = pUIThis.GetItemData(currIndex);
            //如果找不到数据就隐藏该item
            if (_itemData == null)
            {
                // A row past the end of the data is hidden and keeps a null itemData.
                itemData = _itemData;
                itemObject.SetActive(false);
                return;
            }
            itemObject.SetActive(true);
            itemData = _itemData;

            //根据类型调整左侧界面显示效果
            ActiveCurrentLayer(itemData.type);

            // Mission rows: the buttons shown depend on whether the mission has a record, the
            // player's level and stars, stamina, and remaining daily fights.
            if (_itemData.type == DropsGuideType.Mission)
            {
                //先隐藏所有按钮
                btnSweepOnce.gameObject.SetActive(false);
                // Everything starts hidden so each branch below turns on only its own controls.
                btnSweepTimes.gameObject.SetActive(false);
                btnFight.gameObject.SetActive(false);
                btnAddStamina.gameObject.SetActive(false);
                btnResetMission.gameObject.SetActive(false);
                labelMissionNum.gameObject.SetActive(false);
                labelMissionLock.gameObject.SetActive(false);
                // If the data is not a MissionTable.Template, the row stays with everything
                // hidden.
                MissionTable.Template _missionTemp = _itemData.data as MissionTable.Template;
                if (_missionTemp != null)
                {
                    MissionInfo _missionInfo = Game.GetInstance().home.logicMainChar.myMission.GetMission(_missionTemp.prototypeID);
                    if (_missionInfo != null)
                    {
                        labelMissionNum.gameObject.SetActive(true);
                        // With no mission record, fightTimesNum keeps the previous row's value,
                        // but labelMissionNum stays hidden in that case.
                        fightTimesNum = _missionInfo.dailyCount;
                        // Sweeping needs both character level 15 or more and a 3-star clear. Below
                        // that the sweep buttons stay hidden and only btnFight is offered.
                        if (Game.GetInstance().home.logicMainChar.character.level < 15 || _missionInfo.star < 3)
                        {
                            //不能显示扫荡按钮
                            btnSweepOnce.gameObject.SetActive(false);
                            // Stamina is checked before remaining fights. For example, 11 stamina
                            // with consumeStamina 6 gives 1 affordable run, so the fight-count
                            // check decides.
                            ItemStatusValue = ItemStatus.CanFight;
                            //活动关卡只能按下一次按钮，如果体力不够，只联系补充体力
                            if (GetStaminaEnableNum() == 0)
                            {
                                btnAddStamina.gameObject.SetActive(true);
                            }
                            //如果已经没有挑战次数了，只显示重置，
                            else if (GetMissionFightTime() == 0)
                            {
                                btnResetMission.gameObject.SetActive(true);
                            }
                            else
                            {
                                btnFight.gameObject.SetActive(true);
                            }
                        }
                        else if (_missionInfo.star >= 3)
                        {
                            //能显示扫荡按钮
                            ItemStatusValue = ItemStatus.CanSweep;
                            // Sweep rows start with both sweep buttons on. The branches below then
                            // swap the multi-sweep button for add-stamina or reset when needed.
                            btnSweepOnce.gameObject.SetActive(true);
                            btnSweepTimes.gameObject.SetActive(true);
                            // The label shows GetSweepMaxNum, the same count OnClickSweepTimes
                            // requests.
                            labelSweepTimes.text = string.Format(DataMngr.GetText("UITXT_MISSION_SAO_DANG_10"), GetSweepMaxNum());
                            //如果体力不够，让玩家补充
                            if (GetStaminaEnableNum() == 0)
                            {
                                btnAddStamina.gameObject.SetActive(true);
                                btnResetMission.gameObject.SetActive(false);
                                btnSweepTimes.gameObject.SetActive(false);
                            }
                            //如果已经没有挑战次数了，只显示重置，
                            else if (GetMissionFightTime() == 0)
                            {
                                btnAddStamina.gameObject.SetActive(false);
                                btnResetMission.gameObject.SetActive(true);
                                btnSweepTimes.gameObject.SetActive(false);
                            }
                            else
                            {
                                btnAddStamina.gameObject.SetActive(false);
                                btnResetMission.gameObject.SetActive(false);
                                btnSweepTimes.gameObject.SetActive(true);
                            }
                        }
                    }
                    //没有该关卡记录说明玩家没通关
                    else
                    {
                        // No record means no clear. The lock label shows, and the background tip
                        // explains it.
                        ItemStatusValue = ItemStatus.Unfinished;
                        labelMissionLock.gameObject.SetActive(true);
                    }
                    // The map line is built from the difficulty title and mode of the mission.
                    labelMissionMapName.text = string.Format(DataMngr.GetText("UITXT_DROPS_TISHI_GUANQIA"), _missionTemp.difficulty.title, _missionTemp.mode);
                    labelMissionName.text = _missionTemp.missionName;
                    // The remaining fights over the daily limit. For example, dailyPlayCount 3
                    // with dailyCount 1 gives "2/3".
                    labelMissionNum.text = string.Format("{0}/{1}", _missionTemp.dailyPlayCount - fightTimesNum, _missionTemp.dailyPlayCount);
                    // The first boss supplies the icon and frame, so bossTemplateList must not be
                    // empty.
                    CharTable.Template charTemp = _missionTemp.bossTemplateList[0];
                    SUITools.SetCharFrame(spFrame, charTemp, false);
                    spIcon.spriteName = charTemp.headID;
                }
            }


            // Trial rows: the button and the fight-info container start hidden. They appear only
            // after OnTimeRefresh decides the row can be challenged.
            if (_itemData.type == DropsGuideType.Trials)
            {
                containerFightInfo.SetActive(false);
                btnTrials.gameObject.SetActive(false);
                labelTrialsNum.gameObject.SetActive(false);
                labelTrialsLock.gameObject.SetActive(false);
                int charLevel = Game.GetInstance().home.logicMainChar.character.level;

                MissionTable.Template _missionTemp = _itemData.data as MissionTable.Template;
                
                // Tries to fill the shared current activity if it is unset. It may still be null
                // afterwards, and the second check below treats that as Unopened.
                if (Game.GetInstance().uiDailyMissionMap.currentActivityTemp == null)
                {
                    GetCurrentActivity();
                }
                labelTrialsMapName.text = string.Format(DataMngr.GetText("UITXT_DROPS_TISHI_SHILIAN"), _missionTemp.relateActivityTemplate.strName);
                labelTrialsName.text = _missionTemp.missionName;
                CharTable.Template charTemp = _missionTemp.bossTemplateList[0];
                SUITools.SetCharFrame(spFrame, charTemp, false);
                spIcon.spriteName = charTemp.headID;

                //开启条件： 当前关卡的最低开启需求由活动开启对应的副本模版规定
                LogicMainChar _mainChar = Game.GetInstance().home.logicMainChar;
                // The lowest level any activity mission needs is checked before this mission's own
                // permitLevel.
                int _activityLevelRequest = _mainChar.myActivity.GetActivityMissionMinLevel();

                //开启条件 1：角色等级        (判断玩家是否到达该活动（活动副本）最低开启等级)
                if (_mainChar.character.level < _activityLevelRequest)
                {
                    // Each lock branch sets the status, shows a reason on the lock label and
                    // returns, so the timer refresh stays off.
                    ItemStatusValue = ItemStatus.LevelLimit;
                    labelTrialsLock.text = string.Format(DataMngr.GetText("UITXT_MISSION_LV_OPEN"), _activityLevelRequest);
                    labelTrialsLock.gameObject.SetActive(true);
                    return;
                }
                //开启条件 2：该副本是当前活动    (因为一次只能开启一个活动副本  (判断当前活动时间是否允许挑战该活动副本))
                else if (Game.GetInstance().uiDailyMissionMap.currentActivityTemp == null || (_missionTemp._relateActivityID != Game.GetInstance().uiDailyMissionMap.currentActivityTemp.prototypeID))
                {
                    // Only the mission whose _relateActivityID matches the current activity can be
                    // challenged. For others, the label shows the activity's strText.
                    ItemStatusValue = ItemStatus.Unopened;
                    labelTrialsLock.text = _missionTemp.relateActivityTemplate.strText;
                    labelTrialsLock.gameObject.SetActive(true);
                    return;
                }
                //开启条件 3：活动副本模版规定的等级   (该副本对应的最低开启等级需求)
                else if (_missionTemp.permitLevel > charLevel)
                {
                    ItemStatusValue = ItemStatus.LevelLimit;
                    labelTrialsLock.text = string.Format(DataMngr.GetText("UITXT_MISSION_LV_OPEN"), _missionTemp.permitLevel);
                    labelTrialsLock.gameObject.SetActive(true);
                    return;
                }
                //否则可以开关进行刷新工作
                else
                {
                    // All gates have passed. OnTimeRefresh now works out the count, cooldown and
                    // button state on its later calls.
                    isRefreshTrialsTime = true;
                }
            }
        }

        //刷新竞技场挑战时间
        public override void OnTimeRefresh()
        {
            // Does anything only while the flag is set. It clears the flag once a final state is
            // reached (CanTrial or CountLimit), but Freeze keeps it set so the countdown goes on.
            if(isRefreshTrialsTime)
            {
                ActivityTable.Template _temp = Game.GetInstance().uiDailyMissionMap.currentActivityTemp;
                // Looks up the player's record for the current activity. No record means it has
                // not been played today.
                MyActivity.ActivityRecord _activity = Game.GetInstance().home.logicMainChar.myActivity.GetActivityRecord(_temp.prototypeID);
                //如果已经开放活动和那么记录活动已经挑战的次数
                if (_activity != null)
                {
                    labelTrialsNum.gameObject.SetActive(true);
                    // For example, dailyCountLimit 5 with completeCount 2 shows "3/5".
                    labelTrialsNum.text = string.Format("{0}/{1}", _temp.dailyCountLimit - _activity.completeCount, _temp.dailyCountLimit);

                    //如果可以可以继续挑战还需判断死亡CD
                    if (_temp.dailyCountLimit > _activity.completeCount)
                    {
                        // DateTime ticks are 100 ns, so dividing by 10,000,000 gives whole
                        // seconds. For example, 1,250,000,000 ticks left become 125 seconds.
                        long curr = System.DateTime.Now.Ticks;
                        //显示CD时间
                        if (curr < _activity.readyTime.Ticks)
                        {
                            // During the cooldown, the fight-info container shows the remaining
                            // time, and the button stays hidden.
                            ItemStatusValue = ItemStatus.Freeze;
                            if (containerFightInfo.activeSelf == false)
                                containerFightInfo.SetActive(true);
                            labelFightTime.text = InitTimeRemainStr((int)((_activity.readyTime.Ticks - curr) / 10000000L));
                        }
                        //不显示cd时间直接请求挑战该活动
                        else
                        {
                            // The cooldown is over. The button shows, and timer updates stop for
                            // this row.
                            ItemStatusValue = ItemStatus.CanTrial;
                            if (containerFightInfo.activeSelf == true)
                                containerFightInfo.SetActive(false);
                            if (btnTrials.gameObject.activeSelf == false)
                                btnTrials.gameObject.SetActive(true);
                            isRefreshTrialsTime = false;
                        }
                    }
                    //超过每日挑战次数则弹次数已到上限
                    else
                    {
                        // The daily limit is reached. The row is grayed by the setter, and the
                        // background click shows the limit tip.
                        ItemStatusValue = ItemStatus.CountLimit;
                        isRefreshTrialsTime = false;
                    }
                }
                else
                {
                    // With no record, the full daily count is available, and the row can be
                    // challenged right away.
                    ItemStatusValue = ItemStatus.CanTrial;
                    labelTrialsNum.text = string.Format("{0}/{1}", _temp.dailyCountLimit, _temp.dailyCountLimit);
                    if (containerFightInfo.activeSelf == true)
                        containerFightInfo.SetActive(false);
                    if (btnTrials.gameObject.activeSelf == false)
                        btnTrials.gameObject.SetActive(true);
                    isRefreshTrialsTime = false;
                }
            }
        }

        //显示当期活动
        void ActiveCurrentLayer(DropsGuideType _type)
        {
            // Exactly one layer stays active: the one matching the entry type.
            foreach (KeyValuePair<DropsGuideType, GameObject> _kvp in layerDict)
            {
                if (_kvp.Key == _type)
                {
                    _kvp.Value.SetActive(true);
                }
                else
                {
                    _kvp.Value.SetActive(false);
                }
            }
        }




        //查找活动关卡数据
        void GetCurrentActivity()
        {
            //从连接中获得活动列表并过滤出可用的活动列表
            List<MyActivity.ActivityMissionInfo> activityDisplayList = Game.GetInstance().home.logicMainChar.myActivity.GetActivityMissionList();

            // Scans only when more than one second of ticks has passed since lastUpdateTicks, or
            // when the clock reads earlier than it.
            long curr = System.DateTime.Now.Ticks;
            if (curr - lastUpdateTicks > 10000000L || curr < lastUpdateTicks)
            {
                foreach (MyActivity.ActivityMissionInfo _info in activityDisplayList)
                {
                    //如果开启还需判断是否过期
                    bool canOpen = Game.GetInstance().home.logicMainChar.myActivity.IsActivityEnabled(_info.activityTemplate)
                        && Game.GetInstance().home.logicMainChar.myActivity.IsActivityLevelEnough(_info.activityTemplate);
                    // Starts at -1 so an activity that fails the enabled or level check is
                    // rejected by the times >= 0 test below.
                    int times = -1;
                    if (canOpen)
                    {
                        times = Game.GetInstance().home.logicMainChar.myActivity.GetActivityTimesAtNow(_info.activityTemplate);
                    }
                    canOpen = canOpen && times >= 0;

                    if (canOpen)
                    {
                        // The first activity in list order that passes every check becomes the
                        // shared current activity, and the scan stops.
                        Game.GetInstance().uiDailyMissionMap.currentActivityTemp = _info.activityTemplate;
                        break;
                    }
                }
            }
        }

        //返回挑战cd剩余时间
        string InitTimeRemainStr(int time)
        {
            // Negative values are clamped to 0. For example, 125 seconds gives minute 2 and
            // seconds 5 with the first format, and 45 seconds uses the second format.
            if (time < 0)
                time = 0;
            int minute = time / 60;
            int seconds = time % 60;
            if (minute > 0)
            {
                return string.Format(DataMngr.GetText("UITXT_MISSION_CD_TIME1"), minute, seconds);
            }
            else
            {
                return string.Format(DataMngr.GetText("UITXT_MISSION_CD_TIME2"), seconds);
            }
        }



        //设置底框颜色
        void SetBgType(ItemStatus _type)
        {
            // Unfinished, Unopened, LevelLimit and CountLimit get the dimmed background and grayed
            // icon and frame. Every other status, None included, gets the normal look.
            if (_type == ItemStatus.Unfinished || _type == ItemStatus.Unopened || _type == ItemStatus.LevelLimit || _type == ItemStatus.CountLimit)
            {
                spBg.spriteName = "bg_8_1";
                SUITools.SetToGray(spIcon.gameObject, true);
                SUITools.SetToGray(spFrame.gameObject, true);
            }
            else
            {
                spBg.spriteName = "bg_8";
                SUITools.SetToGray(spIcon.gameObject, false);
                SUITools.SetToGray(spFrame.gameObject, false);
            }
        }

        //购买道具消息响应
        public void OnClickBtnPurchase(GameObject _obj)
        {
            // Searches shop type 1 for an entry whose itemIndex equals the row's prototypeStr
            // string. If none matches, the click does nothing.
            List<ShopUIItem> tempList = Game.GetInstance().home.logicMainChar.myShop.QueryItemsByType(1);
            ShopUIItem _shopItem = null;
            foreach (ShopUIItem _temp in tempList)
            {
                if (_temp.template.itemIndex == (itemData.data as string))
                {
                    _shopItem = _temp;
                    break;
                }
            }
            if (_shopItem == null)
            {
                return;
            }
            SUIPurchaseItemDialog.GetInstance().ShowWithShopItem(_shopItem);
        }

        //关卡挑战消息响应
        public void OnClickBtnFight(GameObject _obj)
        {
            // Checks run in a fixed order: stamina first, then remaining fights, then the battle
            // request. The waiting indicator stays up until OnMissionStartReply hides it.
            if (GetStaminaEnableNum() == 0)
            {
                SUIEasyPay.GetInstance().EasyStamina();
                return;
            }

            //次数不够重置
            if (GetMissionFightTime() == 0)
            {
                ResetMission();
                return;
            }

            MissionTable.Template _missionTemp = itemData.data as MissionTable.Template;
            SUIWaiting.GetInstance().ShowSelf();
            UILogic.GetInstance().StartLevel(_missionTemp.prototypeID);
        }

        //单次扫荡响应
        void OnClickSweepOnce(GameObject eventObj)
        {
            //体力不够跳转补充体力
            if (GetStaminaEnableNum() == 0)
            {
                // Uses the same stamina-then-fights gating as the fight button before requesting a
                // single sweep.
                SUIEasyPay.GetInstance().EasyStamina();
                return;
            }

            //次数不够重置
            if (GetMissionFightTime() == 0)
            {
                ResetMission();
                return;
            }

            SUIWaiting.GetInstance().ShowSelf();
            MissionTable.Template _missionTemp = itemData.data as MissionTable.Template;
            // The reply arrives as MISSION_SWEEP_REPLY, which opens the sweep result dialog.
            UILogic.GetInstance().RequestMissionSweep(_missionTemp.prototypeID, 1);
        }

        //十次扫荡响应
        void OnClickSweepTimes(GameObject eventObj)
        {
            // Same gating, then requests as many sweeps as GetSweepMaxNum allows.
            if (GetStaminaEnableNum() == 0)
            {
                SUIEasyPay.GetInstance().EasyStamina();
                return;
            }

            //次数不够重置
            if (GetMissionFightTime() == 0)
            {
                ResetMission();
                return;
            }

            SUIWaiting.GetInstance().ShowSelf();
            MissionTable.Template _missionTemp = itemData.data as MissionTable.Template;
            UILogic.GetInstance().RequestMissionSweep(_missionTemp.prototypeID, GetSweepMaxNum());
        }

        //关卡重置响应
        void OnClickResetMission(GameObject eventObj)
        {
            ResetMission();
        }

        //补充体力响应
        void OnAddStamina(GameObject eventObj)
        {
            SUIEasyPay.GetInstance().EasyStamina();
        }

        //竞技场挑战响应
        public void OnClickBtnTrials(GameObject _obj)
        {
            // No stamina or count check here. OnTimeRefresh only shows this button once the
            // activity is playable.
            MissionTable.Template _missionTemp = itemData.data as MissionTable.Template;
            SUIWaiting.GetInstance().ShowSelf();
            UILogic.GetInstance().StartLevel(_missionTemp.prototypeID);
        }

        void OnClickBtnItemBg(GameObject _obj)
        {
            // CanSweep, CanFight, CanTrial and None show no tip.
            switch (itemStatus)
            {
                case ItemStatus.LevelLimit:
                    SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_DROPS_TISHI_LV_BU_ZU"));
                    break;
                case ItemStatus.Unopened:
                    SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_DROPS_TISHI_WEI_KAI"));
                    break;
                case ItemStatus.Freeze:
                    SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_DROPS_TISHI_CD"));
                    break;
                case ItemStatus.Unfinished:
                    SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_DROPS_TISHI_WEI_TONG"));
                    break;
                case ItemStatus.CountLimit:
                    SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_ERROR_852"));
                    break;
                default:
                    break;
            }
        }
        //返回关卡挑战次数
        int GetMissionFightTime()
        {
            // Remaining fights today. Without a record, the full dailyPlayCount is returned. For
            // example, limit 3 with dailyCount 3 gives 0, which triggers the reset flow.
            MissionTable.Template _missionTemp = itemData.data as MissionTable.Template;
            int fightTimesMax = _missionTemp.dailyPlayCount;
            MissionInfo _missionInfo = Game.GetInstance().home.logicMainChar.myMission.GetMission(_missionTemp.prototypeID);
            //如果存在该关卡信息则显示剩余挑战次数
            if (_missionInfo != null)
            {
                fightTimesMax = _missionTemp.dailyPlayCount - _missionInfo.dailyCount;
            }
            return fightTimesMax;
        }
        //关卡重置
        void ResetMission()
        {
            //是否到达重置上限
            int resetMax = 0;
            // Without a mission record the reset count is 0. Without a VIP template the limit
            // stays 0, so 0 >= 0 blocks the reset. For example, dailyRefresh 2 with
            // missionResetLimit 2 is blocked.
            int resetNum = 0;
            MissionTable.Template _missionTemp = itemData.data as MissionTable.Template;
            MissionInfo _missionInfo = Game.GetInstance().home.logicMainChar.myMission.GetMission(_missionTemp.prototypeID);
            if (_missionInfo != null)
            {
                resetNum = _missionInfo.dailyRefresh;
            }
            //到达上限则提示已到上限
            VIPTable.Template _vipTemplate = Game.GetInstance().home.logicMainChar.vipTemplate;
            if (_vipTemplate != null)
            {
                resetMax = _vipTemplate.missionResetLimit;
            }

            if (resetNum >= resetMax)
            {
                SUITips.GetInstance().ShowWithMsg(string.Format(DataMngr.GetText("UITXT_MISSION_CHONG_ZHI_FAIL"), Game.GetInstance().home.logicMainChar.VIPLevel, resetMax));
                return;
            }


            //数量不够给提示
            if (Game.GetInstance().home.logicMainChar.gold < Game.GetInstance().home.logicMainChar.myParams.missionResetGold)
            {
                // Gold below missionResetGold opens the recharge prompt instead of the confirm
                // box.
                SUIMessagebox.GetInstance().ShowRechargeGold();
                return;
            }

            //弹出请求提示
            string _msg = string.Format(DataMngr.GetText("UITXT_MISSION_CHONG_ZHI_TEXT"), Game.GetInstance().home.logicMainChar.myParams.missionResetGold);
            // The reset request is sent only after the player confirms, through DoResetMission.
            SUIMessagebox.GetInstance().ShowWithAction(DoResetMission, _msg, DataMngr.GetText("UITXT_MISSION_CHONG_ZHI"), null);
        }
        //请求重置
        void DoResetMission()
        {
            // Shows the waiting indicator and asks the server to reset this row's mission.
            MissionTable.Template _missionTemp = itemData.data as MissionTable.Template;
            SUIWaiting.GetInstance().ShowSelf();
            UILogic.GetInstance().ResetMission(_missionTemp.prototypeID);
        }

        /// <summary>
        /// Integer division. For example, 25 stamina with consumeStamina 6 gives 4 affordable runs.
        /// </summary>
        int GetStaminaEnableNum()
        {
            MissionTable.Template _missionTemp = itemData.data as MissionTable.Template;
            int stamina = Game.GetInstance().home.logicMainChar.stamina;
            //计算体力最多能扫荡几次
            int staminaTimes = stamina / _missionTemp.consumeStamina;
            return staminaTimes;
        }

        //该关卡最多被扫荡次数
        int GetSweepMaxNum()
        {
            // The smaller of the affordable runs and the remaining fights, capped at 10. For
            // example, 4 and 7 give 4, and 12 and 15 give 10.
            int staminaTimes = GetStaminaEnableNum();
            //计算关卡挑战次数最多能扫荡几次
            int fightTimes = GetMissionFightTime();
            //最大能扫荡10次
            int min = staminaTimes < fightTimes ? staminaTimes : fightTimes;
            if (10 < min)
                min = 10;
            return min;
        }
    }
}
