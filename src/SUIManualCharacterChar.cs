/*
 * Fills the character page of the manual and runs its animated preview. OnShow takes the character
 * currently selected in the SUIManualCharSort singleton and fills the star layer, type label, name
 * and soldier sprite. It then asks SUIRenderTextureMngr for a preview model and restarts the
 * shared background effect. The preview texture stays hidden until a later OnRefresh finds the
 * model valid; it then shows the texture above the content panel and starts the entry animations.
 * Dragging the preview rotates the model, and clicking it plays a breathing animation. OnFinish
 * hands the model back to the manager, leaving modelChar null until the next OnShow.
 */
using UnityEngine;

internal class SUIManualCharacterChar : Observer
{
    /// <summary>
    /// Every child is looked up by a fixed path under the content object; if any path is missing,
    /// FindChild returns null and the following .gameObject access throws.
    /// </summary>
    public SUIManualCharacterChar(UnityEngine.GameObject contentObj_)
    {
        this.mContentObj = contentObj_;
        this.btnMainChar = this.mContentObj.transform.FindChild("btn_mainTalent").gameObject.GetComponent<SUIImageButton>();
        this.btnMainChar.onBtnClick = new UIEventListener.VoidDelegate(this.OnMainCharTalent);
        this.txChar = this.mContentObj.transform.FindChild("layer_body/tx_char").gameObject.GetComponent<UITexture>();
        this.txCharBg = this.mContentObj.transform.FindChild("layer_body/tx_char_bg").gameObject.GetComponent<UITexture>();
        this.layerStar = this.mContentObj.transform.FindChild("layer_body/layer_star").gameObject;
        this.labelType = this.mContentObj.transform.FindChild("layer_body/layer_type/label_type").gameObject.GetComponent<UILabel>();
        this.labeCharacterName = this.mContentObj.transform.FindChild("layer_name/label_name").gameObject.GetComponent<UILabel>();
        this.spType = this.mContentObj.transform.FindChild("layer_name/sp_type_icon").gameObject.GetComponent<UISprite>();
        // Uses onPress rather than a click so the tip can be shown while the press is held and
        // hidden on release.
        UIEventListener typeListener = this.mContentObj.transform.FindChild("layer_body/layer_type").gameObject.GetComponent<UIEventListener>();
        typeListener.onPress = new UIEventListener.BoolDelegate(this.OnPressType);
        SUIImageButton charButton = this.txChar.gameObject.GetComponent<SUIImageButton>();
        charButton.onBtnClick = new UIEventListener.VoidDelegate(this.OnPlayAnim);
        UIEventListener.Get(this.txChar.gameObject).onDrag = new UIEventListener.VectorDelegate(this.OnDragAnim);
        // The background effect is registered once here and kept for the object's lifetime; OnShow
        // and OnFinish only enable, play and disable it.
        this.mEffectCharObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_char_bg");
    }

    private void OnPressType(UnityEngine.GameObject obj, bool isPress)
    {
        if (isPress)
        {
            UIWidget component = obj.GetComponent<UIWidget>();
            // The tip anchor is offset by half the widget's size plus 10 on each axis. With
            // integer division, a 101 by 40 widget at (0, 0) gives (60, 30).
            float x = obj.transform.localPosition.x + (float)(component.width / 2) + 10f;
            float y = obj.transform.localPosition.y + (float)(component.height / 2) + 10f;
            Vector3 pos = new UnityEngine.Vector3(x, y, obj.transform.localPosition.z);
            // Depends on mChar, which OnShow sets; characterType is used directly as an index into
            // the tips table.
            string strMessage = DataMngr.GetText(LogicDef.CHAR_TYPE_TIPS_TEXT[this.mChar.characterType]);
            SUIDetailTips.GetInstance().ShowMsgDetailTips(obj, pos, strMessage, DetailTipsTweenType.Auto);
        }
        else
        {
            SUIDetailTips.GetInstance().HideSelf();
        }
    }

