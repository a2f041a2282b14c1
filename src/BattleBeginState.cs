/*
 * Runs the start of one battle field in a level as a step machine, one step per frame. Start picks
 * the field's data and shows a waiting screen. Update then waits for the characters to be valid,
 * tags and initialises them, starts the intro cutscene and hides the loading screen. Once
 * cutsceneState reaches 2, it caches the scene and models and switches to the embattle state. The
 * integer field state holds the current step and only moves forward.
 */
using UnityEngine;
using System.Collections.Generic;

internal class BattleBeginState : GameState
{

    /// <summary>
    /// Current step, from 0 to 3. Each Update runs only the branch for this value, so a step that
    /// returns early is tried again on the next frame.
    /// </summary>
    private int state;

    public BattleBeginState()
    {

    }

    public override void Start()
    {

        state = 0;

        // Rejects a missing field list or an index past its end, for example index 3 when Count is
        // 3. Start then returns without setting battleInfo and without showing the waiting screen.
        if (Game.GetInstance().battle.levelInfo.bfList == null || Game.GetInstance().battle.curBattleIdx >= Game.GetInstance().battle.levelInfo.bfList.Count)
        {
            Debug.LogError("invalid level data: " + Game.GetInstance().battle.curLevelId + "-" + Game.GetInstance().battle.curBattleIdx);
            return;
        }

        // Update reads battleInfo for the intro names and animations, so it has to be set before
        // the first Update.
        Game.GetInstance().battle.battleInfo = Game.GetInstance().battle.levelInfo.bfList[Game.GetInstance().battle.curBattleIdx];

        SUIWaiting.GetInstance().ShowSelf();
    }

    public override void Update()
    {

        if (state == 0)
        {

            // Polls every frame until the characters report valid, and the waiting screen stays up
            // until then.
            if (!Game.GetInstance().battle.IsCharValid())
            {
                return;
            }
            SUIWaiting.GetInstance().HideSelf();
            state++;

        }
        else if (state == 1)
        {

            // Each side has its own counter, so every tag is unique within its side; for example,
            // two own characters and one enemy become own_side_0, own_side_1 and enemy_side_0.
            int ownSideIndex = 0;
            int enemySideIndex = 0;
            int extraSideIndex = 0;
            LinkedList<Character> charList = Game.GetInstance().battle.GetCharGroupByCellIdx(Game.GetInstance().battle.curBattleIdx);
            foreach (Character character in charList)
            {

                string tag = string.Empty;
                string groupTag = string.Empty;
                // A character on none of the three sides keeps empty tags.
                if (character.side == CharSideEnum.OWN_SIDE)
                {
                    tag = "own_side_" + ownSideIndex;
                    groupTag = "own_side";
                    ownSideIndex++;
                }
                else if (character.side == CharSideEnum.ENEMY_SIDE)
                {
                    tag = "enemy_side_" + enemySideIndex;
                    groupTag = "enemy_side";
                    enemySideIndex++;
                }
                else if (character.side == CharSideEnum.EXTRA_SIDE)
                {
                    tag = "extra_" + extraSideIndex;
                    groupTag = "extras";
                    extraSideIndex++;
                }

                // Only characters whose Init succeeds get tags, a cutscene transform and effects,
                // but the side counter has already advanced either way.
                if (character.Init())
                {

                    character.AddTag(tag);
                    character.AddGroupTag(groupTag);

                    if (Game.GetInstance().home.logicMainChar != null
                        && Game.GetInstance().home.logicMainChar.character != null
                        && Game.GetInstance().home.logicMainChar.character.instanceID == character.instId)
                    {
                        character.AddTag("player");
                    }

                    // The cutscene is looked up by the per-side tag, so it needs an entry for
                    // every tag built above.
                    character.cutsceneAgent.roleTrans = Game.GetInstance().battle.cutscene[tag];

                    if (character.model != null)
                    {
                        character.model.LoadEffectAsync();
                    }
                }
            }
            
            Game.GetInstance().battle.ResetCharBattleAgent();

            //Load movie
            if (Game.GetInstance().battle.isNotUnlock)
            {
                if (Game.GetInstance().battle.battleInfo.introAnim != string.Empty)
                {
                    Game.GetInstance().battle.cutscene.anim.Play(Game.GetInstance().battle.battleInfo.introAnim);
                    if (!string.IsNullOrEmpty(Game.GetInstance().battle.battleInfo.introMusicName))
                    {
                        Game.GetInstance().battle.musicPlayer.Play(Game.GetInstance().battle.battleInfo.introMusicName, MusicPlayer.MusicPriority.movieBG);
                    }
                }
                else
                {
                    Game.GetInstance().battle.cutsceneState = 2;
                }
            }
            else
            {
                if (Game.GetInstance().battle.battleInfo.introReplaceAnim != string.Empty)
                {
                    Game.GetInstance().battle.cutscene.anim.Play(Game.GetInstance().battle.battleInfo.introReplaceAnim);
                    if (!string.IsNullOrEmpty(Game.GetInstance().battle.battleInfo.introReplaceMusicName))
                    {
                        Game.GetInstance().battle.musicPlayer.Play(Game.GetInstance().battle.battleInfo.introReplaceMusicName, MusicPlayer.MusicPriority.movieBG);
                    }
                }
                else
                {
                    Game.GetInstance().battle.cutsceneState = 2;
                }
            }

            // The own side shows the main character's name, or a fixed fallback name when there is
            // no main character; slot 1 shows the battle field's name.
            Game.GetInstance().uiBattle.SetName((int)CharSideEnum.OWN_SIDE, Game.GetInstance().home.logicMainChar != null ? Game.GetInstance().home.logicMainChar.charName : "神秘的黑衣人");
            Game.GetInstance().uiBattle.SetName(1, Game.GetInstance().battle.battleInfo.bfName);

            Game.GetInstance().uiBattle.SetIsIntroAnim(true);
            state++;

        }
        else if (state == 2)
        {

			//Let's go
			SUILoading.GetInstance().HideSelf();

			// Because steps 1 and 2 run on separate Updates, the loading screen is hidden one
			// frame after the intro starts.
			state++;

        }
        else if (state == 3)
        {

            // Waits until cutsceneState is 2, then resets it to 0 so that a later wait on it, such
            // as the end state's outro, does not pass at once.
            if (Game.GetInstance().battle.cutsceneState != 2)
            {
                return;
            }

            Game.GetInstance().battle.cutsceneState = 0;

            // Applies the character removals queued by BattleEndState.End for the previous field,
            // before the models of this field are cached.
            Game.GetInstance().battle.ApplyDelayRemoveChar();

            //Cache scene
            SceneMngr.GetInstance().CacheScene();

            // Caches the models of the characters in the current field's cell before handing over
            // to the embattle state.
            LinkedList<Character> charList = Game.GetInstance().battle.GetCharGroupByCellIdx(Game.GetInstance().battle.curBattleIdx);
            foreach (Character character in charList)
            {
                if (character.model != null)
                {
                    character.model.Cache();
                }
            }

            Game.GetInstance().ChangeState((int)GameStateEnum.EMBATTLE);
        }
    }
}
