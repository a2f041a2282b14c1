/// <summary>
/// Where the detail-tips popup opens relative to the pressed widget; Auto picks the corner from the
/// screen quarter the press is in.
/// </summary>
public enum DetailTipsTweenType
{
    Auto,
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight
}
