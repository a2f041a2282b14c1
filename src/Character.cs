/*
 * Builds one battle character from a prototype id. It reads the character template and creates a
 * model, a level-specific shadow, a neck corrector, a name-board widget and a set of transform
 * agents, each named after the character. Loading is done either by LoadSync, or by LoadAsync
 * followed by polling IsValid until it returns true; both end with the model and shadow hidden and
 * the loaded flag set. Init then shows them, binds the free agents and the shadow to model nodes,
 * and runs the model's autorun commands. After that the owner calls Update and then LateUpdate
 * each frame, and Destroy releases every part.
 */
using UnityEngine;
using System.Collections.Generic;

// character
class Character
{
	//-------------------------------------------------------------------
	public Character(int _protoId)
	{
		this.protoId = _protoId;
		// instId, cellIdx and gridIdx start at -1, which means not yet assigned; the Reset*Agent
		// methods return early while cellIdx or gridIdx is still -1.
		instId = -1;
		cellIdx = gridIdx = -1;

		// get character template
		CharTable.Template charTemplate;

		// If the template is missing, the constructor logs an error and returns here, leaving
		// name, model, shadow and every agent unset.
		charTemplate = DataMngr.GetCharTemplate(this.protoId);
		if (charTemplate == null)
		{
			Debug.LogError("failed to create character. invalid proto id: " + this.protoId);
			return ;
		}

		// The name is the template's model path trimmed by ModelMngr. Init also uses it to look up
		// the autorun command list.
		this.name = ModelMngr.GetInstance().TrimModelName(charTemplate.charModel);

		this.battleAgent = new BattleAgent(this.name + "(Battle Agent)");
		this.pathfindingAgent = new PathfindingAgent(this.name + "(Pathfinding Agent)");
		this.cutsceneAgent = new CutsceneAgent(this.name + "(Cutscene Agent)");

		this.embattleAgent = new EmbattleAgent(this.name + "(Embattle Agent)");
		this.marsAgent = new MarsAgent(this.name + "(Mars Agent)");

		this.free0Agent = new FreeAgent(this.name + "(Free 0 Agent)");
		this.free1Agent = new FreeAgent(this.name + "(Free 1 Agent)");
		this.free2Agent = new FreeAgent(this.name + "(Free 2 Agent)");
		this.free3Agent = new FreeAgent(this.name + "(Free 3 Agent)");
		this.free4Agent = new FreeAgent(this.name + "(Free 4 Agent)");

		// Model, shadow and neck corrector are created only when the template names a model;
		// otherwise they stay null and the null checks elsewhere skip them.
		if (charTemplate.charModel != string.Empty)
		{
			this.model = new Model(charTemplate.charModel);

			// The shadow resource path comes from the current battle level, so the battle's
			// curLevelId must be set before a character is constructed.
			MissionTable.Template missionTemplate = DataMngr.GetMissionTemplate(Game.GetInstance().battle.curLevelId);
			this.shadow = new Shadow("Scene/shadow/" + missionTemplate.levelName);
			this.neckCorrector = new NodeCorrector();
		}
		else
		{
			Debug.LogError("failed to create character. invalid proto id: " + protoId);
		}

		// The mars agent is bound to the model_agent node here; the five free agents are bound
		// later, in Init.
		this.marsAgent.Bind(this.model, "model_agent");
		// side starts at CharSideEnum.MEMBER_COUNT until a caller assigns a real side.
		this.side = CharSideEnum.MEMBER_COUNT;
		this.uiNameBoard = SUIMngr.GetInstance().CreateWidget<SUIBattleHeader>();
        this.uiNameBoard.SetCharPrototypeID(protoId);
		// The name board starts far below the scene, out of view, until Update places it above the
		// model.
		this.uiNameBoard.SetPosition(new Vector3(0, -1000000, 0));
	}

	//-------------------------------------------------------------------
	public int protoId {get; private set;}
	public long instId {get; set;}
	/// <summary>
	/// Cell and grid indices locate the character on the battlefield grid; -1 means unplaced.
	/// </summary>
	public int cellIdx {get; set;}
	public int gridIdx {get; set;}

