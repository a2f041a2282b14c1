/*
 * A pop-up dialog for one hero already placed in the formation, opened through ShowWithCharacter.
 * OnDialogInit builds it from a prefab and caches its labels and buttons, and OnDialogShowSelf
 * fills them from selectedHeroData, which OnDialogHideSelf clears. Each of its four buttons passes
 * the hero or control to another window (the formation block, character view, hero list or talent
 * window) and then hides the dialog. The leave button is hidden for the main character, and the
 * talent button is shown only for it.
 */
using UnityEngine;

class SUISetFormationHeroDialog : SUIDialog
{
    /// <summary>
    /// The hero the dialog is showing. It is set before ShowSelf and set to null when the dialog
    /// hides.
    /// </summary>
    public FormationChar selectedHeroData = null;
    
    private LogicMainChar mainChar = null;

    private GameObject layerUpSkill = null;
    private GameObject layerBottomSkill = null;
    private UILabel labelName = null;
    private UILabel labelPower = null;
    /// <summary>
    /// These skill labels point at whichever layer FillSkillData filled last.
    /// </summary>
    private UILabel labelSkill = null;
    private UILabel labelSkillDesc = null;
    private UILabel labelSkillTitle = null;
    private UILabel labelLevel = null;
    private UISprite spIcon = null;
    private UISprite spFrame = null;
    private GameObject layerStar = null;

    private SUIImageButton btnLeave = null;
    private SUIImageButton btnChange = null;
    private SUIImageButton btnDetail = null;
    private SUIImageButton btnTalent = null;

    public SUISetFormationHeroDialog() 
        : base()
    {
    }

    public void ShowWithCharacter(FormationChar character)
    {
        // The hero is stored before ShowSelf because OnDialogShowSelf reads it.
        selectedHeroData = character;
        ShowSelf();
    }

    private void InitComponents()
    {
        Transform tf = wgInstance.transform;
        labelName = tf.FindChild("label_name").GetComponent<UILabel>();
        labelPower = tf.FindChild("label_power").GetComponent<UILabel>();
        layerUpSkill = tf.FindChild("layer_forward_skill").gameObject;
        layerBottomSkill = tf.FindChild("layer_xp_skill").gameObject;
        labelLevel = tf.FindChild("ui_hero_frame/label_level").GetComponent<UILabel>();
        spIcon = tf.FindChild("ui_hero_frame/sp_icon").GetComponent<UISprite>();
        spFrame = tf.FindChild("ui_hero_frame/sp_frame").GetComponent<UISprite>();
        layerStar = tf.FindChild("ui_hero_frame/layer_star").gameObject;

        btnLeave = tf.FindChild("btn_leave").GetComponent<SUIImageButton>();
        btnLeave.onBtnClick = OnClickRemoveBtn;

        btnChange = tf.FindChild("btn_change").GetComponent<SUIImageButton>();
        btnChange.onBtnClick = OnClickChangeBtn;

        btnDetail = tf.FindChild("btn_detail").GetComponent<SUIImageButton>();
        btnDetail.onBtnClick = OnClickDetailBtn;

        btnTalent = tf.FindChild("btn_talent").GetComponent<SUIImageButton>();
        btnTalent.onBtnClick = OnClickTalentBtn;
    }

    private void FillSkillData(GameObject _layer, SkillTable.Template _skill, string _title)
    {
        // A null skill returns early, leaving the layer hidden as OnDialogShowSelf left it.
        if (_skill == null)
        {
            return;
        }
        _layer.SetActive(true);
        labelSkill = _layer.transform.FindChild("label_skill").GetComponent<UILabel>();
        labelSkillDesc = _layer.transform.FindChild("label_desc").GetComponent<UILabel>();
        // The title is a format string whose {0} receives the skill name.
        labelSkill.text = string.Format(_title, _skill.name);
        labelSkillDesc.text = _skill.skillDesc;

        // The lower layer is placed below the upper one by the upper description's height plus 55.
        // For example, a description 40 high puts it 95 units lower.
        if (_layer == layerBottomSkill) 
        {
            UILabel upDesc = layerUpSkill.transform.FindChild("label_desc").GetComponent<UILabel>();

            float offSetSize = 55 + upDesc.height;
            Vector3 upLayerPos = layerUpSkill.transform.localPosition;
            Vector3 botLayerPos = new Vector3(upLayerPos.x, upLayerPos.y - offSetSize, upLayerPos.z);
            _layer.transform.localPosition = botLayerPos;
        }
    }

