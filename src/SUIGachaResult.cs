/*
 * Shows the result of a summon: a bulb effect plays first, and when it ends the screen reveals
 * either a new character (3D model, name, stars) or a number of character souls. ShowWithResult
 * stores the result and calls ShowSelf; OnShowSelf hides the content and starts the bulb effect;
 * its end callback, EffectGachaEnd, picks ShowChar or ShowSoul from soulNum. ShowChar only
 * requests the preview model, so OnRefresh waits until the model is valid before it shows the
 * model texture and plays its entry animations. Hiding releases the model but only disables the
 * three effects, which are created once and removed in OnFinish.
 */
using UnityEngine;
/// <summary>
/// 召唤结果.
/// </summary>
//------------------------------------------------------------------------
class SUIGachaResult : SUIWidget
{
    /// <summary>
    /// Idle animation replayed when the player taps the model.
    /// </summary>
    const string mAnimName = "stand_breath";

    /// <summary>
    /// Duration in seconds of the scale tween that pops the soul layer in.
    /// </summary>
    const float soulShowTime = 0.2f;   //魂魄弹出动画时间
    /// <summary>
    /// Starting scale of that tween, used instead of exactly zero.
    /// </summary>
    const float soulFrom = 0.0001f;    //魂魄弹出最小值

    //--------------------------------------
    GameObject layerContent;        //内容层.
    GameObject layerStar;           //星级层.

    UITexture txGacha;              //资源UI灯炮.

    SUIImageButton btnGacha;        //召唤.
    SUIImageButton btnGachaCenter;  //召唤 魂魄.
    SUIImageButton btnDetail;       //武将详情.

    UILabel labelName;              //名字.
    UISprite spType;                //兵种.

    GameObject layerChar;           //武将层.
    UITexture txChar;               //武将资源.
    UITexture txCharBg;             //武将背景.

    GameObject layerSoul;           //魂魄层.
    UISprite spIcon;                //图标.
    UISprite spFrame;               //框.
    UILabel labelSoulNum;           //魂魄个数.
    UILabel labelSoulTip;           //魂魄提示语.
    UITexture txSoulFrame;          //魂魄框.
    //--------------------------------------
    long charInstanceID = -1;       //武将实例Id
    /// <summary>
    /// -1 marks a character result; any other value makes EffectGachaEnd show the soul layer with
    /// this count.
    /// </summary>
    int soulNum = -1;               //魂魄个数.
    int soulPID = -1;               //魂魄Id.
    bool isAutoSplit = false;       //自动分解.
    //--------------------------------------
    SUIRenderEffect mEffectGachaObject;     //灯泡特效.
    SUIRenderEffect mEffectCharObject;         //武将背景.
    SUIRenderEffect mEffectSoulObject;     //魂魄背景.

    SUIRenderPreviewModel modelChar;        //武将模型.
    HeroSoulTable.Template soulTemplate = null; //魂魄模版
    //--------------------------------------
    public void ShowWithResult(long charInstanceID_, int soulNum_, int soulPID_, bool isAutoSplit_)
    {
        // All four values are overwritten on each call, so nothing from a previous result carries
        // over; soulTemplate is cleared and is filled again only by ShowSoul.
        charInstanceID = charInstanceID_;
        soulNum = soulNum_;
        soulPID = soulPID_;
        isAutoSplit = isAutoSplit_;
        soulTemplate = null;
        ShowSelf();
    }

    protected override bool OnInit(GameObject parent)
    {
        //create widget.
        if (!CreateByRes("UI/widgets/ui_gacha/ui_gacha_result", parent))
        {
            return false;
        }
        if (null == wgInstance)
        {
            // The log message says "profeb"; it is kept as written.
            Debug.LogError("not found widget profeb [ui_gacha_result]");
            return false;
        }
        
        //get components.
        InitComponents();
        //move to center
        MoveToCenter();
        SetDepth(UI_LAYER_SPECIAL);
        DontDestroyOnLoad(wgInstance);    //切换场景不销毁
        SUITools.SetLabelLocalization(wgInstance.transform);
        // The widget starts hidden and becomes visible only through ShowSelf.
        NGUITools.SetActive(wgInstance, false);

        return true;
    }

    //销毁UI.
    protected override void OnFinish()
    {
        // Effects and the model are registered with the shared render-texture manager, so they
        // must be removed there, not just dropped, when the widget is destroyed.
        if (mEffectGachaObject != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectGachaObject);
            mEffectGachaObject = null;
        }
        
