/*
 * Full-screen result widget for composing a piece. ShowWithResult stores the piece template and
 * shows the widget. Showing hides the content and plays a compose effect into a render texture.
 * When that effect fires callback 1, the content appears, the composed item or equipment is shown
 * with a scale-in tween, and a frame effect plays behind it. Closing hides the widget and also
 * hides the piece window once no pieces are left.
 */
using Elvaro.Proto;
using System;
using UnityEngine;

class SUIPieceResult : SUIWidget
{
    /// <summary>
    /// Duration in seconds and starting scale for the item layer's scale-in tween.
    /// </summary>
    const float itemShowTime = 0.2f;
    const float itemFrom = 0.0001f;

    UITexture txCompose;

    GameObject layerContent;
    GameObject layerItem;
    SUIImageButton btnConfirm;
    UILabel labelConfirm;
    UILabel labelTitle;

    SUITooltipItemWidget composeWidget;
    UITexture txComposeFrame;

    SUIRenderEffect mComposeObject = null;
    SUIRenderEffect mItemObject = null;

    PieceTable.Template curPieceTpl = null;

    #region override method
    /// <summary>
    /// The template must be set before ShowSelf, because showing starts the effect whose end
    /// callback reads it.
    /// </summary>
    public void ShowWithResult(PieceTable.Template pi)
    {
        curPieceTpl = pi;
        ShowSelf();
    }

    protected override bool OnInit(GameObject parent)
    {

        if (false == CreateByRes("UI/widgets/ui_piece/ui_compose_result", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_compose_result]");
            return false;
        }

        InitComponents();
        // Centred, drawn on the special layer, kept across scene loads, and inactive until first
        // shown.
        MoveToCenter();
        SetDepth(UI_LAYER_SPECIAL);
        UnityEngine.Object.DontDestroyOnLoad(wgInstance);
        NGUITools.SetActive(wgInstance, false);

        return true;
    }

    /// <summary>
    /// Releases both render units back to the manager; OnHideSelf only disables them.
    /// </summary>
    protected override void OnFinish()
    {
        if (mComposeObject != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mComposeObject);
            mComposeObject = null;
        }

        if (mItemObject != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mItemObject);
            mItemObject = null;
        }
    }

    protected override bool OnRefresh()
    {
        return true;
    }

    protected override void OnShowSelf()
    {
        // Content and both textures start hidden, so only the compose effect is visible until
        // EffectGachaEnd.
        layerContent.SetActive(false);
        txCompose.gameObject.SetActive(false);
        txComposeFrame.gameObject.SetActive(false);
        SUIMask.GetInstance(UI_LAYER_SPECIAL).ShowOnMaskTouch(true, wgInstance, null);
        PlayCompose();
    }

    /// <summary>
    /// Disables the effects but keeps them, so the next show can replay them without recreating
    /// them.
    /// </summary>
    protected override void OnHideSelf()
    {
        if (mComposeObject != null)
        {
            mComposeObject.Disable();
        }
        if (mItemObject != null)
        {
            mItemObject.Disable();
        }
        txCompose.gameObject.SetActive(false);
        SUIMask.GetInstance(UI_LAYER_SPECIAL).hide(wgInstance);
    }
    #endregion

    private void InitComponents()
    {
        txCompose = wgInstance.transform.FindChild("txCompose").GetComponent<UITexture>();
        layerContent = wgInstance.transform.FindChild("content_main").gameObject;
        btnConfirm = layerContent.transform.FindChild("btn_confirm").gameObject.GetComponent<SUIImageButton>();
        btnConfirm.onBtnClick = OnClose;
        labelConfirm = layerContent.transform.FindChild("btn_confirm/label").gameObject.GetComponent<UILabel>();
        labelTitle = layerContent.transform.FindChild("layer_title/label_name").gameObject.GetComponent<UILabel>();

        layerItem = layerContent.transform.FindChild("layer_item").gameObject;
        composeWidget = new SUITooltipItemWidget(layerItem);
        txComposeFrame = layerContent.transform.FindChild("layer_item/tx_soul_bg").gameObject.GetComponent<UITexture>();
        // Both render units are created once per init; the compose effect's callback 1 drives
        // EffectGachaEnd.
        mComposeObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("chou_jiang_ui");
        mComposeObject.SetCallback(1, new SUIRenderEffect.OnTrigger(EffectGachaEnd));
        mItemObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_item_frame_reward");
        labelConfirm.text = DataMngr.GetText("UITXT_COMMON_RETURN");
    }

    void ShowItem()
    {
        // With no template set, the content layer still appears but stays unfilled.
        if ( curPieceTpl == null ){
            return;
        }
        
        String title = String.Empty;
        // composeType 0 shows the item template and 1 the equipment template; any other value
        // leaves the widget unchanged and the title empty.
        if ( curPieceTpl.composeType == 0 ){
            composeWidget.ShowWithCommonTemplate(curPieceTpl.itemTemplate);
            title = curPieceTpl.itemTemplate.name;
        }
        else if ( curPieceTpl.composeType == 1 ){
            composeWidget.ShowWithCommonTemplate(curPieceTpl.equipTemplate);
            title = curPieceTpl.equipTemplate.name;
        }
        composeWidget.SetTweenType(DetailTipsTweenType.BottomRight);

        PlayItemBg();
        labelTitle.text = title;
        Vector3 v1 = Vector3.one;
        Vector3 v2 = Vector3.one * itemFrom;
        // The scale is set to the start value before the tween, and from is set again below, so
        // the bounce always starts from near zero even when the layer was left at full scale by an
        // earlier show.
        layerItem.transform.localScale = v2;
        UITweener tween = TweenScale.Begin(layerItem, itemShowTime, v1);
        ((TweenScale)tween).from = v2;
        tween.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
    }

    /// <summary>
    /// Stop then Play restarts the effect from the beginning; the texture is bound before Play so
    /// the first frames land on the visible texture.
    /// </summary>
    public void PlayCompose()
    {
        if (mComposeObject != null)
        {
            mComposeObject.Enable();
            mComposeObject.Stop();
            txCompose.gameObject.SetActive(true);
            txCompose.mainTexture = mComposeObject.texture;
            mComposeObject.Play();
        }
    }

    /// <summary>
    /// Same restart sequence as PlayCompose, drawn into the frame texture behind the item.
    /// </summary>
    public void PlayItemBg()
    {
        if (mItemObject != null)
        {
            mItemObject.Enable();
            mItemObject.Stop();
            txComposeFrame.gameObject.SetActive(true);
            txComposeFrame.mainTexture = mItemObject.texture;
            mItemObject.Play();
        }
    }

    /// <summary>
    /// Runs from the compose effect's trigger; the content layer must be active before ShowItem
    /// starts the tween.
    /// </summary>
    void EffectGachaEnd()
    {
        layerContent.SetActive(true);
        ShowItem();
    }
    #region UI call
    void OnClose(GameObject button)
    {
        HideSelf();
        LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
        // When no pieces remain after composing, the parent piece window closes as well.
        if (mainChar.myPiece.GetPieceList().Count <= 0)
        {
            Game.GetInstance().uiPiece.HideSelf();
        }
    }
    #endregion
}
