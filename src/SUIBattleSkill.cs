/*
 * Plays the full-screen banner shown when a character casts a skill. ShowWithSkillInfo stores the
 * caster template, side and skill name, then shows the widget. OnShowSelf plays a sound, rewinds
 * tweens, renders the caster model into txChar, mirrors the layout for the enemy side, spells the
 * name into jittering labels and restarts three render-texture effects. The background effect's
 * triggers then drive the sequence: trigger 1 scales the name in, trigger 2 squashes the name and
 * caster away, and trigger 3 hides the widget. The caster model is created per show and removed on
 * hide, while the three effects live from OnInit until OnFinish.
 */
using UnityEngine;
using System.Collections.Generic;

class SUIBattleSkill : SUIWidget
{
    /// <summary>
    /// The prefab holds two name layouts, each with four single-character labels.
    /// </summary>
    private const int mNameCount = 2;
    private const int mNameTextNum = 4;

    /// <summary>
    /// Each label's jitter tween length is picked between these, so the labels shake slightly out
    /// of step.
    /// </summary>
    private const float mNameTimeMin = 0.03f;
    private const float mNameTimeMax = 0.035f;

    /// <summary>
    /// Jitter amplitudes; each label moves by plus or minus these amounts on each axis.
    /// </summary>
    private const float mNameOffsetX = 5f;
    private const float mNameOffsetY = 6f;

    /// <summary>
    /// Also used in InitComponents as extra width added to the effect textures.
    /// </summary>
    private const float mNameRotationZ = 10f;
    private const float mNameShowTime = 0.08f;

    private UISprite spBg;
    private GameObject layerTx;
    private UITexture txBg;
    private UITexture txFg;
    private UITexture txChar;
    private UITexture txName;
    private GameObject layerName;
    private List<GameObject> layerNameList;

    private bool mIsSelf;
    private string mSkillName;
    private CharTable.Template mCharTemplate;

    private SUIRenderEffect mEffectBg;
    private SUIRenderEffect mEffectFg;
    private SUIRenderEffect mEffectName;
    private SUIRenderSkillModel renderSkillModel;

    private Vector3 mPosName = Vector3.one;
    private string mAnimName = "skill_show";

    /// <summary>
    /// Collapsed scale, very wide and almost flat. The name layer starts here, ShowName tweens it
    /// to (1,1,1), and HideName tweens both the name and the caster back to it.
    /// </summary>
    private Vector3 mScaleTo = new Vector3(20f, 0.001f, 1f);

    public SUIBattleSkill()
    {

    }

    public void ShowWithSkillInfo(
        int charPID_, 
        string skillName_,
        bool isSelf_)
    {
        // Stored for OnShowSelf, SetPos and SetName to read when the widget shows.
        mCharTemplate = DataMngr.GetCharTemplate(charPID_);
        mIsSelf = isSelf_;
        mSkillName = skillName_;
        ShowSelf();
    }

    protected override bool OnInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_battle/ui_battle_skill", parent))
        {
            return false;
        }

        InitComponents();
        MoveToCenter();
        // Created inactive; it only appears through ShowSelf.
        wgInstance.SetActive(false);
        
