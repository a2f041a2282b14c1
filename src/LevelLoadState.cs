/*
 * Loads a battle level as a game state. Start resolves the level, mission and battle data and
 * sizes the loading bar; Update then advances one step per frame through scene load, character
 * creation, character load and hand-off to the battle UI. The state counter only moves forward,
 * and the waiting steps return early until their load finishes.
 */
using System;
using UnityEngine;

class LevelLoadState : GameState
{
	const int LEVEL_LOAD_PROGRESS_LENGTH = 10;

	int state;

	public override void Start()
	{
		this.state = 0;

		Game.GetInstance().battle.levelInfo = DataMngr.GetMissionTemplate(Game.GetInstance().battle.curLevelId);
		if(Game.GetInstance().battle.levelInfo == null)
		{
			Debug.LogError("invalid level id: " + Game.GetInstance().battle.curLevelId);
			return;
		}

		// The level counts as not unlocked unless the player's mission record for it has at least
		// one star.
		Game.GetInstance().battle.isNotUnlock = true;

		Game.GetInstance().battle.missionInfo = Game.GetInstance().home.logicMainChar.myMission.GetMission(Game.GetInstance().battle.curLevelId);
		if (Game.GetInstance().battle.missionInfo != null && Game.GetInstance().battle.missionInfo.star > 0)
		{
			Game.GetInstance().battle.isNotUnlock = false;
		}

		if (Game.GetInstance().battle.levelInfo.bfList == null || Game.GetInstance().battle.curBattleIdx >= Game.GetInstance().battle.levelInfo.bfList.Count)
		{
			Debug.LogError("invalid level data: " + Game.GetInstance().battle.curLevelId + "-" + Game.GetInstance().battle.curBattleIdx);
			return;
		}

		Game.GetInstance().battle.battleInfo = Game.GetInstance().battle.levelInfo.bfList[Game.GetInstance().battle.curBattleIdx];

		SUILoading.GetInstance().ShowSelf();
		// The bar has 10 scene steps plus GetCharCount plus one per enemy and extra entry. For
		// example, 3 from GetCharCount, 4 enemies and 1 extra give a maximum of 18.
		SUILoading.GetInstance().maxDataNum = LEVEL_LOAD_PROGRESS_LENGTH + Game.GetInstance().battle.GetCharCount()
			+ Game.GetInstance().battle.battleInfo.charList.Count
			+ Game.GetInstance().battle.battleInfo.extraCharList.Count;
		SUILoading.GetInstance().currentDataNum = 0;
	}

	public override void Update()
	{
		// load necessary resouces asynchroously, and show loading page
		if (this.state == 0)
		{
			SceneMngr.GetInstance().ChangeScene(Game.GetInstance().battle.levelInfo.levelName);

			++this.state;
		}
		else if (this.state == 1)
		{
			if (!SceneMngr.GetInstance().IsValid())
			{
				SUILoading.GetInstance().currentDataNum = (int)(SceneMngr.GetInstance().progress * LEVEL_LOAD_PROGRESS_LENGTH);
				return;
			}

			++this.state;
		}

		// add character after the necessary resources are loaded
		else if (state == 2)
		{
			// Enemies sit in cell 0 with their grid index offset by 9. Instance ids are the
			// negated cell * 1000 + grid, so index 2 gives grid 11 and id -11.
			for (int i = 0; i < Game.GetInstance().battle.battleInfo.charList.Count; i++)
			{
				BattleFieldTable.CharInfo cinfo = Game.GetInstance().battle.battleInfo.charList[i];
				Character obj = Game.GetInstance().battle.AddChar(cinfo.template.prototypeID);
				obj.side = CharSideEnum.ENEMY_SIDE;
				obj.cellIdx = 0;
				obj.gridIdx = cinfo.index + 9;
				obj.instId = (obj.cellIdx * 1000 + obj.gridIdx) * -1;
			}

			// Extras without a template resolve their prototype from a wildcard string. Their ids
			// count down from -100 by list position, so the second extra gets -101.
			for (int i = 0; i < Game.GetInstance().battle.battleInfo.extraCharList.Count; i++)
			{
				BattleFieldTable.CharInfo cinfo = Game.GetInstance().battle.battleInfo.extraCharList[i];
				Character obj = null;
				if (cinfo.template != null)
				{
					obj = Game.GetInstance().battle.AddChar(cinfo.template.prototypeID);
				}
				else
				{
					obj = Game.GetInstance().battle.AddChar(Game.GetInstance().home.logicMainChar.GetProtoIdByWildcard(cinfo._prototypeStr));
				}
				obj.side = CharSideEnum.EXTRA_SIDE;
				obj.cellIdx = 0;
				obj.instId = (obj.cellIdx * 1000 + 100 + i) * -1;
			}

			Game.GetInstance().battle.LoadCharAsync();
			Game.GetInstance().battle.Load();
			SceneMngr.GetInstance().ChangeSceneRenderSetting();

			++this.state;
		}

		// wait char load, and set rim color
		else if (this.state == 3)
		{
			if(!Game.GetInstance().battle.IsCharValid())
			{
				// While characters load, the bar reads 10 plus the number of characters loaded so
				// far.
				SUILoading.GetInstance().currentDataNum = LEVEL_LOAD_PROGRESS_LENGTH + Game.GetInstance().battle.GetValidCharCount();
				return;
			}

			Game.GetInstance().battle.SetCharRimColor(Game.GetInstance().battle.battlefield.rimColor);

			++this.state;
		}

		// end, start fight
		else if (this.state == 4)
		{
			Game.GetInstance().uiBattle.ShowSelf();
			SUIWaiting.GetInstance().HideSelf();

			Game.GetInstance().ChangeState(6);

			// Sound is set to full volume while the named guide is still incomplete.
			if (!Game.GetInstance().home.logicMainChar.myGuide.IsGuideCompleted("引导_开战"))
			{
				RunParam.GetInstance().soundVolume = 1.0f;
			}
		}
	}
}
