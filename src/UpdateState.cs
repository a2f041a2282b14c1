/*
 * Per-frame state machine that prepares the client before login: Update calls the handler of
 * currentState, and ChangeState swaps the handler, which takes effect on the next frame. The path
 * runs Begin, then DispatcherRuleRequest, StreamAssetsRequest, ResourcesRequest and
 * ResourcesReceive (skipped when built-in resources are used), then ServerListRequest,
 * AnnouncementRequest and Done, which loads the game and switches to LOGIN. All downloads share
 * the single downloader field: DownloaderHandle starts a request on its first call and polls it on
 * later calls. Download failures, apart from the announcement's, end in EndState, which stops the
 * machine in the Error state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

class UpdateState : GameState
{
	private const string UPDATE_SERVER_ASSET_FOLDER = "/Asset/";
	private const string UPDATE_SERVER_ASSET_SETTING = "asset.txt";
	private const string UPDATE_SERVER_CLIENT_SETTING = "client_setting.txt";
	private const int DownloadTryCountMax = 5;
	private delegate void Handler();
	/// <summary>
	/// Error has no entry in StateHandlerDict; only EndState sets it, clearing the handler instead
	/// of looking one up.
	/// </summary>
	public enum State
	{
		Begin,
		DispatcherRuleRequest,
		ResourcesRequest,
		StreamAssetsRequest,
		ResourcesReceive,
		AnnouncementRequest,
		ServerListRequest,
		Done,
		Error,
	}
	public State CurrentState{ get { return currentState; } }
	public State currentState;
	private Handler StateHandler;
	/// <summary>
	/// Filled by Start; ChangeState looks up the next handler here.
	/// </summary>
	private Dictionary< State, Handler > StateHandlerDict = new Dictionary<State, Handler>();

	/// <summary>
	/// One accepted line of asset.txt; loadIndex is its position among accepted lines and points
	/// into assetLoadList, which keeps file order while assetList is reordered.
	/// </summary>
	private class AssetInfo
	{
		public string name = string.Empty;
		public int version = 0;
		public long size = 0;
		public bool cached = false;
		public int loadIndex = -1;

		public override string ToString()
		{
			return name + ", " + version + ", " + size + ", " + (cached ? "local" : "remote");
		}
	}

	private class AssetPair
	{
		public string moduleName = string.Empty;
		public AssetBundle bundle = null;
	}

	private WWW downloader;
	private int downIdx = 0;
	private int downloadTryCount = 0;
	private string resourcesUrl = string.Empty;
	private string serverlistUrl = string.Empty;
	/// <summary>
	/// Caching.spaceFree taken when an asset load starts, compared when it completes.
	/// </summary>
	private long cacheFreeSpace = 0;
	private float debugLogTimeInterval = 3.0f;

	private List< AssetInfo > assetList = new List<AssetInfo>(128);
	private List< AssetPair > assetLoadList = new List<AssetPair> (128);
	/// <summary>
	/// Names of assets already loaded; a later entry with the same name is skipped.
	/// </summary>
	private List< string > loadedAssetBundleList = new List<string>();
	private LocalAssetUtil localAsset = null;
	/// <summary>
	/// Set when any asset will come from streaming assets rather than the cache or server; it
	/// switches the UI state to EXTRACT for those loads.
	/// </summary>
	private bool firstTimeExtractResource;

	public UpdateState(){}

	public override void Start ()
	{
		Debug.Log ("start updatestate");
		Application.LoadLevel( "login" );

        currentState = State.Begin;
        // Set directly rather than through ChangeState, because the dictionary is only filled
        // below.
        StateHandler = new Handler( BeginHandle );

		// Cleared first so a second Start does not throw on duplicate keys from Dictionary.Add.
		StateHandlerDict.Clear ();
		StateHandlerDict.Add (State.Begin, new Handler (BeginHandle));
		StateHandlerDict.Add (State.DispatcherRuleRequest, new Handler (DispatcherRuleRequestHandler));
		StateHandlerDict.Add (State.ResourcesRequest, new Handler (ResourceRequestHandler));
		StateHandlerDict.Add (State.StreamAssetsRequest, new Handler (StreamAssetsRequestHandler));
		StateHandlerDict.Add (State.ResourcesReceive, new Handler (ResourceReceiveHandler));
		StateHandlerDict.Add (State.ServerListRequest, new Handler (ServerListRequestHandler));
		StateHandlerDict.Add (State.AnnouncementRequest, new Handler (AnnouncementRquestHandler));
		StateHandlerDict.Add (State.Done, new Handler (DoneHandler));
	}

	public override void End ()
	{
		
	}

	public override void Update()
	{
		// The handler is null in the Error state and while waiting on a UI choice or the
		// LocalAssetUtil notify; the UI still refreshes each frame.
		if( StateHandler != null )
		{
			StateHandler();
		}

		Game.GetInstance().uiUpdate.updateState();
	}

	private string GetModuleNameByPackageName( string packageName )
	{
		// Keeps the text before the first dot, so ui.unity3d gives ui; a name with no dot or
		// starting with a dot is returned unchanged.
		int dotIdx = packageName.IndexOf ('.');
		if ( dotIdx > 0 )
		{
			packageName = packageName.Substring( 0, dotIdx );
		}
		return packageName;
	}

    private void BeginHandle()
    {
        // Runs again each frame until the login level loaded in Start has finished.
        if (Application.isLoadingLevel)
        {
            return;
        }


		PlatformMngr.GetInstance ().Login ();

        if (RunParam.GetInstance().resetAssetCache)
        {
            Caching.CleanCache();
        }

        // Built-in resources skip the dispatcher and all asset loading and go straight to the
        // server list.
        if (RunParam.GetInstance().useBuildInResource)
        {
            ChangeState(State.ServerListRequest);
        }
        else
        {
            ChangeState(State.DispatcherRuleRequest);
        }

        // These resets run after ChangeState within the same call; the new handler runs from the
        // next frame.
        downloader = null;
        downIdx = 0;
        assetList.Clear();
		GameObject obj = new GameObject ("LocalAssetUtil", typeof(LocalAssetUtil));
		localAsset = obj.GetComponent<LocalAssetUtil> ();
    }

    private void DispatcherRuleRequestHandler()
    {
        // Called every frame: the first call starts the request, and later calls poll it and run
        // the delegate once it is done.
        DownloaderHandle(RunParam.GetInstance().stateServerURL + "server_list/dispatcher.txt", delegate()
        {
            ArrayList array = MiniJsonExtensions.arrayListFromJson(downloader.text);
            if (array == null)
            {
                Debug.LogError("dispatcher file is wrong. Check file encoding or json form.");
                EndState();
                return;
            }

            int foundIdx = 0;
            Hashtable newRule = null;

            // The first rule whose version equals clientVersion or is * wins, so rule order in the
            // file sets priority.
            for ( foundIdx = 0; foundIdx < array.Count; ++foundIdx )
            {
                newRule = array[foundIdx] as Hashtable;
                if( RunParam.GetInstance().clientVersion == newRule["version"].ToString() || newRule["version"].ToString() == "*" )
                {
                    break;
                }
            }

            // foundIdx < array.Count tells a match apart from the loop running out, when newRule
            // still holds the last entry; an empty array leaves newRule null.
            if( newRule != null && foundIdx < array.Count )
            {
                // With a resource value R on Android this gives R + Android/Asset/; the Windows
                // and macOS editors use the Android and IPhonePlayer folders instead.
                resourcesUrl = newRule["resource"].ToString() + Application.platform.ToString() + UPDATE_SERVER_ASSET_FOLDER;
				if (Application.platform == RuntimePlatform.WindowsEditor)
					resourcesUrl = newRule ["resource"].ToString () + "Android/Asset/";
				else if (Application.platform == RuntimePlatform.OSXEditor)
					resourcesUrl = newRule ["resource"].ToString () + "IPhonePlayer/Asset/";
                downloader = null;

                Debug.Log("Get dispatcher rule succeed.");
                ChangeState(State.StreamAssetsRequest);
            }
            else
            {
                Debug.Log("Failed to find Dispatcher Rule");
                EndState();
            }
        });
    }

    private void StreamAssetsRequestHandler()
    {
        if (localAsset == null)
        {
            ChangeState(UpdateState.State.ResourcesRequest);
            return;
        }

        //We need to rely DB module.
        if (localAsset.assetList == null && !localAsset.hasTryLoadAssetList)
		{	
			// Until the component has a list or has tried to load one, the handler is cleared and
			// this callback re-enters the state, where the check runs again and moves on once it
			// passes.
			localAsset.notify = delegate()
			{
				Debug.Log("Back To State.StreamAssetsRequest");
				ChangeState(UpdateState.State.StreamAssetsRequest);
			};

			StateHandler = null;
		}
		else
		{
            ChangeState(State.ResourcesRequest);
		}
    }

	private void ResourceRequestHandler()
	{
        DownloaderHandle(resourcesUrl + UPDATE_SERVER_ASSET_SETTING, delegate()
        {
            string[] assets = downloader.text.Split(new char[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            //判断资源版本是否发生了改变
            string[] strs = assets[0].Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            // The second dot-separated part of the first line's first field is compared with the
            // stored ResourceMajor value, so a field x.7.y gives 7; that field needs at least one
            // dot.
            string[] strVer = strs[0].Split(new char[] { '.' });
            string major = PlayerPrefs.GetString("ResourceMajor", string.Empty);
            Debug.Log(string.Format("playerprefs: {0}, asset: {1}", major, strVer[1]));

            bool bAssetChanged = false;
            // A different value, including the empty default on a first run, clears the whole
            // cache, marks every asset as changed and stores the new value.
            if (major != strVer[1])
            {
                Caching.CleanCache();
                bAssetChanged = true;
                Debug.Log("Prepare to Load Assets. Clean Cache");
                PlayerPrefs.SetString("ResourceMajor", strVer[1]);
            }

            int loadIdx = 0;
            foreach (string asset in assets)
            {
                string[] param = asset.Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                // Only lines with exactly three fields, split on commas and spaces, become assets;
                // the first line is parsed too and skipped unless it also has three.
                if (param.Length != 3)
                {
                    continue;
                }

                AssetInfo assetInfo = new AssetInfo();

                assetInfo.name = param[0];
                assetInfo.version = int.Parse(param[1]);
                assetInfo.size = System.Int64.Parse(param[2]);
                assetInfo.cached = Caching.IsVersionCached(assetInfo.name, assetInfo.version);
                // loadIdx counts accepted lines only, so it matches the asset's slot in
                // assetLoadList.
                assetInfo.loadIndex = loadIdx; ++loadIdx;

                // Cached, unchanged assets are appended and marked used; assets with no
                // streaming-assets copy must be fetched, so their size joins the update total and
                // they go to the front; the rest are appended for extraction. A and C to fetch
                // with B cached give assetList C, A, B, with loadIndex A 0, B 1, C 2.
                if (assetInfo.cached && !bAssetChanged)
                {
                    Caching.MarkAsUsed(assetInfo.name, assetInfo.version);
                    assetList.Add(assetInfo);
                }
                else if (localAsset == null || !localAsset.localAssetCached(assetInfo.name))
                {
                    Game.GetInstance().uiUpdate.finalUpdateSize += assetInfo.size;
                    assetList.Insert(0, assetInfo);
                }
                else
                {
					firstTimeExtractResource = true;

                    assetList.Add(assetInfo);
                }

                Game.GetInstance().uiUpdate.finalLoadCount++;

                //collect load data
                AssetPair pair = new AssetPair();
                pair.moduleName = GetModuleNameByPackageName(assetInfo.name);
                pair.bundle = null;
                assetLoadList.Add(pair);
            }

            Game.GetInstance().uiUpdate.curFileCount = 0;
            Debug.Log("Prepare to Load Assets.");

            downloader = null;
            downIdx = 0;
			// With a network and something to fetch, the handler pauses until the prompt is
			// answered: accept continues to ResourcesReceive, decline quits.
			if( Application.internetReachability != NetworkReachability.NotReachable && Game.GetInstance().uiUpdate.finalUpdateSize > 0 )
            {
                StateHandler = null;
				Game.GetInstance().uiUpdate.showUpdate(
                    delegate() 
                    {
                        ChangeState(State.ResourcesReceive);
                    }, 
                    delegate() 
                    {
						Application.Quit();
                    });
            }
            else
            {
				Debug.Log("change to streamingasset state");
                ChangeState(State.ResourcesReceive);
            }

			PlatformMngr.GetInstance().TmpStat_UpdateBegin();
        });
	}

	private void ResourceReceiveHandler()
	{
		// A null downloader means no load is in flight: start the asset at downIdx, or finish once
		// every asset has been processed.
		if( downloader == null )
		{
            if( downIdx != assetList.Count )
            {
                Debug.Log("load asset: " + assetList[downIdx]);

                if (assetList[downIdx].cached)
                {
                    Game.GetInstance().uiUpdate.state = SUIUpdateStateEnum.LOAD;
                }
                else
                {
                    Game.GetInstance().uiUpdate.state = SUIUpdateStateEnum.UPDATE;
                }

				// A name loaded before counts as done without loading; its slot's bundle is
				// cleared so only the first load of that name gets registered.
				if (loadedAssetBundleList.Contains(assetList[downIdx].name))
				{
					Debug.Log ("skip load asset: " + assetList [downIdx].name);

					Game.GetInstance ().uiUpdate.curLoadCount++;
					Game.GetInstance ().uiUpdate.curFileCount++;
					Game.GetInstance ().uiUpdate.curUpdateSize = 0;
					Game.GetInstance ().uiUpdate.baseUpdateSize += assetList [downIdx].size;

					assetLoadList [assetList [downIdx].loadIndex].bundle = null;

					downloader = null;
					downIdx++;
				}
				else
				{					
					//Check local asset.
					if( localAsset != null && localAsset.localAssetCached( assetList[downIdx].name ) )
					{
						string localPath = System.IO.Path.Combine( Application.streamingAssetsPath, assetList[downIdx].name );

						if (localPath.Contains ("://")) {
							Debug.Log (localPath);
							downloader = WWW.LoadFromCacheOrDownload (localPath, assetList [downIdx].version);
						} else {
							localPath = "file://"+localPath;
							Debug.Log (localPath);
							downloader = WWW.LoadFromCacheOrDownload (localPath, assetList [downIdx].version);
						}

						if (firstTimeExtractResource)
						{
							Game.GetInstance().uiUpdate.state = SUIUpdateStateEnum.EXTRACT;
						}
						else
						{
							Game.GetInstance().uiUpdate.state = SUIUpdateStateEnum.LOAD;
						}
						
					}
					else
					{
						// Otherwise fetched from resourcesUrl, or taken from the cache when that
						// version is already there.
						downloader = WWW.LoadFromCacheOrDownload( resourcesUrl + assetList[downIdx].name, assetList[downIdx].version );
					}

				
					Game.GetInstance().uiUpdate.curFileCount++;
					downloadTryCount = 0;
					debugLogTimeInterval = 3.0f;
					cacheFreeSpace = Caching.spaceFree;
				}
            }
            else
            {
                Debug.Log("update completed.");
                
                //prepare for load resource
                for (int i = 0; i < assetLoadList.Count; ++i )
                {
                    // Bundles are registered by module name in file order; skipped duplicates have
                    // null bundles and are left out.
                    if (assetLoadList[i].bundle != null)
                    {
                        ResMngr.GetInstance().AddPackage(assetLoadList[i].moduleName, assetLoadList[i].bundle);
                    }
                }

                Game.GetInstance().uiUpdate.state = SUIUpdateStateEnum.LOAD_COMPLETED;
                downIdx = 0;
                downloader = null;

                ChangeState(State.ServerListRequest);

                PlatformMngr.GetInstance().TmpStat_UpdateEnd();
            }
		}
		else if( !string.IsNullOrEmpty( downloader.error ) )
        {
            // Up to five retries after the first failure, six attempts in all; every retry uses
            // the server URL, even when the first attempt read from streaming assets.
            if( downloadTryCount < 5 )
            {
                Debug.Log("Retry to load asset: " + assetList[downIdx] + ". " + downloader.error);
                downloader = WWW.LoadFromCacheOrDownload(resourcesUrl + assetList[downIdx].name, assetList[downIdx].version);
                ++downloadTryCount;
            }
            else
            {
				Debug.Log("failed to load asset: " + assetList[downIdx] + ". " + downloader.error);
                Game.GetInstance().uiUpdate.curUpdateSize = 0;
                Game.GetInstance().uiUpdate.state = SUIUpdateStateEnum.LOAD_FAILED;
                downloader = null;
                EndState();
            }
		}
		else if( downloader.isDone )
		{
            Debug.Log("Load asset: " + assetList[downIdx].name + " succeed.");


            //collect load data
            assetLoadList[assetList[downIdx].loadIndex].bundle = downloader.assetBundle;


			loadedAssetBundleList.Add (assetList [downIdx].name);

            Game.GetInstance().uiUpdate.curLoadCount++;
            Game.GetInstance().uiUpdate.curUpdateSize = 0;
            Game.GetInstance().uiUpdate.baseUpdateSize += assetList[downIdx].size;
			// More free cache space after the load than before it ends the update with the
			// clear-up prompt; downIdx still advances below, but EndState has removed the handler,
			// so no further asset starts.
			if ( cacheFreeSpace < Caching.spaceFree )
			{
				downloader = null;
				Game.GetInstance().uiUpdate.showClearUp();
				EndState();
			}

            downloader = null;
            downIdx++;
		}
        else
        {
            // update progress
            Game.GetInstance().uiUpdate.curPercent = (int)(downloader.progress * 100.0f);
            // The byte figure is the listed size scaled by progress.
            Game.GetInstance().uiUpdate.curUpdateSize = (long)(assetList[downIdx].size * downloader.progress);

			// For assets with no streaming-assets copy, the first partial progress outside the
			// UPDATE UI state adds the asset's size to the update total and switches to UPDATE;
			// progress is logged every three seconds.
			if( localAsset == null || !localAsset.localAssetCached( assetList[downIdx].name ) )
			{
				if (downloader.progress > 0.0d && downloader.progress < 1.0d && Game.GetInstance ().uiUpdate.state != SUIUpdateStateEnum.UPDATE)
				{
					Game.GetInstance ().uiUpdate.finalUpdateSize += assetList [downIdx].size;
					Game.GetInstance ().uiUpdate.state = SUIUpdateStateEnum.UPDATE;
				}

				debugLogTimeInterval -= Time.deltaTime;
				if (debugLogTimeInterval < 0.0f)
				{
					Debug.Log ("downloader progress: " + downloader.progress);
					debugLogTimeInterval = 3.0f;
				}
			}
        }
	}

	private void ServerListRequestHandler()
	{
		if (RunParam.GetInstance().useLocalServerList )
		{
			downloader = null;

			ChangeState(State.AnnouncementRequest);

			return;
		}

        DownloaderHandle(RunParam.GetInstance().stateServerURL + "server_list/server_list.txt", delegate()
        {
			if( downloader.text != null )
            {
                RunParam.GetInstance().serverList.Clear();

                ArrayList array = MiniJsonExtensions.arrayListFromJson(downloader.text);
                if (array == null)
                {
                    Debug.LogError("server_list file is wrong. Check file encoding or json form.");
                    EndState();
                    return;
                }

                for (int i = 0; i < array.Count; ++i)
                {
                    Hashtable newServer = array[i] as Hashtable;
                    ServerData data = new ServerData();
                    // An entry that is not an object or lacks a field is logged and still added
                    // with the fields set before the failure; state must name a SERVER_STATE
                    // member.
                    try
                    {
                        data.ip = newServer["ip"].ToString();
                        data.port = newServer["port"].ToString();
                        data.name = newServer["name"].ToString();
                        data.state = (SERVER_STATE)System.Enum.Parse(typeof(SERVER_STATE), newServer["state"].ToString());
                        data.serverId = newServer["serverId"].ToString();
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogWarning(e.ToString());
                    }

                    RunParam.GetInstance().serverList.Add(data);
                }
			}
			downloader = null;

            ChangeState(State.AnnouncementRequest);
        });
	}

	private void AnnouncementRquestHandler()
	{
        // Uses the overload with an error handler, so a failed announcement still goes on to
        // DoneHandler and login.
        DownloaderHandle(RunParam.GetInstance().announcementServerURL, delegate()
        {
			if( downloader.text != null )
			{
				SUILoginNotice.GetInstance().setString( downloader.text );
			}

			downloader = null;
			
			ChangeState(State.Done);
        }, DoneHandler);	// info error is acceptable
	}

	private void DoneHandler()
    {
		PlatformMngr.GetInstance ().TmpStat_LoadBegin ();
		Game.GetInstance().Load();
		PlatformMngr.GetInstance ().TmpStat_LoadEnd ();

		Game.GetInstance().ChangeState( (int)GameStateEnum.LOGIN );
    }

	/// <summary>
	/// The delegate must clear downloader or change state, since isDone stays true and it would run
	/// again next frame; error is checked before isDone.
	/// </summary>
	private void DownloaderHandle( string url, Handler _handle )
	{
		if( downloader == null )
		{
            downloader = new WWW(url);
        }
		else
		{
			if( !string.IsNullOrEmpty( downloader.error ) )
			{
                Debug.Log(string.Format("failed to Download {0}: {1}. ", url, downloader.error ));
                EndState();
				return;
			}

			if( downloader.isDone )
			{
				_handle();
			}
		}
	}

	/// <summary>
	/// Same polling, but an error calls the caller's error handler instead of EndState.
	/// </summary>
	private void DownloaderHandle(string url, Handler _handle, Handler _errorHandle)
	{
        if (downloader == null)
        {
            downloader = new WWW(url);
        }
        else
        {
			if (!string.IsNullOrEmpty(downloader.error))
            {
				Debug.Log(string.Format("failed to Download {0}: {1}. ", url, downloader.error));
                _errorHandle();
				return;
            }

            if (downloader.isDone)
            {
                _handle();
            }
        }
	}

    /// <summary>
    /// Clearing downloader makes the next handler start its own request; State.Error has no
    /// dictionary entry, so the indexer would throw for it.
    /// </summary>
    private void ChangeState( State nextState )
    {
        currentState = nextState;
        StateHandler = StateHandlerDict[nextState];
        downloader = null;
    }

	/// <summary>
	/// Stops the machine: with a null handler, Update only refreshes the UI, which keeps showing
	/// the failed state.
	/// </summary>
	private void EndState()
	{
		Debug.Log( "UpdateState Load Filed" );
		currentState = State.Error;
        StateHandler = null;
		downloader = null;
        Game.GetInstance().uiUpdate.curUpdateSize = 0;
        Game.GetInstance().uiUpdate.state = SUIUpdateStateEnum.LOAD_FAILED;
	}
}
