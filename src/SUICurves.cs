using UnityEngine;

/// <summary>
/// The shared pop curves of the interface tweens (SUITools.GetSUICurve builds the other kinds
/// itself). Pop-in rises quickly, overshoots to 1.08 and settles at 1; pop-out first pulls back to
/// -0.08 and then speeds up to 1.
/// </summary>
class SUICurves
{
    private static SUICurves _this = new SUICurves();

    public static SUICurves GetInstance()
    {
        return _this;
    }

    private AnimationCurve popIn = new AnimationCurve(
        new Keyframe(0.0f, 0.0f, 0.0f, 3.0f),
        new Keyframe(0.7f, 1.08f, 0.0f, 0.0f),
        new Keyframe(1.0f, 1.0f, 0.0f, 0.0f));

    private AnimationCurve popOut = new AnimationCurve(
        new Keyframe(0.0f, 0.0f, 0.0f, 0.0f),
        new Keyframe(0.3f, -0.08f, 0.0f, 0.0f),
        new Keyframe(1.0f, 1.0f, 3.0f, 3.0f));

    /// <summary>
    /// SUITools asks only for the two pop types: POP_IN gives pop-in, POP_OUT pop-out.
    /// </summary>
    public AnimationCurve GetCurve(SUI_CURVE_TYPE type)
    {
        return type == SUI_CURVE_TYPE.SUI_CURVE_POP_IN ? popIn : popOut;
    }
}