        if (mEffectCharObject != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectCharObject);
            mEffectCharObject = null;
        }

        if (mEffectSoulObject != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectSoulObject);
            mEffectSoulObject = null;
        }

        if (modelChar != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(modelChar);
            modelChar = null;
        }
    }

    //刷新UI显示.
    //返回false 已经执行过一次刷新. 内部脏,不需要再次刷新.
    //返回true  外界需要 调用刷新.
    protected override bool OnRefresh()
    {
        // Once the model texture is visible the refresh work is done and is not repeated.
        if (txChar.gameObject.activeSelf)
        {
            return true;
        }

        //wait file loading
        if (modelChar == null)
            return true;

        // The model loads asynchronously; until valid is true the model texture stays hidden and
        // only the panel is rebuilt, and this method returns true on every path.
        if (modelChar.valid)
        {
            //model is active.
            modelChar.Enable();
            txChar.gameObject.SetActive(true);

            //update texure.
            txChar.mainTexture = modelChar.texture;
            // "enter" is requested first, then "stand".
            modelChar.PlayAnim("enter");
            modelChar.PlayAnim("stand");
        }
        
        RebuildPanel();

        return true;
    }

    //显示触发函数.
    protected override void OnShowSelf()
    {
        SUISound.PlaySound("ui/ui_effect_zhaomu");
        
        layerContent.SetActive(false);
        // Everything is hidden so nothing from the previous result shows while the bulb effect
        // plays; the content returns only in EffectGachaEnd.
        txChar.gameObject.SetActive(false);
        txGacha.gameObject.SetActive(false);
        txCharBg.gameObject.SetActive(false);
        txSoulFrame.gameObject.SetActive(false);

        //show
        SUIMask.GetInstance(UI_LAYER_SPECIAL).ShowOnMaskTouch(true, wgInstance, null);
        PlayGacha();
    }

    protected override void OnHideSelf()
    {
        // soulNum is reset to 0, not -1, so the next result must come through ShowWithResult to
        // show a character again.
        soulNum = 0;
        soulPID = -1;
        charInstanceID = -1;
        soulTemplate = null;

        // The model is released because ShowChar creates a new one for each result, while the
        // effects are only disabled so PlayGacha and the other Play methods can reuse them.
        if (modelChar != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(modelChar);
            modelChar = null;
        }

        if (mEffectGachaObject != null)
        {
            mEffectGachaObject.Disable();
        }
        if (mEffectCharObject != null)
        {
            mEffectCharObject.Disable();
        }
        if (mEffectSoulObject != null)
        {
            mEffectSoulObject.Disable();
        }
        txGacha.gameObject.SetActive(false);

        //hide
        SUIMask.GetInstance(UI_LAYER_SPECIAL).hide(wgInstance);
    }

    //---------------------------------------------------------------------------
    //获得实例组件.
    void InitComponents()
    {
        // Each lookup assumes the prefab's child paths exist; a missing child makes the chain
        // throw here during OnInit.
        txGacha = wgInstance.transform.Find("txGacha").GetComponent<UITexture>();
        layerContent = wgInstance.transform.Find("content_main").gameObject;
        layerStar = layerContent.transform.Find("layer_star").gameObject;

        btnGacha = layerContent.transform.Find("btn_gacha").gameObject.GetComponent<SUIImageButton>();
        // Both summon buttons share OnGacha; ShowChar shows btnGacha and ShowSoul shows
        // btnGachaCenter, so only one is visible at a time.
        btnGacha.onBtnClick = OnGacha;
        btnGachaCenter = layerContent.transform.Find("btn_gacha_center").gameObject.GetComponent<SUIImageButton>();
        btnGachaCenter.onBtnClick = OnGacha;
        btnDetail = layerContent.transform.Find("btn_detail").gameObject.GetComponent<SUIImageButton>();
        btnDetail.onBtnClick = OnCharDetail;

        labelName = layerContent.transform.Find("layer_title/label_name").gameObject.GetComponent<UILabel>();
        spType = layerContent.transform.Find("layer_title/sp_type_icon").gameObject.GetComponent<UISprite>();


        layerChar = layerContent.transform.Find("layer_char").gameObject;
        txCharBg = layerContent.transform.Find("layer_char/tx_char_bg").gameObject.GetComponent<UITexture>();
        txChar = layerContent.transform.Find("layer_char/tx_char").gameObject.GetComponent<UITexture>();
        //注册UI事件.
        SUIImageButton tempBtnChar = txChar.gameObject.GetComponent<SUIImageButton>();
        tempBtnChar.onBtnClick = OnPlayAnim;
        // A tap on the model replays the idle animation and a drag turns it.
        UIEventListener.Get(txChar.gameObject).onDrag = OnDragAnim;

        layerSoul = layerContent.transform.Find("layer_soul").gameObject;
        spIcon = layerSoul.transform.Find("sp_icon").GetComponent<UISprite>();
        spFrame = layerSoul.transform.Find("sp_frame").GetComponent<UISprite>();
        labelSoulNum = layerSoul.transform.Find("label_num").GetComponent<UILabel>();
        labelSoulTip = layerSoul.transform.Find("label_soul_tip").GetComponent<UILabel>();
        txSoulFrame = layerSoul.transform.Find("tx_soul_bg").gameObject.GetComponent<UITexture>();
        UIEventListener tempBtnFrame = spFrame.gameObject.GetComponent<UIEventListener>();
        tempBtnFrame.onPress = OnPressItem;

        mEffectGachaObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("chou_jiang_ui");
        // This callback drives the reveal: EffectGachaEnd runs when the bulb effect reaches
        // T0_END.
        mEffectGachaObject.SetCallback(SUIRenderEffect.TRIGGER_ID.T0_END, EffectGachaEnd);
        mEffectCharObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_char_bg");
        mEffectSoulObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_item_frame_reward");
    }

    //---------------------------------------------------------------------------
    //显示召唤结果.
    void ShowChar()
    {
        btnDetail.gameObject.SetActive(true);
        btnGacha.gameObject.SetActive(true);
        btnGachaCenter.gameObject.SetActive(false);
        layerChar.SetActive(true);
        layerSoul.SetActive(false);

        LogicChar logicChar = null;
        // The character must already be in the home character dictionary; if not, the error is
        // logged and the name, stars and model are left unset, so OnRefresh keeps waiting on a
        // null model.
        if (!Game.GetInstance().home.logicCharDict.TryGetValue(charInstanceID, out logicChar))
        {
            Debug.LogError("invalid instance id: " + charInstanceID);
            return;
        }
        CharTable.Template charTemplate = logicChar.charTemplate;

        labelName.text = charTemplate.name;
        spType.spriteName = string.Format("soldier_{0}", charTemplate.soldierType);
        SUITools.SetCharStar(layerStar, charTemplate, true);

        //model
        PlayCharBg();
        // The model texture stays hidden until OnRefresh sees the new model become valid.
        txChar.gameObject.SetActive(false);
        // The previous model is unregistered before a new one is added so the manager does not
        // keep an old unit alive.
        if (modelChar != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(modelChar);
        }
        modelChar = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderPreviewModel>(charTemplate.charModel);
        modelChar.enableNeckAnim = false;
    }
    
    //显示召唤结果魂魄
    void ShowSoul()
    {
        btnDetail.gameObject.SetActive(false);
        btnGacha.gameObject.SetActive(false);
        btnGachaCenter.gameObject.SetActive(true);
        layerChar.SetActive(false);
        layerSoul.SetActive(true);

        // soulTemplate is kept in the field because OnPressItem needs it for the detail tip.
        soulTemplate = DataMngr.GetHeroSoulTemplate(soulPID);
        CharTable.Template charTemplate = soulTemplate.recruitChar;

        PlaySoulBg();
        labelName.text = charTemplate.name;
        spType.spriteName = string.Format("soldier_{0}", charTemplate.soldierType);
        spIcon.spriteName = charTemplate.headID;
        SUITools.SetCharFrame(spFrame, charTemplate, true);
        SUITools.SetCharStar(layerStar, charTemplate, true);
        labelSoulNum.text = soulNum.ToString();

        // Tip choice: if the player owns this soul, its template allows recruiting and IsZhaoMu()
        // is false, the first text is used; otherwise the decomposition text if isAutoSplit is
        // true; otherwise the second soul text.
        HeroSoulInfo info = Game.GetInstance().home.logicMainChar.myHeroSoul.GetHeroSoul(soulPID);
        if (info != null && info.template.allowRecruit && !info.IsZhaoMu())
        {
            labelSoulTip.text = DataMngr.GetText("UITXT_CHARACTER_SOUL_TEXT1");
        }
        else if(isAutoSplit)
        {
            labelSoulTip.text = DataMngr.GetText("UITXT_GACHA_DECOMPOSITION");
        }
        else
        {
            labelSoulTip.text = DataMngr.GetText("UITXT_CHARACTER_SOUL_TEXT2");
        }
        
        Vector3 to = Vector3.one;
        Vector3 from = Vector3.one * soulFrom;
        // The layer is set to the start scale before the tween starts, so it does not flash at
        // full size for one frame.
        layerSoul.transform.localScale = from;
        UITweener tween = TweenScale.Begin(layerSoul, soulShowTime, to);
        (tween as TweenScale).from = from;
        tween.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
    }

    public void PlayGacha()
    {
        if (mEffectGachaObject != null)
        {
            // The effect is enabled, stopped and then played, so each call restarts it from the
            // beginning; the texture is assigned in between so the UI shows this effect's output.
            mEffectGachaObject.Enable();
            mEffectGachaObject.Stop();

            txGacha.gameObject.SetActive(true);
            txGacha.mainTexture = mEffectGachaObject.texture;
            mEffectGachaObject.Play();
        }
    }

    //播放左侧武将相关动画.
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
    /// Same sequence as PlayCharBg, for the frame behind the soul icon.
    /// </summary>
    public void PlaySoulBg()
    {
        if (mEffectSoulObject != null)
        {
            mEffectSoulObject.Enable();
            mEffectSoulObject.Stop();

            txSoulFrame.gameObject.SetActive(true);
            txSoulFrame.mainTexture = mEffectSoulObject.texture;
            mEffectSoulObject.Play();
        }
    }

    /// <summary>
    /// 特效播放完毕
    /// </summary>
    void EffectGachaEnd()
    {
        layerContent.SetActive(true);
        // Chooses the layout with the value that ShowWithResult stored.
        if (soulNum == -1)
        {
            ShowChar();
        }
        else
        {
            ShowSoul();
        }
        // Resets the base widget's rebuild counter so OnRefresh starts again for the newly shown
        // content.
        mCurrRebuidCount = 0;
        CheckGuide();
    }

    void OnGacha(GameObject button)
    {
        // Hiding ends the result screen; OnHideSelf releases the model and turns off the mask.
        HideSelf();
    }

    //显示武将预览.
    void OnCharDetail(GameObject button)
    {
        LogicChar logicChar = null;
        // Looks the character up again from charInstanceID instead of keeping a reference from
        // ShowChar.
        if (!Game.GetInstance().home.logicCharDict.TryGetValue(charInstanceID, out logicChar))
        {
            Debug.LogError("invalid instance id: " + charInstanceID);
            return;
        }

        Game.GetInstance().uiCharacter.ShowWithChar(logicChar);
        HideSelf();
    }
    void OnPlayAnim(GameObject obj)
    {
        // Tap and drag do nothing until the model has finished loading.
        if (modelChar != null && modelChar.valid)
        {
            modelChar.PlayAnim(mAnimName);
        }
    }
    void OnPressItem(GameObject obj, bool isPress)
    {
        if (isPress)
        {
            // A press before ShowSoul has set the template only closes any open tip.
            if (soulTemplate == null)
            {
                SUIDetailTips.GetInstance().HideSelf();
                return;
            }
            UIWidget wg = obj.GetComponent<UIWidget>();
            float posX = obj.transform.localPosition.x;
            // Places the tip 10 units above the frame's top edge; for a frame at y = 0 with height
            // 81, integer division gives 40, so posY = 50.
            float posY = obj.transform.localPosition.y + wg.height / 2 + 10;
            Vector3 pos = new Vector3(posX, posY, obj.transform.localPosition.z);
            SUIDetailTips.GetInstance().ShowHeroSoulDetailTips(obj, pos, soulTemplate, DetailTipsTweenType.BottomRight);
        }
        else
        {
            SUIDetailTips.GetInstance().HideSelf();
        }
    }

    void OnDragAnim(GameObject o, Vector2 delta)
    {
        if (modelChar != null && modelChar.valid)
        {
            // The horizontal drag is negated: dragging 5 units right calls Rot(-5).
            modelChar.Rot(-delta.x);
        }
    }

    void CheckGuide()
    {
        // After the beginner guide group is complete the guide overlay is always hidden here.
        if (Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH))
        {
            SUIGuide.GetInstance().HideSelf();
            return;
        }

        // Otherwise the guide points at btnGacha until the step with this key is completed.
        if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_点击返回按钮"))
        {
            SUIGuide.GetInstance().ShowWithTouchUI("引导_点击返回按钮", btnGacha.gameObject, SUIGuide.GUIDE_TEXT_POS.TOP_LEFT);
        }
        else
        {
            SUIGuide.GetInstance().HideSelf();
        }
    }
}
