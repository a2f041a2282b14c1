/*
 * Closes one battle field after combat and decides whether to go on to the next field or finish
 * the level. Start reads the field's data, finds characters through the group tags given in
 * BattleBeginState and plays death animations for the losing side's survivors. On a win it starts
 * the outro cutscene, while a loss goes straight to the end-of-battle UI. Update acts only on a
 * win: once cutsceneState reaches 2, it either advances curBattleIdx and returns to BATTLE_BEGIN,
 * or shows victory and the result. End queues enemies and extras for removal and clears the
 * fetched groups.
 */
using System.Collections.Generic;

internal class BattleEndState : GameState
{

    /// <summary>
    /// Mission template for curLevelId and its field at curBattleIdx. Update uses
    /// level.bfList.Count to tell whether another field follows.
    /// </summary>
    private MissionTable.Template level;
    private BattleFieldTable.Template battle;

    /// <summary>
    /// These groups are fetched once in Start by tag; any of them may be null, and every use checks
    /// for that.
    /// </summary>
    private LinkedList<Character> ownCharList;
    private LinkedList<Character> enemyCharList;
    private LinkedList<Character> extraCharList;
    private LinkedList<Character> deathCharList;

    public BattleEndState()
    {
    }

    public override void Start()
    {

        level = DataMngr.GetMissionTemplate(Game.GetInstance().battle.curLevelId);
        battle = level.bfList[Game.GetInstance().battle.curBattleIdx];

        Game.GetInstance().battle.ResetCharPathfindingAgent();

        //Get char group
        ownCharList = Game.GetInstance().battle.GetCharGroupByTag("own_side");
        enemyCharList = Game.GetInstance().battle.GetCharGroupByTag("enemy_side");
        extraCharList = Game.GetInstance().battle.GetCharGroupByTag("extras");
        // The death group holds characters that are already dead, and they skip the death and
        // victory animations below.
        deathCharList = Game.GetInstance().battle.GetCharGroupByTag("death");

        if (Game.GetInstance().battle.replay.isWin)
        {
            //Enemy die
            if (enemyCharList != null)
            {
                // Only enemies not in the death group play the death animation, so dead enemies
                // are not animated again.
                foreach (Character character in enemyCharList)
                {
                    if (deathCharList == null || !deathCharList.Contains(character))
                    {
                        character.model.anim.Play("fight_death");
                    }
                }
            }

            //Load movie
            if (Game.GetInstance().battle.isNotUnlock)
            {
                if (battle.outroAnim != string.Empty)
                {
                    Game.GetInstance().battle.cutscene.anim.Play(battle.outroAnim);
                    if (!string.IsNullOrEmpty(Game.GetInstance().battle.battleInfo.outroMusicName))
                    {
                        Game.GetInstance().battle.musicPlayer.Play(Game.GetInstance().battle.battleInfo.outroMusicName, MusicPlayer.MusicPriority.movieBG);
                    }
                }
                else
                {
                    Game.GetInstance().battle.cutsceneState = 2;
                }
            }
            else
            {
                if (battle.outroReplaceAnim != string.Empty)
                {
                    Game.GetInstance().battle.cutscene.anim.Play(battle.outroReplaceAnim);
                    if (!string.IsNullOrEmpty(Game.GetInstance().battle.battleInfo.outroReplaceMusicName))
                    {
                        Game.GetInstance().battle.musicPlayer.Play(Game.GetInstance().battle.battleInfo.outroReplaceMusicName, MusicPlayer.MusicPriority.movieBG);
                    }
                }
                else
                {
                    Game.GetInstance().battle.cutsceneState = 2;
                }
            }
        }
        else
        {

            //Own die
            if (ownCharList != null)
            {
                foreach (Character character in ownCharList)
                {
                    if (deathCharList == null || !deathCharList.Contains(character))
                    {
                        character.model.anim.Play("fight_death");
                    }
                }
            }

            // On a loss the end UI is shown here: LOCAL battles pass false, and every other type
            // passes the replay's showResult.
            if (Game.GetInstance().battle.type == BattleTypeEnum.Default)
            {
                Game.GetInstance().uiBattle.AtBattleEnd(Game.GetInstance().battle.replay.showResult);
            }
            else if (Game.GetInstance().battle.type == BattleTypeEnum.LOCAL)
            {
                Game.GetInstance().uiBattle.AtBattleEnd(false);
            }
            else
            {
                Game.GetInstance().uiBattle.AtBattleEnd(Game.GetInstance().battle.replay.showResult);
            }
        }

        // Turns off the intro-animation flag that BattleBeginState set.
        Game.GetInstance().uiBattle.SetIsIntroAnim(false);
    }

