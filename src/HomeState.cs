/*
 * Drives the home scene as a game state: Start shows the loading screen and begins loading the
 * scene, and each Update first reports load progress, then does a one-time scene setup, then
 * either starts a replay for the special run modes or runs the interactive home. The interactive
 * path scrolls the camera group sideways from mouse drags, with inertia, soft edges and a
 * spring-back, and turns a press and release on the same building into a building trigger. On its
 * first interactive frame it restores a UI window: a pending battle replay comes first, then a
 * window remembered from leaving home, then the top of the window layer stack.
 */
using UnityEngine;

class HomeState : GameState
{
	/// <summary>
	/// Set on the first frame the scene is valid, so the one-time scene setup in Update runs once
	/// per Start.
	/// </summary>
	bool loaded;
	/// <summary>
	/// Set on the first interactive frame, so the replay check and window restore run once per
	/// Start.
	/// </summary>
	bool uiLoaded;

	GameObject camera;
	Camera uiCamera;

	public const float ROT_ANGLE_MAX = 20.0f;
	public const float ROT_ANGLE_MIN = -34.0f;

	public const float FINGER_DIFF_POS_DETECT_MAX = 50.0f;

	/// <summary>
	/// Horizontal limits for the camera group. It may overshoot each one by EDGE_SOFT_CLIP_DISTANCE
	/// before being clamped, so x stays within -13.24 to 18.39.
	/// </summary>
	public static float CAMERA_X_POS_MIN = -11.24f;
	public static float CAMERA_X_POS_MAX = 16.39f;

	public const float EDGE_SOFT_CLIP_DISTANCE = 2.0f;
	public const float EDGE_RETURN_TIME = 0.3f;

	public const int LEVEL_LOAD_PROGRESS_LENGTH = 10;
	const float timeInterval = 5.0f;

	/// <summary>
	/// Depth used when turning the mouse position into a world point, so drag offsets are measured
	/// on a plane this far in front of the main camera.
	/// </summary>
	public float DISTANCE_BETWEEN_CAMERA_AND_BUILDING = 16.0f;

	/// <summary>
	/// World point under the pointer at press time; drag velocity is measured against it.
	/// </summary>
	Vector3 lastInputWorldPos = Vector3.zero;
	/// <summary>
	/// Screen position at press time, used to tell a drag from a tap.
	/// </summary>
	Vector3 initInputPos = Vector3.zero;

	public float CAMERA_VELOCITY_MAX = 100.0f;
	public float FINGER_FACTOR = 0.08f;

	float radius;

	FuncBuilding selBuilding;

	bool inputDown;
	bool inputDrag;
	/// <summary>
	/// Horizontal speed in world units per second; a positive value moves the camera group toward
	/// larger x.
	/// </summary>
	float cameraVelocity;

	/// <summary>
	/// True while the camera group springs back inside the limits after coming to rest beyond one
	/// of them.
	/// </summary>
	bool bounce;

	AudioSource audioClip;

	public override void Start()
	{
		this.loaded = false;
		this.uiLoaded = false;

		// Progress is shown in LEVEL_LOAD_PROGRESS_LENGTH steps, which Update fills from the scene
		// manager's progress.
		SUILoading.GetInstance().ShowSelf();
		SUILoading.GetInstance().maxDataNum = LEVEL_LOAD_PROGRESS_LENGTH;
		SUILoading.GetInstance().currentDataNum = 0;

		SceneMngr.GetInstance().ChangeScene("home");
		// The music source is kept so Update can fade it while the scene loads.
		audioClip = Camera.main.GetComponent<AudioSource>();
	}

	public override void End()
	{
		Game.GetInstance().home.Unload();
		this.camera = null;
		this.selBuilding = null;
	}