	public string name {get; private set;}
	public Model model {get; private set;}

	public BattleAgent battleAgent {get; private set;}
	public PathfindingAgent pathfindingAgent {get; private set;}
	public CutsceneAgent cutsceneAgent {get; private set;}
	public EmbattleAgent embattleAgent {get; private set;}
	public MarsAgent marsAgent {get; private set;}
	public FreeAgent free0Agent {get; private set;}
	public FreeAgent free1Agent {get; private set;}
	public FreeAgent free2Agent {get; private set;}
	public FreeAgent free3Agent {get; private set;}
	public FreeAgent free4Agent {get; private set;}

	public Shadow shadow {get; private set;}
	public NodeCorrector neckCorrector {get; private set;}

	/// <summary>
	/// Character whose "Bip001 Head" node the neck corrector aims at in LateUpdate; when null, the
	/// corrector gets no target.
	/// </summary>
	public Character lookAtTarget {get; set;}

	// side
	public CharSideEnum side {get; set;}

	// name board
	public SUIBattleHeader uiNameBoard {get; private set;}

	//-------------------------------------------------------------------
	public const string AGENT_BATTLE = "battle";
	public const string AGENT_PATHFINDING = "pathfinding";
	public const string AGENT_CUTSCENE = "cutscene";
	public const string AGENT_EMBATTLE = "embattle";
	public const string AGENT_MARS = "mars";
	public const string AGENT_FREE_0 = "free_0";
	public const string AGENT_FREE_1 = "free_1";
	public const string AGENT_FREE_2 = "free_2";
	public const string AGENT_FREE_3 = "free_3";
	public const string AGENT_FREE_4 = "free_4";

	//-------------------------------------------------------------------
	public override string ToString()
	{
		return this.name + " (" + base.ToString() + ")";
	}
	/// <summary>
	/// Loads the model and shadow in one step, then hides both. The loaded flag makes repeat calls,
	/// and any later IsValid call, return at once.
	/// </summary>
	public void LoadSync()
	{
		if (loaded)
		{
			return ;
		}

		if (model != null)
		{
			model.LoadSync();
		}

		if (shadow != null)
		{
			shadow.Load();
		}

		Enable(false);

		loaded = true;
	}

	/// <summary>
	/// Only starts the model's asynchronous load. IsValid must be polled to finish loading the
	/// shadow and to set the loaded flag.
	/// </summary>
	public void LoadAsync()
	{
		if (loaded)
		{
			return ;
		}

		if (model != null)
		{
			model.LoadAsync();
		}
	}

	/// <summary>
	/// Returns false while the model is missing or not yet ready. On the first call that finds it
	/// ready, it loads the shadow, hides both and marks the character loaded, which is the same end
	/// state as LoadSync.
	/// </summary>
	public bool IsValid()
	{
		if (loaded)
		{
			return true;
		}

		if (model != null)
		{
			if (model.IsValid() == false)
			{
				return false;
			}
		}
		else
		{
			return false;
		}

		if (shadow != null)
		{
			shadow.Load();
		}

		Enable(false);

		loaded = true;

		return true;
	}

	/// <summary>
	/// Tears down the model, shadow, every agent and the name board, nulling each reference; each
	/// null check lets a second call do nothing.
	/// </summary>
	public void Destroy()
	{
		if (model != null)
		{
			model.Destroy();
			model = null;
		}

		if (shadow != null)
		{
			shadow.Destroy();
			shadow = null;
		}

		if (neckCorrector != null)
		{
			// The neck corrector has no teardown call here; its reference is just dropped.
			neckCorrector = null;
		}

		if (battleAgent != null)
		{
			battleAgent.Destroy();
			battleAgent = null;
		}

		if (pathfindingAgent != null)
		{
			pathfindingAgent.Destroy();
			pathfindingAgent = null;
		}

		if (cutsceneAgent != null)
		{
			cutsceneAgent.Destroy();
			cutsceneAgent = null;
		}

		if (embattleAgent != null)
		{
			embattleAgent.Destroy();
			embattleAgent = null;
		}

		if (marsAgent != null)
		{
			marsAgent.Destroy();
			marsAgent = null;
		}

		if (free0Agent != null)
		{
			free0Agent.Destroy();
			free0Agent = null;
		}

		if (free1Agent != null)
		{
			free1Agent.Destroy();
			free1Agent = null;
		}

		if (free2Agent != null)
		{
			free2Agent.Destroy();
			free2Agent = null;
		}

		if (free3Agent != null)
		{
			free3Agent.Destroy();
			free3Agent = null;
		}

		if (free4Agent != null)
		{
			free4Agent.Destroy();
			free4Agent = null;
		}

		if (uiNameBoard != null)
		{
			// The widget came from SUIMngr in the constructor, so it is returned to that manager.
			SUIMngr.GetInstance().DestroyWidget(uiNameBoard);
			uiNameBoard = null;
		}
	}

