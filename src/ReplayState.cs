/*
 * Game state that replays the current battle: Start resets characters, restarts the replay and the
 * battle's opening scene animation, Update moves to BATTLE_END once the replay finishes and shows
 * a character's buff tips while the mouse is held on its grid cell, and End restores models and
 * name boards.
 */
using UnityEngine;
using System.Collections.Generic;

class ReplayState : GameState
{
	private Character charInfo;

	public ReplayState(){}

	public override void Start()
	{
		Game.GetInstance().battle.ResetCharModel();
		Game.GetInstance().battle.ResetCharFreeAgent();

		Game.GetInstance().battle.replay.Reset();
		Game.GetInstance().battle.replay.Play();

		// For curBattleIdx 2 the clip is battle_begin_2; it is played only when the scene
		// animation has a state of that name.
		string battleBegin = "battle_begin_" + Game.GetInstance().battle.curBattleIdx;
		if( Game.GetInstance().battle.sceneAnim != null && Game.GetInstance().battle.sceneAnim[battleBegin] != null )
		{
			Game.GetInstance().battle.sceneAnim.Play( battleBegin );
		}

		Game.GetInstance().uiBattle.AtBattleReplay();
	}

	public override void End()
	{
		//recover battle
		Game.GetInstance().battle.ResetCharModel();
		Game.GetInstance().battle.cameraTouchRotator.Enable( false, true );

		Game.GetInstance().uiBattle.SetMaxHp(0, int.MaxValue);
		Game.GetInstance().uiBattle.SetMaxHp(1, int.MaxValue);

		// Name boards in the own_side, enemy_side and extras groups all get int.MaxValue for max
		// and current HP and for max XP, and zero current XP.
		LinkedList<Character> list = Game.GetInstance().battle.GetCharGroupByTag( "own_side" );
		if( list != null )
		{
			foreach( Character c in list )
			{
				//reset namebord
				c.uiNameBoard.SetMaxHp( int.MaxValue );
				c.uiNameBoard.SetCurrHp( int.MaxValue );
				c.uiNameBoard.SetMaxXp( int.MaxValue );
				c.uiNameBoard.SetCurrXp( 0 );
			}
		}

		list = Game.GetInstance().battle.GetCharGroupByTag( "enemy_side" );
		if( list != null )
		{
			foreach( Character c in list )
			{
				//reset namebord
				c.uiNameBoard.SetMaxHp( int.MaxValue );
				c.uiNameBoard.SetCurrHp( int.MaxValue );
				c.uiNameBoard.SetMaxXp( int.MaxValue );
				c.uiNameBoard.SetCurrXp( 0 );
			}
		}
		
		list = Game.GetInstance().battle.GetCharGroupByTag( "extras" );
		if( list != null )
		{
			foreach( Character c in list )
			{
				//reset namebord
				c.uiNameBoard.SetMaxHp( int.MaxValue );
				c.uiNameBoard.SetCurrHp( int.MaxValue );
				c.uiNameBoard.SetMaxXp( int.MaxValue );
				c.uiNameBoard.SetCurrXp( 0 );
			}
		}
	}

	public override void Update()
	{
		// Update carries on after requesting BATTLE_END, so a click in this same frame is still
		// handled.
		if( Game.GetInstance().battle.replay.IsFinished() )
		{
			Game.GetInstance().ChangeState((int)GameStateEnum.BATTLE_END);
		}

		Ray r = Camera.main.ScreenPointToRay( Input.mousePosition );

		if( Input.GetMouseButtonDown( 0 ) )
		{
			float dist = 0.0f;
			BattlefieldGrid grid = Game.GetInstance().battle.battlefield.GetGridByRayIntersect( Game.GetInstance().battle.curBattleIdx, r, out dist );
			if( grid != null )
			{
				Character e = Game.GetInstance().battle.GetCharByCellAndGridIdx( Game.GetInstance().battle.curBattleIdx, grid.idx );
				if( e != null )
				{
					//如果该格子有人物就显示Buff窗口
					e.uiNameBoard.ShowBuffTips();
					// Remembered so the release branch hides the same board and restores camera
					// drag; a release with no character picked does nothing.
					charInfo = e;

					Debug.Log( e.name );

					// disable drag
					Game.GetInstance().battle.cameraTouchRotator.EnableDrag( false );
				}
			}
		}
		else if( Input.GetMouseButtonUp( 0 ) && charInfo != null )
		{
			charInfo.uiNameBoard.HideBuffTips();
			charInfo = null;
			// enable drag
			Game.GetInstance().battle.cameraTouchRotator.EnableDrag( true );
		}
	}
}
