/*
 * Right-side content of the formation window, built on a prefab object passed to the constructor.
 * It shows the vanguard, which is the leader entry of the formation list with its leader skill. It
 * also shows the current formation's name, level, icon and two attribute lines. Most data is read
 * through Game's uiSetFormationWin.mainChar, so that window must already exist. The buttons either
 * set the formation block to vanguard selection or open the formation list.
 */
using UnityEngine;

public class SUIVanguardAndFormation
{
    private GameObject mContentObj;

    /// <summary>
    /// Set in the constructor. UpdateVanguardData uses it for the null and count checks, but loops
    /// over the window's mainChar list.
    /// </summary>
    private LogicMainChar mainChar;

    #region contentObj UI_Widgets
    // top content
    private GameObject layerVanguardFill;
    private GameObject layerVanguardNull;

    private UILabel labelSkill;
    private UILabel labelDesc;
    private UILabel labelNull;

    private SUIHeroWidget heroWidget;
    private SUIImageButton btnVanguard;

    // button content
    private UILabel labelFormationName;
    private UILabel labelFormationLevel;
    private UILabel labelFrontAttr;
    private UILabel labelBackAttr;

    private UISprite spFormationIcon;
    private SUIImageButton btnFormation;
    private GameObject formationAdd;
    #endregion

    public SUIVanguardAndFormation(GameObject obj)
    {
        mContentObj = obj;
        mainChar = Game.GetInstance().home.logicMainChar;

        InitComponents();
    }

    /// <summary>
    /// Finds children by fixed paths under the content object. A path that is not found makes the
    /// .gameObject or GetComponent access fail, so the prefab layout must match these names.
    /// </summary>
    public void InitComponents()
    {
        // top
        layerVanguardFill = mContentObj.transform.FindChild("layer_vanguard/layer_vanguard_fill").gameObject;
        layerVanguardNull = mContentObj.transform.FindChild("layer_vanguard/layer_vanguard_null").gameObject;
        labelSkill = layerVanguardFill.transform.FindChild("label_skill").GetComponent<UILabel>();
        labelDesc = layerVanguardFill.transform.FindChild("label_desc").GetComponent<UILabel>();
        labelNull = layerVanguardNull.transform.FindChild("label_null").GetComponent<UILabel>();

        // The hero widget starts with null and -1 as its other arguments, and SetVanguardInfo
        // fills it later.
        heroWidget = new SUIHeroWidget(layerVanguardFill.transform.FindChild("block_vanguard").gameObject, null, -1);

        btnVanguard = layerVanguardFill.transform.FindChild("btn_vanguard").GetComponent<SUIImageButton>();
        btnVanguard.onBtnClick = OnClickVanguardBtn;

        // formation
        labelFormationName = mContentObj.transform.FindChild("layer_formation/label_name").GetComponent<UILabel>();
        labelFrontAttr = mContentObj.transform.FindChild("layer_formation/label_front").GetComponent<UILabel>();
        labelBackAttr = mContentObj.transform.FindChild("layer_formation/label_back").GetComponent<UILabel>();
        labelFormationLevel = mContentObj.transform.FindChild("layer_formation/block_formation/label_level").GetComponent<UILabel>();
        spFormationIcon = mContentObj.transform.FindChild("layer_formation/block_formation/sp_icon").GetComponent<UISprite>();
        btnFormation = mContentObj.transform.FindChild("layer_formation/btn_formation").GetComponent<SUIImageButton>();
        btnFormation.onBtnClick = OnClickFormationBtn;
        formationAdd = btnFormation.transform.FindChild("flag").gameObject;

    }

    /*content obj function*/

    public void OnContentFinish()
    {
        heroWidget = null;
    }

    // 刷新界面
    public bool OnContentRefresh()
    {
        return true;
    }

    // 显示界面
    public void OnContentShow()
    {
        // Clears the window's hero-selection flag, then refreshes both sections.
        Game.GetInstance().uiSetFormationWin.isInSelectHero = false;

        UpdateVanguardData();
        UpdateFormationData();
    }

    // 隐藏界面
    public void OnContentHideSelf()
    { }

