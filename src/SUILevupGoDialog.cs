/*
 * Shows a level-up dialog built from a LevupGoTable template. The dialog holds description labels,
 * a system name, a picture, and a button that closes all dialogs and opens the home UI. Each show
 * replays a chained entrance animation. The icon layer pops in with a render-texture effect behind
 * it, then the label layer and finally the button layer scale in. Each tween starts the next from
 * its onFinished callback. ShowSelfWithTemplate must supply the template before showing, since
 * setData reads it on every show.
 */
using UnityEngine;


class SUILevupGoDialog : SUIDialog
{
    private SUIImageButton btnGo;
    private UILabel labelDesc1;
    private UILabel labelDesc2;
    private UILabel labelSys;
    private UILabel label_btn;
    private UITexture texture_eff;
    private UITexture texture_pic;
    private Transform layerLabel;
    private Transform layerItem;
    private Transform layerBtn;


    /// <summary>
    /// Duration in seconds of each icon scale or move tween; scaleEffectWaitTime is the pause
    /// before the icon settles.
    /// </summary>
    private const float scaleEffectTime = .15f;
    private const float scaleEffectWaitTime = .25f;
    private SUIRenderEffect mEffectBg = null;

    LevupGoTable.Template template;

    /// <summary>
    /// The icon overshoots to 1.3 times its size before settling back to scaleEffectTo.
    /// </summary>
    private Vector3 scaleEffectFrom = Vector3.one * 1.3f;
    private Vector3 scaleEffectTo = Vector3.one;
    /// <summary>
    /// Resting position of the icon layer, captured from the prefab in InitComponents; the
    /// animation starts the layer at the origin and moves it back here.
    /// </summary>
    private Vector3 posEffectTitle = Vector3.zero;

    public SUILevupGoDialog()
    {
       
    }

    public void ShowSelfWithTemplate(LevupGoTable.Template template)
    {
        // Stored before ShowSelf because OnDialogShowSelf reads it through setData.
        this.template = template;
        ShowSelf();
    }



