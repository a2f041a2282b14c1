/// <summary>
/// Formation phase of a stage, between BATTLE_BEGIN and REPLAY. Arena, piece, girl and babel battles
/// arrive with their replay already decoded, and a local battle takes its replay from LocalTest, so
/// those go straight on to REPLAY. Other battles show the formation controls; the Fight button (or
/// auto fight) sends BATTLE_START, and SUIBattle moves to REPLAY when the reply comes.
/// </summary>
class EmbattleState : GameState
{
    public override void Start()
    {
        Battle battle = Game.GetInstance().battle;

        if (battle.type == BattleTypeEnum.ARENA || battle.type == BattleTypeEnum.PIECE
            || battle.type == BattleTypeEnum.GIRL || battle.type == BattleTypeEnum.BABEL)
        {
            Game.GetInstance().ChangeState((int)GameStateEnum.REPLAY);
            return;
        }

        if (battle.type == BattleTypeEnum.LOCAL)
        {
            LocalTest.GetInstance().ApplyReplay(battle.curBattleIdx);
            Game.GetInstance().ChangeState((int)GameStateEnum.REPLAY);
            return;
        }

        Game.GetInstance().uiBattle.AtBattleFormation();
    }
}
