/// <summary>
/// The character model of the battle skill cut-in, drawn into a UI texture. It is shown as soon as
/// it is added, so it loads at once; its head is not turned.
/// </summary>
class SUIRenderSkillModel : SUIRenderPreviewModel
{
    public SUIRenderSkillModel()
    {
        enableNeckAnim = false;
    }

    protected override void LoadModel()
    {
        model.LoadSync();
    }
}
