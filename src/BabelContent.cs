/// <summary>
/// One tab of the Babel window, switched by SUIBabelWin through its type.
/// </summary>
interface BabelContent
{
    BabelContentType Type { get; }
    void OnShow();
    void OnHide();
}
