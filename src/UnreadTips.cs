/// <summary>
/// Unread-tip (red dot) kinds passed to MyUnreadTip.ReadTip, as in MyUnreadTip.UNREADTIP_*.
/// </summary>
static class UnreadTips
{
    public const int UNC_FORMATION = MyUnreadTip.UNREADTIP_FORMATION;
}