    #region 继承接口
    protected override bool OnDialogInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_set_formation/ui_Hero_dialog", parent))
        {
            return false;
        }

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_Hero_dialog]");
            return false;
        }

        //设置界面所在层
        mThisLayer = UI_LAYER_SPECIAL;
        // mainChar is cached for the main-character check in OnDialogShowSelf. InitComponents
        // reads wgInstance, so it runs only after the checks above succeed.
        mainChar = Game.GetInstance().home.logicMainChar;
        InitComponents();

        return true;
    }
    protected override void OnDialogFinish()
    {

    }
    protected override bool OnDialogRefresh()
    {
        return true;
    }
    protected override void OnDialogShowSelf()
    {
        // The main character has no leave button and is the only hero with a talent button.
        bool isMainChar = selectedHeroData.character.instanceID == mainChar.character.instanceID;
        btnLeave.gameObject.SetActive(!isMainChar);
        btnTalent.gameObject.SetActive(isMainChar);

        labelName.text = selectedHeroData.character.name;
        labelPower.text = selectedHeroData.character.fightScore.ToString();
        // Both skill layers start hidden, and FillSkillData shows only the ones it fills.
        layerUpSkill.SetActive(false);
        layerBottomSkill.SetActive(false);

        // With both skills, the top layer gets the leader skill and the bottom the xp skill. With
        // only a leader skill, it goes in the top layer. Otherwise the top shows the xp skill, if
        // there is one, under the xp title. In the last two cases the bottom layer stays hidden.
        if (selectedHeroData.character.charTemplate.leaderSkill != null && selectedHeroData.character.charTemplate.xpSkill != null)
        {
            FillSkillData(layerUpSkill, selectedHeroData.character.charTemplate.leaderSkill, DataMngr.GetText("UITXT_FORWARD_SKILL"));
            FillSkillData(layerBottomSkill, selectedHeroData.character.charTemplate.xpSkill, DataMngr.GetText("UITXT_XP_SKILL"));
        }
        else if(selectedHeroData.character.charTemplate.leaderSkill != null)
        {
            FillSkillData(layerUpSkill, selectedHeroData.character.charTemplate.leaderSkill, DataMngr.GetText("UITXT_FORWARD_SKILL"));
            FillSkillData(layerBottomSkill, null, DataMngr.GetText("UITXT_XP_SKILL"));
        }
        else
        {
            FillSkillData(layerUpSkill, selectedHeroData.character.charTemplate.xpSkill, DataMngr.GetText("UITXT_XP_SKILL"));
            FillSkillData(layerBottomSkill, null, DataMngr.GetText("UITXT_XP_SKILL"));
        }

        labelLevel.text = selectedHeroData.character.level.ToString();
        spIcon.spriteName = selectedHeroData.character.charTemplate.headID;
        SUITools.SetCharFrame(spFrame, selectedHeroData.character.charTemplate, false);
        SUITools.SetCharStar(layerStar, selectedHeroData.character.charTemplate, true);
        
    }
    protected override void OnDialogHideSelf()
    {
        selectedHeroData = null;
    }
    #endregion

    #region OnClick Event
    private void OnClickRemoveBtn(GameObject obj)
    {
        // Each handler uses selectedHeroData before calling HideSelf, since OnDialogHideSelf sets
        // it to null.
        Game.GetInstance().uiSetFormationWin.uiFormationBlock.RemoveHero(selectedHeroData);
        HideSelf();
    }
    private void OnClickDetailBtn(GameObject obj)
    {
        Game.GetInstance().uiCharacter.ShowWithChar(selectedHeroData.character);
        HideSelf();
    }
    private void OnClickChangeBtn(GameObject obj)
    {
        
        // Opens the formation window's hero list view, then hides this dialog.
        Game.GetInstance().uiSetFormationWin.SwitchToHeroList();
        HideSelf();
    }

    private void OnClickTalentBtn(GameObject obj)
    {
        Game.GetInstance().uiMainCharTalent.ShowSelf();
        HideSelf();
    }
    #endregion
}