	/// <summary>
	/// Runs only once: it returns true on the first call and false on every later one. It needs the
	/// model loaded, because it binds to nodes inside the model.
	/// </summary>
	public bool Init()
	{
		if (inited)
		{
			return false;
		}

		Enable(true);

		if (model != null)
		{
			// Each free agent is bound to its own model node, agent_0 to agent_4, so effects or
			// parts can follow it.
			this.free0Agent.Bind(model, "agent_0");
			this.free1Agent.Bind(model, "agent_1");
			this.free2Agent.Bind(model, "agent_2");
			this.free3Agent.Bind(model, "agent_3");
			this.free4Agent.Bind(model, "agent_4");

			// Model parts ew_0 to ew_4 start hidden.
			for (int i = 0; i < 5; i++)
			{
				model.ShowPart("ew_" + i, false);
			}
		}

		if (shadow != null && model != null)
		{
			// The shadow follows the model_agent and Bip001 transforms of the model.
			shadow.SetTrans(model["model_agent"], model["Bip001"]);
		}

		if (neckCorrector != null && model != null)
		{
			neckCorrector.Bind(model.obj);
		}

		List<AnimTriggerData> autorunCmdList = ModelMngr.GetInstance().GetAutorunCmdList(this.name);

		if (autorunCmdList != null)
		{
			// Autorun commands run through the battle's shared command runtime, with this
			// character as self and lerp at 1. These values overwrite whatever the runtime held
			// before.
			Game.GetInstance().battle.cmdRuntime.self = this;
			Game.GetInstance().battle.cmdRuntime.lerp = 1.0f;
			foreach (AnimTriggerData data in autorunCmdList)
			{
				Game.GetInstance().battle.ExecCmd(data.cmd);
			}
		}

		inited = true;

		return true;
	}

	/// <summary>
	/// Shows or hides the model and shadow together; a null part is skipped.
	/// </summary>
	private void Enable(bool enable)
	{
		if (model != null)
		{
			model.Enable(enable);
		}

		if (shadow != null)
		{
			shadow.Enable(enable);
		}
	}

	/// <summary>
	/// Points the battle agent at a target. It reads the grid list of this character's cell at the
	/// target's grid index, then sets the agent's destination to that grid's attack position and
	/// its aim to the grid's position.
	/// </summary>
	public void ChangeTarget(Character target)
	{
		if (target == null)
		{
			return ;
		}

		List<BattlefieldGrid> cellGrids = Game.GetInstance().battle.battlefield.GetCellGrid(this.cellIdx);

		if (cellGrids == null)
		{
			return ;
		}

		BattlefieldGrid grid = cellGrids[target.gridIdx];

		if (grid == null)
		{
			return ;
		}

		this.battleAgent.dstPos = grid.atkPos;
		this.battleAgent.targetPos = grid.pos;
	}