    public override void End()
    {

        // Enemies and extras are queued rather than removed at once, and BattleBeginState applies
        // the queue after its intro cutscene. Own characters are not queued, so they carry over to
        // the next field.
        if (enemyCharList != null)
        {
            foreach (Character character in enemyCharList)
            {
                Game.GetInstance().battle.DelayRemoveChar(character);
            }
        }

        if (extraCharList != null)
        {
            foreach (Character character in extraCharList)
            {
                Game.GetInstance().battle.DelayRemoveChar(character);
            }
        }

        // The groups are cleared only after the loops that read them, since clearing first would
        // leave nothing to queue. The own list is not cleared.
        if (deathCharList != null)
        {
            deathCharList.Clear();
        }
        if (enemyCharList != null)
        {
            enemyCharList.Clear();
        }
        if (extraCharList != null)
        {
            extraCharList.Clear();
        }
    }

    public override void Update()
    {
        //Win
        if (Game.GetInstance().battle.replay.isWin)
        {

            // Nothing happens on a loss. On a win, each frame waits for cutsceneState 2 and then
            // resets it to 0.
            if (Game.GetInstance().battle.cutsceneState != 2)
            {
                return;
            }

            Game.GetInstance().battle.cutsceneState = 0;
            // Advances to the next field. For example, with 3 fields and index 1 the index becomes
            // 2, which is valid, so own characters move to cell 2 and BATTLE_BEGIN starts that
            // field.
            Game.GetInstance().battle.curBattleIdx++;
            if (Game.GetInstance().battle.curBattleIdx < level.bfList.Count)
            {

                if (ownCharList != null)
                {
                    foreach (Character character in ownCharList)
                    {
                        character.cellIdx = Game.GetInstance().battle.curBattleIdx;
                    }
                }

                // Music is stopped before the next field, whose intro may start music of its own.
                Game.GetInstance().battle.musicPlayer.Stop();

                Game.GetInstance().ChangeState((int)GameStateEnum.BATTLE_BEGIN);

            }
            else
            {

                // With index 2 of 3 fields, the increment gives 3, which is past the end, so it is
                // stepped back to 2 to keep the index on the last field.
                Game.GetInstance().battle.curBattleIdx--;

                if (ownCharList != null)
                {
                    foreach (Character character in ownCharList)
                    {
                        if (deathCharList == null || !deathCharList.Contains(character))
                        {
                            character.model.anim.Play("victory");
                        }
                    }
                }

                if (Game.GetInstance().battle.type == BattleTypeEnum.Default)
                {
                    // For Default battles, the result UI is shown only if one of these three
                    // results exists. If none has arrived, the main character is flagged to show
                    // the mission-over UI later and a waiting screen is shown instead.
                    Elvaro.Proto.MissionOver missionOver = Game.GetInstance().home.logicMainChar.missionOver;
                    Elvaro.Proto.ArenaFightReply fightReply = Game.GetInstance().home.logicMainChar.myArena.fightReply;
                    Elvaro.Proto.PieceFightResult pieceResult = Game.GetInstance().home.logicMainChar.myPiece.getPieceResult();
                    if (missionOver != null 
                        || fightReply != null 
                        || pieceResult != null)
                    {
                        Game.GetInstance().uiBattle.AtBattleEnd(Game.GetInstance().battle.replay.showResult);
                    }
                    else
                    {
                        Game.GetInstance().home.logicMainChar.needShowMissionOverUI = true;
                        SUIWaiting.GetInstance().ShowSelf();
                    }
                }
                else if (Game.GetInstance().battle.type == BattleTypeEnum.LOCAL)
                {
                    Game.GetInstance().uiBattle.AtBattleEnd(false);
                }
                else
                {
                    Game.GetInstance().uiBattle.AtBattleEnd(Game.GetInstance().battle.replay.showResult);
                }
            }
        }
    }

}
