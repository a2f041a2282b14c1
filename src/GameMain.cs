using UnityEngine;

/// <summary>
/// The entry point: the behaviour that the first scene's code_group object carries. It starts the
/// platform SDK, starts the game once the platform has answered (PlatformMngr.OnPMsgInitComplete
/// advances GlobalMngr.state) and runs the game's frame phases. Its object is kept across scene
/// loads. The device side confirms an exit by sending OnPMsgExit to this object.
/// </summary>
public class GameMain : MonoBehaviour
{
    private int platformState;
    private bool started;

    void Awake ()
    {
        DontDestroyOnLoad ( this.gameObject );
    }

    void Start ()
    {
        this.platformState = GlobalMngr.GetInstance().state;
        PlatformMngr.GetInstance().InitPlatform ();
    }

    void Update ()
    {
        if ( !this.started )
        {
            if ( GlobalMngr.GetInstance().state == this.platformState )
            {
                return;
            }
            this.started = true;
            Game.GetInstance().Start ();
        }

        Game.GetInstance().PreUpdate ();
        Game.GetInstance().Update ();
        Game.GetInstance().PostUpdate ();
    }

    void LateUpdate ()
    {
        if ( !this.started )
        {
            return;
        }

        Game.GetInstance().PreLateUpdate ();
        Game.GetInstance().LateUpdate ();
        Game.GetInstance().PostLateUpdate ();
    }

    // The player said yes in the platform's exit dialog (PlatformAndroidUC.QuitGame hands the
    // exit to the SDK and expects nothing back).
    void OnPMsgExit ( string msg )
    {
        UILogic.GetInstance().QuitGame ();
    }
}