	public override void Update()
	{
		// load necessary resouces asynchroously, and show loading page
		if (!SceneMngr.GetInstance().IsValid())
		{
			// Maps scene progress to steps; for example, progress 0.45 gives (int)4.5 = 4 of 10.
			SUILoading.GetInstance().currentDataNum = (int)(SceneMngr.GetInstance().progress * LEVEL_LOAD_PROGRESS_LENGTH);
			if (audioClip != null)
			{
				audioClip.volume = Mathf.Lerp(audioClip.volume, 0, HomeState.EDGE_RETURN_TIME);
			}
			return;
		}
		// One-time setup once the scene is valid: the music reference is dropped, home data is
		// loaded, render settings are applied, the scene is cached, and the cameras that the input
		// code needs are found.
		if (!this.loaded)
		{
			this.loaded = true;

			audioClip = null;

			Game.GetInstance().home.Load();
			SceneMngr.GetInstance().ChangeSceneRenderSetting();
			SceneMngr.GetInstance().CacheScene();

			this.camera = SceneMngr.GetInstance().FindSceneObj("camera_group");
			this.uiCamera = GameObject.Find("ui_camera").GetComponent<Camera>();
			this.radius = Camera.main.transform.position.magnitude;
		}

		// The animation-edit and local-replay run modes start a replay instead of running the
		// interactive home.
		if (Game.GetInstance().IsInRunMode(Game.RUN_MODE_ANIM_EDIT))
		{
			LocalTest.GetInstance().ClearReplay();
			LocalTest.GetInstance().AddReplay(RunParam.GetInstance().rep, false);
            UILogic.GetInstance().StartAnimPreviewReplay();
		}
		else if (Game.GetInstance().IsInRunMode(Game.RUN_MODE_LOCAL_REP_0))
		{
			LocalTest.GetInstance().ClearReplay();
			LocalTest.GetInstance().AddReplay("kai_chang_dong_hua_0", true);
			LocalTest.GetInstance().AddReplay("kai_chang_dong_hua_1", true);
            UILogic.GetInstance().StartDreamReplay();
        }
		else
		{
			this.UpdateCamera();

			if (!this.uiLoaded)
			{
				this.uiLoaded = true;

				SUIWaiting.GetInstance().HideSelf();
				SUILoading.GetInstance().HideSelf();

				SUIMngr.GetInstance().LoadUIQuietly();

				// A pending battle replay takes over, and the rest of the window restore is
				// skipped.
				if (this.CheckReplay() == true)
				{
					return;
				}

                // If the player left home from a remembered window, the layer stack is cleared and
                // that window is reopened over the home UI. The equipment and character list
                // windows use their own from-home entry points. The reference is then cleared so
                // the window is not reopened later.
                if (Game.GetInstance().home.uiLoseBackWin != null)
                {
					SUIMngr.GetInstance().ClearLayer();
					Game.GetInstance().uiHome.ShowSelf();

					if (Game.GetInstance().uiEquipment == Game.GetInstance().home.uiLoseBackWin)
					{
						Game.GetInstance().uiEquipment.ShowFromHome();
					}
					else if (Game.GetInstance().uiCharacterList == Game.GetInstance().home.uiLoseBackWin)
					{
						Game.GetInstance().uiCharacterList.ShowFromHome();
					}
					else
					{
						Game.GetInstance().home.uiLoseBackWin.ShowSelf();
					}
					Game.GetInstance().home.uiLoseBackWin = null;
                    return;
                }

				// Otherwise the top window of the layer stack decides what to reopen. An empty
				// stack or the home window also runs the guide and notice checks.
				SUIWindow topWin = SUIMngr.GetInstance().PeekLayer();
                if (topWin == null)
                {
                    Game.GetInstance().uiHome.ShowSelf();
					this.CheckGuideUIShow();
                    return;
                }

                if (topWin == Game.GetInstance().uiHome)
                {
                    // HARDCODE
                    Game.GetInstance().uiHome._ShowSelf();
					this.CheckGuideUIShow();
                    return;
                }

                // These windows reopen through their from-battle entry points; any other top
                // window is simply shown again.
                if (topWin == Game.GetInstance().uiMissionWin)
                {
                    Game.GetInstance().uiMissionWin.ShowFromBattle();
                    return;
                }

                if (topWin == Game.GetInstance().uiPiece)
                {
                    Game.GetInstance().uiPiece.ShowFromBattle();
                    return;
                }

                if (topWin == Game.GetInstance().uiPvp)
                {
                    Game.GetInstance().uiPvp.ShowFromBattle();
                    return;
                }

                topWin._ShowSelf();
			}

			// Runs on every interactive frame once the fresh-player guide group is complete,
			// showing the level-up effect for the last level-up reward template, if there is one.
			if (Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH))
			{
				LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
				LevupRewardTable.Template lt = mainChar.myLevelupReward.GetLastTemplate();
				if (lt != null)
				{
					SUILvupEffect.GetInstance().showWithTemp(lt);
				}
			}
		}
	}

    /// <summary>
    /// Each frame this turns mouse input into a selected building and a velocity, then applies
    /// friction, edge softening or spring-back, and finally moves and clamps the camera group. It
    /// returns early until the one-time setup has found the camera group.
    /// </summary>
    void UpdateCamera()
    {
        if (this.camera == null)
        {
            return;
        }

        // raycast input
        if (Game.GetInstance().home.touchEnable)
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray uiRay = this.uiCamera.ScreenPointToRay(Input.mousePosition);
                // Presses that hit the NGUI layer through the UI camera are left to the UI; only
                // other presses select a building and start a drag.
                if (Physics.Raycast(uiRay, Mathf.Infinity, 1 << LayerMask.NameToLayer("NGUI"))) { }
                else
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    selBuilding = Game.GetInstance().home.SelFuncBuilding(ray);
                    if (selBuilding != null)
                    {
                        Game.GetInstance().home.HighlightFuncBuilding(false);
                        selBuilding.Highlight(true);
                    }

                    this.inputDrag = false;
                    this.inputDown = true;

                    Vector3 pos = Input.mousePosition;
                    pos.z = this.DISTANCE_BETWEEN_CAMERA_AND_BUILDING;
                    this.lastInputWorldPos = Camera.main.ScreenToWorldPoint(pos);
                    this.initInputPos = Input.mousePosition;
                }
            }

            if (this.inputDown)
            {
                Vector3 pos = Input.mousePosition;
                pos.z = this.DISTANCE_BETWEEN_CAMERA_AND_BUILDING;
                Vector3 wpos = Camera.main.ScreenToWorldPoint(pos);

                // Horizontal screen movement of more than 50 pixels from the press turns it into a
                // drag and cancels the building selection, so the release will not trigger that
                // building.
                if (!this.inputDrag && Mathf.Abs(pos.x - this.initInputPos.x) > FINGER_DIFF_POS_DETECT_MAX)
                {
                    this.inputDrag = true;
                    if (this.selBuilding != null)
                    {
                        this.selBuilding.Highlight(false);

                        this.selBuilding = null;
                    }
                }

                // Velocity is the world-x offset between the press point and the current point
                // divided by frame time, clamped to ±CAMERA_VELOCITY_MAX. For example, an offset
                // of 0.5 at 0.02 s gives 25, while the same offset at 0.002 s gives 250, clamped
                // to 100. The sign moves the camera opposite to the pointer's world movement.
                float v = (this.lastInputWorldPos.x - wpos.x) / Time.deltaTime;
                if (Mathf.Abs(v) > CAMERA_VELOCITY_MAX)
                {
                    v = CAMERA_VELOCITY_MAX * Mathf.Sign(v);
                }
                this.cameraVelocity = v;
            }

            // On release, a building triggers only if the release is off the NGUI layer and the
            // same building is under the pointer as at press. A drag has already cleared the
            // selection.
            if (Input.GetMouseButtonUp(0))
            {
                this.inputDown = false;
                if (this.selBuilding != null)
                {
                    this.selBuilding.Highlight(false);
                }

                Ray uiRay = this.uiCamera.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(uiRay, Mathf.Infinity, 1 << LayerMask.NameToLayer("NGUI"))) { }
                else if (this.selBuilding != null)
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    FuncBuilding fb = Game.GetInstance().home.SelFuncBuilding(ray);
                    if (this.selBuilding == fb)
                    {
                        this.Trigger();
                    }
                    this.selBuilding = null;
                }
            }
        }

        if (this.bounce)
        {
            // Spring-back speed grows with the overshoot. At x one unit below the minimum, the
            // speed is 100 * 1 / 10 + 1 = 11 toward the inside. Once x is back within the limits,
            // the velocity is zeroed and bounce ends.
            if (this.camera.transform.position.x <= CAMERA_X_POS_MIN)
            {
                this.cameraVelocity = CAMERA_VELOCITY_MAX * Mathf.Abs(this.camera.transform.position.x - CAMERA_X_POS_MIN) / 10.0f + 1.0f;
            }
            else if (this.camera.transform.position.x >= CAMERA_X_POS_MAX)
            {
                this.cameraVelocity = -(CAMERA_VELOCITY_MAX * Mathf.Abs(this.camera.transform.position.x - CAMERA_X_POS_MAX) / 10.0f + 1.0f);
            }
            else
            {
                this.cameraVelocity = 0.0f;
                this.bounce = false;
            }
        }
        else
        {
            if (!this.inputDown && Mathf.Abs(this.cameraVelocity) > 0.05f)
            {
                // After release, speed loses the fraction Time.deltaTime of itself each frame (for
                // example 2% at 0.02 s) until it is 0.05 or less.
                this.cameraVelocity = Mathf.Lerp(this.cameraVelocity, 0.0f, Time.deltaTime);
            }

            // Beyond a limit, outward movement is scaled by 1 minus overshoot /
            // EDGE_SOFT_CLIP_DISTANCE, giving half speed at 1 unit out, and stops entirely past 2
            // units. Once the pointer is released and the camera is nearly still, the spring-back
            // starts.
            if (this.camera.transform.position.x < CAMERA_X_POS_MIN)
            {
                if (this.cameraVelocity < 0.0f)
                {
                    if (this.camera.transform.position.x < CAMERA_X_POS_MIN - EDGE_SOFT_CLIP_DISTANCE)
                    {
                        this.cameraVelocity = 0.0f;
                    }
                    else
                    {
                        this.cameraVelocity *= Mathf.Max(0.0f, 1.0f - Mathf.Abs(this.camera.transform.position.x - CAMERA_X_POS_MIN) / EDGE_SOFT_CLIP_DISTANCE);
                    }
                }

                if (Mathf.Abs(this.cameraVelocity) <= 0.05f && !this.bounce && !this.inputDown)
                {
                    this.bounce = true;
                }
            }
            else if (this.camera.transform.position.x > CAMERA_X_POS_MAX)
            {
                if (this.cameraVelocity > 0.0f)
                {
                    if (this.camera.transform.position.x > CAMERA_X_POS_MAX + EDGE_SOFT_CLIP_DISTANCE)
                    {
                        this.cameraVelocity = 0.0f;
                    }
                    else
                    {
                        this.cameraVelocity *= Mathf.Max(0.0f, 1.0f - Mathf.Abs(this.camera.transform.position.x - CAMERA_X_POS_MAX) / EDGE_SOFT_CLIP_DISTANCE);
                    }
                }

                if (Mathf.Abs(this.cameraVelocity) <= 0.05f && !this.bounce && !this.inputDown)
                {
                    this.bounce = true;
                }
            }
        }

        // Speeds of 0.05 or less leave the camera where it is. After a move, x is clamped to the
        // soft-clip range around the limits.
        if (Mathf.Abs(this.cameraVelocity) > 0.05f)
        {
            this.camera.transform.Translate(this.cameraVelocity * Time.deltaTime, 0.0f, 0.0f);
            Vector3 pos = this.camera.transform.position;
            pos.x = Mathf.Min(pos.x, CAMERA_X_POS_MAX + EDGE_SOFT_CLIP_DISTANCE);
            pos.x = Mathf.Max(pos.x, CAMERA_X_POS_MIN - EDGE_SOFT_CLIP_DISTANCE);
            this.camera.transform.position = pos;
        }
    }

    /// <summary>
    /// Asks the home to trigger the selected building by its object name; does nothing without a
    /// selection.
    /// </summary>
    void Trigger()
    {
        if (selBuilding == null)
        {
            return;
        }

        Game.GetInstance().home.TriggerFuncBuilding(selBuilding.name);
    }

    /// <summary>
    /// Decides what to show over the home window. After the fresh-player guide group, a pending
    /// level-up reward or an open feature guide stops here; otherwise the notice window opens when
    /// login notices exist. Before that group is complete, if the named guide is not done, sound is
    /// muted, the loading screens are shown and the opening replay starts.
    /// </summary>
    void CheckGuideUIShow()
	{
		if (Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_FRESH))
		{
			LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
			LevupRewardTable.Template lt = mainChar.myLevelupReward.levupRewardTemplates.Last == null ? null : mainChar.myLevelupReward.levupRewardTemplates.Last.Value;
			if (lt != null)
			{
				return;
			}


			if (this.CheckLvUpGuide())
			{
				return;
			}

			if (Game.GetInstance().home.logicMainChar.myNotice.loginNotice.Count != 0)
			{
				Game.GetInstance().uiNotice.ShowSelf();
			}
		}
		else
		{
			if (Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_梦境战斗") == false)
			{
				RunParam.GetInstance().soundVolume = 0.0f;
				SUILoading.GetInstance().ShowSelf();
				SUIWaiting.GetInstance().ShowSelf();
				LocalTest.GetInstance().ClearReplay();
				LocalTest.GetInstance().AddReplay("kai_chang_dong_hua_0", true);
				LocalTest.GetInstance().AddReplay("kai_chang_dong_hua_1", true);
                UILogic.GetInstance().StartDreamReplay();
                return;
			}
		}
	}

	/// <summary>
	/// Returns true at the first of six feature guide groups, in the fixed order below, that is
	/// incomplete while its opening guide is open. It shows nothing itself; it only stops
	/// CheckGuideUIShow.
	/// </summary>
	bool CheckLvUpGuide()
	{
		//进入奇遇馆
		if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_ACTIVITY) && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_奇遇馆开启"))
		{
			return true;
		}

		//进入竞技场
		if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_PVP) && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_竞技场开启"))
		{
			return true;
		}

		// 进入变身
		if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_MAIN_TALENT) && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_变身开启"))
		{
			return true;
		}

		//进入试练
		if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_DIALY_MISSION) && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_试练开启"))
		{
			return true;
		}

		//进入占星
		if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_CHAR_STAR) && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_占星开启"))
		{
			return true;
		}
		//进入通天塔
		if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideGroupComplete(LogicDef.GUIDE_GROUP_BABEL) && Game.GetInstance().home.logicMainChar.myGuide.IsGuideOpen("引导_通天塔开启"))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Starts the replay for the last battle when the home's replay flag is set and the battle type
	/// is arena, piece, girl or babel. Each branch walks the main character's data and returns
	/// false at the first missing link. It returns true only when a replay was started, which makes
	/// Update skip the window restore.
	/// </summary>
	private bool CheckReplay()
	{ 
		if(!Game.GetInstance().home.isShowRepaly)
		{
			return false;
		}

		if (Game.GetInstance().battle.type == BattleTypeEnum.ARENA)
		{
			if(Game.GetInstance().home.logicMainChar == null)
			{
				return false;
			}
			if(Game.GetInstance().home.logicMainChar.myArena == null)
			{
				return false;
			}
			if(Game.GetInstance().home.logicMainChar.myArena.fightReply == null)
			{
				return false;
			}

            UILogic.GetInstance().StartArenaReplay(Game.GetInstance().home.logicMainChar.myArena.fightReply.replay, true);
			return true;
		}

		if (Game.GetInstance().battle.type == BattleTypeEnum.PIECE)
		{
			if (Game.GetInstance().home.logicMainChar == null)
			{
				return false;
			}
			if (Game.GetInstance().home.logicMainChar.myPiece == null)
			{
				return false;
			}
			if (Game.GetInstance().home.logicMainChar.myPiece.getPieceResult() == null)
			{
				return false;
			}

            UILogic.GetInstance().StartPieceReplay(Game.GetInstance().home.logicMainChar.myPiece.getPieceResult().replay, true);
			return true;
		}

		if (Game.GetInstance().battle.type == BattleTypeEnum.GIRL)
		{ 
			if (Game.GetInstance().home.logicMainChar == null)
			{
				return false;
			}
			if (Game.GetInstance().home.logicMainChar.myGirl == null)
			{
				return false;
			}
			if (Game.GetInstance().home.logicMainChar.myGirl.GetFightResult() == null)
			{
				return false;
			}

            UILogic.GetInstance().StartGirlReplay(Game.GetInstance().home.logicMainChar.myGirl.GetFightResult().replay, true);
			return true;
		}

        if (Game.GetInstance().battle.type == BattleTypeEnum.BABEL)
        {
            if (Game.GetInstance().home.logicMainChar == null)
            {
                return false;
            }
            if (Game.GetInstance().home.logicMainChar.myBabel == null)
            {
                return false;
            }
            if (Game.GetInstance().home.logicMainChar.myBabel.GetFightResult() == null)
            {
                return false;
            }

            UILogic.GetInstance().StartBabelReplay(Game.GetInstance().home.logicMainChar.myBabel.GetFightResult().replay, true);
            return true;
        }

		return false;
	}
}
