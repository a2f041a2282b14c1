using UnityEngine;

/// <summary>
/// State for a new account: shows the character creation window and goes HOME once the server has
/// sent the account's data (CHARACTER_DATA_LOAD_REPLY after the character was created). The user
/// picks a sex by tapping one of the scene's two character models.
/// </summary>
class CharacterCreateState : GameState
{
    /// <summary>
    /// The scene's models, by sex (LogicDef.SEX_MALE, SEX_FEMALE).
    /// </summary>
    public static readonly string[] MODELS = { "create_male", "create_female" };

    GameObject selModel;

    public override void Start()
    {
        SUICreateMainChar ui = Game.GetInstance().crateMainChar;
        ui.stateLoadDataOverHandler = OnDataLoadOver;
        ui.BackToInit();
        ui.ShowSelf();
    }

    public override void End()
    {
        SUICreateMainChar ui = Game.GetInstance().crateMainChar;
        ui.stateLoadDataOverHandler = null;
        ui.HideSelf();
        selModel = null;
    }

    /// <summary>
    /// A tap off the UI, released over the model it was pressed on, picks that model's sex.
    /// </summary>
    public override void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            selModel = ModelAt(Input.mousePosition);
        }
        if (Input.GetMouseButtonUp(0))
        {
            if (selModel != null && selModel == ModelAt(Input.mousePosition))
            {
                PickModel(selModel.name);
            }
            selModel = null;
        }
    }

    public static void PickModel(string name)
    {
        int sex = System.Array.IndexOf(MODELS, name);
        if (sex >= 0)
        {
            Game.GetInstance().crateMainChar.SelectCharacter(sex);
        }
    }

    private GameObject ModelAt(Vector3 screenPos)
    {
        Ray uiRay = GameObject.Find("ui_camera").GetComponent<Camera>().ScreenPointToRay(screenPos);
        if (Physics.Raycast(uiRay, Mathf.Infinity, 1 << LayerMask.NameToLayer("NGUI")))
        {
            return null;
        }
        Ray ray = Camera.main.ScreenPointToRay(screenPos);
        RaycastHit hit;
        foreach (string name in MODELS)
        {
            GameObject model = GameObject.Find(name);
            if (model != null && model.GetComponent<Collider>().Raycast(ray, out hit, Mathf.Infinity))
            {
                return model;
            }
        }
        return null;
    }

    private void OnDataLoadOver()
    {
        Game.GetInstance().ChangeState((int)GameStateEnum.HOME);
    }
}