    private void OnDragAnim(UnityEngine.GameObject o, Vector2 delta)
    {
        if (this.modelChar != null && this.modelChar.valid)
        {
            // The horizontal drag distance is passed with its sign flipped, so dragging by +8
            // calls Rot(-8).
            this.modelChar.Rot(-delta.x);
        }
    }

    private void OnPlayAnim(UnityEngine.GameObject obj)
    {
        if (this.modelChar != null && this.modelChar.valid)
        {
            this.modelChar.PlayAnim(SUIManualCharacterChar.mAnimName);
        }
    }

    public CharTable.Template mChar
    {
        get;
        set;
    }

    /// <summary>
    /// Called repeatedly. It returns at once while no model exists or once the texture is already
    /// active, so the setup below runs only once after each OnShow. It waits while the model is not
    /// yet valid.
    /// </summary>
    public void OnRefresh()
    {
        if (this.txChar.gameObject.activeSelf)
        {
            return;
        }
        if (this.modelChar == null)
        {
            return;
        }
        if (this.modelChar.valid)
        {
            this.modelChar.Enable();
            this.txChar.gameObject.SetActive(true);
            this.txChar.mainTexture = this.modelChar.texture;
            UIPanel previewPanel = this.txChar.gameObject.GetComponent<UIPanel>();
            UIPanel contentPanel = this.mContentObj.GetComponent<UIPanel>();
            // Puts the preview panel five depth levels above the content panel so the model is
            // drawn on top of it.
            previewPanel.depth = contentPanel.depth + 5;
            this.modelChar.PlayAnim("enter");
            this.modelChar.PlayAnim("stand");
        }
    }

    public void OnFinish()
    {
        // After this, modelChar is null, which the drag, click and refresh handlers check before
        // touching the model.
        SUIRenderTextureMngr.GetInstance().RemoveUnit(this.modelChar);
        this.modelChar = null;
        this.mEffectCharObject.Disable();
        this.txCharBg.gameObject.SetActive(false);
    }

    public void OnShow()
    {
        this.mChar = SUIManualCharSort.GetInstance().mNowChar;
        SUITools.SetCharStar(this.layerStar, this.mChar, true);
        this.labelType.text = DataMngr.GetText(LogicDef.CHAR_TYPE_TEXT[this.mChar.characterType]);
        this.labeCharacterName.text = this.mChar.name;
        this.spType.spriteName = string.Format("soldier_{0}", this.mChar.soldierType);
        // Hiding the texture here lets OnRefresh run its one-time setup again for the new model;
        // if it stayed active, OnRefresh would return early.
        this.txChar.gameObject.SetActive(false);
        this.modelChar = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderPreviewModel>(this.mChar.charModel);
        this.mEffectCharObject.Enable();
        this.mEffectCharObject.Stop();
        this.txCharBg.gameObject.SetActive(true);
        // The background texture is bound to the effect's render texture between Stop and Play.
        this.txCharBg.mainTexture = this.mEffectCharObject.texture;
        this.mEffectCharObject.Play();
    }

    private void OnMainCharTalent(UnityEngine.GameObject obj)
    {
        // The talent button hands the action to the character view held by the SUIManualCharSort
        // singleton.
        SUIManualCharSort.GetInstance().uiSUIManualCharacter.switchAttr();
    }

    private const string mAnimName = "stand_breath";

    private UnityEngine.GameObject mContentObj;

    private SUIImageButton btnMainChar;

    private UITexture txChar;

    private UITexture txCharBg;

    private UILabel labelType;

    private UILabel labeCharacterName;

    private UISprite spType;

    private UnityEngine.GameObject layerStar;

    /// <summary>
    /// Null after OnFinish, and possibly not yet valid just after OnShow; every use checks both
    /// conditions.
    /// </summary>
    private SUIRenderPreviewModel modelChar;

    private SUIRenderEffect mEffectCharObject;
}