	/// <summary>
	/// Maps an AGENT_* name to its agent, for example "free_2" to free2Agent. Any other string
	/// returns null.
	/// </summary>
	public TransAgent GetAgent(string agentName)
	{
		if (agentName == AGENT_BATTLE)
		{
			return this.battleAgent;
		}
		else if (agentName == AGENT_PATHFINDING)
		{
			return this.pathfindingAgent;
		}
		else if (agentName == AGENT_CUTSCENE)
		{
			return this.cutsceneAgent;
		}
		else if (agentName == AGENT_EMBATTLE)
		{
			return this.embattleAgent;
		}
		else if (agentName == AGENT_MARS)
		{
			return this.marsAgent;
		}
		else if (agentName == AGENT_FREE_0)
		{
			return this.free0Agent;
		}
		else if (agentName == AGENT_FREE_1)
		{
			return this.free1Agent;
		}
		else if (agentName == AGENT_FREE_2)
		{
			return this.free2Agent;
		}
		else if (agentName == AGENT_FREE_3)
		{
			return this.free3Agent;
		}
		else if (agentName == AGENT_FREE_4)
		{
			return this.free4Agent;
		}

		return null;
	}

	/// <summary>
	/// Binds the named agent to the model's model_agent node. An unknown name, or a character
	/// without a model, leaves the binding unchanged.
	/// </summary>
	public void ChangeAgent(string agentName)
	{
		TransAgent agent = GetAgent(agentName);

		if (model == null || agent == null)
		{
			return ;
		}

		agent.Bind(model, "model_agent");
	}

	/// <summary>
	/// Stops animation, effects and audio on the model and clears the look-at target.
	/// </summary>
	public void ResetModel()
	{
		if (model != null)
		{
			model.anim.Stop();
			model.StopAllEffect();
			model.ClearAudioSource();
		}

		this.lookAtTarget = null;
	}

	/// <summary>
	/// Puts the battle agent back at the character's own grid. Its source is the grid position, and
	/// both destination and aim are the grid's attack position.
	/// </summary>
	public void ResetBattleAgent()
	{
		if (this.cellIdx == -1 || this.gridIdx == -1)
		{
			return ;
		}

		List<BattlefieldGrid> cellGrids = Game.GetInstance().battle.battlefield.GetCellGrid(this.cellIdx);

		if (cellGrids == null)
		{
			return ;
		}

		BattlefieldGrid grid = cellGrids[this.gridIdx];

		if (grid == null)
		{
			return ;
		}

		this.battleAgent.srcPos = grid.pos;
		this.battleAgent.dstPos = grid.atkPos;
		this.battleAgent.targetPos = grid.atkPos;

		// All three lerp factors go back to 0.
		this.battleAgent.xPosLerp = this.battleAgent.yPosLerp = this.battleAgent.zPosLerp = 0.0f;
	}

	/// <summary>
	/// Sets the pathfinding agent to run from the character's grid to the next battle grid (step 1)
	/// in the same cell, aiming at the attack position. If no next grid exists, the agent is left
	/// unchanged.
	/// </summary>
	public void ResetPathfindingAgent()
	{
		if (this.cellIdx == -1 || this.gridIdx == -1)
		{
			return ;
		}

		List<BattlefieldGrid> cellGrids = Game.GetInstance().battle.battlefield.GetCellGrid(this.cellIdx);
		if (cellGrids == null)
		{
			return ;
		}

		BattlefieldGrid grid = cellGrids[this.gridIdx];

		if (grid == null)
		{
			return ;
		}

		BattlefieldGrid nextGrid = Game.GetInstance().battle.battlefield.GetNextBattleGrid(this.cellIdx, grid.idx, 1);
		if (nextGrid == null)
		{
			return ;
		}

		this.pathfindingAgent.srcPos = grid.pos;
		this.pathfindingAgent.dstPos = nextGrid.pos;
		this.pathfindingAgent.targetPos = grid.atkPos;
	}

