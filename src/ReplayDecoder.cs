/*
 * Turns a server battle replay message into a flat list of playback commands stored on a Replay.
 * Decode first walks the grid cells. For each character it creates a state record and emits setup
 * commands. It then walks the replay commands in order. As it goes it updates hp, xp, buffs and
 * per-step flags in those records and emits animation, effect, role and commit commands. At the
 * end it stops lingering buff visuals and appends closing commits. The character records and the
 * two squad totals live in instance fields of one shared instance. They are reset at the start of
 * each Decode, so one decode must finish before another starts on that instance.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Output goes only into the Replay passed to Decode. The fields below are scratch state that
/// Decode reinitializes on entry, so after a call they hold the end state of the last decoded
/// battle.
/// </summary>
class ReplayDecoder
{
    /// <summary>
    /// Running hp and maxHp totals for the characters whose cells have an index below 9; this side
    /// is always emitted as squad index 0.
    /// </summary>
    SquadRepState ownSquadState;
    /// <summary>
    /// Running hp and maxHp totals for the characters whose cells have index 9 or higher; this side
    /// is always emitted as squad index 1.
    /// </summary>
    SquadRepState enemySquadState;
    /// <summary>
    /// Per-character records keyed by instance id. They are filled from the cells and looked up by
    /// every id in the command stream. The 16 is only an initial capacity.
    /// </summary>
    Dictionary<long, CharRepState> charStateDict = new Dictionary<long, CharRepState>(16);

    public ReplayDecoder()
    {
    }


    /// <summary>
    /// Created once when the class is initialized. GetInstance hands this same object to every
    /// caller, so all callers share the scratch fields above.
    /// </summary>
    private static ReplayDecoder _this = new ReplayDecoder();

    public static ReplayDecoder GetInstance()
    {
        return _this;
    }

    /// <summary>
    /// Returns true after appending the full command list to replay.cmdList. It returns false as
    /// soon as a skill command names an unknown skill template, caster or main target, and on false
    /// the list keeps the commands appended so far. Game.GetInstance().battle must be usable, since
    /// cell setup looks up source characters there.
    /// </summary>
    public bool Decode(Elvaro.Proto.BattleReplay netMsg, Replay replay)
    {
        // Clearing and recreating these lets the shared instance be reused across replays. Without
        // it, characters and squad totals from a previous battle would carry into this one.
        charStateDict.Clear();
        ownSquadState = new SquadRepState(true);
        enemySquadState = new SquadRepState(false);

        //default
        replay.isWin = (netMsg.winner == 0);

        // isWin is set from winner alone and nothing later in Decode changes it. Old commands are
        // dropped so the list holds only this replay's commands.
        replay.cmdList.Clear();

        // Setup pass: each cell places one character on a grid index. A state record is created
        // only for the first cell carrying a given instance id. Later cells with the same id still
        // emit the per-cell commands below, but they do not add to the squad totals again.
        foreach (Elvaro.Proto.BattleReplay.CellInfo cell in netMsg.cells)
        {
            CharRepState charState = null;

            if (!charStateDict.TryGetValue(cell.charInfo.instanceID, out charState))
            {
                // Side is chosen by grid index alone: cell index 4 gives an own-side character,
                // index 12 an enemy one.
                if (cell.index < 9)
                {
                    charState = new CharRepState(true, cell.charInfo.instanceID);
                }
                else
                {
                    charState = new CharRepState(false, cell.charInfo.instanceID);
                }

                charStateDict.Add(cell.charInfo.instanceID, charState);

                // Starting values come from the message. maxHp and maxXp are later used as the
                // upper clamp limits for hp and xp updates.
                charState.hp = cell.charInfo.initHp;
                charState.xp = cell.charInfo.initXp;
                charState.maxHp = cell.charInfo.maxHp;
                charState.maxXp = cell.charInfo.maxXp;

                // The battle's own character is needed only for its protoId, which the type 1
                // skill-name banner uses later.
                Character sourceChar = Game.GetInstance().battle.GetCharByInstId(cell.charInfo.instanceID);
                if (sourceChar == null)
                {
                    // Fallback id built from the current battle index and the grid index, then
                    // negated: with curBattleIdx 2 and cell index 5, the lookup is for -2005.
                    sourceChar = Game.GetInstance().battle.GetCharByInstId((Game.GetInstance().battle.curBattleIdx * 1000 + cell.index) * -1);
                }

                // If neither lookup finds a character, protoId keeps whatever value CharRepState
                // starts with.
                if (sourceChar != null)
                {
                    charState.protoId = sourceChar.protoId;
                }

                // Squad totals are sums over each side. For example, two own characters at 80 of
                // 100 and 50 of 100 give own squad hp 130 and maxHp 200.
                if (charState.ownSide)
                {
                    ownSquadState.hp += charState.hp;
                    ownSquadState.maxHp += charState.maxHp;
                }
                else
                {
                    enemySquadState.hp += charState.hp;
                    enemySquadState.maxHp += charState.maxHp;
                }
            }

            // Binds the grid index to the instance id. It comes first in each cell's group because
            // the commands after it address the character by instId.
            BattleCmdChangeInstId cmdChangeInstId = BattleCmd.Create<BattleCmdChangeInstId>();
            cmdChangeInstId._char.gridIdx = cell.index;
            cmdChangeInstId.instId = cell.charInfo.instanceID;
            replay.cmdList.Add(cmdChangeInstId);

            // These commands are emitted for every cell. With a repeated instance id, playback
            // receives the later cell's values, while the decoder's own record keeps the first
            // cell's values.
            BattleCmdChangeCharMaxHp cmdChangeCharMaxHp = BattleCmd.Create<BattleCmdChangeCharMaxHp>();
            cmdChangeCharMaxHp._char.instId = cell.charInfo.instanceID;
            cmdChangeCharMaxHp.hp = cell.charInfo.maxHp;
            replay.cmdList.Add(cmdChangeCharMaxHp);

            BattleCmdChangeCharMaxXp cmdChangeCharMaxXp = BattleCmd.Create<BattleCmdChangeCharMaxXp>();
            cmdChangeCharMaxXp._char.instId = cell.charInfo.instanceID;
            cmdChangeCharMaxXp.xp = cell.charInfo.maxXp;
            replay.cmdList.Add(cmdChangeCharMaxXp);

            BattleCmdChangeCharHp cmdChangeCharHp = BattleCmd.Create<BattleCmdChangeCharHp>();
            cmdChangeCharHp._char.instId = cell.charInfo.instanceID;
            cmdChangeCharHp.hp = cell.charInfo.initHp;
            replay.cmdList.Add(cmdChangeCharHp);

            BattleCmdChangeCharXp cmdChangeCharXp = BattleCmd.Create<BattleCmdChangeCharXp>();
            cmdChangeCharXp._char.instId = cell.charInfo.instanceID;
            cmdChangeCharXp.xp = cell.charInfo.initXp;
            replay.cmdList.Add(cmdChangeCharXp);

            if (cell.charInfo.name != string.Empty)
            {
                BattleCmdChangeCharName cmdChangeCharName = BattleCmd.Create<BattleCmdChangeCharName>();
                cmdChangeCharName._char.instId = cell.charInfo.instanceID;
                cmdChangeCharName.name = cell.charInfo.name;
                replay.cmdList.Add(cmdChangeCharName);
            }

            // A character whose xp starts at its maximum gets buff_nq attached and played at
            // setup. The same effect is stopped and detached later in three cases: xp drops below
            // the maximum, the character casts a type 1 skill, or it dies. The test reads the
            // record, so for a repeated id it uses the first cell's xp.
            if (charState.xp == charState.maxXp)
            {
                BattleCmdAttachEffect cmdAttachEffect = BattleCmd.Create<BattleCmdAttachEffect>();
                cmdAttachEffect._char.instId = charState.instId;
                cmdAttachEffect.targetChar.instId = charState.instId;
                cmdAttachEffect.effect = "buff_nq";
                replay.cmdList.Add(cmdAttachEffect);

                BattleCmdPlayEffect cmdPlayEffect = BattleCmd.Create<BattleCmdPlayEffect>();
                cmdPlayEffect._char.instId = charState.instId;
                cmdPlayEffect.effect = "buff_nq";
                cmdPlayEffect.mode = "play";
                replay.cmdList.Add(cmdPlayEffect);
            }
        }

        // Max hp is sent before current hp for both squads, own side as index 0 and enemy side as
        // index 1.
        BattleCmdChangeSquadMaxHp cmdChangeSelfSquadMaxHp = BattleCmd.Create<BattleCmdChangeSquadMaxHp>();
        cmdChangeSelfSquadMaxHp.idx = 0;
        cmdChangeSelfSquadMaxHp.hp = ownSquadState.maxHp;
        replay.cmdList.Add(cmdChangeSelfSquadMaxHp);

        cmdChangeSelfSquadMaxHp = BattleCmd.Create<BattleCmdChangeSquadMaxHp>();
        cmdChangeSelfSquadMaxHp.idx = 1;
        cmdChangeSelfSquadMaxHp.hp = enemySquadState.maxHp;
        replay.cmdList.Add(cmdChangeSelfSquadMaxHp);

        BattleCmdChangeSquadHp cmdChangeSquadHp = BattleCmd.Create<BattleCmdChangeSquadHp>();
        cmdChangeSquadHp.idx = 0;
        cmdChangeSquadHp.hp = ownSquadState.hp;
        replay.cmdList.Add(cmdChangeSquadHp);

        cmdChangeSquadHp = BattleCmd.Create<BattleCmdChangeSquadHp>();
        cmdChangeSquadHp.idx = 1;
        cmdChangeSquadHp.hp = enemySquadState.hp;
        replay.cmdList.Add(cmdChangeSquadHp);

        // Names for indexes 0 and 1 come from squads[0] and squads[1]. With any other squad count,
        // no squad name is sent, and an empty name is skipped.
        if (netMsg.squads.Count == 2)
        {
            if (netMsg.squads[0].name != string.Empty)
            {
                BattleCmdChangeSquadName cmdChangeSquadName = BattleCmd.Create<BattleCmdChangeSquadName>();
                cmdChangeSquadName.idx = 0;
                cmdChangeSquadName.name = netMsg.squads[0].name;
                replay.cmdList.Add(cmdChangeSquadName);
            }

            if (netMsg.squads[1].name != string.Empty)
            {
                BattleCmdChangeSquadName cmdChangeSquadName = BattleCmd.Create<BattleCmdChangeSquadName>();
                cmdChangeSquadName.idx = 1;
                cmdChangeSquadName.name = netMsg.squads[1].name;
                replay.cmdList.Add(cmdChangeSquadName);
            }
        }

        // A zero-delay commit closes the setup group before the battle commands start.
        BattleCmdCommitReplay cmdCommitReplayAppear = BattleCmd.Create<BattleCmdCommitReplay>();
        cmdCommitReplayAppear.delay = 0.0f;
        replay.cmdList.Add(cmdCommitReplayAppear);

        // Both persist across loop iterations. mainCharState stays the caster of the latest skill
        // command and is read again when a type 2 commit arrives, to pick its delay.
        CharRepState mainCharState = null;
        CharRepState mainTargetState = null;

        // One ReplayCmd can carry several parts. Independent checks handle them in a fixed order:
        // skill; then effect (over, start, attach, detach, trigger, hp, xp); then change target,
        // change round and commit.
        foreach (Elvaro.Proto.BattleReplay.ReplayCmd cmd in netMsg.cmds)
        {
            if (null != cmd.cmdSkill)
            {
                // A missing template, caster or main target aborts the whole decode with false
                // instead of skipping the command.
                SkillTable.Template skillTpl = DataMngr.GetSkillTemplate(cmd.cmdSkill.skillProtoID);
                if (null == skillTpl)
                {
                    Debug.LogError("invalid skill proto id: " + cmd.cmdSkill.skillProtoID);
                    return false;
                }


                // Unknown caster ids abort here, while the effect handlers below simply skip
                // unknown targets.
                mainCharState = GetCharState(cmd.cmdSkill.charID);
                if (mainCharState == null)
                {
                    Debug.LogError("invalid main character id: " + cmd.cmdSkill.charID);
                    return false;
                }
                // The caster flag keeps this character from playing block or dodge reactions in
                // the hp update handling below.
                mainCharState.isMainChar = true;


                mainTargetState = GetCharState(cmd.cmdSkill.mainTargetID);
                if (mainTargetState == null)
                {
                    Debug.LogError("invalid main target id: " + cmd.cmdSkill.mainTargetID);
                    return false;
                }
                mainTargetState.isMainTarget = true;

                BattleCmdChangeTarget cmdChangeTarget = BattleCmd.Create<BattleCmdChangeTarget>();
                cmdChangeTarget._char.instId = cmd.cmdSkill.charID;
                cmdChangeTarget.targetChar.instId = cmd.cmdSkill.mainTargetID;
                replay.cmdList.Add(cmdChangeTarget);

                //role
                BattleCmdClearRole cmdClearRole = BattleCmd.Create<BattleCmdClearRole>();
                // Role assignment for the skill step runs in this order: clear; tag the caster and
                // the main target; group-tag each hp-update target up to the end of the step;
                // trim.
                replay.cmdList.Add(cmdClearRole);

                BattleCmdAddRoleTag cmdAddRoleTag = BattleCmd.Create<BattleCmdAddRoleTag>();
                cmdAddRoleTag._char.instId = cmd.cmdSkill.charID;
                cmdAddRoleTag.tag = "main_char";
                replay.cmdList.Add(cmdAddRoleTag);

                cmdAddRoleTag = BattleCmd.Create<BattleCmdAddRoleTag>();
                cmdAddRoleTag._char.instId = cmd.cmdSkill.mainTargetID;
                cmdAddRoleTag.tag = "main_target";
                replay.cmdList.Add(cmdAddRoleTag);

                // A forward scan over the whole command list. It starts at the entry whose
                // cmdSkill equals this one, testing that entry too, and stops at the first commit
                // or effect-over entry. Each hp-update target in that span gets a 'targets' tag
                // command, so a target hit twice gets two. The scan restarts from the list head
                // for every skill.
                bool b = false;
                foreach (Elvaro.Proto.BattleReplay.ReplayCmd tmpCmd in netMsg.cmds)
                {
                    if (tmpCmd.cmdSkill == cmd.cmdSkill)
                    {
                        b = true;
                    }

                    if (b)
                    {
                        if (tmpCmd.cmdCommit != null)
                        {
                            break;
                        }

                        if (tmpCmd.cmdEffect != null && tmpCmd.cmdEffect.effOver != null)
                        {
                            break;
                        }

                        if (tmpCmd.cmdEffect != null && tmpCmd.cmdEffect.effUpdateHp != null)
                        {
                            BattleCmdAddRoleGroupTag cmdAddRoleGroupTag = BattleCmd.Create<BattleCmdAddRoleGroupTag>();
                            cmdAddRoleGroupTag._char.instId = tmpCmd.cmdEffect.targetID;
                            cmdAddRoleGroupTag.tag = "targets";
                            replay.cmdList.Add(cmdAddRoleGroupTag);
                        }
                    }
                }

                BattleCmdTrimRole cmdTrimRole = BattleCmd.Create<BattleCmdTrimRole>();
                replay.cmdList.Add(cmdTrimRole);

                // Both sides turn toward the caster at the start of the step.
                BattleCmdLookAt cmdLookAt = BattleCmd.Create<BattleCmdLookAt>();
                cmdLookAt._char.tag = "friends";
                cmdLookAt.targetChar.instId = cmd.cmdSkill.charID;
                replay.cmdList.Add(cmdLookAt);

                cmdLookAt = BattleCmd.Create<BattleCmdLookAt>();
                cmdLookAt._char.tag = "enemies";
                cmdLookAt.targetChar.instId = cmd.cmdSkill.charID;
                replay.cmdList.Add(cmdLookAt);

                // hp here is the decoder's running value, so it reflects every hp update processed
                // before this skill.
                foreach (KeyValuePair<long, CharRepState> pair in charStateDict)
                {
                    if (pair.Value.hp <= 0)
                    {
                        cmdLookAt = BattleCmd.Create<BattleCmdLookAt>();
                        cmdLookAt._char.instId = pair.Key;
                        // Characters at 0 hp get a null look target right after the side-wide
                        // turn, so they do not face the caster.
                        cmdLookAt.targetChar = BattleCmdChar.nullValue;
                        replay.cmdList.Add(cmdLookAt);
                    }
                }

                BattleCmdShowGrid cmdShowGrid = BattleCmd.Create<BattleCmdShowGrid>();
                cmdShowGrid._char.instId = cmd.cmdSkill.charID;
                replay.cmdList.Add(cmdShowGrid);

                // Skill type comes from the animation name prefix. For example, 'skill_a' gives 1,
                // 'leader_skill_b' gives 2, and anything else, such as 'attack', gives 0. A name
                // starting with 'leader_skill' does not start with 'skill', so the first test does
                // not catch it.
                if (skillTpl.skillAnim.IndexOf("skill") == 0)
                {
                    mainCharState.skillType = 1;
                }
                else if (skillTpl.skillAnim.IndexOf("leader_skill") == 0)
                {
                    mainCharState.skillType = 2;
                }
                else
                {
                    mainCharState.skillType = 0;
                }

                // Only type 1 skills stop and detach buff_nq on the caster, show the name banner,
                // and hold for a 1.4 delay commit before the animation starts.
                if (mainCharState.skillType == 1)
                {
                    BattleCmdPlayEffect cmdPlayEffect = BattleCmd.Create<BattleCmdPlayEffect>();
                    cmdPlayEffect._char.instId = cmd.cmdSkill.charID;
                    cmdPlayEffect.effect = "buff_nq";
                    cmdPlayEffect.mode = "stop";
                    replay.cmdList.Add(cmdPlayEffect);

                    BattleCmdDetachEffect cmdDetachEffect = BattleCmd.Create<BattleCmdDetachEffect>();
                    cmdDetachEffect._char.instId = cmd.cmdSkill.charID;
                    cmdDetachEffect.effect = "buff_nq";
                    replay.cmdList.Add(cmdDetachEffect);

                    // The banner takes side and protoId from the caster's record. protoId keeps
                    // its initial value if no battle character was found at setup.
                    BattleCmdPlaySkillName cmdPlaySkillName = BattleCmd.Create<BattleCmdPlaySkillName>();
                    cmdPlaySkillName.name = skillTpl.name;
                    cmdPlaySkillName.protoId = mainCharState.protoId;
                    cmdPlaySkillName.ownSide = mainCharState.ownSide;
                    replay.cmdList.Add(cmdPlaySkillName);

                    BattleCmdCommitReplay cmdCommitReplay = BattleCmd.Create<BattleCmdCommitReplay>();
                    cmdCommitReplay.delay = 1.4f;
                    replay.cmdList.Add(cmdCommitReplay);
                }

                // The skill animation starts immediately with a 0.1 fade, whatever the skill type.
                BattleCmdPlayAnim cmdPlayAnim = BattleCmd.Create<BattleCmdPlayAnim>();
                cmdPlayAnim._char.instId = cmd.cmdSkill.charID;
                cmdPlayAnim.anim = skillTpl.skillAnim;
                cmdPlayAnim.mode = "play_now";
                cmdPlayAnim.speed = 1.0f;
                cmdPlayAnim.fadeTime = 0.1f;
                replay.cmdList.Add(cmdPlayAnim);

                // Delay after the animation by skill type: 10.0 for types 0 and 1, 1.0 for type 2.
                // A type 2 commit below repeats the same mapping.
                if (mainCharState.skillType == 0)
                {
                    BattleCmdCommitReplay cmdCommitReplay2 = BattleCmd.Create<BattleCmdCommitReplay>();
                    cmdCommitReplay2.delay = 10.0f;
                    replay.cmdList.Add(cmdCommitReplay2);
                }
                else if (mainCharState.skillType == 1)
                {
                    BattleCmdCommitReplay cmdCommitReplay2 = BattleCmd.Create<BattleCmdCommitReplay>();
                    cmdCommitReplay2.delay = 10.0f;
                    replay.cmdList.Add(cmdCommitReplay2);
                }
                else if (mainCharState.skillType == 2)
                {
                    BattleCmdCommitReplay cmdCommitReplay2 = BattleCmd.Create<BattleCmdCommitReplay>();
                    cmdCommitReplay2.delay = 1.0f;
                    replay.cmdList.Add(cmdCommitReplay2);
                }
            }

            // Effect parts are checked independently and one cmdEffect can carry several. The
            // start, attach, detach, trigger, hp and xp parts act on cmdEffect.targetID.
            if (null != cmd.cmdEffect)
            {
                // An effect-over entry starts a new role group, like a skill does, covering the
                // hp-update targets that follow it.
                if (null != cmd.cmdEffect.effOver)
                {
                    //role
                    BattleCmdClearRole cmdClearRole = BattleCmd.Create<BattleCmdClearRole>();
                    replay.cmdList.Add(cmdClearRole);

                    // The scan starts at the first entry whose effOver equals this one. It stops
                    // at the next commit or at an effOver that does not equal this one. The
                    // starting entry passes the second test, unlike in the skill scan, where any
                    // effOver ends the span.
                    bool b = false;
                    foreach (Elvaro.Proto.BattleReplay.ReplayCmd tmpCmd in netMsg.cmds)
                    {
                        if (null != tmpCmd.cmdEffect && tmpCmd.cmdEffect.effOver == cmd.cmdEffect.effOver)
                        {
                            b = true;
                        }

                        if (b)
                        {
                            if (tmpCmd.cmdCommit != null)
                            {
                                break;
                            }

                            if (tmpCmd.cmdEffect != null && tmpCmd.cmdEffect.effOver != null && tmpCmd.cmdEffect.effOver != cmd.cmdEffect.effOver)
                            {
                                break;
                            }

                            if (tmpCmd.cmdEffect != null && tmpCmd.cmdEffect.effUpdateHp != null)
                            {
                                BattleCmdAddRoleGroupTag cmdAddRoleGroupTag = BattleCmd.Create<BattleCmdAddRoleGroupTag>();
                                cmdAddRoleGroupTag._char.instId = tmpCmd.cmdEffect.targetID;
                                cmdAddRoleGroupTag.tag = "targets";
                                replay.cmdList.Add(cmdAddRoleGroupTag);
                            }
                        }
                    }

                    BattleCmdTrimRole cmdTrimRole = BattleCmd.Create<BattleCmdTrimRole>();
                    replay.cmdList.Add(cmdTrimRole);

                    // Effect-over groups always wait with a 10.0 delay commit.
                    BattleCmdCommitReplay cmdCommitReplay = BattleCmd.Create<BattleCmdCommitReplay>();
                    cmdCommitReplay.delay = 10.0f;
                    replay.cmdList.Add(cmdCommitReplay);
                }

                // Records how the target was affected. The value stays on the character and sets
                // the damage bubble type and the block or dodge reaction of its later hp updates.
                // Start types not listed here leave the previous value in place.
                if (null != cmd.cmdEffect.effStart)
                {
                    CharRepState charState = GetCharState(cmd.cmdEffect.targetID);
                    if (null != charState)
                    {
                        if (cmd.cmdEffect.effStart.type == Elvaro.Proto.BattleReplay.EffStart.Type.HIT)
                        {
                            charState.skillResultType = LogicDef.SKILL_RESULT_DAMAGE;
                        }
                        else if (cmd.cmdEffect.effStart.type == Elvaro.Proto.BattleReplay.EffStart.Type.BLOCKING)
                        {
                            charState.skillResultType = LogicDef.SKILL_RESULT_BLOCKING;
                        }
                        else if (cmd.cmdEffect.effStart.type == Elvaro.Proto.BattleReplay.EffStart.Type.EVASION)
                        {
                            charState.skillResultType = LogicDef.SKILL_RESULT_EVASION;
                        }
                        else if (cmd.cmdEffect.effStart.type == Elvaro.Proto.BattleReplay.EffStart.Type.CRIT_HIT)
                        {
                            charState.skillResultType = LogicDef.SKILL_RESULT_CRITHIT;
                        }
                        else if (cmd.cmdEffect.effStart.type == Elvaro.Proto.BattleReplay.EffStart.Type.HEALUP)
                        {
                            charState.skillResultType = LogicDef.SKILL_RESULT_HEAL;
                        }
                    }
                }

                if (null != cmd.cmdEffect.effAttachBuff)
                {
                    CharRepState charState = GetCharState(cmd.cmdEffect.targetID);
                    if (null != charState)
                    {
                        // Buffs on characters at 0 hp are ignored entirely, including the
                        // AddCharBuff command.
                        if (charState.hp > 0)
                        {
                            // When AttachEffect returns true, the new record supplies two visual
                            // names. Both are attached here, but only the attach visual is played;
                            // the apply visual is played when a trigger arrives.
                            if (charState.AttachEffect(cmd.cmdEffect.effAttachBuff.instID, cmd.cmdEffect.effAttachBuff.protoID))
                            {
                                // A null record after a successful attach emits no visuals, but
                                // AddCharBuff below is still emitted.
                                CharRepEffect charEffect = charState.GetEffectByInstId(cmd.cmdEffect.effAttachBuff.instID);
                                if (charEffect != null)
                                {
                                    if (false == string.IsNullOrEmpty(charEffect.attachTriggeredEffect))
                                    {
                                        BattleCmdAttachEffect cmdAttachEffect = BattleCmd.Create<BattleCmdAttachEffect>();
                                        cmdAttachEffect._char.instId = charState.instId;
                                        cmdAttachEffect.targetChar.instId = charState.instId;
                                        cmdAttachEffect.effect = charEffect.attachTriggeredEffect;
                                        replay.cmdList.Add(cmdAttachEffect);
                                    }

                                    if (false == string.IsNullOrEmpty(charEffect.applyTriggeredEffect))
                                    {
                                        BattleCmdAttachEffect cmdAttachEffect = BattleCmd.Create<BattleCmdAttachEffect>();
                                        cmdAttachEffect._char.instId = charState.instId;
                                        cmdAttachEffect.targetChar.instId = charState.instId;
                                        cmdAttachEffect.effect = charEffect.applyTriggeredEffect;
                                        replay.cmdList.Add(cmdAttachEffect);
                                    }

                                    // Only the attach visual plays at attach time; the apply
                                    // visual waits for a trigger part.
                                    if (false == string.IsNullOrEmpty(charEffect.attachTriggeredEffect))
                                    {
                                        BattleCmdPlayEffect cmdPlayEffect = BattleCmd.Create<BattleCmdPlayEffect>();
                                        cmdPlayEffect._char.instId = charState.instId;
                                        cmdPlayEffect.effect = charEffect.attachTriggeredEffect;
                                        cmdPlayEffect.mode = "play";
                                        replay.cmdList.Add(cmdPlayEffect);
                                    }
                                }
                            }

                            // Sent for any living target, whether or not AttachEffect accepted the
                            // buff instance.
                            BattleCmdAddCharBuff cmdAddCharBuff = BattleCmd.Create<BattleCmdAddCharBuff>();
                            cmdAddCharBuff._char.instId = charState.instId;
                            cmdAddCharBuff.protoId = cmd.cmdEffect.effAttachBuff.protoID;
                            replay.cmdList.Add(cmdAddCharBuff);
                        }
                    }
                }

                if (null != cmd.cmdEffect.effDetachBuff)
                {
                    CharRepState charState = GetCharState(cmd.cmdEffect.targetID);
                    if (null != charState)
                    {
                        if (charState.hp > 0)
                        {
                            // The record is fetched before DetachEffect, so its visual names and
                            // protoId are still at hand for the commands that follow. An unknown
                            // buff instance produces no commands.
                            CharRepEffect charEffect = charState.GetEffectByInstId(cmd.cmdEffect.effDetachBuff.instID);
                            if (null != charEffect)
                            {
                                // Visuals are stopped and detached only when DetachEffect returns
                                // true. RemoveCharBuff is sent either way once the record was
                                // found.
                                if (charState.DetachEffect(cmd.cmdEffect.effDetachBuff.instID))
                                {
                                    if (false == string.IsNullOrEmpty(charEffect.attachTriggeredEffect))
                                    {
                                        BattleCmdPlayEffect cmdPlayEffect = BattleCmd.Create<BattleCmdPlayEffect>();
                                        cmdPlayEffect._char.instId = charState.instId;
                                        cmdPlayEffect.effect = charEffect.attachTriggeredEffect;
                                        cmdPlayEffect.mode = "stop";
                                        replay.cmdList.Add(cmdPlayEffect);

                                        BattleCmdDetachEffect cmdDetachEffect = BattleCmd.Create<BattleCmdDetachEffect>();
                                        cmdDetachEffect._char.instId = charState.instId;
                                        cmdDetachEffect.effect = charEffect.attachTriggeredEffect;
                                        replay.cmdList.Add(cmdDetachEffect);
                                    }

                                    if (false == string.IsNullOrEmpty(charEffect.applyTriggeredEffect))
                                    {
                                        BattleCmdPlayEffect cmdPlayEffect = BattleCmd.Create<BattleCmdPlayEffect>();
                                        cmdPlayEffect._char.instId = charState.instId;
                                        cmdPlayEffect.effect = charEffect.applyTriggeredEffect;
                                        cmdPlayEffect.mode = "stop";
                                        replay.cmdList.Add(cmdPlayEffect);

                                        BattleCmdDetachEffect cmdDetachEffect = BattleCmd.Create<BattleCmdDetachEffect>();
                                        cmdDetachEffect._char.instId = charState.instId;
                                        cmdDetachEffect.effect = charEffect.applyTriggeredEffect;
                                        replay.cmdList.Add(cmdDetachEffect);
                                    }
                                }

                                BattleCmdRemoveCharBuff cmdRemoveCharBuff = BattleCmd.Create<BattleCmdRemoveCharBuff>();
                                cmdRemoveCharBuff._char.instId = charState.instId;
                                cmdRemoveCharBuff.protoId = charEffect.protoId;
                                replay.cmdList.Add(cmdRemoveCharBuff);
                            }
                        }
                    }
                }

                // A trigger replays the apply visual of a known buff on a living target. A buff
                // without an apply visual produces nothing.
                if (null != cmd.cmdEffect.effTrigger)
                {
                    CharRepState charState = GetCharState(cmd.cmdEffect.targetID);
                    if (null != charState)
                    {
                        if (charState.hp > 0)
                        {
                            CharRepEffect charEffect = charState.GetEffectByInstId(cmd.cmdEffect.effTrigger.instID);
                            if (null != charEffect)
                            {
                                if (false == string.IsNullOrEmpty(charEffect.applyTriggeredEffect))
                                {
                                    BattleCmdPlayEffect cmdPlayEffect = BattleCmd.Create<BattleCmdPlayEffect>();
                                    cmdPlayEffect._char.instId = charState.instId;
                                    cmdPlayEffect.effect = charEffect.applyTriggeredEffect;
                                    cmdPlayEffect.mode = "play";
                                    replay.cmdList.Add(cmdPlayEffect);
                                }
                            }
                        }
                    }
                }

                // Hp updates are processed even for characters already at 0 hp, unlike the buff
                // and xp handlers.
                if (null != cmd.cmdEffect.effUpdateHp)
                {
                    CharRepState charState = GetCharState(cmd.cmdEffect.targetID);
                    if (null != charState)
                    {
                        // hp is clamped to [0, maxHp], and delta is the change that actually
                        // happened. Example: 30 of 100 hit by -50 ends at 0 with delta -30, while
                        // the bubble still shows -50 from the message. A +40 heal at 90 of 100
                        // ends at 100 with delta +10.
                        int orgHp = charState.hp;
                        charState.hp += cmd.cmdEffect.effUpdateHp.updateHp;
                        if (charState.hp < 0)
                        {
                            charState.hp = 0;
                        }
                        else if (charState.hp > charState.maxHp)
                        {
                            charState.hp = charState.maxHp;
                        }
                        int delta = charState.hp - orgHp;

                        BattleCmdPlayDmgBubble cmdPlayDmgBubble = BattleCmd.Create<BattleCmdPlayDmgBubble>();
                        cmdPlayDmgBubble._char.instId = cmd.cmdEffect.targetID;
                        cmdPlayDmgBubble.value = cmd.cmdEffect.effUpdateHp.updateHp;
                        // The bubble style is the result type recorded by the latest effStart on
                        // this character.
                        cmdPlayDmgBubble.type = charState.skillResultType;
                        replay.cmdList.Add(cmdPlayDmgBubble);

                        // Death handling runs on every update that leaves hp at 0, including one
                        // for a character already at 0. It stops buff_nq and every buff visual,
                        // clears buffs, plays the death animation, tags the character 'death',
                        // clears its look target and hides its name board.
                        if (charState.hp <= 0)
                        {
                            BattleCmdPlayEffect cmdPlayEffect = BattleCmd.Create<BattleCmdPlayEffect>();
                            cmdPlayEffect._char.instId = cmd.cmdEffect.targetID;
                            cmdPlayEffect.effect = "buff_nq";
                            cmdPlayEffect.mode = "stop";
                            replay.cmdList.Add(cmdPlayEffect);

                            BattleCmdDetachEffect cmdDetachEffect = BattleCmd.Create<BattleCmdDetachEffect>();
                            cmdDetachEffect._char.instId = cmd.cmdEffect.targetID;
                            cmdDetachEffect.effect = "buff_nq";
                            replay.cmdList.Add(cmdDetachEffect);

                            // Every buff record still held by the character has its visuals
                            // stopped and detached, the attach visual before the apply visual.
                            foreach (CharRepEffect charEffect in charState.effectList)
                            {
                                if (false == string.IsNullOrEmpty(charEffect.attachTriggeredEffect))
                                {
                                    cmdPlayEffect = BattleCmd.Create<BattleCmdPlayEffect>();
                                    cmdPlayEffect._char.instId = charState.instId;
                                    cmdPlayEffect.effect = charEffect.attachTriggeredEffect;
                                    cmdPlayEffect.mode = "stop";
                                    replay.cmdList.Add(cmdPlayEffect);

                                    cmdDetachEffect = BattleCmd.Create<BattleCmdDetachEffect>();
                                    cmdDetachEffect._char.instId = charState.instId;
                                    cmdDetachEffect.effect = charEffect.attachTriggeredEffect;
                                    replay.cmdList.Add(cmdDetachEffect);
                                }

                                if (false == string.IsNullOrEmpty(charEffect.applyTriggeredEffect))
                                {
                                    cmdPlayEffect = BattleCmd.Create<BattleCmdPlayEffect>();
                                    cmdPlayEffect._char.instId = charState.instId;
                                    cmdPlayEffect.effect = charEffect.applyTriggeredEffect;
                                    cmdPlayEffect.mode = "stop";
                                    replay.cmdList.Add(cmdPlayEffect);

                                    cmdDetachEffect = BattleCmd.Create<BattleCmdDetachEffect>();
                                    cmdDetachEffect._char.instId = charState.instId;
                                    cmdDetachEffect.effect = charEffect.applyTriggeredEffect;
                                    replay.cmdList.Add(cmdDetachEffect);
                                }
                            }

                            BattleCmdClearCharBuff cmdClearCharBuff = BattleCmd.Create<BattleCmdClearCharBuff>();
                            cmdClearCharBuff._char.instId = charState.instId;
                            replay.cmdList.Add(cmdClearCharBuff);

                            // The death animation follows the visual cleanup. The character hp and
                            // squad hp commands come after it.
                            BattleCmdPlayAnim cmdPlayAnim = BattleCmd.Create<BattleCmdPlayAnim>();
                            cmdPlayAnim._char.instId = cmd.cmdEffect.targetID;
                            cmdPlayAnim.anim = "fight_death";
                            cmdPlayAnim.mode = "play_now";
                            cmdPlayAnim.speed = 1.0f;
                            cmdPlayAnim.fadeTime = 0.1f;
                            replay.cmdList.Add(cmdPlayAnim);

                            BattleCmdAddRoleGroupTag cmdAddRoleGroupTag = BattleCmd.Create<BattleCmdAddRoleGroupTag>();
                            cmdAddRoleGroupTag._char.instId = cmd.cmdEffect.targetID;
                            cmdAddRoleGroupTag.tag = "death";
                            replay.cmdList.Add(cmdAddRoleGroupTag);

                            BattleCmdLookAt cmdLookAt = BattleCmd.Create<BattleCmdLookAt>();
                            cmdLookAt._char.instId = cmd.cmdEffect.targetID;
                            cmdLookAt.targetChar = BattleCmdChar.nullValue;
                            replay.cmdList.Add(cmdLookAt);

                            BattleCmdShowCharNameBoard cmdShowCharNameBoard = BattleCmd.Create<BattleCmdShowCharNameBoard>();
                            cmdShowCharNameBoard._char.instId = cmd.cmdEffect.targetID;
                            cmdShowCharNameBoard.mode = "hide";
                            replay.cmdList.Add(cmdShowCharNameBoard);
                        }
                        else
                        {
                            // Survivors other than the flagged caster play a block or dodge
                            // reaction when the recorded result says so. Other result types get no
                            // reaction here.
                            if (!charState.isMainChar)
                            {
                                if (charState.skillResultType == LogicDef.SKILL_RESULT_BLOCKING)
                                {
                                    BattleCmdPlayAnim cmdPlayAnim = BattleCmd.Create<BattleCmdPlayAnim>();
                                    cmdPlayAnim._char.instId = cmd.cmdEffect.targetID;
                                    cmdPlayAnim.anim = "fight_block";
                                    cmdPlayAnim.mode = "play_now";
                                    cmdPlayAnim.speed = 1.0f;
                                    cmdPlayAnim.fadeTime = 0.1f;
                                    replay.cmdList.Add(cmdPlayAnim);
                                }
                                else if (charState.skillResultType == LogicDef.SKILL_RESULT_EVASION)
                                {
                                    BattleCmdPlayAnim cmdPlayAnim = BattleCmd.Create<BattleCmdPlayAnim>();
                                    cmdPlayAnim._char.instId = cmd.cmdEffect.targetID;
                                    cmdPlayAnim.anim = "fight_dodge";
                                    cmdPlayAnim.mode = "play_now";
                                    cmdPlayAnim.speed = 1.0f;
                                    cmdPlayAnim.fadeTime = 0.1f;
                                    replay.cmdList.Add(cmdPlayAnim);
                                }
                            }
                        }

                        // The clamped character hp is sent after the death or reaction commands.
                        BattleCmdChangeCharHp cmdChangeCharHp = BattleCmd.Create<BattleCmdChangeCharHp>();
                        cmdChangeCharHp._char.instId = charState.instId;
                        cmdChangeCharHp.hp = charState.hp;
                        replay.cmdList.Add(cmdChangeCharHp);

                        // Squad hp moves by delta, not by the raw update, so the squad total
                        // follows the clamped character values, and it is clamped again to [0,
                        // squad maxHp]. The hp bar shakes only when delta is non-zero, so not, for
                        // example, for a hit on a character already at 0.
                        if (charState.ownSide)
                        {
                            ownSquadState.hp += delta;
                            if (ownSquadState.hp < 0)
                            {
                                ownSquadState.hp = 0;
                            }
                            else if (ownSquadState.hp > ownSquadState.maxHp)
                            {
                                ownSquadState.hp = ownSquadState.maxHp;
                            }

                            cmdChangeSquadHp = BattleCmd.Create<BattleCmdChangeSquadHp>();
                            cmdChangeSquadHp.idx = 0;
                            cmdChangeSquadHp.hp = ownSquadState.hp;
                            replay.cmdList.Add(cmdChangeSquadHp);

                            if (delta != 0)
                            {
                                BattleCmdShakeSquadHpBar cmdShakeHpBar = BattleCmd.Create<BattleCmdShakeSquadHpBar>();
                                cmdShakeHpBar.idx = 0;
                                replay.cmdList.Add(cmdShakeHpBar);
                            }
                        }
                        else
                        {
                            enemySquadState.hp += delta;
                            if (enemySquadState.hp < 0)
                            {
                                enemySquadState.hp = 0;
                            }
                            else if (enemySquadState.hp > enemySquadState.maxHp)
                            {
                                enemySquadState.hp = enemySquadState.maxHp;
                            }

                            cmdChangeSquadHp = BattleCmd.Create<BattleCmdChangeSquadHp>();
                            cmdChangeSquadHp.idx = 1;
                            cmdChangeSquadHp.hp = enemySquadState.hp;
                            replay.cmdList.Add(cmdChangeSquadHp);

                            if (delta != 0)
                            {
                                BattleCmdShakeSquadHpBar cmdShakeHpBar = BattleCmd.Create<BattleCmdShakeSquadHpBar>();
                                cmdShakeHpBar.idx = 1;
                                replay.cmdList.Add(cmdShakeHpBar);
                            }
                        }
                    }
                }

                if (null != cmd.cmdEffect.effUpdateXp)
                {
                    CharRepState charState = GetCharState(cmd.cmdEffect.targetID);
                    if (null != charState)
                    {
                        // Xp changes for characters at 0 hp are ignored.
                        if (charState.hp > 0)
                        {
                            // Xp is clamped to [0, maxXp], and the commands depend on whether xp
                            // was full before and after. Example: 80 of 100 plus 30 clamps to 100
                            // and enters the full state, so xp is sent and buff_nq is attached and
                            // played. 100 of 100 minus 20 leaves the full state, so xp is sent and
                            // buff_nq is stopped and detached.
                            bool beforeFull = (charState.xp == charState.maxXp);

                            charState.xp += cmd.cmdEffect.effUpdateXp.updateXp;

                            if (charState.xp < 0)
                            {
                                charState.xp = 0;
                            }

                            if (charState.xp > charState.maxXp)
                            {
                                charState.xp = charState.maxXp;
                            }

                            bool currentFull = (charState.xp == charState.maxXp);
                            if (!beforeFull && currentFull)
                            {
                                BattleCmdChangeCharXp cmdChangeCharXp = BattleCmd.Create<BattleCmdChangeCharXp>();
                                cmdChangeCharXp._char.instId = charState.instId;
                                cmdChangeCharXp.xp = charState.xp;
                                replay.cmdList.Add(cmdChangeCharXp);

                                BattleCmdAttachEffect cmdAttachEffect = BattleCmd.Create<BattleCmdAttachEffect>();
                                cmdAttachEffect._char.instId = charState.instId;
                                cmdAttachEffect.targetChar.instId = charState.instId;
                                cmdAttachEffect.effect = "buff_nq";
                                replay.cmdList.Add(cmdAttachEffect);

                                BattleCmdPlayEffect cmdPlayEffect = BattleCmd.Create<BattleCmdPlayEffect>();
                                cmdPlayEffect._char.instId = charState.instId;
                                cmdPlayEffect.effect = "buff_nq";
                                cmdPlayEffect.mode = "play";
                                replay.cmdList.Add(cmdPlayEffect);
                            }
                            else if (beforeFull && false == currentFull)
                            {
                                BattleCmdChangeCharXp cmdChangeCharXp = BattleCmd.Create<BattleCmdChangeCharXp>();
                                cmdChangeCharXp._char.instId = charState.instId;
                                cmdChangeCharXp.xp = charState.xp;
                                replay.cmdList.Add(cmdChangeCharXp);

                                BattleCmdPlayEffect cmdPlayEffect = BattleCmd.Create<BattleCmdPlayEffect>();
                                cmdPlayEffect._char.instId = charState.instId;
                                cmdPlayEffect.effect = "buff_nq";
                                cmdPlayEffect.mode = "stop";
                                replay.cmdList.Add(cmdPlayEffect);

                                BattleCmdDetachEffect cmdDetachEffect = BattleCmd.Create<BattleCmdDetachEffect>();
                                cmdDetachEffect._char.instId = charState.instId;
                                cmdDetachEffect.effect = "buff_nq";
                                replay.cmdList.Add(cmdDetachEffect);

                            }
                            else if (false == beforeFull && false == currentFull)
                            {
                                // In this branch only the xp value is sent. When xp was full and
                                // stays full, no command is emitted at all.
                                BattleCmdChangeCharXp cmdChangeCharXp = BattleCmd.Create<BattleCmdChangeCharXp>();
                                cmdChangeCharXp._char.instId = charState.instId;
                                cmdChangeCharXp.xp = charState.xp;
                                replay.cmdList.Add(cmdChangeCharXp);
                            }
                        }
                    }
                }
            }

            // Target and round changes pass straight through as commands.
            if (null != cmd.cmdChangeTarget)
            {
                BattleCmdChangeTarget cmdChangeTarget = BattleCmd.Create<BattleCmdChangeTarget>();
                cmdChangeTarget._char.instId = cmd.cmdChangeTarget.srcId;
                cmdChangeTarget.targetChar.instId = cmd.cmdChangeTarget.dstId;
                replay.cmdList.Add(cmdChangeTarget);
            }

            if (null != cmd.cmdChangeRound)
            {
                BattleCmdChangeRoundNum cmdChangeRoundNum = BattleCmd.Create<BattleCmdChangeRoundNum>();
                cmdChangeRoundNum.round = cmd.cmdChangeRound.round;
                replay.cmdList.Add(cmdChangeRoundNum);
            }

            // The commit type picks the pause: 1 waits 0.3, 3 waits 0.1, and any unlisted value
            // waits 0.0. Type 2 ends a skill step and does the extra work below.
            if (null != cmd.cmdCommit)
            {
                if (cmd.cmdCommit.commitType == 1)
                {
                    BattleCmdCommitReplay cmdCommitReplay = BattleCmd.Create<BattleCmdCommitReplay>();
                    cmdCommitReplay.delay = 0.3f;
                    replay.cmdList.Add(cmdCommitReplay);
                }
                else if (cmd.cmdCommit.commitType == 2)
                {
                    // Type 2 first repeats the post-skill delay of the latest caster: 10.0 for
                    // types 0 and 1, 1.0 for type 2. If no skill has been seen yet, this commit is
                    // left out.
                    if (null != mainCharState)
                    {
                        if (mainCharState.skillType == 0)
                        {
                            BattleCmdCommitReplay cmdCommitReplay = BattleCmd.Create<BattleCmdCommitReplay>();
                            cmdCommitReplay.delay = 10.0f;
                            replay.cmdList.Add(cmdCommitReplay);
                        }
                        else if (mainCharState.skillType == 1)
                        {
                            BattleCmdCommitReplay cmdCommitReplay = BattleCmd.Create<BattleCmdCommitReplay>();
                            cmdCommitReplay.delay = 10.0f;
                            replay.cmdList.Add(cmdCommitReplay);

                        }
                        else if (mainCharState.skillType == 2)
                        {
                            BattleCmdCommitReplay cmdCommitReplay = BattleCmd.Create<BattleCmdCommitReplay>();
                            cmdCommitReplay.delay = 1.0f;
                            replay.cmdList.Add(cmdCommitReplay);
                        }
                    }

                    // first commit
                    BattleCmdLookAt cmdLookAt = BattleCmd.Create<BattleCmdLookAt>();
                    // Both sides drop their look target after the step, releasing the turn toward
                    // the caster made when the skill began.
                    cmdLookAt._char.tag = "friends";
                    cmdLookAt.targetChar = BattleCmdChar.nullValue;
                    replay.cmdList.Add(cmdLookAt);

                    cmdLookAt = BattleCmd.Create<BattleCmdLookAt>();
                    cmdLookAt._char.tag = "enemies";
                    cmdLookAt.targetChar = BattleCmdChar.nullValue;
                    replay.cmdList.Add(cmdLookAt);

                    // The 0.1 commit separates the look reset from whatever step comes next.
                    BattleCmdCommitReplay cmdCommitReplay2 = BattleCmd.Create<BattleCmdCommitReplay>();
                    cmdCommitReplay2.delay = 0.1f;
                    replay.cmdList.Add(cmdCommitReplay2);

                    // second commit, reset temp state
                    foreach (KeyValuePair<long, CharRepState> pair in charStateDict)
                    {
                        // ResetTempState is called on every tracked character, dead ones included,
                        // once per type 2 commit.
                        pair.Value.ResetTempState();
                    }
                }
                else if (cmd.cmdCommit.commitType == 3)
                {
                    BattleCmdCommitReplay cmdCommitReplay = BattleCmd.Create<BattleCmdCommitReplay>();
                    cmdCommitReplay.delay = 0.1f;
                    replay.cmdList.Add(cmdCommitReplay);
                }
                else
                {
                    BattleCmdCommitReplay cmdCommitReplay = BattleCmd.Create<BattleCmdCommitReplay>();
                    cmdCommitReplay.delay = 0.0f;
                    replay.cmdList.Add(cmdCommitReplay);
                }
            }
        }

        // Closing pass over every tracked character, dead ones included. The visuals of each buff
        // record still held are stopped and detached, then all buffs are cleared. buff_nq is not
        // part of this sweep.
        foreach (KeyValuePair<long, CharRepState> pair in charStateDict)
        {
            CharRepState charState = pair.Value;

            foreach (CharRepEffect charEffect in charState.effectList)
            {
                if (false == string.IsNullOrEmpty(charEffect.attachTriggeredEffect))
                {
                    BattleCmdPlayEffect cmdPlayEffect = BattleCmd.Create<BattleCmdPlayEffect>();
                    cmdPlayEffect._char.instId = charState.instId;
                    cmdPlayEffect.effect = charEffect.attachTriggeredEffect;
                    cmdPlayEffect.mode = "stop";
                    replay.cmdList.Add(cmdPlayEffect);

                    BattleCmdDetachEffect cmdDetachEffect = BattleCmd.Create<BattleCmdDetachEffect>();
                    cmdDetachEffect._char.instId = charState.instId;
                    cmdDetachEffect.effect = charEffect.attachTriggeredEffect;
                    replay.cmdList.Add(cmdDetachEffect);
                }

                if (false == string.IsNullOrEmpty(charEffect.applyTriggeredEffect))
                {
                    BattleCmdPlayEffect cmdPlayEffect = BattleCmd.Create<BattleCmdPlayEffect>();
                    cmdPlayEffect._char.instId = charState.instId;
                    cmdPlayEffect.effect = charEffect.applyTriggeredEffect;
                    cmdPlayEffect.mode = "stop";
                    replay.cmdList.Add(cmdPlayEffect);

                    BattleCmdDetachEffect cmdDetachEffect = BattleCmd.Create<BattleCmdDetachEffect>();
                    cmdDetachEffect._char.instId = charState.instId;
                    cmdDetachEffect.effect = charEffect.applyTriggeredEffect;
                    replay.cmdList.Add(cmdDetachEffect);
                }
            }

            BattleCmdClearCharBuff cmdClearCharBuff = BattleCmd.Create<BattleCmdClearCharBuff>();
            cmdClearCharBuff._char.instId = charState.instId;
            replay.cmdList.Add(cmdClearCharBuff);
        }

        // Two final commits, 1.0 and then 0.0, end the list.
        BattleCmdCommitReplay cmdCommitReplayEnd = BattleCmd.Create<BattleCmdCommitReplay>();
        cmdCommitReplayEnd.delay = 1.0f;
        replay.cmdList.Add(cmdCommitReplayEnd);

        cmdCommitReplayEnd = BattleCmd.Create<BattleCmdCommitReplay>();
        cmdCommitReplayEnd.delay = 0.0f;
        replay.cmdList.Add(cmdCommitReplayEnd);

        return true;
    }

    /// <summary>
    /// Returns null for an id that no cell introduced. The skill handler treats that as a decode
    /// failure, while the effect handlers skip that part.
    /// </summary>
    private CharRepState GetCharState(long instId)
    {
        CharRepState charState = null;
        charStateDict.TryGetValue(instId, out charState);

        return charState;
    }
}
