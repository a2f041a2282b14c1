/*
 * Replay feeds a stored command list to the game's battle in chunks, keeping its position between
 * calls.
 */
using System;
using System.Collections.Generic;

class Replay {
	int curReplayCmdIdx;

	public List<BattleCmd> cmdList { get; private set; }
	public bool isWin { get; set; }
	public bool showResult { get; set; }

	public Replay()
	{
		cmdList = new List<BattleCmd>(4096);
	}

	public void Play()
	{
		curReplayCmdIdx = 0;
		Continue();
	}

	public void Stop()
	{
		curReplayCmdIdx = 0;
		cmdList.Clear();
	}

	public void Reset()
	{
		curReplayCmdIdx = 0;
	}

	public bool IsFinished()
	{
		return curReplayCmdIdx == cmdList.Count;
	}

	public bool Continue()
	{
		Game.GetInstance().battle.cmdRuntime = Battle.BattleCmdRuntime.nullValue;
		// The commit command runs too: for A, Commit, B, the first call runs A and Commit and
		// returns true, and the next call runs B and returns false at the end.
		while (true) {
			if (curReplayCmdIdx == cmdList.Count)
				return false;
			BattleCmd cmd = cmdList[curReplayCmdIdx];
			Game.GetInstance().battle.ExecCmd(cmd);
			++curReplayCmdIdx;
			if (cmd.GetType() == typeof(BattleCmdCommitReplay))
				break;
		}
		return true;
	}
}
