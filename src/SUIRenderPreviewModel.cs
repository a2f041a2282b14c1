using UnityEngine;

/// <summary>
/// A character model drawn into a UI texture. The model loads in the background, so the unit is
/// valid only once the model is built. Dragging turns it (Rot); with enableNeckAnim its head turns
/// towards the slot's camera, which stands CAMERA_DISTANCE in front of the slot at CAMERA_HEIGHT.
/// </summary>
class SUIRenderPreviewModel : SUIRenderTextureUnit
{
    private const float CAMERA_HEIGHT = 1.5f;
    private const float CAMERA_DISTANCE = 5.0f;

    public bool enableNeckAnim = true;

    protected Model model = null;
    private NodeCorrector neckCorrector = new NodeCorrector();
    private bool modelPlaced = false;
    private float rotY = 0.0f;
    private Vector3 cameraPos = Vector3.zero;

    public override bool valid
    {
        get { return base.valid && model.IsValid(); }
    }

    /// <summary>
    /// Plays the clip at once; any clip but the default one is followed by the default (stand).
    /// </summary>
    public void PlayAnim(string animName)
    {
        if (animName != Model.ANIM_DEFAULT)
        {
            model.anim.Play(animName);
        }
        model.anim.Play(Model.ANIM_DEFAULT, 1.0f, Anim.PlayModeEnum.WAIT_FOR_IDLE, 0.1f);
    }

    public void Rot(float angle)
    {
        rotY += angle;
        model.agentObj.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, rotY, 0.0f));
    }

    protected virtual void LoadModel()
    {
        model.LoadAsync();
    }

    protected override bool OnBuild(string param)
    {
        model = new Model(param);
        LoadModel();
        RenderTextureMngr.GetInstance().SetRoot(model.agentObj.transform);
        model.agentObj.SetActive(false);
        PlaceModel();
        return true;
    }

    // Once the model is built it goes on the render layer and its neck is bound.
    private void PlaceModel()
    {
        if (modelPlaced || !model.IsValid())
        {
            return;
        }
        modelPlaced = true;
        RenderTextureMngr.GetInstance().SetCullLayer(model.agentObj);
        neckCorrector.Bind(model.obj);
    }

    protected override void OnDestroy()
    {
        model.Destroy();
    }

    protected override void OnUpdate()
    {
        model.Update();
        PlaceModel();
    }

    protected override void OnLateUpdate()
    {
        neckCorrector.SetTarget(enableNeckAnim, cameraPos);
        neckCorrector.LateUpdate();
    }

    protected override void OnEnable(RenderTextureUnit rt)
    {
        model.agentObj.transform.position = rt.pos;
        cameraPos = rt.pos + new Vector3(0.0f, CAMERA_HEIGHT, -CAMERA_DISTANCE);
    }

    protected override void OnShow()
    {
        model.agentObj.SetActive(true);
    }

    protected override void OnHide()
    {
        model.agentObj.SetActive(false);
    }
}
