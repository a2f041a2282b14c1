/// <summary>
/// The side a character fights on. The own side is 0 and the opposing side 1, as the battle UI
/// indexes the squad names; the synonyms share these values.
/// </summary>
enum CharSideEnum
{
	OWN_SIDE = 0,
	SELF = OWN_SIDE,
	ENEMY_SIDE = 1,
	OPPONENT_SIDE = ENEMY_SIDE,
	AI = ENEMY_SIDE,
	EXTRA_SIDE = 2,
	MEMBER_COUNT = 3,
}
