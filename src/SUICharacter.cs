/*
 * Drives a half-window character screen that shows one LogicChar, either from the player's own
 * roster with editing and paging on, or from another player with those controls off. The right
 * side holds name, type, stars, level, experience, fight score, a rotatable render-texture model
 * and six equipment frames (MyFrame), each bound by index to a slot of mChar.equipList. The left
 * side switches among five detail panels through a tab group whose indices are mapped to panels in
 * SetContentTabIndex. Showing registers message handlers that react to server replies by
 * refreshing the right side, the current left panel, effects or guide steps, and hiding
 * unregisters the same set. The preview model is released on hide, and every render unit on
 * finish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Elvaro.Proto;

// 角色界面
class SUICharacter : SUIWinHalf
{
    // 对象属性
    class MyFrame
    {
        /// <summary>
        /// Root of one equipment slot's widgets; the children below are looked up by fixed names in
        /// the constructor, and Finish destroys it.
        /// </summary>
        private GameObject MyFrameObj = null;

        public SUIImageButton btnEquip = null;
        /// <summary>
        /// Per-slot overlay that OnLevelEquipReply points at the equip level-up effect texture; it
        /// is public so the outer window can show and hide it.
        /// </summary>
        public UITexture txUp = null;

        private UISprite spIcon = null;
        private UISprite spIconFrame = null;
        private GameObject spAdd = null;
        private GameObject spFlagEnable = null;
        private UILabel labelLv = null;

        /// <summary>
        /// Slot snapshot taken from mChar.equipList in SetInfo; a prototypeID of -1 marks an empty
        /// slot, and an instanceID of -1 means there is no owned equip instance to look up.
        /// </summary>
        private LogicChar.EquipSnapshot equipData = null;

        /// <summary>
        /// Slot number, used as the equipList index and as the part argument of the
        /// unequipped-count and equip-list queries; it is -1 until the constructor sets it.
        /// </summary>
        private int frameIndex = -1;
        /// <summary>
        /// Duration in seconds of one pass of the alpha ping-pong on the add marker.
        /// </summary>
        private float mAddShineTime = 0.6f;

        private LogicChar mChar = null;
        /// <summary>
        /// Copied from the outer window in SetInfo; when false the slot only displays, its button
        /// is disabled and clicks are ignored.
        /// </summary>
        private bool isSelf = false;

        /// <summary>
        /// Expects the frame object to carry an SUIImageButton and children named tx_up, sp_icon,
        /// sp_frame, sp_flag_add, sp_flag_enable and label_equip_level. The click is wired to
        /// OnEquip here, so SetInfo must run before a click can read equipData.
        /// </summary>
        public MyFrame(GameObject frameObj_, int frameIndex_)
        {
            this.frameIndex = frameIndex_;
            MyFrameObj = frameObj_;

            Transform transform = MyFrameObj.transform;
            txUp = transform.FindChild("tx_up").gameObject.GetComponent<UITexture>();
            spIcon = transform.FindChild("sp_icon").gameObject.GetComponent<UISprite>();
            spIconFrame = transform.FindChild("sp_frame").gameObject.GetComponent<UISprite>();
            spAdd = transform.FindChild("sp_flag_add").gameObject;
            spFlagEnable = transform.FindChild("sp_flag_enable").gameObject;
            labelLv = transform.FindChild("label_equip_level").gameObject.GetComponent <UILabel>();

            // The button is the component on the frame root itself; the outer window also reads it
            // through btnEquip as the target of the first guide step.
            btnEquip = transform.gameObject.GetComponent<SUIImageButton>();
            btnEquip.onBtnClick = OnEquip;
        }

        public GameObject GetFrameObject()
        {
            return MyFrameObj;
        }

        /// <summary>
        /// After this call GetFrameObject returns null.
        /// </summary>
        public void Finish()
        {
            UnityEngine.Object.Destroy(MyFrameObj);
            MyFrameObj = null;
        }

        // char_是[我方][敌方]武将数据,不能为null
        // isSelf_是[我方]选项 [敌方]选项
        public void SetInfo(LogicChar char_, bool isSelf_)
        {
            this.mChar = char_;
            this.isSelf = isSelf_;
            // frameIndex must be a valid index into equipList; the outer window builds frames 0 to
            // 5, so the list needs at least six entries.
            equipData = mChar.equipList[frameIndex];
            // Other players' slots are disabled here, and OnEquip also returns early for them.
            btnEquip.isEnabled = isSelf;

            // Empty slot: icon, frame, level and upgrade flag are hidden, and IsEnableEquip then
            // decides whether the add marker shows.
            if (equipData.prototypeID == -1)
            {
                labelLv.gameObject.SetActive(false);
                spIcon.gameObject.SetActive(false);
                spIconFrame.gameObject.SetActive(false);
                spFlagEnable.SetActive(false);

                // 此位置是否可以装备
                IsEnableEquip();
            }
            else
            {
                labelLv.gameObject.SetActive(true);
                spIcon.gameObject.SetActive(true);
                spIconFrame.gameObject.SetActive(true);
                // A filled slot never shows the add marker.
                spAdd.SetActive(false);

                EquipTable.Template template = DataMngr.GetEquipTemplate(equipData.prototypeID);

                // 图标信息
                spIcon.spriteName = template.iconName;
                // The frame sprite name is built from the template quality, so quality 3 selects
                // the sprite named frame_3.
                spIconFrame.spriteName = string.Format("frame_{0}", template.quality);

                // 等级信息
                labelLv.text = equipData.level.ToString();

                // 升级可用指示
                bool isEnable = false;
                // The upgrade flag needs an owned equip instance, so a slot with a prototype but
                // instanceID -1 keeps the flag hidden. The instance is looked up in the main
                // character's equipment store, not in mChar.
                if (equipData.instanceID != -1)
                {
                    EquipInfo equip = Game.GetInstance().home.logicMainChar.myEquip.GetEquip(equipData.instanceID);
                    // instanceID must match an equip held in the main character's store, since the
                    // result is used directly.
                    isEnable = equip.IsCanEvolution();
                }

                spFlagEnable.SetActive(isEnable);
            }
        }

        // 装备设定是否可以直接装备
        private void IsEnableEquip()
        {
            // 主角以外没有装备功能
            if (!isSelf)
            {
                this.spAdd.SetActive(false);
                return;
            }

            // type stays -1 when mChar is the main character's own character and is the soldier
            // type for any other roster character; e.g. a character with soldierType 2 queries
            // GetUnequipedCount(frameIndex, 2).
            int type = -1;
            if ((mChar != null) && (mChar != Game.GetInstance().home.logicMainChar.character))
            {
                type = mChar.charTemplate.soldierType;
            }
            int haveEquipCount = Game.GetInstance().home.logicMainChar.myEquip.GetUnequipedCount(frameIndex, type);

            if (haveEquipCount > 0)
            {
                // When spare equipment fits, the marker is set to full alpha and a ping-pong tween
                // moves it toward 0.6 and back over mAddShineTime, so it pulses.
                spAdd.SetActive(true);

                spAdd.GetComponent<UISprite>().alpha = 1;
                UITweener tw = TweenAlpha.Begin(this.spAdd, mAddShineTime, 0.6f);
                tw.style = UITweener.Style.PingPong;
                tw.method = UITweener.Method.EaseInOut;
            }
            else
            {
                spAdd.SetActive(false);
            }
        }

        /// <summary>
        /// Click handler. For a filled slot with an owned instance it opens the equipment window on
        /// that equip. Otherwise it first checks that the main character holds at least one equip
        /// for this part and owner type, shows a tip and stops when there is none, and else opens
        /// the window with a null equip.
        /// </summary>
        private void OnEquip(GameObject eventObj)
        {
            if (!isSelf)
            {
                return;
            }
            
            EquipInfo equip = null;
            // equip stays null both for an empty slot and for a prototype without an instance, so
            // both cases pass through the availability check below.
            if ((equipData.prototypeID != -1) && (equipData.instanceID != -1))
            {
                equip = Game.GetInstance().home.logicMainChar.myEquip.GetEquip(equipData.instanceID);
            }

            if (equip == null)
            {
                // 判定当前位置是否可以装备
                List<EquipInfo> result = new List<EquipInfo>();
                int type = -1;
                if ((mChar != null) && (mChar != Game.GetInstance().home.logicMainChar.character))
                {
                    type = mChar.charTemplate.soldierType;
                }
                // The owner type follows the same rule as IsEnableEquip: -1 for the main
                // character's own character, the soldier type otherwise.
                Game.GetInstance().home.logicMainChar.myEquip.GetEquipList(out result, frameIndex, type);

                if (result.Count == 0)
                {
                    SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_EQUIPMENT_NO_HAVE"));
                    result.Clear();
                    result = null;
                    return;
                }

                result.Clear();
                result = null;
            }

            // frameIndex and mChar tell the equipment window which slot and character to act on.
            Game.GetInstance().uiEquipment.ShowWithPart(frameIndex, mChar, equip);
        }
    }

    /// <summary>
    /// Controllers for the five left panels; each is built around its content object in
    /// InitComponents and finished in OnWinFinish.
    /// </summary>
    private SUICharacterAttr uiContentAttr = null;
    private SUICharacterTalent uiContentTalent = null;
    private SUICharacterStarup uiContentStarUp = null;
    private SUICharacterStar uiContentStar = null;
    private SUICharacterLvUp uiContentLvUp = null;

    // 切换内容面板
    private GameObject contentChar = null;
    /// <summary>
    /// Left panel roots, compared by reference with GetCurrLeftContent to pick the controller to
    /// show or refresh.
    /// </summary>
    private GameObject contentAttr = null;
    private GameObject contentTalent = null;
    private GameObject contentStarUp = null;
    private GameObject contentStar = null;
    private GameObject contentLvUp = null;

    // 按钮
    private SUIImageButton btnNext = null;
    private SUIImageButton btnPrev = null;

    // 基础
    private UISprite spType = null;
    private GameObject layerStar = null;
    private UILabel labelName = null;
    private UILabel labelType = null;
    private UILabel labelLevel = null;
    private UILabel labelFightValue = null;
    private UILabel labelExp = null;
    private UITexture txChar = null;
	/// <summary>
	/// Shows the ui_char_bg effect texture once PlayCharBg has run.
	/// </summary>
	private UITexture txCharBg = null;
    private UIProgressBar barExp = null;

    // 标签管理
    private GameObject layerContentTab = null;
    /// <summary>
    /// Tab bar whose indices 0 to 4 select attribute, talent, star-up, level-up and star panels;
    /// index 3 is the level-up panel and index 4 the star panel.
    /// </summary>
    private SUIContentTabGroup tabContentGroup = null;

    /// <summary>
    /// Animation played when the model is clicked.
    /// </summary>
    private const string mAnimName = "stand_breath";

    /// <summary>
    /// Character on display; every update method reads it, and ChangeChar replaces it when paging.
    /// </summary>
    private LogicChar mChar = null;
    /// <summary>
    /// Render-texture preview of mChar's model, recreated by UpdateRightModel and removed on hide
    /// and on finish, so it is null between a hide and the next base show end.
    /// </summary>
    private SUIRenderPreviewModel modelChar = null;
    private SUIRenderEffect mEffectCharObject = null;

    // 这里的isSelf字段 表示界面使用状态[查看本方信息]
    // 如果是false则表示[查看对方信息]
    private bool isSelf = false;
    /// <summary>
    /// True when mChar is the player's main character; for own characters it is computed by
    /// instance ID, for other players it is passed in.
    /// </summary>
    private bool isMainChar = false;

    // 装备数据
    private const int mMaxEquipCount = 6;
    /// <summary>
    /// Name shown for another player's character; own characters always use the template name.
    /// </summary>
    private string mCharName = null;

    // 装备栏
    private SUIImageButton btnEquipLvUp = null;
    private UITexture txUp = null;
    /// <summary>
    /// Whole-panel equip level-up effect; its callback 1 runs EffectUpEnd, which hides every
    /// overlay.
    /// </summary>
    private SUIRenderEffect mEffectObject = null;
    /// <summary>
    /// Per-slot equip effect whose single texture is shared by the tx_up overlay of each leveled
    /// slot.
    /// </summary>
    private SUIRenderEffect mEffectEquip = null;
    /// <summary>
    /// Six slot frames in slot order, so list position, equipList index and part number are the
    /// same.
    /// </summary>
    private List<MyFrame> equipFrameList = new List<MyFrame>();

    /// <summary>
    /// Position of mChar in the main character's mCharList, set only while isSelf; paging and the
    /// arrow states are derived from it, and it keeps its last value while another player's
    /// character is shown.
    /// </summary>
    private int currIndex = -1;

    /// <summary>
    /// Creates the star-up dialog widget on first access and reuses it afterwards.
    /// </summary>
    public SUICharacterStarUpDialog mCharacterStarUpDialog
    {
        get
        {

            if (uiCharacterStarUpDialog == null)
            {
                uiCharacterStarUpDialog = SUIMngr.GetInstance().CreateWidget<SUICharacterStarUpDialog>();
            }

            return uiCharacterStarUpDialog;
        }
    }
    private SUICharacterStarUpDialog uiCharacterStarUpDialog = null;

    // char_表示当前玩家信息
    public void ShowWithChar(LogicChar char_)
    {
        this.mChar = char_;
        this.isSelf = true;
        // isSelf is set before the default content is shown, so the panels open with editing,
        // paging and upgrade flags on.
        this.isMainChar = (this.mChar.instanceID == Game.GetInstance().home.logicMainChar.character.instanceID);
        ShowWithDefaultContent();
    }

    public void ShowWithOtherPlayerChar(LogicChar char_, bool isMainChar_, string otherName_)
    {
        this.mChar = char_;
        this.isSelf = false;
        this.isMainChar = isMainChar_;
        // With a null otherName_ the name label shows the character template's name.
        this.mCharName = (otherName_ != null) ? otherName_ : mChar.charTemplate.name;
        ShowWithDefaultContent();
    }

    /// <summary>
    /// Restarts the background effect from its start: enable, stop, bind its texture to the
    /// background widget, then play. Nothing happens when the unit was not created.
    /// </summary>
    public void PlayCharBg()
    {
        if (mEffectCharObject != null)
        {
            mEffectCharObject.Enable();
            mEffectCharObject.Stop();
            txCharBg.gameObject.SetActive(true);
            txCharBg.mainTexture = mEffectCharObject.texture;
            mEffectCharObject.Play();
        }
    }

    /// <summary>
    /// Loads the prefab and wires the components; returns false when loading fails or leaves no
    /// widget instance, and InitComponents runs only after both checks pass.
    /// </summary>
    protected override bool OnWinInit(GameObject parent)
    {
        if (!this.CreateByRes("UI/widgets/ui_character/character_details/ui_character", parent))
        {
            return false;
        }

        if (null == this.wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_character]");
            return false;
        }

		this.InitComponents();

        return true;
    }

    /// <summary>
    /// Finishes the tab group and all five panel controllers and hands every render unit back to
    /// the render-texture manager.
    /// </summary>
    protected override void OnWinFinish()
    {
        tabContentGroup.OnFinish();
        equipFrameList.Clear();
        equipFrameList = null;

        uiContentAttr.OnFinish();
        uiContentTalent.OnFinish();
        uiContentStarUp.OnFinish();
        uiContentStar.OnFinish();
        uiContentLvUp.OnFinish();

        if (modelChar != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(modelChar);
            modelChar = null;
        }

        if (mEffectCharObject != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectCharObject);
            mEffectCharObject = null;
        }

        if (mEffectObject != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectObject);
            mEffectObject = null;
        }

        if (mEffectEquip != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectEquip);
            mEffectEquip = null;
        }
    }

    /// <summary>
    /// Each call refreshes the talent panel if it is current. The model is shown only once
    /// modelChar reports valid: it is enabled, its texture bound, and the enter then stand
    /// animations played; after that txChar is active and later calls return early.
    /// </summary>
    protected override bool OnWinRefresh()
    {
        if (contentTalent == GetCurrLeftContent())
        {
            uiContentTalent.OnRefresh();
        }

        if (txChar.gameObject.activeSelf)
        {
            return true;
        }

        if (modelChar == null)
        {
            return true;
        }else if (modelChar.valid)
        {
            modelChar.Enable();
            txChar.gameObject.SetActive(true);
            txChar.mainTexture = modelChar.texture;
            modelChar.PlayAnim("enter");
            modelChar.PlayAnim("stand");
        }

        return true;
    }

    /// <summary>
    /// Hides the model texture and all level-up overlays, fills the right side from mChar and
    /// restarts the background effect before registering handlers.
    /// </summary>
    protected override void OnWinShowSelf()
    {
        txChar.gameObject.SetActive(false);
        txUp.gameObject.SetActive(false);

        for (int i = 0; i < equipFrameList.Count; ++i)
        {
            UITexture tx = equipFrameList[i].txUp;
            tx.gameObject.SetActive(false);
        }

        UpdateRight();
		PlayCharBg ();

        // UpdateRight set the arrows just above, but they stay hidden until OnWinBaseShowEnd calls
        // UpdatePageBtn again.
        btnNext.gameObject.SetActive(false);
        btnPrev.gameObject.SetActive(false);

        // Each registration here has a matching unregistration with the same handler in
        // OnWinHideSelf; a new message needs both.
        RegisterMsg(UIMsgEnum.GUIDE_TO_NEXT, OnGuide);
        RegisterMsg(UIMsgEnum.SYNC_ITEM, OnSyncItemList);
        RegisterMsg(UIMsgEnum.HERO_SOUL_SPLIT_REPLY, OnSplitCharReply);
        RegisterMsg(UIMsgEnum.SYNC_CHARACTER_UPDATE, OnUpdateChar);

        RegisterMsg(UIMsgEnum.EQUIP_UNEQUIP_REPLY, OnUnequipReply);
        RegisterMsg(UIMsgEnum.EQUIP_LV_UP_FROM_CHAR_REPLY, OnLevelEquipReply);
        RegisterMsg(UIMsgEnum.EQUIP_TO_CHAR_REPLY, OnEquipToCharReply);
        RegisterMsg(UIMsgEnum.TALENT_BUY_REPLY, OnTalentBuyReply);
        RegisterMsg(UIMsgEnum.TALENT_LEVEL_UP_REPLY, OnTalentLevelUpReply);

        RegisterMsg(UIMsgEnum.CHAR_EVOLUTION_REPLY, OnStarUpReply);
        RegisterMsg(UIMsgEnum.HERO_SOUL_GUARD_REFRESH_REPLY, OnStarChangeReply);

        RegisterMsg(UIMsgEnum.ITEM_MAKE_CHAR_LV_UP, OnItemMakeLevelUp);
        RegisterMsg(UIMsgEnum.ITEM_USE_REPLY, OnItemExpUse);
        RegisterMsg(UIMsgEnum.SYNC_HERO_SOUL, OnSyncSoul);

        SUIGuide.GetInstance().ReadyToShow();
    }

    /// <summary>
    /// The preview model is released entirely, so OnWinBaseShowEnd recreates it on the next show,
    /// while the background effect is only disabled and PlayCharBg re-enables it.
    /// </summary>
    protected override void OnWinHideSelf()
    {
        SUIDetailTips.GetInstance().HideSelf();

        if(modelChar != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(modelChar);
            modelChar = null;   
        }

        if (mEffectCharObject != null)
        {
            mEffectCharObject.Disable();
        }

        UnregisterMsg(UIMsgEnum.GUIDE_TO_NEXT, OnGuide);
        UnregisterMsg(UIMsgEnum.SYNC_ITEM, OnSyncItemList);
        UnregisterMsg(UIMsgEnum.HERO_SOUL_SPLIT_REPLY, OnSplitCharReply);
        UnregisterMsg(UIMsgEnum.SYNC_CHARACTER_UPDATE, OnUpdateChar);

        UnregisterMsg(UIMsgEnum.EQUIP_UNEQUIP_REPLY, OnUnequipReply);
        UnregisterMsg(UIMsgEnum.EQUIP_LV_UP_FROM_CHAR_REPLY, OnLevelEquipReply);
        UnregisterMsg(UIMsgEnum.EQUIP_TO_CHAR_REPLY, OnEquipToCharReply);
        UnregisterMsg(UIMsgEnum.TALENT_BUY_REPLY, OnTalentBuyReply);
        UnregisterMsg(UIMsgEnum.TALENT_LEVEL_UP_REPLY, OnTalentLevelUpReply);

        UnregisterMsg(UIMsgEnum.CHAR_EVOLUTION_REPLY, OnStarUpReply);
        UnregisterMsg(UIMsgEnum.HERO_SOUL_GUARD_REFRESH_REPLY, OnStarChangeReply);

        UnregisterMsg(UIMsgEnum.ITEM_MAKE_CHAR_LV_UP, OnItemMakeLevelUp);
        UnregisterMsg(UIMsgEnum.ITEM_USE_REPLY, OnItemExpUse);
        UnregisterMsg(UIMsgEnum.SYNC_HERO_SOUL, OnSyncSoul);
    }

    // movie和dialog切换面板的底部
    protected override void OnWinBaseShowEnd()
    {
        // The model is loaded here rather than in OnWinShowSelf, and OnWinRefresh shows it once it
        // is valid.
        UpdateRightModel();
        UpdatePageBtn();

        CheckGuide();
    }

    // 选中相应的内容时候的操作
    protected override void OnShowLeftContent(GameObject targetContent)
    {
        // Each branch shows a panel, selects the matching tab and toggles the inherited stone and
        // star layers; only the star panel turns the star layer on, and the tab indices match
        // SetContentTabIndex.
        SUIDetailTips.GetInstance().HideSelf();

        if (contentAttr == targetContent)
        {
            uiContentAttr.OnShow(mChar, isSelf, isMainChar);
            tabContentGroup.SetStateIndex(0);
            layerWinStone.SetActive(true);
            layerWinStar.SetActive(false);
        }
        else if (contentTalent == targetContent)
        {
            uiContentTalent.OnShow(mChar, isSelf);
            tabContentGroup.SetStateIndex(1);
            layerWinStone.SetActive(true);
            layerWinStar.SetActive(false);
        }
        else if (contentStarUp == targetContent)
        {
            uiContentStarUp.OnShow(mChar, isSelf);
            tabContentGroup.SetStateIndex(2);
            layerWinStone.SetActive(true);
            layerWinStar.SetActive(false);
        }
        else if (contentStar == targetContent)
        {
            uiContentStar.OnShow(mChar, isSelf);
            tabContentGroup.SetStateIndex(4);
            layerWinStone.SetActive(false);
            layerWinStar.SetActive(true);
        }
        else if (contentLvUp == targetContent)
        {
            // The level-up panel is given no isSelf flag.
            uiContentLvUp.OnShow(mChar);
            tabContentGroup.SetStateIndex(3);
            layerWinStone.SetActive(true);
            layerWinStar.SetActive(false);
        }
    }

    protected override void OnUpdateLeftContent(GameObject targetContent)
    {
        // The panel is picked by what is current, not by targetContent.
        UpdateLeftChange();
    }

    protected override void OnWinLeftSwitchEnd()
    {
        // Guide steps are re-checked only after switching to the star-up or star panel, which hold
        // the buttons some guide steps point at.
        if (contentStarUp == GetCurrLeftContent())
        {
            CheckGuide();
        }
        else if (contentStar == GetCurrLeftContent())
        {
            CheckGuide();
        }
    }

	// -------------------------------------------------------------

    // 初始化界面
	private void InitComponents()
    {
        // 基本按钮
        Transform roleTrans = this.wgInstance.GetComponent<Transform>();
		// Every reference comes from a fixed child path under the prefab root, so a renamed child
		// breaks initialization at that lookup.
		Transform parent = null;

        // 默认功能按钮
        this.btnNext = roleTrans.FindChild("btn_next").gameObject.GetComponent<SUIImageButton>();
        this.btnNext.onBtnClick = OnNext;

        this.btnPrev = roleTrans.FindChild("btn_prev").gameObject.GetComponent<SUIImageButton>();
        this.btnPrev.onBtnClick = OnPrev;
        
        #region 角色信息
        parent = roleTrans.FindChild("content_right");

        // 基础内容
        contentChar = parent.FindChild("content_char").gameObject;
        // contentChar is the only right content and also its default.
        AddRightContent(contentChar);
        SetRightDefaultContent(contentChar);
        spType = parent.FindChild("content_char/layer_name/sp_type_icon").gameObject.GetComponent<UISprite>();
        labelName = parent.FindChild("content_char/layer_name/label_name").gameObject.GetComponent<UILabel>();
        txChar = parent.FindChild("content_char/layer_body/tx_char").gameObject.GetComponent<UITexture>();
		txCharBg = parent.FindChild("content_char/layer_body/tx_char_bg").gameObject.GetComponent<UITexture>();

        SUIImageButton btnChar = txChar.gameObject.GetComponent<SUIImageButton>();
        btnChar.onBtnClick = OnPlayAnim;

        layerStar = parent.FindChild("content_char/layer_body/layer_star").gameObject;
        labelType = parent.FindChild("content_char/layer_body/layer_type/label_type").gameObject.GetComponent<UILabel>();

        // 按压兵种后显示兵种信息
        UIEventListener listener = parent.FindChild("content_char/layer_body/layer_type").gameObject.GetComponent<UIEventListener>();
        listener.onPress = OnPressType;

        // 按住模型进行模型拖拽
        UIEventListener.Get(txChar.gameObject).onDrag = OnDragAnim;

        // 等级信息
        Transform levelTrans = parent.FindChild("content_char/layer_info");
        labelLevel = levelTrans.FindChild("label_level").gameObject.GetComponent<UILabel>();
        labelFightValue = levelTrans.FindChild("label_fightValue").gameObject.GetComponent<UILabel>();
        labelExp = levelTrans.FindChild("bar_exp/label_exp").gameObject.GetComponent<UILabel>();
        barExp = levelTrans.FindChild("bar_exp").gameObject.GetComponent<UIProgressBar>();

        // 右侧的操作按钮
        layerContentTab = parent.FindChild("content_char/layer_tab_content").gameObject;
        // The tab group is drawn ten depth units above the content_char panel; e.g. a panel depth
        // of 5 gives the tabs depth 15.
        int depth = parent.FindChild("content_char").gameObject.GetComponent<UIPanel>().depth;

        tabContentGroup = new SUIContentTabGroup(layerContentTab, SetContentTabIndex, depth + 10, UI_TAB_GROUP_TYPE.IN_BUTTON);

        // 装备相关行为
        Transform layerEquipTrans = parent.FindChild("content_char/layer_equip");
        txUp = layerEquipTrans.FindChild("tx_up").gameObject.GetComponent<UITexture>();

        // 查找装备框
        for (int i = 0; i < mMaxEquipCount; ++i)
        {
            // Frames are children named 0 to 5, so child name, list position and frameIndex all
            // agree.
            Transform tfMyFrame = layerEquipTrans.FindChild(i.ToString());
            MyFrame myFrame = new MyFrame(tfMyFrame.gameObject, i);
            equipFrameList.Add(myFrame);
        }
        this.btnEquipLvUp = layerEquipTrans.FindChild("btn_level_up").gameObject.GetComponent<SUIImageButton>();
        this.btnEquipLvUp.onBtnClick = OnEquipLvUp;

        #endregion

        #region 左半面八面玲珑
        parent = roleTrans.FindChild("content_left");

        // 基础内容
        contentAttr = parent.FindChild("content_attribute").gameObject;
        AddLeftContent(contentAttr);
        uiContentAttr = new SUICharacterAttr(contentAttr);
        // The attribute panel is the default left content.
        SetLeftDefaultContent(contentAttr);

        contentTalent = parent.FindChild("content_talent").gameObject;
        AddLeftContent(contentTalent);
        uiContentTalent = new SUICharacterTalent(contentTalent);

        contentStarUp = parent.FindChild("content_starup").gameObject;
        AddLeftContent(contentStarUp);
        uiContentStarUp = new SUICharacterStarup(contentStarUp);

        contentStar = parent.FindChild("content_star").gameObject;
        AddLeftContent(contentStar);
        uiContentStar = new SUICharacterStar(contentStar);

        contentLvUp = parent.FindChild("content_lvup").gameObject;
        AddLeftContent(contentLvUp);
        uiContentLvUp = new SUICharacterLvUp(contentLvUp);
        #endregion

        // Effects are created once per window and afterwards only enabled or disabled, while the
        // model is recreated for each character.
        mEffectObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_equip_lv_up");
        mEffectEquip = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("zhuang_bei_qiang_hua_ui");
        // Callback 1 of the equip level-up effect runs EffectUpEnd.
        mEffectObject.SetCallback(1, EffectUpEnd);
        
		mEffectCharObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_char_bg");
    }

    // 标签按钮点击的时候触发
    // 标签按钮转换
	private bool SetContentTabIndex(int index)
    {
        // Maps a tab index to a left panel; any other index switches nothing but still returns
        // true.
        if (index == 0)
        {
            // 基础属性
            SwitchLeftContent(contentAttr);
        }
        else if(index == 1)
        {
            // 天赋系统
            SwitchLeftContent(contentTalent);
        }
        else if (index == 2)
        {
            // 升星系统
            SwitchLeftContent(contentStarUp);
        }
        else if (index == 3)
        {
            // 装备强化
            SwitchLeftContent(contentLvUp);
        }
        else if (index == 4)
        {
            // 占星系统
            SwitchLeftContent(contentStar);
        }

        return true;
    }

    /// <summary>
    /// Hides the shared and per-slot overlays and disables both equip effects, undoing what
    /// OnLevelEquipReply turned on.
    /// </summary>
    private void EffectUpEnd()
    {
        txUp.gameObject.SetActive(false);

        for (int i = 0; i < equipFrameList.Count; ++i)
        {
            UITexture tx = equipFrameList[i].txUp;
            tx.gameObject.SetActive(false);
        }

        if (mEffectObject != null)
        {
            mEffectObject.Disable();
        }

        if (mEffectEquip != null)
        {
            mEffectEquip.Disable();
        }
    }

    private void UpdateRight()
    {
        // For own characters it first finds mChar's position in mCharList by instance ID; if the
        // character is not in the list, currIndex keeps its previous value.
        if (isSelf)
        {
            // 查找当前武将下标
            List<LogicChar> sortedChars = Game.GetInstance().home.logicMainChar.mCharList;
            for (int i = 0; i < sortedChars.Count; i++)
            {
                if (mChar.instanceID == sortedChars[i].instanceID)
                {
                    this.currIndex = i;
                    break;
                }
            }
        }

        // Base info, equipment, changing values and then arrows, which read the currIndex found
        // above.
        UpdateRightBase();
        UpdateRightEquip();
        UpdateRightChange();

        UpdatePageBtn();
    }

	// 切換人物信息
	private void ChangeChar(int index)
    {
        // Paging only works on the player's own roster.
        if (!isSelf)
        {
            return;
        }

        // 查找当前武将下标
        List<LogicChar> sortedChars = Game.GetInstance().home.logicMainChar.mCharList;
        // Out-of-range indices are clamped, so paging past an end shows the first or last
        // character again; e.g. -1 becomes 0, and 5 with five characters becomes 4. With an empty
        // list the clamp gives -1 and the indexer throws.
        if (index < 0)
        {
            index = 0;
        }
        else if (sortedChars.Count <= index)
        {
            index = sortedChars.Count - 1;
        }

        mChar = sortedChars[index];
        isMainChar = (mChar.instanceID == Game.GetInstance().home.logicMainChar.character.instanceID);

        // Order matters: UpdateRight sets currIndex and the right side, the current left panel is
        // then re-shown for the new mChar, and the model is swapped last.
        UpdateRight();
        OnShowLeftContent(GetCurrLeftContent());
        UpdateRightModel();
    }

    // 载入武将模型
    private void UpdateRightModel()
    {
        // The texture stays hidden until OnWinRefresh sees the new unit become valid, and the old
        // unit is removed before the new one is added, so only one preview model is held.
        this.txChar.gameObject.SetActive(false);
        if (modelChar != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(modelChar);
        }

		modelChar = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderPreviewModel>(mChar.charTemplate.charModel);
	}

    // 渲染右侧基础信息
    private void UpdateRightBase()
    {
        // Other players' characters show mCharName, own ones the template name.
        string name = isSelf ? mChar.charTemplate.name : mCharName;
        this.labelName.text = name;
        this.spType.spriteName = string.Format("soldier_{0}", mChar.charTemplate.soldierType);
        // characterType indexes LogicDef.CHAR_TYPE_TEXT to get a text key, so it must lie within
        // that array.
        this.labelType.text = DataMngr.GetText(LogicDef.CHAR_TYPE_TEXT[mChar.charTemplate.characterType]);
    }

    // 渲染右侧装备
    private void UpdateRightEquip()
    {
        // Every slot is rebuilt from mChar, which also re-evaluates add markers and upgrade flags.
        for (int i = 0; i < equipFrameList.Count; ++i)
        {
            MyFrame myFrame = equipFrameList[i];
            myFrame.SetInfo(mChar, isSelf);
        }
        this.btnEquipLvUp.gameObject.SetActive(isSelf);
    }

    // 渲染右侧信息变化
    private void UpdateRightChange()
    {
        labelFightValue.text = mChar.fightScore.ToString();
        SUITools.SetCharStar(layerStar, mChar.charTemplate, true);

        this.labelLevel.text = mChar.level.ToString();
        this.labelExp.text = string.Format("{0}/{1}", mChar.exp, mChar.levelUpExp);
        // The cast makes the division fractional; e.g. exp 30 of levelUpExp 120 sets the bar to
        // 0.25. A levelUpExp of 0 gives infinity or NaN rather than an exception.
        this.barExp.value = (float)mChar.exp / mChar.levelUpExp;

        UpdateRightEnableFlag();
    }

    // 设定可用的指示
    private void UpdateRightEnableFlag()
    {
        // 自己才有也用指示器
        if (!isSelf)
        {
            // Other players' characters show no tab flags.
            this.tabContentGroup.ClearEnableFlag();
            return;
        }

        // Flags go on tabs 1 (talent), 2 (star-up) and 3 (level-up); tabs 0 and 4 never get one
        // here.
        this.tabContentGroup.SetEnableFlag(1, this.mChar.IsTalentAdd());
        this.tabContentGroup.SetEnableFlag(2, this.mChar.IsCanEvolution());
        this.tabContentGroup.SetEnableFlag(3, this.mChar.IsUseExpItem());
    }

    // 渲染左侧信息变化
    private void UpdateLeftChange()
    {
        // Refreshes whichever left panel is current with mChar's data and reselects its tab, using
        // the same index mapping as OnShowLeftContent; the attribute panel refreshes without being
        // given mChar.
        if (contentAttr == GetCurrLeftContent())
        {
            uiContentAttr.UpdateChange();
            tabContentGroup.SetStateIndex(0);
        }
        else if (contentTalent == GetCurrLeftContent())
        {
            uiContentTalent.UpdateData(mChar, isSelf);
            tabContentGroup.SetStateIndex(1);
        }
        else if (contentStarUp == GetCurrLeftContent())
        {
            uiContentStarUp.UpdateData(mChar, isSelf);
            tabContentGroup.SetStateIndex(2);
        }
        else if (contentStar == GetCurrLeftContent())
        {
            uiContentStar.UpdateData(mChar, isSelf);
            tabContentGroup.SetStateIndex(4);
        }
        else if (contentLvUp == GetCurrLeftContent())
        {
            uiContentLvUp.UpdateData(mChar);
            tabContentGroup.SetStateIndex(3);
        }
    }

    // 右侧箭头的显示、当前选中第一个武将的时候，获取最后一个武将的时候 左边部分不可选
    // 当前选择最后一个武将的时候 右边部分不可选
    private void UpdatePageBtn()
    {
        if (!isSelf)
        {
            btnNext.gameObject.SetActive(false);
            btnPrev.gameObject.SetActive(false);
            return;
        }
        else
        {
            btnNext.gameObject.SetActive(true);
            btnPrev.gameObject.SetActive(true);
        }

        // 查找当前武将下标
        List<LogicChar> pageChars = Game.GetInstance().home.logicMainChar.mCharList;

        // e.g. with four characters and currIndex 0, Prev is disabled and Next enabled; at
        // currIndex 3 only Prev is enabled.
        btnPrev.isEnabled = (0 < currIndex) ? (true) : (false);
        btnNext.isEnabled = (currIndex < pageChars.Count - 1) ? (true) : (false);
    }

    // 装备可以一键，却没有达到可以一键的项目
    private bool CheckEquipLevelUp()
    {
        // Returns true only if the character wears at least one equip instance, at least one of
        // them is below max level and at least one has enough stones for its next level. The two
        // flags are set independently, so an equip at max level that has enough stones still sets
        // the second one.
        if(!isSelf)
        {
            return false;
        }

        bool anyBelowMaxLevel = false;
        bool anyHasEnoughStones = false;

        // 计算有多达装备
        int haveEquipCount = 0;
        for (int i = 0; i < mChar.equipList.Count; i++)
        {
            if (mChar.equipList[i].instanceID != -1)
            {
                haveEquipCount++;

                EquipInfo equip = Game.GetInstance().home.logicMainChar.myEquip.GetEquip(mChar.equipList[i].instanceID);
                if (!equip.IsMaxRoleLevel())
                {
                    anyBelowMaxLevel = true;
                }

                // upData is the data for the equip's current level; when there is none, both
                // counts stay 0 and the stone check passes for that equip.
                EquipUpTable.LevelData upData = equip.template.upTempalte.GetLevelData(equip.level);
                int upStoneCount = 0;
                int myStoneCount = 0;

                if (upData != null)
                {
                    upStoneCount = upData.consumeItemCount;
                    ItemInfo itemInfo = Game.GetInstance().home.logicMainChar.myItem.GetItem(upData.consumeItem.prototypeID);
                    if (itemInfo != null)
                    {
                        myStoneCount = itemInfo.count;
                    }
                }

                // e.g. a step that needs 5 stones while the store holds 3 sets no flag; with 5 or
                // more the flag is set.
                if (myStoneCount >= upStoneCount)
                {
                    anyHasEnoughStones = true;
                }
            }
        }

        // Checks run in order: no equip, then all at max level, then too few stones, which opens
        // the quick purchase for equip stones instead of a tip.
        if (haveEquipCount == 0)
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_CHAR_NO_EQUIP_QIANGHUA"));
            return false;
        }

        if (!anyBelowMaxLevel)
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_EQUIP_MAX"));
            return false;
        }
        else if(!anyHasEnoughStones)
        {
            SUIEasyPay.GetInstance().EasyEquipStone();
            return false;
        }

        return true;
    }

    // 装备强化需要消耗物品
    private void OnEquipLvUp(GameObject obj)
    {
        if(!isSelf)
        {
            return;
        }

        if(!CheckEquipLevelUp())
        {
            return;
        }

        // OnLevelEquipReply hides the waiting overlay when the reply arrives.
        SUIWaiting.GetInstance().ShowSelf();
        UILogic.GetInstance().EquipImproveFromChar(mChar.instanceID);
    }

    // 播放武将拖到和动画效果
    private void OnPlayAnim(GameObject obj)
    {
        if (modelChar != null && modelChar.valid)
        {
            modelChar.PlayAnim(mAnimName);
        }
    }

    private void OnNext(GameObject obj)
    {
        if (!isSelf)
        {
            return;
        }

        // ChangeChar clamps the index, so this stays on the last character.
        ChangeChar(this.currIndex + 1);
    }

    private void OnPrev(GameObject obj)
    {
        if (!isSelf)
        {
            return;
        }

        ChangeChar(this.currIndex - 1);
    }

    private void OnUpdateChar(object param, Subject subject)
    {
        // A character sync refreshes the changing values and the current left panel; name,
        // equipment and model stay as they are.
        UpdateRightChange();
        UpdateLeftChange();
    }

    // 请求取消装备的回报
    private void OnUnequipReply(object param, Subject subject)
    {
        UpdateRightEquip();
    }

    private void OnLevelEquipReply(object param, Subject subject)
    {
        // The overlay is hidden first so it closes even when nothing was leveled. parts lists
        // leveled slot indices, and an empty list ends here with no effects.
        SUIWaiting.GetInstance().HideSelf();
        EquipLevelUpAllReply msg = (EquipLevelUpAllReply)param;
        if(msg.parts.Count == 0)
        {
            return;
        }

        UpdateRightEquip();
        // The shared effect restarts from its start with its texture on txUp, and its callback
        // later runs EffectUpEnd.
        if(mEffectObject != null)
        {
            mEffectObject.Enable();
            mEffectObject.Stop();
            txUp.gameObject.SetActive(true);
            txUp.mainTexture = mEffectObject.texture;
            mEffectObject.Play();

            SUISound.PlaySound("ui/ui_effect_duanzaomax");
        }

        if (mEffectEquip != null)
        {
            mEffectEquip.Enable();
            mEffectEquip.Stop();

            // A slot overlay is shown only when its index appears in msg.parts; e.g. parts {0, 3}
            // light slots 0 and 3, hide the other four, and both show the same effect texture.
            for (int i = 0; i < equipFrameList.Count; ++i)
            {
                UITexture tx = equipFrameList[i].txUp;

                bool bFind = false;
                for (int j = 0; j < msg.parts.Count; ++j)
                {
                    if (i == msg.parts[j])
                    {
                        bFind = true;
                        break;
                    }
                }

                if(bFind)
                {
                    tx.gameObject.SetActive(true);
                    tx.mainTexture = mEffectEquip.texture;
                }
                else
                {
                    tx.gameObject.SetActive(false);
                }
            }

            mEffectEquip.Play();
        }
    }

    // 装备会穿后装备位置应该做的变化
    private void OnEquipToCharReply(object param, Subject subject)
    {
        UpdateRightEquip();
    }

    // 武将转生的接收内容
    private void OnSplitCharReply(object param, Subject subject)
    {
        // Shows the hero souls obtained from the reply, then moves to the next roster position; at
        // the last position ChangeChar's clamp keeps the last character.
        SUIWaiting.GetInstance().HideSelf();

        // 请求奖励信息
        HeroSoulSplitReply msg = (HeroSoulSplitReply)param;
        DropsObjectTable.Template template = new DropsObjectTable.Template();
        template.heroSoulTemplate = DataMngr.GetHeroSoulTemplate(msg.prototypeID);
        template.objType = (int)DropsObjectTable.OBJ_TYPE.OBJ_HERO_SOUL;
        Game.GetInstance().uiObtain.ShowWithItemTemp(template, msg.count, SUIObtainType.HUODE_JIANGHUN);

        ChangeChar(currIndex + 1);
    }

    // 购买天赋回报
    private void OnTalentBuyReply(object param, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();
        SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_TALENT_BUY_CHENGGONG"));
    }

    // 天赋转生
    private void OnTalentLevelUpReply(object param, Subject subject)
    {
        // The overlay is hidden before the checks, so it closes even when the reply belongs to
        // another panel or character.
        SUIWaiting.GetInstance().HideSelf();

        if (contentTalent != GetCurrLeftContent())
        {
            return;
        }

        TalentLevelUpReply reply = (TalentLevelUpReply)param;

        // Ignored when the user has paged to another character since the request.
        if (mChar.instanceID != reply.charInstanceID)
        {
            return;
        }

        uiContentTalent.PlayTalentLevelUp(reply.subitemIndex);
    }

    // 武将升阶回报
    private void OnStarUpReply(object param, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        SUISound.PlaySound("ui/ui_effect_jinjie");
        // The dialog is created lazily by mCharacterStarUpDialog, and the model is then reloaded
        // from mChar's template.
        this.mCharacterStarUpDialog.ShowWithNewData(this.mChar);
        UpdateRightModel();
    }

    private void OnStarChangeReply(object param, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        if (contentStar != GetCurrLeftContent())
        {
            return;
        }

        HeroSoulGuardRefreshReply reply = (HeroSoulGuardRefreshReply)param;

        if (mChar.instanceID != reply.charInstanceID)
        {
            return;
        }

        // The reply position is shifted down by one, so soulGuardPos 1 plays the change on star
        // index 0.
        uiContentStar.PlayStarChange(reply.soulGuardPos - 1);
    }

    private void OnItemMakeLevelUp(object param, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        // The level-up animation plays only while that panel is current; the overlay closes either
        // way.
        if (contentLvUp != GetCurrLeftContent())
        {
            return;
        }

        uiContentLvUp.PlayLevelUp();
    }

    private void OnItemExpUse(object param, Subject subject)
    {
        SUIWaiting.GetInstance().HideSelf();

        // The use animation plays only while the level-up panel is current; the overlay closes
        // either way.
        if (contentLvUp != GetCurrLeftContent())
        {
            return;
        }

        uiContentLvUp.PlayUse();
    }

    private void OnDragAnim(GameObject o, Vector2 delta)
    {
        if (modelChar != null && modelChar.valid)
        {
            // The rotation amount is the negated horizontal drag; vertical drag is ignored.
            modelChar.Rot(-delta.x);
        }
    }

    private void OnPressType(GameObject obj, bool isPress)
    {
        if (isPress)
        {
            UIWidget widget = obj.GetComponent<UIWidget>();
            // While pressed, the tip is placed half the widget's size plus 10 up and right of it;
            // e.g. a 100 by 40 widget at local (0, 0) gives the tip anchor (60, 30). Width and
            // height are ints, so halves are rounded down.
            float posX = obj.transform.localPosition.x + widget.width / 2 + 10;
            float posY = obj.transform.localPosition.y + widget.height / 2 + 10;
            Vector3 posTips = new Vector3(posX, posY, obj.transform.localPosition.z);

            // CHAR_TYPE_TIPS_TEXT is indexed by characterType, like CHAR_TYPE_TEXT in
            // UpdateRightBase.
            string text = DataMngr.GetText(LogicDef.CHAR_TYPE_TIPS_TEXT[mChar.charTemplate.characterType]);
            SUIDetailTips.GetInstance().ShowMsgDetailTips(obj, posTips, text, DetailTipsTweenType.Auto);
        }
        else
        {
            // 目前无差别，全部隐藏
            SUIDetailTips.GetInstance().HideSelf();
        }
    }

    // 武器的强化物品发生变化的时候
    private void OnSyncItemList(object eventParam, Subject subject)
    {
        // Item changes refresh only the star-up and level-up panels, and only the one that is
        // current.
        if (contentStarUp == GetCurrLeftContent())
        {
            uiContentStarUp.UpdateData(mChar, isSelf);
        }
        else if (contentLvUp == GetCurrLeftContent())
        {
            uiContentLvUp.UpdateData(mChar);
        }
    }

    private void OnSyncSoul(object eventParam, Subject subject)
    {
        if (contentStarUp == GetCurrLeftContent())
        {
            uiContentStarUp.UpdateData(mChar, isSelf);
        }
    }

    // 检查新手引导
    private void CheckGuide()
    {
        // While the fresh guide group is incomplete, the first uncompleted step in a fixed order
        // is shown on its target: first equip slot, close button, star-up tab, star-up button,
        // close button again. Else, if the star group is incomplete and its opening step is open,
        // its steps target the star tab and then two areas around the star panel's buttons. In
        // every other case the guide hides.
        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH))
        {
            if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击武器框"))
            {
                // equipFrameList[0] is the frame built from child 0.
                SUIGuide.GetInstance().ShowWithTouchUI("引导_点击武器框", equipFrameList[0].btnEquip.gameObject, SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
            }
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_关闭武将界面1"))
            {
                SUIGuide.GetInstance().ShowWithTouchUI("引导_关闭武将界面1", btnWinClose.gameObject, SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
            }
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击去升星标签"))
            {
                SUIGuide.GetInstance().ShowWithTouchUI("引导_点击去升星标签", tabContentGroup.GetTabBtn(2), SUIGuide.GUIDE_TEXT_POS.TOP_LEFT);
            }
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击升星按钮"))
            {
                SUIGuide.GetInstance().ShowWithTouchUI("引导_点击升星按钮", uiContentStarUp.btnStarUp.gameObject, SUIGuide.GUIDE_TEXT_POS.TOP_RIGHT);
            }
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_关闭武将界面2"))
            {
                SUIGuide.GetInstance().ShowWithTouchUI("引导_关闭武将界面2", btnWinClose.gameObject, SUIGuide.GUIDE_TEXT_POS.BOTTOM_LEFT);
            }
            else
            {
                SUIGuide.GetInstance().HideSelf();
            }
        }
        else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_CHAR_STAR) && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_占星开启"))
        {
            if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_选择占星"))
            {
                SUIGuide.GetInstance().ShowWithTouchUI("引导_选择占星", tabContentGroup.GetTabBtn(4), SUIGuide.GUIDE_TEXT_POS.TOP_RIGHT);
            }
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_告知用户如何更换星宿"))
            {
                GameObject showTarget = uiContentStar.btnChange.gameObject;
                // These two steps describe an area at the button's world position through
                // ShowWithDesUIDetial instead of asking for a touch on it.
                SUIGuide.GetInstance().ShowWithDesUIDetial("引导_告知用户如何更换星宿", showTarget.transform.position, 200, 80, SUIGuide.GUIDE_TEXT_POS.TOP_RIGHT, 0);
            }
            else if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_告知用户如何升级星宿"))
            {
                GameObject showTarget = uiContentStar.btnLvUp.gameObject;
                SUIGuide.GetInstance().ShowWithDesUIDetial("引导_告知用户如何升级星宿", showTarget.transform.position, 200, 80, SUIGuide.GUIDE_TEXT_POS.TOP_RIGHT, 0);
            }
            else
            {
                SUIGuide.GetInstance().HideSelf();
            }
        }
        else
        {
            SUIGuide.GetInstance().HideSelf();
        }
    }

    private void OnGuide(object eventParam, Subject subject)
    {
        // Guide state is re-checked only when one of the two named steps is reported; other
        // notifications are ignored here.
        MyGuide.GuideNotify notify = (MyGuide.GuideNotify)eventParam;

        if (notify.m_curGuideIdx == "引导_点击升星结果" || notify.m_curGuideIdx == "引导_告知用户如何更换星宿")
        {
            CheckGuide();
        }
    }
}
