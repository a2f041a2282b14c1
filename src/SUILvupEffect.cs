/*
 * Plays the full-screen level-up effect. Three render-texture effects for background, foreground
 * and character are restarted into their textures, a sound plays and a touch mask covers the
 * layer. The background effect's callback hides the panel, which disables the effects and mask.
 * The stored LevupRewardTable template is then handed to the level-up obtain dialog. A single
 * instance is created lazily and released in OnFinish, which also removes the effects from the
 * render-texture manager.
 */
using UnityEngine;


class SUILvupEffect : SUIWidget
{
    private static SUILvupEffect instanceLvup = null;

    private SUIRenderEffect mEffectBg = null;
    private SUIRenderEffect mEffectFg = null;
    private SUIRenderEffect mEffectChar = null;

    private UITexture txBg = null;
    private UITexture txFg = null;
    private UITexture txChar = null;

    /// <summary>
    /// Kept from showWithTemp until the effect ends, then passed on to the obtain dialog.
    /// </summary>
    private LevupRewardTable.Template levelUpRewardTemplate;

    public static SUILvupEffect GetInstance()
    {
 
        if (instanceLvup == null)
        {

            instanceLvup = SUIMngr.GetInstance().CreateWidget<SUILvupEffect>();
     
        }
       
        return instanceLvup;
    }

    public SUILvupEffect()
    {

    }

    public void showWithTemp(LevupRewardTable.Template temp)
    {
        levelUpRewardTemplate = temp;

        // The template is stored first so hideThisAndShow can pass it on when the effect finishes.
        ShowSelf();
    }

    private void InitComponents()
    {
        Transform trans = wgInstance.GetComponent<Transform>();
        txBg = trans.FindChild("layer_tx/tx_bg").gameObject.GetComponent<UITexture>();
        // Both streak textures are ten pixels wider than the full screen so they cover it edge to
        // edge.
        txBg.width = (int)(SUIMngr.GetInstance().GetFullWidth() + 10);
        txFg = trans.FindChild("layer_tx/tx_fg").gameObject.GetComponent<UITexture>();
        txFg.width = (int)(SUIMngr.GetInstance().GetFullWidth() + 10);
        txChar = trans.FindChild("layer_tx/tx_char").gameObject.GetComponent<UITexture>();

          mEffectBg = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("UI_suduxian_uv_01");
        // hideThisAndShow is registered with the background effect under the value 3; the other
        // two effects get no callback, so only the background effect ends the sequence.
        mEffectBg.SetCallback(3, hideThisAndShow);

        mEffectFg = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("UI_suduxian_uv_02");
        mEffectChar = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_main_char_lv_up");


    }

    void PlayLightEffect()
    {

        if (mEffectBg != null)
        {
            mEffectBg.Enable();
            // Each effect is stopped before Play so every showing restarts it from its beginning.
            mEffectBg.Stop();
            txBg.mainTexture = mEffectBg.texture;
            mEffectBg.Play();
        }

        if (mEffectFg != null)
        {
            mEffectFg.Enable();
            mEffectFg.Stop();
            txFg.mainTexture = mEffectFg.texture;
            mEffectFg.Play();
        }

        if (mEffectChar != null)
        {
            mEffectChar.Enable();
            mEffectChar.Stop();
            txChar.mainTexture = mEffectChar.texture;
            mEffectChar.Play();
        }

    }

    void hideThisAndShow()
    {

        // Hiding first disables the effects and mask, then the reward dialog opens.
        HideSelf();
        Game.GetInstance().uiLvupObtain.ShowLvUpObtain(levelUpRewardTemplate);
    }


    protected override bool OnInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_level_up_reward/ui_level_up_effect", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_level_up_effect]");
            return false;
        }
        // The instance is active while components are set up and positioned, then deactivated
        // until shown.
        NGUITools.SetActive(wgInstance, true);
        SetDepth(UI_LAYER_LEVELUP);
        DontDestroyOnLoad(wgInstance);

        InitComponents();
        MoveToCenter();
        InitAnchor();

        SUIMngr.GetInstance().PushPopWidget(this);

        NGUITools.SetActive(wgInstance, false);

        return true;
    }

    protected override void OnFinish()
    {
        // Cleared so GetInstance builds a fresh panel next time.
        instanceLvup = null;
        if (mEffectBg != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectBg);
            mEffectBg = null;
        }
        if (mEffectFg != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectFg);
            mEffectFg = null;
        }
        if (mEffectChar != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectChar);
            mEffectChar = null;
        }
    }

    protected override bool OnRefresh()
    {
        return true;
    }

    protected override void  OnShowSelf()
    {
        SUISound.PlaySound("ui/ui_effect_levelup");
        // The mask is hidden again for the same object in OnHideSelf.
        SUIMask.GetInstance(UI_LAYER_LEVELUP).ShowOnMaskTouch(true,wgInstance,null);
        PlayLightEffect(); 
    }

    protected override void  OnHideSelf()
    {
        SUIMask.GetInstance(UI_LAYER_LEVELUP).hide(wgInstance);

        if (mEffectBg != null)
        {
            mEffectBg.Disable();
        }
        if (mEffectFg != null)
        {
            mEffectFg.Disable();
        }
        if (mEffectChar != null)
        {
            mEffectChar.Disable();
        }
    }

}
