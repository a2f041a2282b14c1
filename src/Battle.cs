/*
 * Holds every character of a battle together with the shared scene objects (scene, battlefield,
 * music, cutscene model, floor, camera and its modifiers), loads and unloads them as a set, and
 * drives them each frame. On each Update, the animation triggers fired by the cutscene model, and
 * then by each character's model, pass their BattleCmd to ExecCmd. ExecCmd dispatches on the
 * command's exact runtime type to one handler. Before each call, cmdRuntime is filled with the
 * trigger's lerp and the character whose model fired it; handlers read it to interpolate values
 * and to resolve the "self" tag. Characters live in one linked list, with tag and group-tag
 * dictionaries for lookup, and removal can be queued with DelayRemoveChar until
 * ApplyDelayRemoveChar. curLevelId must be set before Load, because the floor path is read from
 * that level's mission template.
 */
using System.Collections.Generic;
using UnityEngine;

class Battle {
	/// <summary>
	/// Shared context that Update rewrites before each ExecCmd call: lerp is the firing trigger's
	/// interpolation factor and self is the character whose model fired it, or null for cutscene
	/// triggers. After Update it keeps the last values written.
	/// </summary>
	public BattleCmdRuntime cmdRuntime;

	/// <summary>
	/// Owns every character of the battle. Characters are appended with AddLast, so list order is
	/// creation order, and that is also the order of per-frame updates and trigger execution.
	/// </summary>
	LinkedList<Character> charList;
	/// <summary>
	/// Maps a tag to exactly one character; tagging a second character with the same tag replaces
	/// the first.
	/// </summary>
	Dictionary<string, Character> charTagDict;
	/// <summary>
	/// Maps a group tag to its member list. A character appears at most once per list, and a list
	/// stays in the dictionary after it empties, so lookups then return an empty list rather than
	/// null.
	/// </summary>
	Dictionary<string, LinkedList<Character>> charGroupTagDict;
	/// <summary>
	/// Scratch buffer reused by ClearCharTag to collect keys first, because removing entries from
	/// charTagDict while enumerating it would throw InvalidOperationException.
	/// </summary>
	List<string> tagRemoveList;
	/// <summary>
	/// Characters queued by DelayRemoveChar; they stay in charList and keep their tags until
	/// ApplyDelayRemoveChar runs.
	/// </summary>
	List<Character> charDelayRemoveList;

	/// <summary>
	/// Time.time at or after which Update calls replay.Continue. float.MaxValue means nothing is
	/// scheduled, because Time.time never reaches it.
	/// </summary>
	float replayContinueTime;

	public Battle() {
		// Starts with lerp 0 and no self character.
		cmdRuntime = BattleCmdRuntime.nullValue;

		charList = new LinkedList<Character>();
		charTagDict = new Dictionary<string, Character>(32);
		charGroupTagDict = new Dictionary<string, LinkedList<Character>>(32);
		tagRemoveList = new List<string>(32);
		charDelayRemoveList = new List<Character>(32);

		replayContinueTime = float.MaxValue;

		replay = new Replay();
		scene = new Scene();
		battlefield = new Battlefield();
		musicPlayer = new MusicPlayer();
		// cutscene and floor are created lazily in Load and destroyed in Unload, while the other
		// objects built here are reused across Load/Unload cycles.
		cutscene = null;
		floor = null;
		camera = new CineCamera();
		cameraTouchRotator = new CameraTouchRotator();
		cameraShaker = new CameraShaker();
		cameraFloater = new CameraFloater();
		sceneAnim = null;
		type = BattleTypeEnum.LEVEL;
		levelInfo = null;
		missionInfo = null;
		battleInfo = null;
		cutsceneState = 0;
		// -1 marks that no level or battle cell is selected yet; Unload writes the same values
		// back.
		curLevelId = -1;
		curBattleIdx = -1;
	}

	public Replay replay { get; private set; }
	public Scene scene { get; private set; }
	public Battlefield battlefield { get; private set; }
	public MusicPlayer musicPlayer { get; private set; }
	public Model cutscene { get; private set; }
	public Floor floor { get; private set; }
	public CineCamera camera { get; private set; }
	public CameraTouchRotator cameraTouchRotator { get; private set; }
	public CameraShaker cameraShaker { get; private set; }
	public CameraFloater cameraFloater { get; private set; }
	public UnityEngine.Animation sceneAnim { get; private set; }
	public BattleTypeEnum type { get; set; }
	public MissionTable.Template levelInfo { get; set; }
	public MissionInfo missionInfo { get; set; }
	public BattleFieldTable.Template battleInfo { get; set; }
	public int cutsceneState { get; set; } // 0: 没有CS或CS没有进行至结束动画; 1: CS开始; 2: CS结束
	public int curLevelId { get; set; }
	/// <summary>
	/// Index of the current battle cell. GetCmdChar uses it to resolve grid indices, GetCmdTrans
	/// uses it to read battlefield grids, and ExecCmdTrimRole uses it to pick the characters of
	/// this cell.
	/// </summary>
	public int curBattleIdx { get; set; }
	public bool isNotUnlock { get; set; }

	/// <summary>
	/// Loads the billboards, shows the scene, and loads battlefield and music. It then creates the
	/// cutscene model and floor if they are null, so a second Load without Unload keeps the
	/// existing ones, and finally binds the camera to the cutscene's camera nodes.
	/// </summary>
	public void Load() {
		BillboardMngr bm = BillboardMngr.GetInstance();
		bm.Load();

		scene.Load();
		scene.Show(true);
		battlefield.Load();
		musicPlayer.Load();
		if(cutscene == null) {
			// The cutscene model is parented under the model root at the scene offset and loaded
			// synchronously, because its Camera001 transforms are read further down in this
			// method.
			cutscene = new Model("cutscene");
			cutscene.agentObj.transform.parent = ModelMngr.GetInstance().root;
			cutscene.agentObj.transform.position = SceneMngr.GetInstance().GetSceneOffset();
			cutscene.LoadSync();
		}
		if(floor == null) {
			// The floor asset path is "Scene/floor/" plus the level name of curLevelId's mission
			// template. The floor starts hidden; ExecCmdShowFloor positions and shows it.
			floor = new Floor("Scene/floor/" + DataMngr.GetMissionTemplate(curLevelId).levelName);
			floor.Load();
			floor.Show(false);
		}
		camera.Load();
		cameraTouchRotator.Load();
		cameraShaker.Load();

		// The camera follows the cutscene's animated Camera001 and its target. ExecCmdAttachCamera
		// later replaces these parts with character nodes, and ExecCmdDetachCamera restores them
		// from the cutscene.
		camera["Camera001"] = cutscene["Camera001"];
		camera["Camera001.Target"] = cutscene["Camera001.Target"];
		// Modifiers are added in this order: touch rotator first, then shaker.
		camera.AddModifier(cameraTouchRotator);
		camera.AddModifier(cameraShaker);

		// sceneAnim is only set when a "scene_group" object exists and has an Animation component;
		// otherwise it stays null and ExecCmdPlaySceneAnim does nothing.
		GameObject sceneGroupObj = SceneMngr.GetInstance().FindSceneObj("scene_group");
		if(sceneGroupObj != null) {
			sceneAnim = sceneGroupObj.GetComponent<UnityEngine.Animation>();
		}
	}

	/// <summary>
	/// Returns the battle to its constructed state. Both tag dictionaries are cleared wholesale
	/// before the characters are destroyed, so no tag is left pointing at a destroyed character.
	/// The replay, scene, battlefield, music player and camera objects stay allocated and are only
	/// unloaded.
	/// </summary>
	public void Unload() {
		charTagDict.Clear();
		charGroupTagDict.Clear();
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			node.Value.Destroy();
		}
		charList.Clear();
		tagRemoveList.Clear();
		charDelayRemoveList.Clear();

		// Cancels any replay continuation scheduled by ExecCmdCommitReplay.
		replayContinueTime = float.MaxValue;

		scene.Unload();
		battlefield.Unload();
		musicPlayer.Unload();
		if(cutscene != null) {
			cutscene.Destroy();
			cutscene = null;
		}
		if(floor != null) {
			floor.Destroy();
			floor = null;
		}
		camera.Unload();
		cameraTouchRotator.Unload();
		cameraShaker.Unload();
		sceneAnim = null;

		BillboardMngr bm = BillboardMngr.GetInstance();
		bm.Unload();

