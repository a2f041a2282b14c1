/// <summary>
/// State for a new account: shows the character creation window and goes HOME once the server has
/// sent the account's data (CHARACTER_DATA_LOAD_REPLY after the character was created).
/// </summary>
class CharacterCreateState : GameState
{
    public override void Start()
    {
        SUICreateMainChar ui = Game.GetInstance().crateMainChar;
        ui.stateLoadDataOverHandler = OnDataLoadOver;
        ui.BackToInit();
        ui.ShowSelf();
        // No control in the window picks the sex, so the male character is picked at first; the
        // window then shows the name and start controls.
        ui.SelectCharacter(LogicDef.SEX_MALE);
    }

    public override void End()
    {
        SUICreateMainChar ui = Game.GetInstance().crateMainChar;
        ui.stateLoadDataOverHandler = null;
        ui.HideSelf();
    }

    private void OnDataLoadOver()
    {
        Game.GetInstance().ChangeState((int)GameStateEnum.HOME);
    }
}
