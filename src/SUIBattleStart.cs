/*
 * Shows the battle-opening banner and reports when it has played. showWithDelegate stores the
 * callback, starts the battle music and shows the widget. OnShowSelf plays a sound and restarts
 * the effect into txFight, and the effect's trigger 1 calls EffectEnd, which runs the callback and
 * clears it.
 */
using UnityEngine;

class SUIBattleStart : SUIWidget
{
    private UISprite spBg;
    private UITexture txFight;

    private SUIRenderEffect mEffectBg;

    public delegate void OnShowFinished();

    private OnShowFinished mOnShowFinished;

    public SUIBattleStart()
    {

    }

    public void showWithDelegate(
        OnShowFinished OnBattleStart)
    {
        mOnShowFinished = OnBattleStart;
        // The music starts before the banner shows, at battle background priority.
        Game.GetInstance().battle.musicPlayer.Play(Game.GetInstance().battle.battleInfo.musicName,
         MusicPlayer.MusicPriority.battleBG);
        ShowSelf();
    }

    public void Hide()
    {
        // Deactivates the object directly; unlike OnHideSelf, it leaves the effect enabled.
        wgInstance.SetActive(false);
    }

    protected override bool OnInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_battle/ui_battle_start", parent))
        {
            return false;
        }

        InitComponents();
        MoveToCenter();
        wgInstance.SetActive(false);
        
        return true;
    }

    protected override void OnFinish()
    {
        if (mEffectBg != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectBg);
            mEffectBg = null;
        }
    }

    protected override bool OnRefresh()
    {
        return true;
    }

    protected override void OnShowSelf()
    {
        string sname = "ui/ui_effect_fight";
        SUISound.PlaySound(sname);
        if (mEffectBg != null)
        {
            mEffectBg.Enable();
            // Stopping first makes the effect replay from its start on every show.
            mEffectBg.Stop();
            txFight.mainTexture = mEffectBg.texture;
            mEffectBg.Play();
        }
    }

    protected override void OnHideSelf()
    {
        if (mEffectBg != null){
            mEffectBg.Disable();
        }
        
    }

    private void InitComponents()
    {
        Transform comTransform =
            wgInstance.GetComponent<Transform>();

        spBg = comTransform.FindChild("sp_bg").gameObject.GetComponent<UISprite>();
        spBg.width = (int)(SUIMngr.GetInstance().GetFullWidth() + 2);
        spBg.height = (int)(SUIMngr.GetInstance().GetFullHeight() + 2);
        txFight = comTransform.FindChild("tx_fight").gameObject.GetComponent<UITexture>();

        mEffectBg = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("kai_zhan_ui");
        // Trigger 1 marks the end of the opening effect and hands control back to the caller.
        mEffectBg.SetCallback(1, new SUIRenderEffect.OnTrigger(EffectEnd));
    }

    void EffectEnd()
    {
        // Cleared after the call, so each stored callback runs once per show.
        mOnShowFinished.Invoke();
        mOnShowFinished = null;
    }
}
