/*
 * Runs the home scene. Load builds seven clickable function buildings, finds the camera group,
 * sets up background music on the camera's AudioSource plus a second source for click sounds, and
 * starts a timer that clears resources. Each frame, Update forwards to the buildings and reapplies
 * the music mute setting. Input code picks a building by ray with SelFuncBuilding and opens its
 * window through TriggerFuncBuilding, which also plays that building's sound. Load must run before
 * the other methods, since they read buildingList, buildSound and cameraTran, and Unload releases
 * what Load created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class Home
{
    /// <summary>
    /// Building names are matched against FuncBuilding.name in lookups and TriggerFuncBuilding, and
    /// GetBuildingPos also builds a scene path from them ending in "_collider".
    /// </summary>
    public const string NAME_HUO_DONG = "home_huo_dong";
    public const string NAME_LEI_TAI = "home_lei_tai";
    public const string NAME_SHANG_CHEN = "home_shang_chen";
    public const string NAME_SHI_LIAN = "home_shi_lian";
    public const string NAME_ZHAO_JIANG = "home_zhao_jiang";
    public const string NAME_ZHEN_ZHAN = "home_zhen_zhan";
    public const string NAME_SHANGE_REN = "shang_ren";

    /// <summary>
    /// Sound paths go to each FuncBuilding's constructor and to AudioMngr.GetSound when a building
    /// is triggered.
    /// </summary>
    public const string SOUND_HUO_DONG = "UI/ui_base_home_huodong";
    public const string SOUND_LEI_TAI = "UI/ui_base_home_pvp";
    public const string SOUND_SHANG_CHEN = "UI/ui_base_home_shop";
    public const string SOUND_SHI_LIAN = "UI/ui_base_home_shilian";
    public const string SOUND_ZHAO_JIANG = "UI/ui_base_home_zhaomu";
    public const string SOUND_ZHEN_ZHAN = "UI/ui_base_home_zhengzhan";
    public const string SOUND_SHANG_REN = "UI/ui_base_home_girlshop";

    /// <summary>
    /// World x distance that GetBuildingPos moves the camera target from a building toward x = 0.
    /// </summary>
    public const float DISTANCE_TO_SHOW_BUILDING = 3.6f;

    /// <summary>
    /// Filled by Load in a fixed order and emptied by Unload; a name appears once, so name lookups
    /// find at most one building.
    /// </summary>
    public List<FuncBuilding> buildingList = new List<FuncBuilding>(16);
    /// <summary>
    /// Taken from the AudioSource already on the camera object, so Unload releases its clip but
    /// does not destroy it.
    /// </summary>
    public AudioSource bkgMusic;
    /// <summary>
    /// Added to the camera object by Load and destroyed by Unload; TriggerFuncBuilding sets its
    /// volume before every sound.
    /// </summary>
    public AudioSource buildSound;
    /// <summary>
    /// Transform of the camera group that CameraShowBuilding moves; it stays null if Load found no
    /// camera group, and Unload clears it.
    /// </summary>
    private Transform cameraTran;
    /// <summary>
    /// Created and started by Load; Unload hands it back to TimerMngr.
    /// </summary>
    private Timer clearTimer;

    public LogicMainChar logicMainChar { get; set; }
    public Dictionary<long, LogicChar> logicCharDict { get; private set; }
    public bool touchEnable { get; set; }

    public bool isShowRepaly { get; set; }
    public SUIWindow uiLoseBackWin { get; set; }

    /// <summary>
    /// Starts with a fresh main character, an empty character dictionary, touch input enabled and
    /// no replay or lose window shown.
    /// </summary>
    public Home()
    {
        logicMainChar = new LogicMainChar();
        logicCharDict = new Dictionary<long, LogicChar>();

        touchEnable = true;
        isShowRepaly = false;
        uiLoseBackWin = null;
    }

    /// <summary>
    /// Buildings are created first, then loaded, then the camera and audio are looked up; music
    /// volume is applied after Play starts, so a muted player hears nothing from the first frame.
    /// </summary>
    public void Load()
    {
        BillboardMngr.GetInstance().Load();

        buildingList.Add(new FuncBuilding(NAME_HUO_DONG, SOUND_HUO_DONG));
        buildingList.Add(new FuncBuilding(NAME_LEI_TAI, SOUND_LEI_TAI));
        buildingList.Add(new FuncBuilding(NAME_SHANG_CHEN, SOUND_SHANG_CHEN));
        buildingList.Add(new FuncBuilding(NAME_SHI_LIAN, SOUND_SHI_LIAN));
        buildingList.Add(new FuncBuilding(NAME_ZHAO_JIANG, SOUND_ZHAO_JIANG));
        buildingList.Add(new FuncBuilding(NAME_ZHEN_ZHAN, SOUND_ZHEN_ZHAN));
        // The merchant building gets both width fields set to 0.03 and has Highlight(false)
        // applied before it joins the list, which none of the other six receive here.
        FuncBuilding tmpBuilding = new FuncBuilding(NAME_SHANGE_REN, SOUND_SHANG_REN);
        tmpBuilding.HIGHLIGHT_WIDTH = 0.03f;
        tmpBuilding.DEFAULT_WIDTH = 0.03f;
        tmpBuilding.Highlight(false);
        buildingList.Add(tmpBuilding);

        // Every building is created and added before any Load call runs.
        for (int i = 0; i < buildingList.Count; i++)
        {
            buildingList[i].Load();
        }

        GameObject cameraGroupObj = SceneMngr.GetInstance().FindSceneObj("camera_group");
        if (cameraGroupObj != null)
        {
            cameraTran = cameraGroupObj.transform;
        }

        // The music keeps the camera's own AudioSource while click sounds get a separate added
        // one, so a click sound does not replace the playing music clip.
        GameObject cameraObj = SceneMngr.GetInstance().FindSceneObj("camera_group/camera");
        if (cameraObj != null)
        {
            bkgMusic = cameraObj.GetComponent<AudioSource>();
            buildSound = cameraObj.AddComponent<AudioSource>();
        }

        // When the camera object is missing, both sources stay null and all audio setup is
        // skipped.
        if (bkgMusic != null)
        {
            // The clip loads synchronously and its path is registered with AudioMngr's cacher;
            // Play is called only if the load returned a resource.
            Res res = ResMngr.GetInstance().LoadSync("audio", "Audio/music/home");
            AudioMngr.GetInstance().cacher.Cache("Audio/music/home");
            if (res != null)
            {
                bkgMusic.clip = res.GetObject() as AudioClip;
                bkgMusic.Play();
            }

            if (!RunParam.GetInstance().MusicMute)
            {
                bkgMusic.volume = RunParam.GetInstance().musicVolume;
            }
            else
            {
                bkgMusic.volume = 0;
            }
        }

        if (buildSound != null)
        {
            if (!RunParam.GetInstance().SoundMute)
            {
                buildSound.volume = RunParam.GetInstance().soundVolume;
            }
            else
            {
                buildSound.volume = 0;
            }
        }

        // The timer calls ClearRes on ResMngr after a 0.3 delay, once the scene assets above have
        // been requested.
        clearTimer = TimerMngr.GetInstance().Create(ClearRes);
        clearTimer.Start(0.3f);
    }

    /// <summary>
    /// Undoes Load: buildings unload and the list empties, the music clip is released, the added
    /// click source is destroyed and the timer is returned.
    /// </summary>
    public void Unload()
    {
        for (int i = 0; i < buildingList.Count; i++)
        {
            buildingList[i].Unload();
        }
        buildingList.Clear();
        cameraTran = null;

        if (bkgMusic != null)
        {
            if (bkgMusic.clip != null)
            {
                // The camera's AudioSource is left in place, so only its clip asset is released.
                Resources.UnloadAsset(bkgMusic.clip);
            }
            bkgMusic = null;
        }
        if (buildSound != null)
        {
            UnityEngine.Object.Destroy(buildSound);
            buildSound = null;
        }

        BillboardMngr.GetInstance().Unload();

        TimerMngr.GetInstance().Destroy(clearTimer);
    }

    public void ClearRes()
    {
        ResMngr.GetInstance().Clear();
    }

    public void PreUpdate()
    { }

    /// <summary>
    /// Music volume is reread every frame, so toggling MusicMute or changing musicVolume takes
    /// effect at once; click sound volume is instead set each time a building is triggered.
    /// </summary>
    public void Update()
    {
        for (int i = 0; i < buildingList.Count; i++)
        {
            buildingList[i].Update();
        }

        if (bkgMusic != null)
        {
            if (RunParam.GetInstance().MusicMute)
            {
                bkgMusic.volume = 0;
            }
            else
            {
                bkgMusic.volume = RunParam.GetInstance().musicVolume;
            }
        }
    }

    public void PostUpdate()
    { }

    public void PreLateUpdate()
    { }

    public void LateUpdate()
    { }

    public void PostLateUpdate()
    { }

	/// <summary>
	/// One minDistance is passed by reference to every building's Collide, and the last building
	/// whose Collide returns true is returned; null comes back when none returns true.
	/// </summary>
	public FuncBuilding SelFuncBuilding(Ray ray)
    {
        FuncBuilding ret = null;
        float minDistance = float.MaxValue;
        for (int i = 0; i < buildingList.Count; i++)
        {
            if (buildingList[i].Collide(ray, ref minDistance))
            {
                ret = buildingList[i];
            }
        }
		return ret;
    }

    /// <summary>
    /// Applies the same highlight state to every building, the merchant building included.
    /// </summary>
    public void HighlightFuncBuilding(bool hightlight)
    {
        for (int i = 0; i < buildingList.Count; i++)
        {
            buildingList[i].Highlight(hightlight);
        }
    }

    /// <summary>
    /// Finds the first building with this name and a collider and expresses its on-screen box in UI
    /// terms: centralPos in UI camera world space, boundSize in UIRoot units. Returns false with
    /// both outputs zero when no building matches or ui_root, ui_camera, their components or the
    /// main camera are missing; those checks run inside the loop, so a missing camera skips the
    /// building instead of returning at once.
    /// </summary>
    public bool GetFuncBuildingUISpaceInfo(string name, out Vector3 centralPos, out Vector2 boundSize)
    {
        centralPos = Vector3.zero;
        boundSize = Vector2.zero;

        for (int i = 0; i < buildingList.Count; i++)
        {
            FuncBuilding building = buildingList[i];
            if (building.name != name)
            {
                continue;
            }

            if (building.collider == null)
            {
                continue;
            }

            GameObject uiRootObj = GameObject.Find("ui_root");
            if (uiRootObj == null)
            {
                continue;
            }

            UIRoot uiRoot = uiRootObj.GetComponent<UIRoot>();
            if (uiRoot == null)
            {
                continue;
            }

            GameObject uiCameraObj = GameObject.Find("ui_camera");
            if (uiCameraObj == null)
            {
                continue;
            }

            Camera uiCamera = uiCameraObj.GetComponent<Camera>();
            if (uiCamera == null)
            {
                continue;
            }

            Camera mainCamera = Camera.main;
            if (mainCamera == null)
            {
                continue;
            }

            // The eight corners of the collider's world-space box, from center plus or minus
            // extents on each axis.
            Bounds bounds = building.collider.bounds;

            Vector3 point0 = bounds.center + new Vector3(bounds.extents.x, bounds.extents.y, bounds.extents.z);
            Vector3 point1 = bounds.center + new Vector3(bounds.extents.x, bounds.extents.y, -bounds.extents.z);
            Vector3 point2 = bounds.center + new Vector3(bounds.extents.x, -bounds.extents.y, bounds.extents.z);
            Vector3 point3 = bounds.center + new Vector3(bounds.extents.x, -bounds.extents.y, -bounds.extents.z);
            Vector3 point4 = bounds.center + new Vector3(-bounds.extents.x, bounds.extents.y, bounds.extents.z);
            Vector3 point5 = bounds.center + new Vector3(-bounds.extents.x, bounds.extents.y, -bounds.extents.z);
            Vector3 point6 = bounds.center + new Vector3(-bounds.extents.x, -bounds.extents.y, bounds.extents.z);
            Vector3 point7 = bounds.center + new Vector3(-bounds.extents.x, -bounds.extents.y, -bounds.extents.z);

            // Each corner goes to screen pixels through the main camera and then back to world
            // space through the UI camera, so the 3D box lines up with UI elements.
            Vector3 p0 = uiCamera.ScreenToWorldPoint(mainCamera.WorldToScreenPoint(point0));
            Vector3 p1 = uiCamera.ScreenToWorldPoint(mainCamera.WorldToScreenPoint(point1));
            Vector3 p2 = uiCamera.ScreenToWorldPoint(mainCamera.WorldToScreenPoint(point2));
            Vector3 p3 = uiCamera.ScreenToWorldPoint(mainCamera.WorldToScreenPoint(point3));
            Vector3 p4 = uiCamera.ScreenToWorldPoint(mainCamera.WorldToScreenPoint(point4));
            Vector3 p5 = uiCamera.ScreenToWorldPoint(mainCamera.WorldToScreenPoint(point5));
            Vector3 p6 = uiCamera.ScreenToWorldPoint(mainCamera.WorldToScreenPoint(point6));
            Vector3 p7 = uiCamera.ScreenToWorldPoint(mainCamera.WorldToScreenPoint(point7));

            // Min and max start at opposite extremes so the first corner replaces both; the result
            // is the axis-aligned box around all eight projected corners.
            Vector3 maxPoint = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            Vector3 minPoint = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            if (maxPoint.x < p0.x) maxPoint.x = p0.x;
            if (maxPoint.x < p1.x) maxPoint.x = p1.x;
            if (maxPoint.x < p2.x) maxPoint.x = p2.x;
            if (maxPoint.x < p3.x) maxPoint.x = p3.x;
            if (maxPoint.x < p4.x) maxPoint.x = p4.x;
            if (maxPoint.x < p5.x) maxPoint.x = p5.x;
            if (maxPoint.x < p6.x) maxPoint.x = p6.x;
            if (maxPoint.x < p7.x) maxPoint.x = p7.x;
            if (maxPoint.y < p0.y) maxPoint.y = p0.y;
            if (maxPoint.y < p1.y) maxPoint.y = p1.y;
            if (maxPoint.y < p2.y) maxPoint.y = p2.y;
            if (maxPoint.y < p3.y) maxPoint.y = p3.y;
            if (maxPoint.y < p4.y) maxPoint.y = p4.y;
            if (maxPoint.y < p5.y) maxPoint.y = p5.y;
            if (maxPoint.y < p6.y) maxPoint.y = p6.y;
            if (maxPoint.y < p7.y) maxPoint.y = p7.y;
            if (maxPoint.z < p0.z) maxPoint.z = p0.z;
            if (maxPoint.z < p1.z) maxPoint.z = p1.z;
            if (maxPoint.z < p2.z) maxPoint.z = p2.z;
            if (maxPoint.z < p3.z) maxPoint.z = p3.z;
            if (maxPoint.z < p4.z) maxPoint.z = p4.z;
            if (maxPoint.z < p5.z) maxPoint.z = p5.z;
            if (maxPoint.z < p6.z) maxPoint.z = p6.z;
            if (maxPoint.z < p7.z) maxPoint.z = p7.z;

            if (minPoint.x > p0.x) minPoint.x = p0.x;
            if (minPoint.x > p1.x) minPoint.x = p1.x;
            if (minPoint.x > p2.x) minPoint.x = p2.x;
            if (minPoint.x > p3.x) minPoint.x = p3.x;
            if (minPoint.x > p4.x) minPoint.x = p4.x;
            if (minPoint.x > p5.x) minPoint.x = p5.x;
            if (minPoint.x > p6.x) minPoint.x = p6.x;
            if (minPoint.x > p7.x) minPoint.x = p7.x;
            if (minPoint.y > p0.y) minPoint.y = p0.y;
            if (minPoint.y > p1.y) minPoint.y = p1.y;
            if (minPoint.y > p2.y) minPoint.y = p2.y;
            if (minPoint.y > p3.y) minPoint.y = p3.y;
            if (minPoint.y > p4.y) minPoint.y = p4.y;
            if (minPoint.y > p5.y) minPoint.y = p5.y;
            if (minPoint.y > p6.y) minPoint.y = p6.y;
            if (minPoint.y > p7.y) minPoint.y = p7.y;
            if (minPoint.z > p0.z) minPoint.z = p0.z;
            if (minPoint.z > p1.z) minPoint.z = p1.z;
            if (minPoint.z > p2.z) minPoint.z = p2.z;
            if (minPoint.z > p3.z) minPoint.z = p3.z;
            if (minPoint.z > p4.z) minPoint.z = p4.z;
            if (minPoint.z > p5.z) minPoint.z = p5.z;
            if (minPoint.z > p6.z) minPoint.z = p6.z;
            if (minPoint.z > p7.z) minPoint.z = p7.z;

            // Midpoint of that box, still in UI camera world space.
            centralPos = (maxPoint + minPoint) * 0.5f;

            // Both extremes go back to screen pixels so their difference is a size in pixels.
            maxPoint = uiCamera.WorldToScreenPoint(maxPoint);
            minPoint = uiCamera.WorldToScreenPoint(minPoint);
            boundSize = maxPoint - minPoint;

            // Scales pixels to UIRoot units: with activeHeight 640 on a 1280-pixel-high screen the
            // ratio is 0.5, so a 200-pixel width becomes 100.
            float ratio = (float)uiRoot.activeHeight / Screen.height;
            boundSize = boundSize * ratio;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Each known name plays its sound, when a clip is found and sound is not muted, at soundVolume
    /// times the clip's volumeScale, then opens its window; an unknown name does nothing. This
    /// depends on Load having created buildSound.
    /// </summary>
    public void TriggerFuncBuilding(string name)
    {
        if (name == NAME_ZHAO_JIANG)
        {
            float volumeScale;
            AudioClip clip = AudioMngr.GetInstance().GetSound(Home.SOUND_ZHAO_JIANG, out volumeScale);
            if (clip != null && !RunParam.GetInstance().SoundMute)
            {
                buildSound.volume = RunParam.GetInstance().soundVolume * volumeScale;
                buildSound.PlayOneShot(clip);
            }

            Game.GetInstance().uiGacha.ShowSelf();
        }
        else if (name == NAME_LEI_TAI)
        {
            // When the arena is not enabled, no sound plays and a tip shows the arena opening
            // level instead of the window.
            LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
            if (mainChar.IsArenaEnebled())
            {
                float volumeScale;
                AudioClip clip = AudioMngr.GetInstance().GetSound(Home.SOUND_LEI_TAI, out volumeScale);
                if (clip != null && !RunParam.GetInstance().SoundMute)
                {
                    buildSound.volume = RunParam.GetInstance().soundVolume * volumeScale;
                    buildSound.PlayOneShot(clip);
                }
                Game.GetInstance().uiPvp.ShowFromHome();
            }
            else
            {
                SUITips.GetInstance().ShowWithOpenLevel(Game.GetInstance().home.logicMainChar.myParams.arenaOpenLev);
            }
        }
        else if (name == NAME_SHI_LIAN)
        {
            float volumeScale;
            AudioClip clip = AudioMngr.GetInstance().GetSound(Home.SOUND_SHI_LIAN, out volumeScale);
            if (clip != null && !RunParam.GetInstance().SoundMute)
            {
                buildSound.volume = RunParam.GetInstance().soundVolume * volumeScale;
                buildSound.PlayOneShot(clip);
            }
            Game.GetInstance().uiJobList.ShowSelf();
        }
        else if (name == NAME_HUO_DONG)
        {
            float volumeScale;
            AudioClip clip = AudioMngr.GetInstance().GetSound(Home.SOUND_HUO_DONG, out volumeScale);
            if (clip != null && !RunParam.GetInstance().SoundMute)
            {
                buildSound.volume = RunParam.GetInstance().soundVolume * volumeScale;
                buildSound.PlayOneShot(clip);
            }
            Game.GetInstance().uiActivity.ShowSelf();
        }
        else if (name == NAME_SHANG_CHEN)
        {
            float volumeScale;
            AudioClip clip = AudioMngr.GetInstance().GetSound(Home.SOUND_SHANG_CHEN, out volumeScale);
            if (clip != null && !RunParam.GetInstance().SoundMute)
            {
                buildSound.volume = RunParam.GetInstance().soundVolume * volumeScale;
                buildSound.PlayOneShot(clip);
            }
            Game.GetInstance().uiStore.ShowWithItemContent();
        }
        else if (name == NAME_ZHEN_ZHAN)
        {
            float volumeScale;
            AudioClip clip = AudioMngr.GetInstance().GetSound(Home.SOUND_ZHEN_ZHAN, out volumeScale);
            if (clip != null && !RunParam.GetInstance().SoundMute)
            {
                buildSound.volume = RunParam.GetInstance().soundVolume * volumeScale;
                buildSound.PlayOneShot(clip);
            }
            Game.GetInstance().uiMap.ShowFromHome();
        }
        else if (name == NAME_SHANGE_REN)
        {
            // The merchant building opens its window before its sound plays.
            Game.GetInstance().uiWanderStore.ShowWithHonorContent();

            float volumeScale;
            AudioClip clip = AudioMngr.GetInstance().GetSound(Home.SOUND_SHANG_REN, out volumeScale);
            if (clip != null && !RunParam.GetInstance().SoundMute)
            {
                buildSound.volume = RunParam.GetInstance().soundVolume * volumeScale;
                buildSound.PlayOneShot(clip);
            }
        }
    }

    /// <summary>
    /// Returns the building collider's x moved DISTANCE_TO_SHOW_BUILDING toward 0, or 0 if the
    /// collider object is not found. Example: x = -10 gives -6.4 and x = 8 gives 4.4; x = 2 gives
    /// -1.6, crossing zero.
    /// </summary>
    public float GetBuildingPos(string name)
    {
        GameObject obj = SceneMngr.GetInstance().FindSceneObj("scene_group/colloder/" + name + "_collider");
        if (obj == null)
        {
            return 0;
        }

        Vector3 pos = obj.transform.position;
        if (pos.x < 0)
        {
            return pos.x + DISTANCE_TO_SHOW_BUILDING;
        }
        else
        {
            return pos.x - DISTANCE_TO_SHOW_BUILDING;
        }
    }

    /// <summary>
    /// Updates every building whose name matches; an unknown name changes nothing.
    /// </summary>
    public void ShowBuildingSpot(string name, bool show)
    {
        for (int i = 0; i < buildingList.Count; i++)
        {
            if (buildingList[i].name == name)
            {
                buildingList[i].ShowSpot(show);
            }
        }
    }

    /// <summary>
    /// Moves only the camera group's x, clamped to the HomeState camera range, so a building near
    /// the edge leaves the camera at the limit; an unknown building gives x = 0 before the clamp.
    /// </summary>
    public void CameraShowBuilding(string name)
    {
        if (cameraTran == null)
        {
            return;
        }

        float x = GetBuildingPos(name);
        x = Mathf.Max(x, HomeState.CAMERA_X_POS_MIN);
        x = Mathf.Min(x, HomeState.CAMERA_X_POS_MAX);

        Vector3 pos = cameraTran.transform.position;
        pos.x = x;
        cameraTran.transform.position = pos;
    }
}