    protected override bool OnDialogInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_level_up_reward/ui_level_up_go", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_level_up_go]");
            return false;
        }

        mThisLayer = UI_LAYER_LEVELUP;
        // onClose is empty, so closing runs no extra step.
        mOnDialogClose = onClose;

        InitComponents();

        return true;
    }

    protected override void OnDialogShowSelf()
    {
        setData();

        // Hidden on every show so the animation chain can reveal them again in order.
        layerLabel.gameObject.SetActive(false);
        layerBtn.gameObject.SetActive(false);

        PlayIconAnim();

    }

    protected override void OnDialogFinish()
    {

    }

    protected override bool OnDialogRefresh()
    {
        return true;
    }

    protected override void OnDialogHideSelf() 
    {

        if (mEffectBg != null)
        {
            // Turns the background effect off while hidden; PlayIconAnim enables it again.
            mEffectBg.Disable();
        }

    }


    private void InitComponents()
    {
        Transform trans = wgInstance.transform.FindChild("content_main");
        layerBtn = trans.FindChild("layer_btn");

        btnGo = layerBtn.FindChild("btn_go").gameObject.GetComponent<SUIImageButton>();
        btnGo.onBtnClick = OnGo;
        label_btn = btnGo.gameObject.transform.FindChild("label").GetComponent<UILabel>();


        layerItem = trans.FindChild("layer_item");
        texture_eff = layerItem.FindChild("Texture").GetComponent<UITexture>();
        texture_pic = layerItem.FindChild("pic").GetComponent<UITexture>();

        // Read before any tween moves the layer, so it holds the prefab's layout position.
        posEffectTitle = layerItem.localPosition;

        layerLabel = trans.FindChild("layer_label");
        
        labelDesc1 = layerLabel.FindChild("label_text1").gameObject.GetComponent<UILabel>();
        labelDesc2 = layerLabel.FindChild("label_text2").gameObject.GetComponent<UILabel>();
        labelSys = layerLabel.FindChild("label_sys").gameObject.GetComponent<UILabel>();


        layerLabel.gameObject.SetActive(false);
        layerBtn.gameObject.SetActive(false);

        // Created once per dialog instance and reused on every show.
        mEffectBg = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_item_frame_reward");
    }

    void PlayIconAnim()
    {
        // Starts the icon at the origin at 1% scale so the pop-in grows from almost nothing.
        layerItem.localPosition = Vector3.zero;
        layerItem.localScale = Vector3.one * .01f;


        layerItem.gameObject.SetActive(true);

        if (mEffectBg != null)
        {
            mEffectBg.Enable();
            // Stopping before Play restarts the effect from its beginning on each show.
            mEffectBg.Stop();
            texture_eff.mainTexture = mEffectBg.texture;
            mEffectBg.Play();
        }

        ScaleIcon();
    }

    void ScaleIcon()
    {
        UITweener twScale = TweenScale.Begin(layerItem.gameObject, scaleEffectTime, scaleEffectFrom);
        twScale.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
        // TweenScale.Begin can return the tweener left on the object by an earlier show, so old
        // handlers are cleared before the one-shot callback is added.
        twScale.onFinished.Clear();
        EventDelegate.Add(twScale.onFinished, ScaleIconEnd, true);
    }

    void ScaleIconEnd()
    {
        // After the 0.25 s wait, the icon shrinks from 1.3 to 1 while moving from the origin to
        // posEffectTitle over 0.15 s.
        UITweener twScale = TweenScale.Begin(layerItem.gameObject, scaleEffectTime, scaleEffectTo);
        twScale.delay = scaleEffectWaitTime;

        // Both tweens share duration and delay, so only the position tween's finish is hooked to
        // continue the chain.
        twScale = TweenPosition.Begin(layerItem.gameObject,scaleEffectTime,posEffectTitle);
        twScale.delay = scaleEffectWaitTime;

        twScale.onFinished.Clear();
        EventDelegate.Add(twScale.onFinished,playLable, true);
    }

    void playLable()
    {
        // The labels, and after them the button, grow from 1% to full size over 0.3 s each.
        layerLabel.localScale = Vector3.one * .01f;
        layerLabel.gameObject.SetActive(true);

        ScaleLabel();
    }

    void ScaleLabel()
    {
        UITweener twScale = TweenScale.Begin(layerLabel.gameObject, 0.3f, Vector3.one);
        twScale.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
        twScale.onFinished.Clear();
        EventDelegate.Add(twScale.onFinished, playBtn, true);
    }

    void playBtn()
    {
        layerBtn.localScale = Vector3.one * .01f;
        layerBtn.gameObject.SetActive(true);

        ScaleBtn();
    }

    void ScaleBtn()
    {
        UITweener twScale = TweenScale.Begin(layerBtn.gameObject, 0.3f, Vector3.one);
        twScale.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);

        // Last step of the chain, so no callback is added.
        twScale.onFinished.Clear();
    }

    private void setData() 
    {
        
        labelDesc1.text = template.desc1;
        labelDesc2.text = template.desc2;

        labelSys.text = template.sysName;

        string path = "UI/images/ui_pic_load/";
        // Loaded synchronously on every show; picStr names a file under the ui_pic_load images
        // folder.
        Res loading = ResMngr.GetInstance().LoadSync("ui",path + template.picStr);
        texture_pic.mainTexture = (Texture)loading.GetObject();

        string btnText = template.btnText;

        // An empty btnText falls back to the localized default button caption.
        if (btnText != string.Empty)
        {
            label_btn.text = btnText;
        }
        else
        {
            label_btn.text = DataMngr.GetText("UILOCAL_LV_UP_GO_BTN");
        }


    }

    private void onClose() 
    {

    }


    private void OnGo(GameObject button)
    {
        // Closing every dialog also removes this one before the home UI opens.
        SUIMngr.GetInstance().HideAllDialog();
        Game.GetInstance().uiHome.ShowSelf();
    }

}