	/// <summary>
	/// Gives all five free agents the same reset: source at the grid position, destination at its
	/// attack position, both transforms cleared and lerps at 0.
	/// </summary>
	public void ResetFreeAgent()
	{
		if (this.cellIdx == -1 || this.gridIdx == -1)
		{
			return ;
		}

		List<BattlefieldGrid> cellGrids = Game.GetInstance().battle.battlefield.GetCellGrid(this.cellIdx);
		if (cellGrids == null)
		{
			return ;
		}

		BattlefieldGrid grid = cellGrids[this.gridIdx];

		if (grid == null)
		{
			return ;
		}

		this.free0Agent.srcPos = grid.pos;
		this.free0Agent.dstPos = grid.atkPos;
		this.free0Agent.dstTrans = this.free0Agent.srcTrans = null;
		this.free0Agent.xPosLerp = this.free0Agent.yPosLerp = this.free0Agent.zPosLerp = 0.0f;

		this.free1Agent.srcPos = grid.pos;
		this.free1Agent.dstPos = grid.atkPos;
		this.free1Agent.dstTrans = this.free1Agent.srcTrans = null;
		this.free1Agent.xPosLerp = this.free1Agent.yPosLerp = this.free1Agent.zPosLerp = 0.0f;

		this.free2Agent.srcPos = grid.pos;
		this.free2Agent.dstPos = grid.atkPos;
		this.free2Agent.dstTrans = this.free2Agent.srcTrans = null;
		this.free2Agent.xPosLerp = this.free2Agent.yPosLerp = this.free2Agent.zPosLerp = 0.0f;

		this.free3Agent.srcPos = grid.pos;
		this.free3Agent.dstPos = grid.atkPos;
		this.free3Agent.dstTrans = this.free3Agent.srcTrans = null;
		this.free3Agent.xPosLerp = this.free3Agent.yPosLerp = this.free3Agent.zPosLerp = 0.0f;

		this.free4Agent.srcPos = grid.pos;
		this.free4Agent.dstPos = grid.atkPos;
		this.free4Agent.dstTrans = this.free4Agent.srcTrans = null;
		this.free4Agent.xPosLerp = this.free4Agent.yPosLerp = this.free4Agent.zPosLerp = 0.0f;
	}

	/// <summary>
	/// Tags are stored by the battle, not by the character; these four methods only forward to it.
	/// </summary>
	public void AddTag(string tag)
	{
		Game.GetInstance().battle.AddCharTag(this, tag);
	}

	public void AddGroupTag(string tag)
	{
		Game.GetInstance().battle.AddCharGroupTag(this, tag);
	}

	public void ClearTag()
	{
		Game.GetInstance().battle.ClearCharTag(this);
	}

	public void ClearGroupTag()
	{
		Game.GetInstance().battle.ClearCharGroupTag(this);
	}

	/// <summary>
	/// The model updates before the agents, then the name board follows. The cutscene and mars
	/// agents are not updated here.
	/// </summary>
	public void Update()
	{
		if (model != null)
		{
			model.Update();
		}

		battleAgent.Update();
		pathfindingAgent.Update();
		embattleAgent.Update();

		free0Agent.Update();
		free1Agent.Update();
		free2Agent.Update();
		free3Agent.Update();
		free4Agent.Update();

		if (this.uiNameBoard != null && model != null)
		{
			Transform modelAgent = model["model_agent"];

			if (modelAgent != null)
			{
				// The name board floats 2 units above the model_agent node, in world space.
				this.uiNameBoard.SetPosition(modelAgent.position + Vector3.up * 2.0f);
			}
		}
	}

	/// <summary>
	/// Runs after animation. The shadow is updated first, then the neck corrector is given a target
	/// and updated.
	/// </summary>
	public void LateUpdate()
	{
		if (shadow != null)
		{
			shadow.LateUpdate();
		}
		if (neckCorrector != null)
		{
			if (lookAtTarget != null)
			{
				// The look target is the other character's "Bip001 Head" node. If it or
				// lookAtTarget is missing, the corrector's target is switched off with a zero
				// position.
				Transform cameraT = lookAtTarget.model["Bip001 Head"];
				if (cameraT != null)
				{
					neckCorrector.SetTarget(true, cameraT.position);
				}
				else
				{
					neckCorrector.SetTarget(false, Vector3.zero);
				}
			}
			else
			{
				neckCorrector.SetTarget(false, Vector3.zero);
			}
			neckCorrector.LateUpdate();
		}
	}

	//-------------------------------------------------------------------
	private bool loaded = false;
	/// <summary>
	/// loaded is set once the model and shadow are loaded and hidden, and inited once Init has run;
	/// Destroy clears neither.
	/// </summary>
	private bool inited = false;
}
