/*
 * Game state that checks the client version before the update state, with Update calling the
 * current UpdateOp step each frame. StartVersionCheck sets up the update UI and either passes at
 * once (skip flag or open platform) or builds the configure URL for the platform, after which
 * CustomVersionCheck downloads that file and compares its version. A pass sets versionCheckPassed
 * and moves to VERSION_UPDATE; a mismatch shows the download prompt, whose action opens the game
 * website and quits; a download error shows LOAD_FAILED and stops.
 */
using UnityEngine;
using System.Collections;

class VersionCheckState : GameState
{
	private const string VERSION_CONFIGURE_FILE = "Configure.txt";

	private delegate void Handler();

	public VersionCheckState(){}

	private WWW downloader;
	private Handler UpdateOp = null;
	private string versionConfigureUrl = string.Empty;
	private bool isSuiMngrInit = false;
	
	public override void Start()
    {
		Debug.Log( "Start VesionCheckState" );
		downloader = null;
		isSuiMngrInit = false;

		UpdateOp = new Handler (StartVersionCheck);
    }
	
	public override void Update()
    {
		if( UpdateOp != null )
		{
			UpdateOp();
		}

		Game.GetInstance().uiUpdate.updateState();
	}
	
	public override void End()
    {
		
	}

	private void StartVersionCheck()
	{
		if (!isSuiMngrInit)
		{
			Debug.Log ("Init SUI Manager.");
			SUIMngr.GetInstance ().InitSUI ();
			isSuiMngrInit = true;
		}

		Game.GetInstance().uiUpdate.Load();
        Game.GetInstance().uiUpdate.show();


		
		if (RunParam.GetInstance().skipVersionCheck)
		{
			EndState();
			return;
		}

		if (PlatformMngr.GetInstance().IsOpenPlatform())
		{
			UpdateOp = null;
			EndState();
			return;
		}

		Debug.Log ("application platform: "+Application.platform.ToString());
		// The Windows editor reads the Android configure file and the macOS editor the iPhone one;
		// on any other platform versionConfigureUrl keeps its previous value.
		if (Application.platform.ToString () == "Android") {
			versionConfigureUrl = RunParam.GetInstance ().resourceServerURL + "/Android/Bin/" + VERSION_CONFIGURE_FILE;
		} else if (Application.platform.ToString () == "WindowsEditor") {
			versionConfigureUrl = RunParam.GetInstance ().resourceServerURL + "/Android/Bin/" + VERSION_CONFIGURE_FILE;
		} else if (Application.platform.ToString () == "IPhonePlayer" || Application.platform.ToString () == "OSXEditor") {
			versionConfigureUrl = RunParam.GetInstance ().resourceServerURL + "/IPhonePlayer/Bin/" + VERSION_CONFIGURE_FILE;
		}

		// From the next frame the configure file is requested and polled.
		UpdateOp = new Handler (CustomVersionCheck);
	}

	private void CustomVersionCheck()
	{
        DownloaderHandle(versionConfigureUrl, delegate()
        {
            Hashtable hash = MiniJsonExtensions.hashtableFromJson(downloader.text);
            // The configure JSON must have a version key; RunParam.DetectClientVersion decides
            // whether this client passes.
            if (RunParam.DetectClientVersion(hash["version"].ToString()))
            {
                EndState();
            }
            else
            {
                Game.GetInstance().versionCheckPassed = false;
				
                // Polling stops while the download prompt waits.
                UpdateOp = null;
                Game.GetInstance().uiUpdate.showDownLoad( hash["version"].ToString(), GoToUpdateUrl );
            }
        });
	}

	private void DownloaderHandle( string url, Handler _handle )
	{
        if (downloader == null)
        {
            downloader = new WWW(url);
        }
        else
        {
            if (!string.IsNullOrEmpty(downloader.error))
            {
				Debug.Log(string.Format("failed to Download {0}: {1}. ", url, downloader.error ));
                // No retry: ErrorState clears UpdateOp, leaving the LOAD_FAILED UI.
                ErrorState();
                return;
            }

            if (downloader.isDone)
            {
                _handle();
            }
        }
	}

	private void EndState()
	{
        Debug.Log("Version check state End.");
		
		Game.GetInstance().versionCheckPassed = true;
		Game.GetInstance().ChangeState((int)GameStateEnum.VERSION_UPDATE);
		// UpdateOp is cleared after the state change so no step runs again in this state.
		UpdateOp = null;
	}

	private void GoToUpdateUrl()
	{
		Application.OpenURL (RunParam.GetInstance ().gameWebsiteURL);
		Application.Quit ();
	}

    private void ErrorState()
    {
        Debug.Log("Version check Error.");

        Game.GetInstance().uiUpdate.state = SUIUpdateStateEnum.LOAD_FAILED;
        UpdateOp = null;
    }
}
