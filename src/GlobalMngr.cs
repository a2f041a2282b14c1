using UnityEngine;

/// <summary>
/// Global quality settings: the graphics level (effects, floor, login background) and the memory
/// level (cache sizes of the audio, effect and model managers), plus the start-up counter that
/// PlatformMngr advances when the platform has finished initialising.
/// </summary>
class GlobalMngr
{
    private static GlobalMngr _this = new GlobalMngr();

    public static GlobalMngr GetInstance()
    {
        return _this;
    }

    public SettingLevelEnum gfxMode = SettingLevelEnum.HIGH;
    public SettingLevelEnum memMode = SettingLevelEnum.HIGH;

    public int state;

    public void PrintGlobalSetting()
    {
        Debug.Log("global setting: gfxMode " + gfxMode + ", memMode " + memMode + ", state " + state);
    }
}
