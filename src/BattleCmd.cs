/*
 * Maps a command keyword from a battle script to a new, empty command object. The caller then
 * passes the keyword's remaining tokens to that object's Parse, which fills its fields and reports
 * whether they were acceptable. Keywords are compared one after another by exact, case-sensitive
 * string equality. An unknown keyword yields null, so callers must check for null before calling
 * Parse. Each call builds a new instance, so commands created here share no state through the
 * factory.
 */
using UnityEngine;


/// <summary>
/// Base of the command types. Subclasses keep their parsed arguments in fields and supply Parse.
/// The protected constructor means instances come only from subclasses, normally through one of the
/// Create methods.
/// </summary>
abstract class BattleCmd {
	protected BattleCmd() {
	}


	/// <summary>
	/// Route for code that already knows the concrete command type. It skips the keyword chain and
	/// returns an unparsed instance. The new() constraint requires a public parameterless
	/// constructor.
	/// </summary>
	public static T Create <T> () where T : BattleCmd, new () {
		return new T ();
	}


	/// <summary>
	/// A linear chain of comparisons: a keyword near the end, such as add_char, is tested against
	/// every earlier keyword first. A keyword with no branch here can never be created from text.
	/// </summary>
	public static BattleCmd Create (string cmd) {
		if (cmd == "move") {
			return new BattleCmdMove ();
		}
		else if (cmd == "play_anim") {
			return new BattleCmdPlayAnim ();
		}
		else if (cmd == "play_effect") {
			return new BattleCmdPlayEffect ();
		}
		else if (cmd == "play_sound") {
			return new BattleCmdPlaySound ();
		}
		else if (cmd == "play_music") {
			return new BattleCmdPlayMusic ();
		}
		else if (cmd == "stop_anim") {
			return new BattleCmdStopAnim ();
		}
		else if (cmd == "freeze_anim") {
			return new BattleCmdFreezeAnim ();
		}
		else if (cmd == "stop_effect") {
			return new BattleCmdStopEffect ();
		}
		else if (cmd == "attach_agent") {
			return new BattleCmdAttachAgent ();
		}
		else if (cmd == "attach_model") {
			return new BattleCmdAttachModel ();
		}
		else if (cmd == "detach_model") {
			return new BattleCmdDetachModel ();
		}
		else if (cmd == "attach_effect") {
			return new BattleCmdAttachEffect ();
		}
		else if (cmd == "detach_effect") {
			return new BattleCmdDetachEffect ();
		}
		else if (cmd == "attach_effect_to_scene") {
			return new BattleCmdAttachEffectToScene ();
		}
		else if (cmd == "attach_camera") {
			return new BattleCmdAttachCamera ();
		}
		else if (cmd == "detach_camera") {
			return new BattleCmdDetachCamera ();
		}
		else if (cmd == "set_camera_default_value") {
			return new BattleCmdSetCameraDefaultValue ();
		}
		else if (cmd == "change_camera_fov") {
			return new BattleCmdChangeCameraFov ();
		}
		else if (cmd == "change_camera_clip_plane") {
			return new BattleCmdChangeCameraClipPlane ();
		}
		else if (cmd == "change_camera_clear_color") {
			return new BattleCmdChangeCameraClearColor ();
		}
		else if (cmd == "shake_camera") {
			return new BattleCmdShakeCamera ();
		}
		else if (cmd == "set_fog_default_value") {
			return new BattleCmdSetFogDefaultValue ();
		}
		else if (cmd == "change_fog_dist") {
			return new BattleCmdChangeFogDist ();
		}
		else if (cmd == "change_fog_color") {
			return new BattleCmdChangeFogColor ();
		}
		else if (cmd == "play_scene_anim") {
			return new BattleCmdPlaySceneAnim ();
		}
		else if (cmd == "show_scene") {
			return new BattleCmdShowScene ();
		}
		else if (cmd == "show_floor") {
			return new BattleCmdShowFloor ();
		}
		else if (cmd == "scale_time") {
			return new BattleCmdScaleTime ();
		}
		else if (cmd == "look_at") {
			return new BattleCmdLookAt ();
		}
		else if (cmd == "set_scene_tint_color") {
			return new BattleCmdSetSceneTintColor ();
		}
		else if (cmd == "set_char_tint_color") {
			return new BattleCmdSetCharTintColor ();
		}
		else if (cmd == "commit_replay") {
			return new BattleCmdCommitReplay ();
		}
		else if (cmd == "change_inst_id") {
			return new BattleCmdChangeInstId ();
		}
		else if (cmd == "clear_role") {
			return new BattleCmdClearRole ();
		}
		else if (cmd == "trim_role") {
			return new BattleCmdTrimRole ();
		}
		else if (cmd == "add_role_tag") {
			return new BattleCmdAddRoleTag ();
		}
		else if (cmd == "add_role_group_tag") {
			return new BattleCmdAddRoleGroupTag ();
		}
		else if (cmd == "start_cutscene") {
			return new BattleCmdStartCutscene ();
		}
		else if (cmd == "end_cutscene") {
			return new BattleCmdEndCutscene ();
		}
		else if (cmd == "play_cutscene_dialogue") {
			return new BattleCmdPlayCutsceneDialogue ();
		}
		else if (cmd == "start_story") {
			return new BattleCmdStartStory ();
		}
		else if (cmd == "play_story_dialogue") {
			return new BattleCmdPlayStoryDialogue ();
		}
		else if (cmd == "end_embattle_swap") {
			return new BattleCmdEndEmbattleSwap ();
		}
		else if (cmd == "start_pathfinding") {
			return new BattleCmdStartPathfinding ();
		}
		else if (cmd == "attach_free_agent_anchor") {
			return new BattleCmdAttachFreeAgentAnchor ();
		}
		else if (cmd == "detach_free_agent_anchor") {
			return new BattleCmdDetachFreeAgentAnchor ();
		}
		else if (cmd == "attach_free_agent_anchor_to_scene") {
			return new BattleCmdAttachFreeAgentAnchorToScene ();
		}
		else if (cmd == "show_part") {
			return new BattleCmdShowPart ();
		}
		else if (cmd == "show_shadow") {
			return new BattleCmdShowShadow ();
		}
		else if (cmd == "change_target") {
			return new BattleCmdChangeTarget ();
		}
		else if (cmd == "change_char_max_hp") {
			return new BattleCmdChangeCharMaxHp ();
		}
		else if (cmd == "change_char_max_xp") {
			return new BattleCmdChangeCharMaxXp ();
		}
		else if (cmd == "change_char_hp") {
			return new BattleCmdChangeCharHp ();
		}
		else if (cmd == "change_char_xp") {
			return new BattleCmdChangeCharXp ();
		}
		else if (cmd == "add_char_buff") {
			return new BattleCmdAddCharBuff ();
		}
		else if (cmd == "remove_char_buff") {
			return new BattleCmdRemoveCharBuff ();
		}
		else if (cmd == "clear_char_buff") {
			// Gives the same result type as remove_char_buff. The returned object carries no
			// record of which keyword produced it.
			return new BattleCmdRemoveCharBuff ();
		}
		else if (cmd == "change_char_name") {
			return new BattleCmdChangeCharName ();
		}
		else if (cmd == "change_squad_max_hp") {
			return new BattleCmdChangeSquadMaxHp ();
		}
		else if (cmd == "change_squad_hp") {
			return new BattleCmdChangeSquadHp ();
		}
		else if (cmd == "change_squad_name") {
			return new BattleCmdChangeSquadName ();
		}
		else if (cmd == "change_round_num") {
			return new BattleCmdChangeRoundNum ();
		}
		else if (cmd == "shake_squad_hp_bar") {
			return new BattleCmdShakeSquadHpBar ();
		}
		else if (cmd == "show_char_name_board") {
			return new BattleCmdShowCharNameBoard ();
		}
		else if (cmd == "show_ui") {
			return new BattleCmdShowUI ();
		}
		else if (cmd == "show_grid") {
			return new BattleCmdShowGrid ();
		}
		else if (cmd == "play_skill_name") {
			return new BattleCmdPlaySkillName ();
		}
		else if (cmd == "play_dmg_bubble") {
			return new BattleCmdPlayDmgBubble ();
		}
		else if (cmd == "add_char") {
			return new BattleCmdAddChar ();
		}

		// Unknown keywords get null rather than an exception. This is also reached when cmd is
		// null, since each == comparison of a null string with a literal is false.
		return null;
	}


	/// <summary>
	/// Receives only the argument tokens, not the keyword. Implementations return false when the
	/// token count or a numeric token is unacceptable. Whether fields were already changed when
	/// false comes back differs by subclass.
	/// </summary>
	public abstract bool Parse (string[] paramList);
}
