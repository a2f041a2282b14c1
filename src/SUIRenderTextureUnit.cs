using UnityEngine;

/// <summary>
/// One item drawn into a UI texture (an effect or a model). It is built from a parameter when the
/// manager adds it; Enable takes a render-texture slot and shows it there, Disable hides it and gives
/// the slot back. The manager updates every unit each frame, enabled or not.
/// </summary>
abstract class SUIRenderTextureUnit
{
    private RenderTextureUnit rt = null;
    private bool built = false;

    public virtual bool valid
    {
        get { return built; }
    }

    public Texture texture
    {
        get { return rt != null ? rt.texture : null; }
    }

    public void Build(string param)
    {
        built = OnBuild(param);
    }

    public void Destroy()
    {
        Disable();
        OnDestroy();
        built = false;
    }

    public void Enable()
    {
        if (rt == null)
        {
            rt = RenderTextureMngr.GetInstance().Alloc(GetTexWidth(), GetTexHeight(), GetCameraWidth(), GetCameraHeight());
            OnEnable(rt);
        }
        OnShow();
    }

    public void Disable()
    {
        if (rt == null)
        {
            return;
        }
        OnHide();
        OnDisable();
        RenderTextureMngr.GetInstance().Free(rt);
        rt = null;
    }

    public void Update()
    {
        OnUpdate();
    }

    public void LateUpdate()
    {
        OnLateUpdate();
    }

    //----virtual function el
    protected virtual bool OnBuild(string param)
    {
        return true;
    }
    protected virtual void OnDestroy()
    {
    }
    protected virtual void OnUpdate()
    {
    }
    protected virtual void OnLateUpdate()
    {
    }
    protected virtual void OnEnable(RenderTextureUnit rt)
    {
    }
    protected virtual void OnDisable()
    {
    }
    protected virtual void OnShow()
    {
    }
    protected virtual void OnHide()
    {
    }
    // The sizes default to those of UIEffectTable.Template.
    protected virtual int GetTexWidth()
    {
        return 16;
    }
    protected virtual int GetTexHeight()
    {
        return 16;
    }
    protected virtual float GetCameraWidth()
    {
        return 1.0f;
    }
    protected virtual float GetCameraHeight()
    {
        return 1.0f;
    }
}