		levelInfo = null;
		missionInfo = null;
		battleInfo = null;
		cutsceneState = 0;
		curLevelId = -1;
		curBattleIdx = -1;
	}

	/// <summary>
	/// This and the following bulk helpers forward one call to each character in list order,
	/// without filtering on model or validity.
	/// </summary>
	public void ResetCharModel() {
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			node.Value.ResetModel();
		}
	}

	public void ResetCharBattleAgent() {
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			node.Value.ResetBattleAgent();
		}
	}

	public void ResetCharPathfindingAgent() {
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			node.Value.ResetPathfindingAgent();
		}
	}

	public void ResetCharFreeAgent() {
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			node.Value.ResetFreeAgent();
		}
	}

	public void ChangeCharAgent(string agentName) {
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			node.Value.ChangeAgent(agentName);
		}
	}

	/// <summary>
	/// uiNameBoard.Hide takes a hide flag, so show is inverted: show true becomes Hide(false).
	/// </summary>
	public void ShowCharNameBoard(bool show) {
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			node.Value.uiNameBoard.Hide(!show);
		}
	}

	/// <summary>
	/// Characters whose model is missing or not yet valid are skipped, so calling this during
	/// loading only tints the characters that have finished loading.
	/// </summary>
	public void SetCharRimColor(Color color) {
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			Character _char = node.Value;
			if(_char.model == null || !_char.model.IsValid()) {
				continue;
			}
			_char.model.SetRimColor(color);
		}
	}

	public void SetCharTintColor(Color color) {
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			Character _char = node.Value;
			if(_char.model == null || !_char.model.IsValid()) {
				continue;
			}
			_char.model.SetTintColor(color);
		}
	}

	/// <summary>
	/// Starts asynchronous loading of every character; IsCharValid or GetValidCharCount can be
	/// polled to see when loading has finished.
	/// </summary>
	public void LoadCharAsync() {
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			node.Value.LoadAsync();
		}
	}

	/// <summary>
	/// Returns false at the first character that is not valid. An empty battle returns true.
	/// </summary>
	public bool IsCharValid() {
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			if(!node.Value.IsValid()) {
				return false;
			}
		}
		return true;
	}

	public int GetCharCount() {
		return charList.Count;
	}

	/// <summary>
	/// Counts valid characters by walking the whole list; compare with GetCharCount to measure
	/// loading progress.
	/// </summary>
	public int GetValidCharCount() {
		int count = 0;
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			if(node.Value.IsValid()) {
				++count;
			}
		}
		return count;
	}

	/// <summary>
	/// Always returns a new list, never null; the list is empty when no character stands in that
	/// cell. Changing the result does not change charList.
	/// </summary>
	public LinkedList<Character> GetCharGroupByCellIdx(int cellIdx) {
		LinkedList<Character> results = new LinkedList<Character>();
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			Character _char = node.Value;
			if(_char.cellIdx == cellIdx) {
				results.AddLast(_char);
			}
		}
		return results;
	}

	/// <summary>
	/// Linear search that returns the first character in list order matching both indices, or null.
	/// </summary>
	public Character GetCharByCellAndGridIdx(int cellIdx, int gridIdx) {
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			Character _char = node.Value;
			if(_char.cellIdx == cellIdx && _char.gridIdx == gridIdx) {
				return _char;
			}
		}
		return null;
	}

	/// <summary>
	/// Linear search by instance id that returns the first match in list order, or null.
	/// </summary>
	public Character GetCharByInstId(long instId) {
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			Character _char = node.Value;
			if(_char.instId == instId) {
				return _char;
			}
		}
		return null;
	}

	/// <summary>
	/// TryGetValue leaves _char null when the tag is unknown, so a missing tag returns null. A null
	/// tag throws ArgumentNullException from Dictionary.
	/// </summary>
	public Character GetCharByTag(string tag) {
		Character _char;
		charTagDict.TryGetValue(tag, out _char);
		return _char;
	}

	/// <summary>
	/// Returns the live member list, not a copy, so callers such as ExecCmdClearRole that change it
	/// change the group itself. Returns null only for a tag that was never added.
	/// </summary>
	public LinkedList<Character> GetCharGroupByTag(string tag) {
		LinkedList<Character> charGroup;
		charGroupTagDict.TryGetValue(tag, out charGroup);
		return charGroup;
	}

	/// <summary>
	/// Creates the character and appends it to charList; it has no tags and is not loaded until
	/// LoadCharAsync or its own loading is called.
	/// </summary>
	public Character AddChar(int protoId) {
		Character _char = new Character(protoId);
		charList.AddLast(_char);
		return _char;
	}

	/// <summary>
	/// Tags and group tags are cleared before Destroy, and the character is then removed with
	/// LinkedList.Remove, which scans the list. A removed node's Next becomes null, so calling this
	/// on the current node of a loop over charList ends that loop early; DelayRemoveChar queues the
	/// removal for a later point instead.
	/// </summary>
	public void RemoveChar(Character _char) {
		_char.ClearTag();
		_char.ClearGroupTag();
		_char.Destroy();
		charList.Remove(_char);
	}

	/// <summary>
	/// Clears tags and destroys each character, then empties charList. The delayed-removal queue is
	/// dropped too, because every character in it has just been destroyed.
	/// </summary>
	public void ClearChar() {
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			Character _char = node.Value;
			_char.ClearTag();
			_char.ClearGroupTag();
			_char.Destroy();
		}
		charList.Clear();
		charDelayRemoveList.Clear();
	}

	/// <summary>
	/// Only queues the character; it stays in charList, keeps updating and stays tagged until
	/// ApplyDelayRemoveChar.
	/// </summary>
	public void DelayRemoveChar(Character _char) {
		charDelayRemoveList.Add(_char);
	}

	/// <summary>
	/// Removes each queued character through RemoveChar in queue order, then empties the queue.
	/// </summary>
	public void ApplyDelayRemoveChar() {
		for(int i = 0; i < charDelayRemoveList.Count; ++i) {
			RemoveChar(charDelayRemoveList[i]);
		}
		charDelayRemoveList.Clear();
	}

	/// <summary>
	/// One owner per tag: a second call with the same tag replaces the earlier character. One
	/// character can hold several tags.
	/// </summary>
	public void AddCharTag(Character _char, string tag) {
		if(!charTagDict.ContainsKey(tag)) {
			charTagDict.Add(tag, _char);
		} else {
			charTagDict[tag] = _char;
		}
	}

	/// <summary>
	/// Creates the group list on first use. The Contains check, which scans the list, keeps each
	/// character at most once per group.
	/// </summary>
	public void AddCharGroupTag(Character _char, string tag) {
		LinkedList<Character> charGroup;
		if(!charGroupTagDict.TryGetValue(tag, out charGroup)) {
			charGroup = new LinkedList<Character>();
			charGroupTagDict.Add(tag, charGroup);
		}
		if(!charGroup.Contains(_char)) {
			charGroup.AddLast(_char);
		}
	}
	
	/// <summary>
	/// Collects the character's keys into tagRemoveList first and removes them afterwards, because
	/// removing while enumerating charTagDict would throw.
	/// </summary>
	public void ClearCharTag(Character _char) {
		tagRemoveList.Clear();
		foreach(var item in charTagDict) {
			if(item.Value == _char) {
				tagRemoveList.Add(item.Key);
			}
		}
		for(int i = 0; i < tagRemoveList.Count; ++i) {
			charTagDict.Remove(tagRemoveList[i]);
		}
	}

	/// <summary>
	/// Removes the character from every group. LinkedList.Remove returns false without throwing
	/// when the character is not a member, and groups that become empty stay in the dictionary.
	/// </summary>
	public void ClearCharGroupTag(Character _char) {
		foreach(var item in charGroupTagDict) {
			item.Value.Remove(_char);
		}
	}

	public void PreUpdate() {
		
	}
	
	/// <summary>
	/// Per-frame order: music, then any due replay continuation, then cutscene triggers, then each
	/// character's update followed by its model's triggers. Commands from earlier characters
	/// therefore take effect before later characters update in the same frame.
	/// </summary>
	public void Update() {
		musicPlayer.Update();

		// Example: ExecCmdCommitReplay with delay 2 at Time.time 10 sets 12. The first Update with
		// Time.time at or above 12 resets the field to float.MaxValue and calls Continue once.
		if(Time.time >= replayContinueTime) {
			replayContinueTime = float.MaxValue;
			replay.Continue();
		}

		if(cutscene != null) {
			cutscene.Update();

			// Cutscene triggers run with no self character, so a "self" tag in their commands
			// resolves to null.
			cmdRuntime.self = null;
			for(int i = 0; i < cutscene.anim.triggerList.Count; ++i) {
				AnimTrigger trigger = cutscene.anim.triggerList[i];
				// Each trigger carries its own lerp, which handlers such as ExecCmdMove or
				// ExecCmdChangeCameraFov use as the interpolation factor t.
				cmdRuntime.lerp = trigger.lerp;
				ExecCmd(trigger.data.cmd);
			}
		}
		
		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			Character _char = node.Value;
			_char.Update();

			// self is set before the model check, so it also changes for characters without a
			// model, and it keeps the last character after the loop ends.
			cmdRuntime.self = _char;
			if(_char.model != null) {
				for(int i = 0; i < _char.model.anim.triggerList.Count; ++i) {
					AnimTrigger trigger = _char.model.anim.triggerList[i];
					cmdRuntime.lerp = trigger.lerp;
					ExecCmd(trigger.data.cmd);
				}
			}
		}
	}
	
	public void PostUpdate() {
		
	}
	
	public void PreLateUpdate() {
		
	}
	
	/// <summary>
	/// The camera is updated before the characters in the late phase.
	/// </summary>
	public void LateUpdate() {
		camera.LateUpdate();

		for(LinkedListNode<Character> node = charList.First; node != null; node = node.Next) {
			Character _char = node.Value;
			_char.LateUpdate();
		}
	}

	public void PostLateUpdate() {
		
	}

	/// <summary>
	/// Value type carried in cmdRuntime: lerp is the factor t in begin + (end - begin) * t, and
	/// self is the character whose model fired the current trigger.
	/// </summary>
	public struct BattleCmdRuntime {
		public float lerp;
		public Character self;

		private static BattleCmdRuntime _nullValue;
		/// <summary>
		/// Resets the static backing field and returns it; because the type is a struct, callers
		/// receive a copy with lerp 0 and self null.
		/// </summary>
		public static BattleCmdRuntime nullValue {
			get {
				_nullValue.lerp = 0;
				_nullValue.self = null;
				return _nullValue;
			}
		}
	}

	/// <summary>
	/// Dispatches on exact type equality, so a subclass of a listed command type matches no branch,
	/// and an unlisted type does nothing. Each handler returns false when it cannot resolve its
	/// target or gets an unknown mode string.
	/// </summary>
	public void ExecCmd(BattleCmd cmd) {
		bool result = false;
		System.Type type = cmd.GetType();
		if(type == typeof(BattleCmdMove)) {
			result = ExecCmdMove((BattleCmdMove)cmd);
		} else if(type == typeof(BattleCmdPlayAnim)) {
			result = ExecCmdPlayAnim((BattleCmdPlayAnim)cmd);
		} else if(type == typeof(BattleCmdPlayEffect)) {
			result = ExecCmdPlayEffect((BattleCmdPlayEffect)cmd);
		} else if(type == typeof(BattleCmdPlaySound)) {
			result = ExecCmdPlaySound((BattleCmdPlaySound)cmd);
		} else if(type == typeof(BattleCmdPlayMusic)) {
			result = ExecCmdPlayMusic((BattleCmdPlayMusic)cmd);
		} else if(type == typeof(BattleCmdStopAnim)) {
			result = ExecCmdStopAnim((BattleCmdStopAnim)cmd);
		} else if(type == typeof(BattleCmdFreezeAnim)) {
			result = ExecCmdFreezeAnim((BattleCmdFreezeAnim)cmd);
		} else if(type == typeof(BattleCmdStopEffect)) {
			result = ExecCmdStopEffect((BattleCmdStopEffect)cmd);
		} else if(type == typeof(BattleCmdAttachAgent)) {
			result = ExecCmdAttachAgent((BattleCmdAttachAgent)cmd);
		} else if(type == typeof(BattleCmdAttachModel)) {
			result = ExecCmdAttachModel((BattleCmdAttachModel)cmd);
		} else if(type == typeof(BattleCmdDetachModel)) {
			result = ExecCmdDetachModel((BattleCmdDetachModel)cmd);
		} else if(type == typeof(BattleCmdAttachEffect)) {
			result = ExecCmdAttachEffect((BattleCmdAttachEffect)cmd);
		} else if(type == typeof(BattleCmdDetachEffect)) {
			result = ExecCmdDetachEffect((BattleCmdDetachEffect)cmd);
		} else if(type == typeof(BattleCmdAttachEffectToScene)) {
			result = ExecCmdAttachEffectToScene((BattleCmdAttachEffectToScene)cmd);
		} else if(type == typeof(BattleCmdAttachCamera)) {
			result = ExecCmdAttachCamera((BattleCmdAttachCamera)cmd);
		} else if(type == typeof(BattleCmdDetachCamera)) {
			result = ExecCmdDetachCamera((BattleCmdDetachCamera)cmd);
		} else if(type == typeof(BattleCmdSetCameraDefaultValue)) {
			result = ExecCmdSetCameraDefaultValue((BattleCmdSetCameraDefaultValue)cmd);
		} else if (type == typeof(BattleCmdChangeCameraFov)) {
			result = ExecCmdChangeCameraFov((BattleCmdChangeCameraFov)cmd);
		} else if(type == typeof(BattleCmdChangeCameraClipPlane)) {
			result = ExecCmdChangeCameraClipPlane((BattleCmdChangeCameraClipPlane)cmd);
		} else if(type == typeof(BattleCmdChangeCameraClearColor)) {
			result = ExecCmdChangeCameraClearColor((BattleCmdChangeCameraClearColor)cmd);
		} else if(type == typeof(BattleCmdShakeCamera)) {
			result = ExecCmdShakeCamera((BattleCmdShakeCamera)cmd);
		} else if(type == typeof(BattleCmdSetFogDefaultValue)) {
			result = ExecCmdSetFogDefaultValue((BattleCmdSetFogDefaultValue)cmd);
		} else if(type == typeof(BattleCmdChangeFogDist)) {
			result = ExecCmdChangeFogDist((BattleCmdChangeFogDist)cmd);
		} else if(type == typeof(BattleCmdChangeFogColor)) {
			result = ExecCmdChangeFogColor((BattleCmdChangeFogColor)cmd);
		} else if(type == typeof(BattleCmdPlaySceneAnim)) {
			result = ExecCmdPlaySceneAnim((BattleCmdPlaySceneAnim)cmd);
		} else if(type == typeof(BattleCmdShowScene)) {
			result = ExecCmdShowScene((BattleCmdShowScene)cmd);
		} else if(type == typeof(BattleCmdShowFloor)) {
			result = ExecCmdShowFloor((BattleCmdShowFloor)cmd);
		} else if(type == typeof(BattleCmdScaleTime)) {
			result = ExecCmdScaleTime((BattleCmdScaleTime)cmd);
		} else if(type == typeof(BattleCmdLookAt)) {
			result = ExecCmdLookAt((BattleCmdLookAt)cmd);
		} else if(type == typeof(BattleCmdSetSceneTintColor)) {
			result = ExecCmdSetSceneTintColor((BattleCmdSetSceneTintColor)cmd);
		} else if(type == typeof(BattleCmdSetCharTintColor)) {
			result = ExecCmdSetCharTintColor((BattleCmdSetCharTintColor)cmd);
		} else if(type == typeof(BattleCmdCommitReplay)) {
			result = ExecCmdCommitReplay((BattleCmdCommitReplay)cmd);
		} else if(type == typeof(BattleCmdChangeInstId)) {
			result = ExecCmdChangeInstId((BattleCmdChangeInstId)cmd);
		} else if(type == typeof(BattleCmdClearRole)) {
			result = ExecCmdClearRole((BattleCmdClearRole)cmd);
		} else if(type == typeof(BattleCmdTrimRole)) {
			result = ExecCmdTrimRole((BattleCmdTrimRole)cmd);
		} else if(type == typeof(BattleCmdAddRoleTag)) {
			result = ExecCmdAddRoleTag((BattleCmdAddRoleTag)cmd);
		} else if (type == typeof(BattleCmdAddRoleGroupTag)) {
			result = ExecCmdAddRoleGroupTag((BattleCmdAddRoleGroupTag)cmd);
		} else if(type == typeof(BattleCmdStartCutscene)) {
			result = ExecCmdStartCutscene((BattleCmdStartCutscene)cmd);
		} else if(type == typeof(BattleCmdEndCutscene)) {
			result = ExecCmdEndCutscene((BattleCmdEndCutscene)cmd);
		} else if(type == typeof(BattleCmdPlayCutsceneDialogue)) {
			result = ExecCmdPlayCutsceneDialogue((BattleCmdPlayCutsceneDialogue)cmd);
		} else if(type == typeof(BattleCmdStartStory)) {
			result = ExecCmdStartStory((BattleCmdStartStory)cmd);
		} else if(type == typeof(BattleCmdPlayStoryDialogue)) {
			result = ExecCmdPlayStoryDialogue((BattleCmdPlayStoryDialogue)cmd);
		} else if(type == typeof(BattleCmdEndEmbattleSwap)) {
			result = ExecCmdEndEmbattleSwap((BattleCmdEndEmbattleSwap)cmd);
		} else if(type == typeof(BattleCmdAttachFreeAgentAnchor)) {
			result = ExecCmdAttachFreeAgentAnchor((BattleCmdAttachFreeAgentAnchor)cmd);
		} else if(type == typeof(BattleCmdDetachFreeAgentAnchor)) {
			result = ExecCmdDetachFreeAgentAnchor((BattleCmdDetachFreeAgentAnchor)cmd);
		} else if(type == typeof(BattleCmdAttachFreeAgentAnchorToScene)) {
			result = ExecCmdAttachFreeAgentAnchorToScene((BattleCmdAttachFreeAgentAnchorToScene)cmd);
		} else if(type == typeof(BattleCmdShowPart)) {
			result = ExecCmdShowPart((BattleCmdShowPart)cmd);
		} else if(type == typeof(BattleCmdShowShadow)) {
			result = ExecCmdShowShadow((BattleCmdShowShadow)cmd);
		} else if(type == typeof(BattleCmdStartPathfinding)) {
			result = ExecCmdStartPathfinding((BattleCmdStartPathfinding)cmd);
		} else if(type == typeof(BattleCmdChangeTarget)) {
			result = ExecCmdChangeTarget((BattleCmdChangeTarget)cmd);
		} else if(type == typeof(BattleCmdChangeCharMaxHp)) {
			result = ExecCmdChangeCharMaxHp((BattleCmdChangeCharMaxHp)cmd);
		} else if(type == typeof(BattleCmdChangeCharMaxXp)) {
			result = ExecCmdChangeCharMaxXp((BattleCmdChangeCharMaxXp)cmd);
		} else if(type == typeof(BattleCmdChangeCharHp)) {
			result = ExecCmdChangeCharHp((BattleCmdChangeCharHp)cmd);
		} else if(type == typeof(BattleCmdChangeCharXp)) {
			result = ExecCmdChangeCharXp((BattleCmdChangeCharXp)cmd);
		} else if(type == typeof(BattleCmdAddCharBuff)) {
			result = ExecCmdAddCharBuff((BattleCmdAddCharBuff)cmd);
		} else if(type == typeof(BattleCmdRemoveCharBuff)) {
			result = ExecCmdRemoveCharBuff((BattleCmdRemoveCharBuff)cmd);
		} else if(type == typeof(BattleCmdClearCharBuff)) {
			result = ExecCmdClearCharBuff((BattleCmdClearCharBuff)cmd);
		} else if(type == typeof(BattleCmdChangeCharName)) {
			result = ExecCmdChangeCharName((BattleCmdChangeCharName)cmd);
		} else if(type == typeof(BattleCmdChangeSquadMaxHp)) {
			result = ExecCmdChangeSquadMaxHp((BattleCmdChangeSquadMaxHp)cmd);
		} else if(type == typeof(BattleCmdChangeSquadHp)) {
			result = ExecCmdChangeSquadHp((BattleCmdChangeSquadHp)cmd);
		} else if(type == typeof(BattleCmdChangeSquadName)) {
			result = ExecCmdChangeSquadName((BattleCmdChangeSquadName)cmd);
		} else if(type == typeof(BattleCmdChangeRoundNum)) {
			result = ExecCmdChangeRoundNum((BattleCmdChangeRoundNum)cmd);
		} else if(type == typeof(BattleCmdShakeSquadHpBar)) {
			result = ExecCmdShakeSquadHpBar((BattleCmdShakeSquadHpBar)cmd);
		} else if(type == typeof(BattleCmdShowCharNameBoard)) {
			result = ExecCmdShowCharNameBoard((BattleCmdShowCharNameBoard)cmd);
		} else if(type == typeof(BattleCmdShowUI)) {
			result = ExecCmdShowUI((BattleCmdShowUI)cmd);
		} else if(type == typeof(BattleCmdShowGrid)) {
			result = ExecCmdShowGrid((BattleCmdShowGrid)cmd);
		} else if(type == typeof(BattleCmdPlaySkillName)) {
			result = ExecCmdPlaySkillName((BattleCmdPlaySkillName)cmd);
		} else if(type == typeof(BattleCmdPlayDmgBubble)) {
			result = ExecCmdPlayDmgBubble((BattleCmdPlayDmgBubble)cmd);
		} else if(type == typeof(BattleCmdAddChar)) {
			result = ExecCmdAddChar((BattleCmdAddChar)cmd);
		}
	}

	/// <summary>
	/// Resolution order: a non -1 instId wins; otherwise a non -1 gridIdx is looked up in the
	/// current battle cell; otherwise a tag, where "self" means cmdRuntime.self. Example: instId
	/// -1, gridIdx 3 looks up grid 3 of cell curBattleIdx. With both -1 and a null tag, the result
	/// is null.
	/// </summary>
	Character GetCmdChar(BattleCmdChar _char) {
		if(_char.instId != -1) {
			return GetCharByInstId(_char.instId);
		} else if(_char.gridIdx != -1) {
			return GetCharByCellAndGridIdx(curBattleIdx, _char.gridIdx);
		} else if(_char.tag != null) {
			if(_char.tag == "self") {
				return cmdRuntime.self;
			} else {
				return GetCharByTag(_char.tag);
			}
		}

		return null;
	}

	/// <summary>
	/// Only the tag can name a group. Handlers try GetCmdChar first, so a tag that names both a
	/// single tagged character and a group resolves to the single character, and the group is only
	/// used when no single character matches.
	/// </summary>
	LinkedList<Character> GetCmdCharGroup(BattleCmdChar _char) {
		if(_char.tag != null) {
			return GetCharGroupByTag(_char.tag);
		} else {
			return null;
		}
	}

	/// <summary>
	/// Computes a world position and facing for a named anchor relative to the battlefield grids of
	/// the current cell. pos and rot stay at zero and identity whenever it returns false: null
	/// character, missing cell, null grid, or unknown tag. cellGrid is indexed directly by gridIdx,
	/// so an index outside the list throws ArgumentOutOfRangeException.
	/// </summary>
	bool GetCmdTrans(Character _char, string posTag, out Vector3 pos, out Quaternion rot) {
		pos = Vector3.zero;
		rot = Quaternion.identity;

		if(_char == null) {
			return false;
		}

		List<BattlefieldGrid> cellGrid = battlefield.GetCellGrid(curBattleIdx);
		if(cellGrid == null) {
			return false;
		}
		// The character's own grid position, facing along the grid's direction.
		if(posTag == "default") {
			BattlefieldGrid grid = cellGrid[_char.gridIdx];
			if(grid == null) {
				return false;
			}
			pos = grid.pos;
			rot = Quaternion.LookRotation(grid.dir);
		} else if(posTag == "own_squad_center") {
			BattlefieldGrid grid = cellGrid[_char.gridIdx];
			if(grid == null) {
				return false;
			}
			BattlefieldGrid centralGrid = battlefield.GetCentralGrid(curBattleIdx, grid.idx);
			if(centralGrid == null) {
				return false;
			}
			pos = centralGrid.pos;
			rot = Quaternion.LookRotation(centralGrid.dir);
		} else if(posTag == "enemy_squad_center") {
			BattlefieldGrid grid = cellGrid[_char.gridIdx];
			if(grid == null) {
				return false;
			}
			BattlefieldGrid mirroredGrid = battlefield.GetMirroredGrid(curBattleIdx, grid.idx);
			if(mirroredGrid == null) {
				return false;
			}
			BattlefieldGrid centralGrid = battlefield.GetCentralGrid(curBattleIdx, mirroredGrid.idx);
			if(centralGrid == null) {
				return false;
			}
			pos = centralGrid.pos;
			rot = Quaternion.LookRotation(centralGrid.dir);
		} else if(posTag == "battlefield_center") {
			BattlefieldGrid grid = cellGrid[_char.gridIdx];
			if(grid == null) {
				return false;
			}
			BattlefieldGrid ownSideCentralGrid = battlefield.GetCentralGrid(curBattleIdx, grid.idx);
			if(ownSideCentralGrid == null) {
				return false;
			}
			BattlefieldGrid enemySideGrid = battlefield.GetMirroredGrid(curBattleIdx, grid.idx);
			if(enemySideGrid == null) {
				return false;
			}
			BattlefieldGrid enemySideCentralGrid = battlefield.GetCentralGrid(curBattleIdx, enemySideGrid.idx);
			if(enemySideCentralGrid == null) {
				return false;
			}
			pos = (ownSideCentralGrid.pos + enemySideCentralGrid.pos) * 0.5f;
			rot = Quaternion.LookRotation(ownSideCentralGrid.dir);
		} else if(posTag == "main_target_row_center") {
			Character mainTarget = GetCharByTag("main_target");
			if(mainTarget == null) {
				return false;
			}
			BattlefieldGrid grid = cellGrid[mainTarget.gridIdx];
			if(grid == null) {
				return false;
			}
			BattlefieldGrid rowCenterGrid = battlefield.GetRowCentralGrid(curBattleIdx, grid.idx);
			BattlefieldGrid colBeginGrid = battlefield.GetColBeginGrid(curBattleIdx, grid.idx);
			BattlefieldGrid colEndGrid = battlefield.GetColEndGrid(curBattleIdx, grid.idx);
			pos = rowCenterGrid.pos;
			rot = Quaternion.LookRotation((colEndGrid.pos - colBeginGrid.pos).normalized);
		} else if(posTag == "main_target_col_center") {
			Character mainTarget = GetCharByTag("main_target");
			if(mainTarget == null) {
				return false;
			}
			BattlefieldGrid grid = cellGrid[mainTarget.gridIdx];
			if(grid == null) {
				return false;
			}
			BattlefieldGrid colCenterGrid = battlefield.GetColCentralGrid(curBattleIdx, grid.idx);
			BattlefieldGrid colBeginGrid = battlefield.GetColBeginGrid(curBattleIdx, grid.idx);
			BattlefieldGrid colEndGrid = battlefield.GetColEndGrid(curBattleIdx, grid.idx);
			pos = colCenterGrid.pos;
			rot = Quaternion.LookRotation((colEndGrid.pos - colBeginGrid.pos).normalized);
		} else {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Interpolates between cmd.begin and cmd.end with the trigger's lerp: begin 0.2, end 0.6 and
	/// lerp 0.5 give 0.4. That value becomes the positional lerp on each axis whose letter appears
	/// in cmd.axis, so "xz" sets x and z.
	/// </summary>
	bool ExecCmdMove(BattleCmdMove cmd) {
		float lerp = cmd.begin + (cmd.end - cmd.begin) * cmdRuntime.lerp;
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			TransAgent agent = _char.GetAgent(cmd.agent);
			if(agent == null) {
				return false;
			} else {
				// Only BattleAgent, EmbattleAgent and FreeAgent, matched by exact type, receive
				// the values; any other agent type is left unchanged while the command still
				// returns true.
				if(agent.GetType() == typeof(BattleAgent)) {
					BattleAgent battleAgent = (BattleAgent)agent;
					if(cmd.axis.Contains("x")) {
						battleAgent.xPosLerp = lerp;
					}
					if(cmd.axis.Contains("y")) {
						battleAgent.yPosLerp = lerp;
					}
					if(cmd.axis.Contains("z")) {
						battleAgent.zPosLerp = lerp;
					}
				} else if(agent.GetType() == typeof(EmbattleAgent)) {
					EmbattleAgent embattleAgent = (EmbattleAgent)agent;
					if(cmd.axis.Contains("x")) {
						embattleAgent.xPosLerp = lerp;
					}
					if(cmd.axis.Contains("y")) {
						embattleAgent.yPosLerp = lerp;
					}
					if(cmd.axis.Contains("z")) {
						embattleAgent.zPosLerp = lerp;
					}
				} else if(agent.GetType() == typeof(FreeAgent)) {
					FreeAgent freeAgent = (FreeAgent)agent;
					if(cmd.axis.Contains("x")) {
						freeAgent.xPosLerp = lerp;
					}
					if(cmd.axis.Contains("y")) {
						freeAgent.yPosLerp = lerp;
					}
					if(cmd.axis.Contains("z")) {
						freeAgent.zPosLerp = lerp;
					}
				}
				
				return true;
			}
		}
		// The group branch returns false at the first member without the named agent; members
		// handled before it keep their new values.
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				TransAgent agent = node.GetAgent(cmd.agent);
				if(agent == null) {
					return false;
				} else {
					if(agent.GetType() == typeof(BattleAgent)) {
						BattleAgent battleAgent = (BattleAgent)agent;
						if(cmd.axis.Contains("x")) {
							battleAgent.xPosLerp = lerp;
						}
						if(cmd.axis.Contains("y")) {
							battleAgent.yPosLerp = lerp;
						}
						if(cmd.axis.Contains("z")) {
							battleAgent.zPosLerp = lerp;
						}
					} else if(agent.GetType() == typeof(EmbattleAgent)) {
						EmbattleAgent embattleAgent = (EmbattleAgent)agent;
						if(cmd.axis.Contains("x")) {
							embattleAgent.xPosLerp = lerp;
						}
						if(cmd.axis.Contains("y")) {
							embattleAgent.yPosLerp = lerp;
						}
						if(cmd.axis.Contains("z")) {
							embattleAgent.zPosLerp = lerp;
						}
					} else if(agent.GetType() == typeof(FreeAgent)) {
						FreeAgent freeAgent = (FreeAgent)agent;
						if(cmd.axis.Contains("x")) {
							freeAgent.xPosLerp = lerp;
						}
						if(cmd.axis.Contains("y")) {
							freeAgent.yPosLerp = lerp;
						}
						if(cmd.axis.Contains("z")) {
							freeAgent.zPosLerp = lerp;
						}
					}
				}
			}

			return true;
		}
		return false;
	}

	/// <summary>
	/// cmd.mode must equal a PlayModeEnum name in lower case, for example "play_now" or
	/// "wait_for_idle". Any other string returns false before a target is resolved, so the
	/// MEMBER_COUNT placeholder never reaches Play. This handler returns true even when neither a
	/// character nor a group resolves.
	/// </summary>
	bool ExecCmdPlayAnim(BattleCmdPlayAnim cmd) {
		Anim.PlayModeEnum mode = Anim.PlayModeEnum.MEMBER_COUNT; // Invalid value
		if(cmd.mode == Anim.PlayModeEnum.PLAY_NOW.ToString().ToLower()) {
			mode = Anim.PlayModeEnum.PLAY_NOW;
		} else if(cmd.mode == Anim.PlayModeEnum.WAIT_FOR_IDLE.ToString().ToLower()) {
			mode = Anim.PlayModeEnum.WAIT_FOR_IDLE;
		} else {
			return false;
		}

		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			_char.model.anim.Play(cmd.anim, cmd.speed, mode, cmd.fadeTime);
			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				node.model.anim.Play(cmd.anim, cmd.speed, mode, cmd.fadeTime);
			}
			return true;
		}
		return true;
	}

	/// <summary>
	/// A missing effect counts as success for a single character and is skipped for group members.
	/// A mode other than "play" or "stop" returns false, and in a group only once a member with the
	/// effect is reached.
	/// </summary>
	bool ExecCmdPlayEffect(BattleCmdPlayEffect cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if (_char != null) {
			Effect effect = _char.model.GetEffect(cmd.effect);
			if(effect == null) {
				return true;
			} else if(cmd.mode == "play") {
				effect.Play();
			} else if(cmd.mode == "stop") {
				effect.Stop();
			} else {
				return false;
			}
			return true;
		}
		if (charGroup != null) {
			foreach(Character node in charGroup) {
				Effect effect = node.model.GetEffect(cmd.effect);
				if(effect == null) {
					continue;
				} else if(cmd.mode == "play") {
					effect.Play();
				} else if(cmd.mode == "stop") {
					effect.Stop();
				} else {
					return false;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// A null sound name is a successful no-op, and an unknown clip is logged and fails before any
	/// target is checked.
	/// </summary>
	bool ExecCmdPlaySound(BattleCmdPlaySound cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		string name = cmd.sound;

		if(name == null) {
			return true;
		}

		float volumeInDb;
		int priority;
		AudioClip sound = AudioMngr.GetInstance().GetSound(name, out volumeInDb, out priority);
		if(sound == null) {
			Debug.Log("not found sound: " + name);
			return false;
		}

		// Names beginning with "line", compared case-insensitively, play as non-3D and all others
		// as 3D. For example, "Line_01" gives is3D false and "hit_01" gives true.
		bool is3D = !name.StartsWith("line", System.StringComparison.CurrentCultureIgnoreCase);

		if (_char != null) {
			_char.model.SetSound(sound, volumeInDb, priority, cmd.ChannelNo, is3D);
			return true;
		}
		if (charGroup != null) {
			foreach(Character node in charGroup) {
				node.model.SetSound(sound, volumeInDb, priority, cmd.ChannelNo, is3D);
			}
			return true;
		}

		Debug.Log("not found character");
		return false;
	}

	/// <summary>
	/// Only "victory" and "defeat" are accepted; they are played at result-music priority through
	/// the battle held by Game.
	/// </summary>
	bool ExecCmdPlayMusic(BattleCmdPlayMusic cmd) {
		if(cmd.musicName != "victory" && cmd.musicName != "defeat")
			return false;
		Game.GetInstance().battle.musicPlayer.Play(cmd.musicName, MusicPlayer.MusicPriority.resultMusic);
		return true;
	}

	/// <summary>
	/// Same resolution pattern as the following animation and effect handlers: a single character
	/// wins, otherwise every group member is affected, and false is returned when neither resolves.
	/// </summary>
	bool ExecCmdStopAnim(BattleCmdStopAnim cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			_char.model.anim.Stop();
			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				node.model.anim.Stop();
			}
			return true;
		}
		return false;
	}

	bool ExecCmdFreezeAnim(BattleCmdFreezeAnim cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			_char.model.anim.Freeze();
			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				node.model.anim.Freeze();
			}
			return true;
		}
		return false;
	}

	bool ExecCmdStopEffect(BattleCmdStopEffect cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			_char.model.StopAllEffect();
			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				node.model.StopAllEffect();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Switches the agent of the character or of every group member by name. This handler returns
	/// true even when nothing resolves.
	/// </summary>
	bool ExecCmdAttachAgent(BattleCmdAttachAgent cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			_char.ChangeAgent(cmd.agent);
			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				node.ChangeAgent(cmd.agent);
			}
			return true;
		}
		return true;
	}

	/// <summary>
	/// Puts the target character's named node into the character model's "model_agent" slot. It
	/// fails when either character or that node is missing; ExecCmdDetachModel sets the slot back
	/// to null.
	/// </summary>
	bool ExecCmdAttachModel(BattleCmdAttachModel cmd) {
		Character _char = GetCmdChar(cmd._char);
		if(_char == null) {
			return false;
		}

		Character targetChar = GetCmdChar(cmd.targetChar);
		if(targetChar == null) {
			return false;
		}

		Transform targetNode = targetChar.model[cmd.targetNode];
		if(targetNode == null) {
			return false;
		}

		_char.model["model_agent"] = targetNode;

		return true;
	}

	bool ExecCmdDetachModel(BattleCmdDetachModel cmd) {
		Character _char = GetCmdChar(cmd._char);
		if(_char == null) {
			return false;
		}
		
		_char.model["model_agent"] = null;
		
		return true;
	}

	/// <summary>
	/// For a single character, its effect is attached to the target character's model. For a group,
	/// each member's effect is attached to that member's own model, and members lacking the effect
	/// are skipped.
	/// </summary>
	bool ExecCmdAttachEffect(BattleCmdAttachEffect cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			Character targetChar = GetCmdChar(cmd.targetChar);
			if(targetChar == null) {
				return false;
			}

			Effect effect = _char.model.GetEffect(cmd.effect);
			if(effect == null) {
				return false;
			}

			effect.Attach(targetChar.model);

			return true;
		} else if(charGroup != null) {
			if(cmd._char != cmd.targetChar) { // Only support to itself other than the exact other characters
				return false;
			}

			foreach(Character node in charGroup) {
				Effect effect = node.model.GetEffect(cmd.effect);
				if(effect == null) {
					continue;
				}

				effect.Attach(node.model);
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// A missing effect fails for a single character but is skipped for group members.
	/// </summary>
	bool ExecCmdDetachEffect(BattleCmdDetachEffect cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			Effect effect = _char.model.GetEffect(cmd.effect);
			if(effect == null) {
				return false;
			}

			effect.Detach();
			return true;
		} else if(charGroup != null) {
			foreach(Character node in charGroup) {
				Effect effect = node.model.GetEffect(cmd.effect);
				if(effect == null) {
					continue;
				}
				
				effect.Detach();
			}
			
			return true;
		}

		return false;
	}

	/// <summary>
	/// cmd.target is used both as the GetCmdTrans anchor name and as the identifier passed to
	/// AttachTo. In the group loop, the first member whose anchor cannot be computed ends the
	/// command with false.
	/// </summary>
	bool ExecCmdAttachEffectToScene(BattleCmdAttachEffectToScene cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			Effect effect = _char.model.GetEffect(cmd.effect);
			if(effect == null) {
				return false;
			}

			Vector3 pos;
			Quaternion rot;
			if(!GetCmdTrans(_char, cmd.target, out pos, out rot)) {
				return false;
			}

			effect.AttachTo(cmd.target, pos, rot);

			return true;
		} else if(charGroup != null) {
			foreach(Character node in charGroup) {
				Effect effect = node.model.GetEffect(cmd.effect);
				if(effect == null) {
					continue;
				}
				
				Vector3 pos;
				Quaternion rot;
				if(!GetCmdTrans(node, cmd.target, out pos, out rot)) {
					return false;
				}
				
				effect.AttachTo(cmd.target, pos, rot);
			}
		}

		return false;
	}

	/// <summary>
	/// Only a part that is already bound can be attached, which means a part set up in Load or by
	/// an earlier command. Binding "Camera001.Up" also turns on correctUp.
	/// </summary>
	bool ExecCmdAttachCamera(BattleCmdAttachCamera cmd) {
		if(camera[cmd.part] == null) {
			return false;
		}

		Character _char = GetCmdChar(cmd.targetChar);
		if(_char == null) {
			return false;
		}
		
		Transform targetNode = _char.model[cmd.targetNode];
		if(targetNode == null) {
			return false;
		}
		
		camera[cmd.part] = targetNode;

		if(cmd.part == "Camera001.Up") {
			camera.correctUp = true;
		}

		// 绑定后关闭镜头触碰控制
		cameraTouchRotator.Enable(false, false);

		return true;
	}

	/// <summary>
	/// correctUp is cleared before the cutscene check, so it ends up false even when the part
	/// cannot be restored. Touch control is re-enabled only when the touch rotator's camera has an
	/// animation named after the level and cell, for example level "forest" in cell 2 gives
	/// "forest_2".
	/// </summary>
	bool ExecCmdDetachCamera(BattleCmdDetachCamera cmd) {
		if(camera[cmd.part] == null) {
			return false;
		}

		if(cmd.part == "Camera001.Up") {
			camera.correctUp = false;
		}

		if(cutscene[cmd.part] == null) {
			return false;
		}

		camera[cmd.part] = cutscene[cmd.part];

		// 解绑后恢复镜头触碰控制
		MissionTable.Template templateLevel = DataMngr.GetMissionTemplate(Game.GetInstance().battle.curLevelId);
		string camAnimName = templateLevel.levelName + "_" + Game.GetInstance().battle.curBattleIdx;
		if(Game.GetInstance().battle.cameraTouchRotator.camera.anim.Have(camAnimName))
		{
			cameraTouchRotator.Enable(true, false);
		}

		return true;
	}

	/// <summary>
	/// These defaults are what the FOV and clip-plane handlers fall back to for values of 0 or
	/// less.
	/// </summary>
	bool ExecCmdSetCameraDefaultValue(BattleCmdSetCameraDefaultValue cmd) {
		camera.defaultFov = cmd.fov;
		camera.defaultZNear = cmd.zNear;
		camera.defaultZFar = cmd.zFar;
		return true;
	}

	/// <summary>
	/// Values of 0 or less mean the default FOV. Example: begin 0, end 60, default 45 and lerp 0.5
	/// give 45 + (60 - 45) * 0.5 = 52.5.
	/// </summary>
	bool ExecCmdChangeCameraFov(BattleCmdChangeCameraFov cmd) {
		float beginFov = cmd.beginFov > 0 ? cmd.beginFov : camera.defaultFov;
		float endFov = cmd.endFov > 0 ? cmd.endFov : camera.defaultFov;
		float fov = beginFov + (endFov - beginFov) * cmdRuntime.lerp;
		camera.fov = fov;

		return true;
	}

	/// <summary>
	/// Values are not interpolated; each plane takes the command's value when positive and the
	/// default otherwise.
	/// </summary>
	bool ExecCmdChangeCameraClipPlane(BattleCmdChangeCameraClipPlane cmd) {
		float zNear = cmd.zNear > 0 ? cmd.zNear : camera.defaultZNear;
		float zFar = cmd.zFar > 0 ? cmd.zFar : camera.defaultZFar;

		camera.zNear = zNear;
		camera.zFar = zFar;

		return true;
	}

	/// <summary>
	/// The three-argument Unity Color constructor sets alpha to 1.
	/// </summary>
	bool ExecCmdChangeCameraClearColor(BattleCmdChangeCameraClearColor cmd) {
		Color clearColor = new Color(cmd.r, cmd.g, cmd.b);
		camera.clearColor = clearColor;

		return true;
	}

	/// <summary>
	/// cmd.mode is used directly as the name of the animation to play on the shaker's camera.
	/// </summary>
	bool ExecCmdShakeCamera(BattleCmdShakeCamera cmd) {
		cameraShaker.camera.anim.Play(cmd.mode);
		return true;
	}

	/// <summary>
	/// These defaults are what the fog-distance and fog-color handlers fall back to.
	/// </summary>
	bool ExecCmdSetFogDefaultValue(BattleCmdSetFogDefaultValue cmd) {
		camera.defaultFogNear = cmd.fogNear;
		camera.defaultFogFar = cmd.fogFar;
		camera.defaultFogColor = cmd.fogColor;
		
		return true;
	}
	
	/// <summary>
	/// Each of the four distances falls back to its default when 0 or less. Example: near begin 0
	/// with default 10, near end 30 and lerp 0.25 give 10 + 20 * 0.25 = 15.
	/// </summary>
	bool ExecCmdChangeFogDist(BattleCmdChangeFogDist cmd) {
		float fogNearBegin = cmd.fogNearBegin > 0 ? cmd.fogNearBegin : camera.defaultFogNear;
		float fogFarBegin = cmd.fogFarBegin > 0 ? cmd.fogFarBegin : camera.defaultFogFar;
		float fogNearEnd = cmd.fogNearEnd > 0 ? cmd.fogNearEnd : camera.defaultFogNear;
		float fogFarEnd = cmd.fogFarEnd > 0 ? cmd.fogFarEnd : camera.defaultFogFar;
		float fogNear = fogNearBegin + (fogNearEnd - fogNearBegin) * cmdRuntime.lerp;
		float fogFar = fogFarBegin + (fogFarEnd - fogFarBegin) * cmdRuntime.lerp;
		
		camera.fogNear = fogNear;
		camera.fogFar = fogFar;
		
		return true;
	}
	
	/// <summary>
	/// A color with no positive red, green or blue channel, black included, is replaced by the
	/// default fog color. Color.Lerp clamps t to the range 0 to 1.
	/// </summary>
	bool ExecCmdChangeFogColor(BattleCmdChangeFogColor cmd) {
		Color fogColorBegin = cmd.fogColorBegin.r > 0 || cmd.fogColorBegin.g > 0 || cmd.fogColorBegin.b > 0 ? cmd.fogColorBegin : camera.defaultFogColor;
		Color fogColorEnd = cmd.fogColorEnd.r > 0 || cmd.fogColorEnd.g > 0 || cmd.fogColorEnd.b > 0 ? cmd.fogColorEnd : camera.defaultFogColor;
		Color fogColor = Color.Lerp(fogColorBegin, fogColorEnd, cmdRuntime.lerp);
		
		camera.fogColor = fogColor;
		
		return true;
	}

	/// <summary>
	/// The indexer returns null for a clip the Animation does not have, so an unknown name, or a
	/// missing scene_group, is skipped and still returns true.
	/// </summary>
	bool ExecCmdPlaySceneAnim(BattleCmdPlaySceneAnim cmd) {
		if(sceneAnim != null && sceneAnim[cmd.anim] != null) {
			sceneAnim.Play(cmd.anim);
		}
		return true;
	}

	bool ExecCmdShowScene(BattleCmdShowScene cmd) {
		if(cmd.mode == "show") {
			scene.Show(true);
		} else if(cmd.mode == "hide") {
			scene.Show(false);
		} else {
			return false;
		}
		return true;
	}

	/// <summary>
	/// The floor is placed 0.01 units below the battlefield center derived from the character's
	/// grid. When that center cannot be computed, the floor stays as it is and the command still
	/// returns true.
	/// </summary>
	bool ExecCmdShowFloor(BattleCmdShowFloor cmd) {
		Character _char = GetCmdChar(cmd._char);
		if(_char == null) {
			return false;
		}

		if(cmd.mode == "show") {
			Vector3 pos;
			Quaternion rot;
			if(GetCmdTrans(_char, "battlefield_center", out pos, out rot)) {
				pos.y -= 0.01f;
				floor.SetPos(pos);
				floor.Show(true);
			}
		} else if(cmd.mode == "hide") {
			floor.Show(false);
		} else {
			return false;
		}

		return true;
	}

	/// <summary>
	/// The scene's local time scale is interpolated and then applied: begin 1, end 0.2 and lerp 0.5
	/// give 0.6.
	/// </summary>
	bool ExecCmdScaleTime(BattleCmdScaleTime cmd) {
		float animTimeScale = cmd.begin + (cmd.end - cmd.begin) * cmdRuntime.lerp;

		scene.timeScaleLocal = animTimeScale;
		scene.ScaleTime();

		return true;
	}

	/// <summary>
	/// A target that does not resolve sets lookAtTarget to null, which clears the look-at. The
	/// command returns true even when no character or group resolves.
	/// </summary>
	bool ExecCmdLookAt(BattleCmdLookAt cmd) {
		Character targetChar = GetCmdChar(cmd.targetChar);
		
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			_char.lookAtTarget = targetChar;
			return true;
		} else if(charGroup != null) {
			foreach(Character node in charGroup) {
				node.lookAtTarget = targetChar;
			}
			return true;
		}
		return true;
	}

	/// <summary>
	/// Tints the battlefield of the battle held by Game, with alpha fixed at 1.
	/// </summary>
	bool ExecCmdSetSceneTintColor(BattleCmdSetSceneTintColor cmd) {
		Color color = new Color(cmd.r, cmd.g, cmd.b, 1f);
		Game.GetInstance().battle.battlefield.SetTintColor(color);
		return true;
	}

	/// <summary>
	/// Characters without a model are skipped, and the command still counts as success.
	/// </summary>
	bool ExecCmdSetCharTintColor(BattleCmdSetCharTintColor cmd) {
		Color color = new Color(cmd.r, cmd.g, cmd.b, 1);
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			if(_char.model != null) {
				_char.model.SetTintColor(color);
			}
			return true;
		} else if(charGroup != null) {
			foreach(Character node in charGroup) {
				if(node.model != null) {
					node.model.SetTintColor(color);
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Schedules replay.Continue for Update, delay seconds from now. A later commit overwrites an
	/// earlier pending one, and delay 0 runs on the next Update.
	/// </summary>
	bool ExecCmdCommitReplay(BattleCmdCommitReplay cmd) {
		replayContinueTime = Time.time + cmd.delay;
		return true;
	}

	/// <summary>
	/// Later lookups by instance id, including GetCmdChar, find the character under the new id.
	/// </summary>
	bool ExecCmdChangeInstId(BattleCmdChangeInstId cmd) {
		Character _char = GetCmdChar(cmd._char);
		if(_char == null) {
			return false;
		}
		_char.instId = cmd.instId;
		return true;
	}

	/// <summary>
	/// Empties the "friends", "enemies" and "targets" lists in place; their dictionary entries
	/// remain, so the groups resolve to empty lists afterwards.
	/// </summary>
	bool ExecCmdClearRole(BattleCmdClearRole cmd) {
		LinkedList<Character> friendGroup = GetCharGroupByTag("friends");
		if(friendGroup != null) {
			friendGroup.Clear();
		}

		LinkedList<Character> enemyGroup = GetCharGroupByTag("enemies");
		if(enemyGroup != null) {
			enemyGroup.Clear();
		}

		LinkedList<Character> targetGroup = GetCharGroupByTag("targets");
		if(targetGroup != null) {
			targetGroup.Clear();
		}

		return true;
	}

	/// <summary>
	/// For each character in the current cell, except the main character, the main target and
	/// members of "extras" or "death", adds the group tag "friends" when it is on the main
	/// character's side and "enemies" otherwise. It then drops the main character and main target
	/// from "targets". It fails without changes when either main tag is missing.
	/// </summary>
	bool ExecCmdTrimRole(BattleCmdTrimRole cmd) {
		LinkedList<Character> charGroup = GetCharGroupByCellIdx(curBattleIdx);
		if (charGroup == null)
			return false;

		Character mainChar = GetCharByTag("main_char");
		if (mainChar == null) {
			return false;
		}
		Character mainTarget = GetCharByTag("main_target");
		if(mainTarget == null) {
			return false;
		}

		LinkedList<Character> extraGroup = GetCharGroupByTag("extras");
		LinkedList<Character> deathGroup = GetCharGroupByTag("death");

		foreach (Character node in charGroup) {
			if (node == mainChar || node == mainTarget)
				continue;

			if (extraGroup != null && extraGroup.Contains(node)) {
				continue;
			}
			if(deathGroup != null && deathGroup.Contains(node)) {
				continue;
			}

			if (node.side == mainChar.side) {
				node.AddGroupTag("friends");
			} else {
				node.AddGroupTag("enemies");
			}
		}

		LinkedList<Character> targetGroup = GetCharGroupByTag("targets");
		if(targetGroup != null) {
			// The next node is saved before removing, because a removed node's Next becomes null
			// and would end the walk.
			for(LinkedListNode<Character> node = targetGroup.First; node != null; ) {
				LinkedListNode<Character> tmp = node;
				node = node.Next;
				if(tmp.Value == mainChar || tmp.Value == mainTarget) {
					targetGroup.Remove(tmp);
				}
			}
		}

		return true;
	}

	/// <summary>
	/// A tag held by another character moves to this one, because AddCharTag replaces the owner.
	/// </summary>
	bool ExecCmdAddRoleTag(BattleCmdAddRoleTag cmd) {
		Character _char = GetCmdChar(cmd._char);
		if(_char == null) {
			return false;
		}

		_char.AddTag(cmd.tag);
		return true;
	}

	bool ExecCmdAddRoleGroupTag(BattleCmdAddRoleGroupTag cmd) {
		Character _char = GetCmdChar(cmd._char);
		if(_char == null) {
			return false;
		}

		_char.AddGroupTag(cmd.tag);
		return true;
	}

	/// <summary>
	/// cutsceneState 1 marks the cutscene as started; the story UI is opened only when subtitles
	/// are requested.
	/// </summary>
	bool ExecCmdStartCutscene(BattleCmdStartCutscene cmd) {
		cutsceneState = 1;
		if(cmd.isShowSubtitle) {
			Game.GetInstance().uiBattle.AtStory();
		}
		return true;
	}

	bool ExecCmdEndCutscene(BattleCmdEndCutscene cmd) {
		cutsceneState = 2;
		return true;
	}

	/// <summary>
	/// The literal string "null" in the command clears the story text index.
	/// </summary>
	bool ExecCmdPlayCutsceneDialogue(BattleCmdPlayCutsceneDialogue cmd) {
		if(cmd.idx != "null") {
			Game.GetInstance().uiBattle.SetStoryTextIndex(cmd.idx);
		} else {
			Game.GetInstance().uiBattle.SetStoryTextIndex(null);
		}
		return true;
	}

	/// <summary>
	/// Sets the same cutsceneState as a cutscene start, but opens the background-story UI.
	/// </summary>
	bool ExecCmdStartStory(BattleCmdStartStory cmd) {
		cutsceneState = 1;
		if(cmd.isShowSubtitle) {
			Game.GetInstance().uiBattle.AtBgStory();
		}
		return true;
	}

	bool ExecCmdPlayStoryDialogue(BattleCmdPlayStoryDialogue cmd) {
		if(cmd.idx != "null") {
			Game.GetInstance().uiBattle.SetBgStoryTextIndex(cmd.idx);
		} else {
			Game.GetInstance().uiBattle.SetBgStoryTextIndex(null);
		}
		return true;
	}

	/// <summary>
	/// When PopSwapParam returns false, the character plays "stand" then "swap" and returns to the
	/// embattle agent. Otherwise, embattle mode is set to 0, its source, destination and target
	/// positions are copied into the battle agent with interpolationBeginTime set to
	/// float.MinValue, and the battle agent is updated before and after ResetBattleAgent.
	/// </summary>
	bool ExecCmdEndEmbattleSwap(BattleCmdEndEmbattleSwap cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			if(!_char.embattleAgent.PopSwapParam()) {
				_char.model.anim.Play("stand");
				_char.model.anim.Play("swap");
				_char.ChangeAgent("embattle");
			} else {
				_char.embattleAgent.ChangeMode(0);
				_char.battleAgent.srcPos = _char.embattleAgent.srcPos;
				_char.battleAgent.dstPos = _char.embattleAgent.dstPos;
				_char.battleAgent.targetPos = _char.embattleAgent.targetPos;
				_char.battleAgent.interpolationBeginTime = float.MinValue;
				_char.battleAgent.Update();
				_char.ResetBattleAgent();

				_char.battleAgent.Update();

				bool hasAllEnded = true;
				// The loop does not stop at the first unfinished character; hasAllEnded only ends
				// true when every own-side character is in mode 0.
				LinkedList<Character> ownSideGroup = Game.GetInstance().battle.GetCharGroupByTag("own_side");
				if (ownSideGroup != null) {
					foreach (Character node in ownSideGroup) {
						if (node.embattleAgent.mode != 0) {
							hasAllEnded = false;
						}
					}
				}

				// Look-at targets on both sides are cleared only once every own-side character is
				// in embattle mode 0; with no "own_side" group, hasAllEnded stays true and only
				// the enemy side is cleared.
				if(hasAllEnded) {
					if(ownSideGroup != null) {
						foreach(Character node in ownSideGroup) {
							node.lookAtTarget = null;
						}
					}
					LinkedList<Character> enemySideGroup = Game.GetInstance().battle.GetCharGroupByTag("enemy_side");
					if(enemySideGroup != null) {
						foreach(Character node in enemySideGroup) {
							node.lookAtTarget = null;
						}
					}
				}
			}
			return true;
		}
		// In the group branch the own-side check runs after each member, so look-at targets are
		// cleared as soon as a member's completion leaves every own-side character in mode 0.
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				if(!node.embattleAgent.PopSwapParam()) {
					node.model.anim.Play("stand");
					node.model.anim.Play("swap");
					node.ChangeAgent("embattle");
				} else {
					node.embattleAgent.ChangeMode(0);
					node.battleAgent.srcPos = node.embattleAgent.srcPos;
					node.battleAgent.dstPos = node.embattleAgent.dstPos;
					node.battleAgent.targetPos = node.embattleAgent.targetPos;
					node.battleAgent.interpolationBeginTime = float.MinValue;
					node.battleAgent.Update();
					node.ResetBattleAgent();
					
					node.battleAgent.Update();
					
					bool hasAllEnded = true;
					LinkedList<Character> ownSideGroup = Game.GetInstance().battle.GetCharGroupByTag("own_side");
					if(ownSideGroup != null) {
						foreach(Character node2 in ownSideGroup) {
							if(node2.embattleAgent.mode != 0) {
								hasAllEnded = false;
							}
						}
					}
					
					if(hasAllEnded) {
						if(ownSideGroup != null) {
							foreach(Character node3 in ownSideGroup) {
								node3.lookAtTarget = null;
							}
						}
						LinkedList<Character> enemySideGroup = Game.GetInstance().battle.GetCharGroupByTag("enemy_side");
						if(enemySideGroup != null) {
							foreach(Character node3 in enemySideGroup) {
								node3.lookAtTarget = null;
							}
						}
					}
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Binds the free agent's begin or end anchor to a node of the target character, and resets all
	/// axis lerps to 0 so movement starts from the beginning. In a group, each member binds to its
	/// own node, and members lacking the agent or the node are skipped.
	/// </summary>
	bool ExecCmdAttachFreeAgentAnchor(BattleCmdAttachFreeAgentAnchor cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			FreeAgent agent = _char.GetAgent(cmd.agent) as FreeAgent;
			if(agent == null) {
				return false;
			}

			Character targetChar = GetCmdChar(cmd.targetChar);
			if(targetChar == null) {
				return false;
			}
			
			Transform trans = targetChar.model[cmd.node];
			if(trans == null) {
				return false;
			}

			if(cmd.anchor == "begin") {
				agent.srcTrans = trans;
			} else if(cmd.anchor == "end") {
				agent.dstTrans = trans;
			} else {
				return false;
			}

			agent.xPosLerp = 0;
			agent.yPosLerp = 0;
			agent.zPosLerp = 0;

			return true;
		} else if(charGroup != null) {
			if(cmd._char != cmd.targetChar) {
				return false;
			}

			foreach(Character node in charGroup) {
				FreeAgent agent = node.GetAgent(cmd.agent) as FreeAgent;
				if(agent == null) {
					continue;
				}

				Transform trans = node.model[cmd.node];
				if(trans == null) {
					continue;
				}

				if(cmd.anchor == "begin") {
					agent.srcTrans = trans;
				} else if(cmd.anchor == "end") {
					agent.dstTrans = trans;
				} else {
					return false;
				}
				
				agent.xPosLerp = 0;
				agent.yPosLerp = 0;
				agent.zPosLerp = 0;
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Freezes the anchor at its node's current world position, then unbinds the transform. When no
	/// transform is bound, the stored position is left unchanged, but the axis lerps are still
	/// reset to 0.
	/// </summary>
	bool ExecCmdDetachFreeAgentAnchor(BattleCmdDetachFreeAgentAnchor cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			FreeAgent agent = _char.GetAgent(cmd.agent) as FreeAgent;
			if(agent == null) {
				return false;
			}

			if(cmd.anchor == "begin") {
				if(agent.srcTrans != null) {
					agent.srcPos = agent.srcTrans.position;
					agent.srcTrans = null;
				}
			} else if(cmd.anchor == "end") {
				if(agent.dstTrans != null) {
					agent.dstPos = agent.dstTrans.position;
					agent.dstTrans = null;
				}
			} else {
				return false;
			}

			agent.xPosLerp = 0;
			agent.yPosLerp = 0;
			agent.zPosLerp = 0;

			return true;
		} else if(charGroup != null) {
			foreach(Character node in charGroup) {
				FreeAgent agent = node.GetAgent(cmd.agent) as FreeAgent;
				if(agent == null) {
					continue;
				}

				if(cmd.anchor == "begin") {
					if(agent.srcTrans != null) {
						agent.srcPos = agent.srcTrans.position;
						agent.srcTrans = null;
					}
				} else if(cmd.anchor == "end") {
					if(agent.dstTrans != null) {
						agent.dstPos = agent.dstTrans.position;
						agent.dstTrans = null;
					}
				} else {
					return false;
				}
				
				agent.xPosLerp = 0;
				agent.yPosLerp = 0;
				agent.zPosLerp = 0;
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// The anchor is set to a fixed position from GetCmdTrans, and the rotation is discarded. In a
	/// group, members whose agent or anchor position cannot be resolved are skipped.
	/// </summary>
	bool ExecCmdAttachFreeAgentAnchorToScene(BattleCmdAttachFreeAgentAnchorToScene cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			FreeAgent agent = _char.GetAgent(cmd.agent) as FreeAgent;
			if(agent == null) {
				return false;
			}
			
			Vector3 pos;
			Quaternion rot;
			if(!GetCmdTrans(_char, cmd.pos, out pos, out rot)) {
				return false;
			}

			if(cmd.anchor == "begin") {
				agent.srcPos = pos;
			} else if(cmd.anchor == "end") {
				agent.dstPos = pos;
			} else {
				return false;
			}
			
			agent.xPosLerp = 0;
			agent.yPosLerp = 0;
			agent.zPosLerp = 0;

			return true;
		} else if(charGroup != null) {
			foreach(Character node in charGroup) {
				FreeAgent agent = node.GetAgent(cmd.agent) as FreeAgent;
				if(agent == null) {
					continue;
				}

				Vector3 pos;
				Quaternion rot;
				if(!GetCmdTrans(node, cmd.pos, out pos, out rot)) {
					continue;
				}

				if(cmd.anchor == "begin") {
					agent.srcPos = pos;
				} else if(cmd.anchor == "end") {
					agent.dstPos = pos;
				} else {
					return false;
				}
				
				agent.xPosLerp = 0;
				agent.yPosLerp = 0;
				agent.zPosLerp = 0;
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// A missing model is a success for a single character and is skipped for group members, while
	/// an unknown mode fails.
	/// </summary>
	bool ExecCmdShowPart(BattleCmdShowPart cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			if(_char.model == null) {
				return true;
			}

			if(cmd.mode == "show") {
				_char.model.ShowPart(cmd.part, true);
			} else if(cmd.mode == "hide") {
				_char.model.ShowPart(cmd.part, false);
			} else {
				return false;
			}
			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				if(node.model == null) {
					continue;
				}
				if(cmd.mode == "show") {
					node.model.ShowPart(cmd.part, true);
				} else if(cmd.mode == "hide") {
					node.model.ShowPart(cmd.part, false);
				} else {
					return false;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// A missing shadow is treated the same way as a missing model in ExecCmdShowPart.
	/// </summary>
	bool ExecCmdShowShadow(BattleCmdShowShadow cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			if(_char.shadow == null) {
				return true;
			}

			if(cmd.mode == "show") {
				_char.shadow.Enable(true);
			} else if(cmd.mode == "hide") {
				_char.shadow.Enable(false);
			} else {
				return false;
			}
			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				if(node.shadow == null) {
					continue;
				}
				if(cmd.mode == "show") {
					node.shadow.Enable(true);
				} else if(cmd.mode == "hide") {
					node.shadow.Enable(false);
				} else {
					return false;
				}
			}
			return true;
		}
		return false;
	}

	bool ExecCmdStartPathfinding(BattleCmdStartPathfinding cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			_char.pathfindingAgent.Start();
			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				node.pathfindingAgent.Start();
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// The target is resolved first, and the command fails without touching anyone when it is
	/// missing.
	/// </summary>
	bool ExecCmdChangeTarget(BattleCmdChangeTarget cmd) {
		Character targetChar = GetCmdChar(cmd.targetChar);
		if(targetChar == null) {
			return false;
		}
		
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			_char.ChangeTarget(targetChar);
			return true;
		} else if(charGroup != null) {
			foreach(Character node in charGroup) {
				node.ChangeTarget(targetChar);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// This and the following name-board handlers write one value to the board of the single
	/// character, or of each group member, and fail only when neither resolves.
	/// </summary>
	bool ExecCmdChangeCharMaxHp(BattleCmdChangeCharMaxHp cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			_char.uiNameBoard.SetMaxHp(cmd.hp);

			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				node.uiNameBoard.SetMaxHp(cmd.hp);
			}

			return true;
		}
		return false;
	}

	bool ExecCmdChangeCharMaxXp(BattleCmdChangeCharMaxXp cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			_char.uiNameBoard.SetMaxXp(cmd.xp);

			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				node.uiNameBoard.SetMaxXp(cmd.xp);
			}

			return true;
		}
		return false;
	}

	bool ExecCmdChangeCharHp(BattleCmdChangeCharHp cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			_char.uiNameBoard.SetCurrHp(cmd.hp);

			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				node.uiNameBoard.SetCurrHp(cmd.hp);
			}

			return true;
		}
		return false;
	}

	bool ExecCmdChangeCharXp(BattleCmdChangeCharXp cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			_char.uiNameBoard.SetCurrXp(cmd.xp);

			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				node.uiNameBoard.SetCurrXp(cmd.xp);
			}

			return true;
		}
		return false;
	}

	bool ExecCmdAddCharBuff(BattleCmdAddCharBuff cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			_char.uiNameBoard.AddBuff(cmd.protoId);

			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				node.uiNameBoard.AddBuff(cmd.protoId);
			}

			return true;
		}
		return false;
	}

	bool ExecCmdRemoveCharBuff(BattleCmdRemoveCharBuff cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			_char.uiNameBoard.RemoveBuff(cmd.protoId);

			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				node.uiNameBoard.RemoveBuff(cmd.protoId);
			}

			return true;
		}
		return false;
	}

	bool ExecCmdClearCharBuff(BattleCmdClearCharBuff cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			_char.uiNameBoard.ClearBuff();

			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				node.uiNameBoard.ClearBuff();
			}

			return true;
		}
		return false;
	}

	bool ExecCmdChangeCharName(BattleCmdChangeCharName cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			_char.uiNameBoard.SetCharName(cmd.name);

			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				node.uiNameBoard.SetCharName(cmd.name);
			}

			return true;
		}
		return false;
	}

	/// <summary>
	/// Squad-level values go straight to the battle UI, indexed by cmd.idx; no character is
	/// resolved.
	/// </summary>
	bool ExecCmdChangeSquadMaxHp(BattleCmdChangeSquadMaxHp cmd) {
		Game.GetInstance().uiBattle.SetMaxHp(cmd.idx, cmd.hp);
		return true;
	}

	bool ExecCmdChangeSquadHp(BattleCmdChangeSquadHp cmd) {
		Game.GetInstance().uiBattle.SetCurrHp(cmd.idx, cmd.hp);
		return true;
	}

	bool ExecCmdChangeSquadName(BattleCmdChangeSquadName cmd) {
		Game.GetInstance().uiBattle.SetName(cmd.idx, cmd.name);
		return true;
	}

	bool ExecCmdChangeRoundNum(BattleCmdChangeRoundNum cmd) {
		Game.GetInstance().uiBattle.SetBattleNum(cmd.round);
		return true;
	}

	bool ExecCmdShakeSquadHpBar(BattleCmdShakeSquadHpBar cmd) {
		Game.GetInstance().uiBattle.ShakeHPBar(cmd.idx);
		return true;
	}

	bool ExecCmdShowCharNameBoard(BattleCmdShowCharNameBoard cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			if(cmd.mode == "show") {
				_char.uiNameBoard.Hide(false);
			} else if(cmd.mode == "hide") {
				_char.uiNameBoard.Hide(true);
			} else {
				return false;
			}
			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				if(cmd.mode == "show") {
					node.uiNameBoard.Hide(false);
				} else if(cmd.mode == "hide") {
					node.uiNameBoard.Hide(true);
				} else {
					return false;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// "show" restores the UI through AtSkillEnd and "hide" hides it through AtSkillStart.
	/// </summary>
	bool ExecCmdShowUI(BattleCmdShowUI cmd) {
		if(cmd.mode == "show") {
			Game.GetInstance().uiBattle.AtSkillEnd();
			return true;
		} else if(cmd.mode == "hide") {
			Game.GetInstance().uiBattle.AtSkillStart();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Always shows the grid highlight at each resolved character's cell and grid; this command has
	/// no hide mode.
	/// </summary>
	bool ExecCmdShowGrid(BattleCmdShowGrid cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			Game.GetInstance().battle.battlefield.ShowInBattle(_char.cellIdx, _char.gridIdx, true);
			return true;
		} if(charGroup != null) {
			foreach(Character node in charGroup) {
				Game.GetInstance().battle.battlefield.ShowInBattle(node.cellIdx, node.gridIdx, true);
			}
			return true;
		}
		return false;
	}

	bool ExecCmdPlaySkillName(BattleCmdPlaySkillName cmd) {
		Game.GetInstance().uiBattle.AtSkillShow(cmd.protoId, cmd.name, cmd.ownSide);
		return true;
	}

	/// <summary>
	/// The bubble is placed at the world position of the model's "model_agent" transform. For a
	/// single character a missing model or slot fails, and for group members it is skipped.
	/// </summary>
	bool ExecCmdPlayDmgBubble(BattleCmdPlayDmgBubble cmd) {
		Character _char = GetCmdChar(cmd._char);
		LinkedList<Character> charGroup = GetCmdCharGroup(cmd._char);
		if(_char != null) {
			if(_char.model == null) {
				return false;
			}
			if(_char.model["model_agent"] == null) {
				return false;
			}
			Game.GetInstance().uiBattle.ShowBubbleWithInfo(_char.model["model_agent"].position, cmd.type, cmd.value);

			return true;
		}
		if(charGroup != null) {
			foreach(Character node in charGroup) {
				if(node.model == null) {
					continue;
				}
				if(node.model["model_agent"] == null) {
					continue;
				}
				Game.GetInstance().uiBattle.ShowBubbleWithInfo(node.model["model_agent"].position, cmd.type, cmd.value);
			}

			return true;
		}
		return false;
	}

	/// <summary>
	/// Passes cmd.gridIdx to GetCharByInstId and returns true only when a character is found;
	/// charList is not changed.
	/// </summary>
	bool ExecCmdAddChar(BattleCmdAddChar cmd) {
		Character _char = Game.GetInstance().battle.GetCharByInstId(cmd.gridIdx);
		if(_char != null) {
			return true;
		}
		return false;
	}
}
