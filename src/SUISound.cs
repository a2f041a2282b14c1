/*
 * Plays UI sound effects by resource key through AudioMngr and NGUITools.PlaySound, with the
 * constants serving as the keys. Several constants share one key, so UI_SOUND_CLICK,
 * UI_SOUND_WIN_POP and UI_SOUND_BTN_POP all play the same clip, and UI_SOUND_TAB_0 plays the same
 * clip as UI_SOUND_CLOSE.
 */
using UnityEngine;

public class SUISound
{
    public const string UI_SOUND_CLICK = "ui/ui_base_click";
    public const string UI_SOUND_CLOSE = "ui/ui_base_close";
    public const string UI_SOUND_REWARD = "ui/ui_base_reward";
    public const string UI_SOUND_TAB = "ui/ui_base_tab";
    public const string UI_SOUND_TAB_0 = "ui/ui_base_close";
    public const string UI_SOUND_WIN_STAR = "ui/ui_base_star";
    public const string UI_SOUND_WIN_POP = "ui/ui_base_click";
    public const string UI_SOUND_BTN_POP = "ui/ui_base_click";
    public const string UI_SOUND_SKILL_GO = "ui/ui_base_skillgo";
    public const string UI_SOUND_ROLL = "ui/ui_base_roll";
    public const string UI_SOUND_ZHAOMU = "ui/ui_effect_zhaomu";
    public const string UI_SOUND_OPEN_BOX = "ui/ui_effect_openbox";
    public const string UI_SOUND_LV_UP = "ui/ui_effect_levelup";
    public const string UI_SOUND_FIGHT = "ui/ui_effect_fight";
    public const string UI_SOUND_DUANZAO = "ui/ui_effect_duanzao";
    public const string UI_SOUND_LOSE = "ui/ui_effect_lose";
    public const string UI_SOUND_JINJIE = "ui/ui_effect_jinjie";
    public const string UI_SOUND_BIANSHEN = "ui/ui_effect_bianshen";
    public const string UI_SOUND_WIN = "ui/ui_effect_win";
    public const string UI_SOUND_DRUG = "ui/ui_effect_drug";
    public const string UI_SOUND_EQUIP_LV_UP = "ui/ui_effect_duanzaomax";

    public static void PlaySound(string soundIndex_)
    {
        // A null or empty key plays nothing.
        if (string.IsNullOrEmpty(soundIndex_)) return;

        // The tab key goes through PlayTabSound, which loads the same UI_SOUND_TAB clip by the
        // same route.
        if (UI_SOUND_TAB == soundIndex_)
        {
            PlayTabSound();
            return;
        }
        // If AudioMngr has no clip for the key, nothing plays and no error is raised.
        AudioClip clip = AudioMngr.GetInstance().GetSound(soundIndex_);
        if (null != clip)
        {
            NGUITools.PlaySound(clip);
        }   
    }
    private static void PlayTabSound()
    {
        AudioClip clip = AudioMngr.GetInstance().GetSound(UI_SOUND_TAB);
        if (null != clip)
        {
            NGUITools.PlaySound(clip);
        }   
    }
}
