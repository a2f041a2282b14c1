/*
 * Wraps an effect prefab, loaded from the UI effect table, as a render-texture unit and fires
 * timed trigger callbacks while it plays. OnBuild instantiates the effect, sizes the texture from
 * the template and the screen height, and creates one trigger per template entry. Play records the
 * start time, and each OnUpdate passes the seconds elapsed since then to every trigger. Stop
 * resets the start time to float.MaxValue, which makes the elapsed time hugely negative.
 */
using UnityEngine;
using System.Collections.Generic;

//VIP界面渲染特效(一个VIP一个按钮都对应相应的效果，通过该类去控制)
class SUIRenderEffect : SUIRenderTextureUnit
{
    /// <summary>
    /// Callback signature for triggers. SetCallback attaches a callback by the trigger's position
    /// in the template list.
    /// </summary>
    public delegate void OnTrigger();
    // Names some callers give trigger index 1, which others pass as a literal for the same effects.
    public static class Action { public const int END = 1; }
    public static class CallBackTime { public const int RenderLevel1End = 1; }
    public static class TRIGGER_ID { public const int T0_END = 1; }
    public static class eType { public const int PlayFinish = 1; }

    public GameObject effect { get; private set; }
    private int texWidth = 0;
    private int texHeight = 0;
    private float cameraWidth = 0.0f;
    private float cameraHeight = 0.0f;

    private Vector3 basePos = Vector3.zero;
    private List<SUIRenderEffectTrigger> triggerList = new List<SUIRenderEffectTrigger>(8);
    /// <summary>
    /// float.MaxValue marks the effect as not playing, because Time.time minus it is far below zero
    /// for every trigger.
    /// </summary>
    private float baseTime = float.MaxValue;

    //设定回调
    public void SetCallback(int callbackIdx, OnTrigger callbackFunc)
    {
        // Indexes out of range are ignored, which includes any call made before OnBuild fills the
        // list.
        if (callbackIdx < 0 || callbackIdx >= triggerList.Count)
        {
            return;
        }

        triggerList[callbackIdx].func = callbackFunc;
    }

    public void Play()
    {
        if (effect != null)
        {
            effect.SetActive(true);
        }

        for (int i = 0; i < triggerList.Count; ++i)
        {
            triggerList[i].Start();
        }

        // The start time is taken after all triggers restart, so elapsed time begins at zero for
        // each of them.
        baseTime = Time.time;
    }

    public void Stop()
    {
        if (effect != null)
        {
            effect.SetActive(false);
        }

        for (int i = 0; i < triggerList.Count; ++i)
        {
            triggerList[i].Stop();
        }

        baseTime = float.MaxValue;
    }

    //构建一项特效
    protected override bool OnBuild(string param)
    {
        UIEffectTable.Template template = DataMngr.GetUIEffectTemplate(param);

        if (template == null)
        {
            return false;
        }

        Res res = ResMngr.GetInstance().LoadSync("effect", template.path);
        if (res == null || !res.IsValid())
        {
            return false;
        }

        effect = GameObject.Instantiate(res.GetObject()) as GameObject;
        GameObject.DontDestroyOnLoad(effect);

        // 设置renderer 的cull layer 权限
        RenderTextureMngr.GetInstance().SetCullLayer(effect);
        RenderTextureMngr.GetInstance().SetRoot(effect.transform);

        //计算texture宽高
        texHeight = (int)(((float)template.texHeight) / 720 * Screen.height + 0.5f);
        // Width keeps the template's aspect ratio. For 512 by 256 with a height of 384, the result
        // is 768, truncated toward zero.
        texWidth = (int)(((float)template.texWidth) / template.texHeight * texHeight);

        //记录摄像机大小
        cameraWidth = template.cameraWidth;
        cameraHeight = template.cameraHeight;

        //记录初步特效时间点
        for (int i = 0; i < template.triggerList.Count; ++i)
        {
            triggerList.Add(new SUIRenderEffectTrigger(template.triggerList[i]));
        }

        // The built position is stored so OnEnable can offset from it by the render unit's pos
        // each time without the offsets adding up.
        basePos = effect.transform.position;
        // The effect stays hidden until Play or OnShow activates it.
        effect.SetActive(false);

        return true;
    }

    protected override void OnDestroy()
    {
        if (effect == null)
        {
            return;
        }

        //destory 特效
        GameObject.Destroy(effect);
        effect = null;
    }

    protected override void OnUpdate()
    {
        for (int i = 0; i < triggerList.Count; ++i)
        {
            triggerList[i].Trigger(Time.time - baseTime);
        }
    }

    protected override void OnLateUpdate()
    {
    }

    protected override void OnEnable(RenderTextureUnit rt)
    {
        if (effect == null)
        {
            return;
        }

        // The effect is placed at its built position plus the unit's pos.
        effect.transform.position = basePos + rt.pos;
    }

    protected override void OnDisable()
    {
    }

    protected override void OnShow()
    {
        if (effect != null)
        {
            effect.SetActive(true);
        }

    }

    protected override void OnHide()
    {
        if (effect != null)
        {
            effect.SetActive(false);
        }
    }

    protected override int GetTexWidth()
    {
        return texWidth;
    }

    protected override int GetTexHeight()
    {
        return texHeight;
    }

    protected override float GetCameraWidth()
    {
        return cameraWidth;
    }

    protected override float GetCameraHeight()
    {
        return cameraHeight;
    }
}
