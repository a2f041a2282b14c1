/// <summary>
/// The tabs of the Babel (tower) window; ContentDefault means no tab chosen yet.
/// </summary>
public enum BabelContentType
{
    ContentDefault = 0,
    ContentFight,
    ContentRank,
    ContentScore
}