    public void UpdateVanguardData()
    {
        // A null list leaves both layers as they were.
        if (null == mainChar.formationCharList)
        {
            return;
        }

        // With more than one member, the filled layer is shown and the first member with isLeader
        // fills it. With zero or one member, the empty layer and its text are shown instead. If no
        // member is a leader, the filled layer keeps its earlier contents.
        if (mainChar.formationCharList.Count > 1)
        {
            layerVanguardFill.SetActive(true);
            layerVanguardNull.SetActive(false);
        }
        else
        {
            layerVanguardFill.SetActive(false);

            labelNull.text = DataMngr.GetText("UITXT_FORMATION_WU_XIAN_FENG");
            layerVanguardNull.SetActive(true);
            return;
        }

        foreach (FormationChar member in Game.GetInstance().uiSetFormationWin.mainChar.formationCharList)
        {
            if (member.isLeader)
            {
                SetVanguardInfo(member);
                break;
            }
        }
    }

    public void UpdateFormationData()
    {
        SetFormationInfo();
        // The flag on the formation button follows the unread tip check for this type.
        formationAdd.SetActive(Game.GetInstance().home.logicMainChar.myUnreadTip.CheckUnreadTipByType(4));
    }

    private void SetVanguardInfo(FormationChar _data)
    {
        heroWidget.SetHeroInfo(_data);
        SkillTable.Template st = _data.character.charTemplate.leaderSkill;
        // Falls back to the no-skill text and an empty description when the template has no leader
        // skill.
        if (null != st)
        {
            labelSkill.text = string.Format(DataMngr.GetText("UITXT_FORWARD_SKILL"), st.name);
            labelDesc.text = st.skillDesc;
        }
        else
        {
            labelSkill.text = string.Format(DataMngr.GetText("UITXT_FORWARD_SKILL_NULL"));
            labelDesc.text = string.Empty;
        }
    }

    private void SetFormationInfo()
    {
        // Every field comes from the main character's current formation. The level selects the
        // LevelData, whose fields[0] fills the front label and fields[1] the back label.
        labelFormationName.text = Game.GetInstance().uiSetFormationWin.mainChar.currentFormation.formation.nameStr;
        labelFormationLevel.text = string.Format("Lv.{0}", Game.GetInstance().uiSetFormationWin.mainChar.currentFormation.level);

        spFormationIcon.spriteName = Game.GetInstance().uiSetFormationWin.mainChar.currentFormation.formation.iconResIndex;

        FormationTable.Template.LevelData levelData = Game.GetInstance().uiSetFormationWin.mainChar.currentFormation.formation.GetLevelData(Game.GetInstance().uiSetFormationWin.mainChar.currentFormation.level);
        labelFrontAttr.text = GetAttributeStr(levelData.fields[0], Game.GetInstance().uiSetFormationWin.mainChar.currentFormation.formation.valueType);
        labelBackAttr.text = GetAttributeStr(levelData.fields[1], Game.GetInstance().uiSetFormationWin.mainChar.currentFormation.formation.valueType);
    }

    private string GetAttributeStr(FormationTable.Template.FieldInfo attr, int valueType_)
    {
        // For valueType 0 the value is a fraction shown as a percentage, and any other type
        // truncates it to an int. Example: 0.25 with type 0 gives "name +25%", and 37.8 with type
        // 1 gives "name +37".
        string str = "{0} +{1}";
        string value = ((int)attr.effValue).ToString();
        if (valueType_ == 0)
        {
            value = string.Format("{0}%", attr.effValue * 100f);
        }

        string attrStr = string.Format(str, attr.effName, value);
        return attrStr;
    }

    private void OnClickVanguardBtn(GameObject _obj)
    {
        // Uses the same more-than-one rule as UpdateVanguardData, and otherwise shows the
        // no-vanguard text as a tip. Setting isSelectVanguard passes the choice to the formation
        // block.
        if (Game.GetInstance().uiSetFormationWin.mainChar.formationCharList.Count > 1)
        {
            Game.GetInstance().uiSetFormationWin.uiFormationBlock.isSelectVanguard = true;
        }
        else
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_FORMATION_WU_XIAN_FENG"));
        }
    }

    private void OnClickFormationBtn(GameObject _obj)
    {
        Game.GetInstance().uiFormationList.ShowWithDefaultContent();
    }
}