        return true;
    }

    protected override void OnFinish()
    {
        layerNameList.Clear();
        layerNameList = null;

        // The effects are released only here, while OnHideSelf merely disables them so the next
        // show can reuse them.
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

        if (mEffectName != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectName);
            mEffectName = null;
        }
    }

    protected override bool OnRefresh()
    {
        return true;
    }

    protected override void OnShowSelf()
    {
        string sname = "ui/ui_base_skillgo";
        SUISound.PlaySound(sname);
        // Tweens left over from the previous show are rewound and stopped so the caster and name
        // start from their initial state.
        UITweener component = txChar.gameObject.GetComponent<UITweener>();
        if (null != component)
        {
            component.ResetToBeginning();//tween rest
            component.enabled = false;
        }
        component = layerName.GetComponent<UITweener>();
        if (null != component)
        {
            component.ResetToBeginning();
            component.enabled = false;
        }

        // A fresh render-texture unit is created for each show and removed in OnHideSelf; if
        // creation returns null, txChar is left unchanged.
        renderSkillModel = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderSkillModel>(mCharTemplate.charModel);
        if (renderSkillModel != null)
        {
            renderSkillModel.Enable();
            renderSkillModel.PlayAnim(mAnimName);
            txChar.mainTexture = renderSkillModel.texture;
        }

        // HideName squashed txChar to mScaleTo on the previous show, so its scale is restored
        // here.
        txChar.gameObject.transform.localScale = Vector3.one;

        // SetName sets the collapsed name scale before the effects start, since the background
        // effect's first trigger expands it.
        SetPos();
        SetName();
        PlayLightEffect();
    }

    protected override void OnHideSelf()
    {
        if (renderSkillModel != null)
        {
            SUIRenderTextureMngr.GetInstance().RemoveUnit(renderSkillModel);
            renderSkillModel = null;
        }

        if (mEffectBg != null)
            mEffectBg.Disable();
        if (mEffectFg != null)
            mEffectFg.Disable();
        if (mEffectName != null)
            mEffectName.Disable();
    }

    private void InitComponents()
    {
        Transform comTransform =
            wgInstance.GetComponent<Transform>();

        spBg = comTransform.FindChild("sp_bg").gameObject.GetComponent<UISprite>();
        // Two units larger than the UI's full size in each direction, so no screen edge shows.
        spBg.width = (int)(SUIMngr.GetInstance().GetFullWidth() + 2);
        spBg.height = (int)(SUIMngr.GetInstance().GetFullHeight() + 2);

        layerTx = comTransform.FindChild("layer_tx").gameObject;
        txBg = comTransform.FindChild("layer_tx/tx_bg").gameObject.GetComponent<UITexture>();
        // The effect strips are widened by mNameRotationZ (10) beyond the full width.
        txBg.width = (int)(SUIMngr.GetInstance().GetFullWidth() + mNameRotationZ);
        txFg = comTransform.FindChild("layer_tx/tx_fg").gameObject.GetComponent<UITexture>();
        txFg.width = (int)(SUIMngr.GetInstance().GetFullWidth() + mNameRotationZ);
        txName = comTransform.FindChild("layer_tx/tx_name").gameObject.GetComponent<UITexture>();
        txChar = comTransform.FindChild("layer_tx/tx_char").gameObject.GetComponent<UITexture>();

        layerName = comTransform.FindChild("layer_name").gameObject;
        layerNameList = new List<GameObject>();

        for (int i = 0; i < mNameCount; i++)
        {
            GameObject go = layerName.transform.FindChild(string.Format("layer_name_{0}", i)).gameObject;
            layerNameList.Add(go);
        }

        // The prefab position is kept as the self-side placement; SetPos mirrors it for the other
        // side.
        mPosName = layerName.transform.localPosition;

        mEffectBg =
            SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("skill_bg_0");
        // Triggers 1, 2 and 3 from the background effect sequence the banner: show the name, hide
        // the name and caster, then hide the whole widget.
        mEffectBg.SetCallback(1, new SUIRenderEffect.OnTrigger(ShowName));
        mEffectBg.SetCallback(2, new SUIRenderEffect.OnTrigger(HideName));
        mEffectBg.SetCallback(3, new SUIRenderEffect.OnTrigger(HideSelf));

        mEffectFg =
            SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("skill_bg_1");


        mEffectName =
            SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>(
                "UI_suduxian_uv_03");
    }

    private void SetPos()
    {
        if (!mIsSelf)
        {
            // Enemy side: X is negated (a name at x 200 moves to -200) and the texture layer turns
            // 180 degrees about Y, mirroring the art horizontally.
            layerName.transform.localPosition = new Vector3(-mPosName.x, mPosName.y, mPosName.z);

            layerTx.transform.localRotation = Quaternion.Euler(new Vector3(0, 180f, 0f));
        }
        else
        {
            layerName.transform.localPosition = mPosName;

            layerTx.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        } 
    }

    private void SetName()
    {
        // Fixed at 0, so the first name layout is always used and every other one is deactivated.
        int mRndID = 0;
        GameObject targetLayer = null;
        for (int i = 0; i < layerNameList.Count; i++)
        {
            if (i == mRndID)
            {
                targetLayer = layerNameList[i];
            }
            else
            {
                layerNameList[i].SetActive(false);
            }
        }
        targetLayer.SetActive(true);
        // One character per label: a five-character name shows only its first four, and a
        // two-character name leaves labels 2 and 3 empty. Empty labels still get the jitter tween.
        for (int i = 0; i < mNameTextNum; i++)
        {
            var lbName = targetLayer.transform.FindChild(string.Format("label_{0}/label", i)).gameObject.GetComponent<UILabel>();
            if (i < mSkillName.Length)
            {
                lbName.text = mSkillName[i].ToString();
            }
            else
            {
                lbName.text = string.Empty;
            }
            // 抖动效果 
            ShakText(lbName.gameObject);
        }

        // Starts collapsed so ShowName can expand it when the background effect fires trigger 1.
        layerName.transform.localScale = mScaleTo;
    }

    private void PlayLightEffect()
    {
        if (mEffectBg != null)
        {
            mEffectBg.Enable();
            // Stopping before Play restarts each effect from its beginning on every show; the
            // effect's texture is bound to the matching UITexture in between.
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
        if (mEffectName != null)
        {
            mEffectName.Enable();
            mEffectName.Stop();
            txName.mainTexture = mEffectName.texture;
            mEffectName.Play();
        }
    }

    private void ShakText(GameObject targetObj)
    {
        // Random.Range with int arguments excludes the maximum, so rand1 and rand2 are 0 or 1 and
        // pick the sign of each offset. The label is reset to its origin and then ping-pongs to
        // the offset, for example to (5, -6) and back, every 0.03 to 0.035 seconds.
        float time = UnityEngine.Random.Range(mNameTimeMin, mNameTimeMax);
        int rand1 = UnityEngine.Random.Range(0, 2);
        float dx = rand1 == 0 ? mNameOffsetX : -mNameOffsetX;
        int rand2 = UnityEngine.Random.Range(0, 2);
        float dy = rand2 == 0 ? mNameOffsetY : -mNameOffsetY;
        Vector3 pos = new Vector3(dx, dy, 0);
        targetObj.transform.localPosition = Vector3.zero;
        var tween = TweenPosition.Begin(targetObj,
            time, pos);
        tween.style = UITweener.Style.PingPong;
    }

    private void ShowName()
    {
        var tween = TweenScale.Begin(layerName,
            mNameShowTime, Vector3.one);
        tween.style = UITweener.Style.Once;//ues Once tween
    }

    private void HideName()
    {
        // The name and the caster collapse together over the same duration.
        var tween = TweenScale.Begin(layerName,
            mNameShowTime, mScaleTo);
        tween.style = UITweener.Style.Once;

        tween = TweenScale.Begin(txChar.gameObject,
            mNameShowTime, mScaleTo);
        tween.style = UITweener.Style.Once;
    }
}
