/// <summary>
/// Kind of battle being played. LEVEL, MISSION, Default and P000 all name the mission battle.
/// </summary>
enum BattleTypeEnum
{
	LEVEL = 0,
	MISSION = LEVEL,
	Default = LEVEL,
	P000 = LEVEL,
	ARENA = 1,
	PIECE = 2,
	GIRL = 3,
	BABEL = 4,
	LOCAL = 5,
}
