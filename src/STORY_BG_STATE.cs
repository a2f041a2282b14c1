using UnityEngine;

/// <summary>
/// Pictrue on the left
/// </summary>
internal enum STORY_BG_STATE
{
    STORY_BG_HIDE,
    STORY_BG_HALF,
    /// <summary>
    /// FULL is set to 3, not 2, so no member has the value 2.
    /// </summary>
    STORY_BG_FULL = 3
}
