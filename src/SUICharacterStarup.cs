/*
 * Fills a hero's star-up panel from its templates and sends the star-up request. The constructor
 * looks up every child widget once and wires the button to OnStarUp. OnShow forwards to
 * UpdateData, which writes the name, level, icon, frame and stars. If the template has no
 * evolution data, UpdateData shows the max-star hint. Otherwise it shows the soul cost and what
 * the next star template adds: a matching master attribute and one new skill or XP gain.
 * UpdateData also stores the hero and the self flag, which OnStarUp later uses to record the old
 * data and request evolution.
 */
using System.Collections.Generic;
using Elvaro.Proto;
using UnityEngine;

/// <summary>
/// 角色 升星 界面
/// </summary>
class SUICharacterStarup : Observer
{
    //内容对象
    private GameObject mContentObj;

    //星星层
    private GameObject layerStar;

    //名字
    private UILabel labelName;

    //等级
    private UILabel labelLevel;

    //头像
    private UISprite spIcon;

    //头像框
    private UISprite spFrame;

    //消耗层
    private GameObject layerConsume;

    //已满星提示
    private UILabel labelMax;

    //升星按钮
    public SUIImageButton btnStarUp;

    //奖励层
    private GameObject layerAdd;

    //新技能层
    private GameObject layerSkillNew;

    //技能名
    private UILabel labelSkillName;

    //技能描述
    private UILabel labelSkillDesc;

    //军师技能名
    private UILabel labelMasterName;

    //军师技能描述
    private UILabel labelMasterDesc;

    //框的最大数量
    private int maxFrameCount = 5;

    /// <summary>
    /// Hero from the last UpdateData call that had evolution data. OnStarUp sends its instance ID.
    /// </summary>
    private LogicChar mChar;


    /// <summary>
    /// Holds one widget per consume slot, item_0 to item_4, built in the constructor. Only slot 0
    /// ever carries a cost.
    /// </summary>
    private List<SUISoulConsumeWidget> mConsumeFrameList;

    //是否是自己的数据
    private bool isSelf;

    //*********************************************************************
    //construct && destructor
    
    public SUICharacterStarup(GameObject contentObj_)
    {
        mContentObj = contentObj_;

        Transform content = mContentObj.transform.FindChild("content");

        //星级按钮
        btnStarUp = mContentObj.transform.FindChild("btn_starUp").gameObject.GetComponent<SUIImageButton>();

        // The button is hooked once here. Whether it is visible is decided per hero in UpdateData.
        btnStarUp.onBtnClick = OnStarUp;

        //名字
        labelName = content.FindChild("label_name").gameObject.GetComponent<UILabel>();

        //头
        Transform head = content.FindChild("layer_head");

        //等级
        labelLevel = head.FindChild("label_lv").gameObject.GetComponent<UILabel>();

        //头像
        spIcon = head.FindChild("sp_icon").gameObject.GetComponent<UISprite>();

        //框
        spFrame = head.FindChild("sp_frame").gameObject.GetComponent<UISprite>();

        layerStar = head.FindChild("layer_star").gameObject;

        //加成层
        layerAdd = content.FindChild("layer_add_skill").gameObject;

        //步法技能名称
        labelMasterName = layerAdd.transform.FindChild("label_master_name").gameObject.GetComponent<UILabel>();

        //步法技能描述
        labelMasterDesc = layerAdd.transform.FindChild("label_master_des").gameObject.GetComponent<UILabel>();

        //新技能层
        layerSkillNew = content.FindChild("layer_add_skill/layer_new_skill").gameObject;

        //技能名称
        labelSkillName = layerSkillNew.transform.FindChild("label_skill_name").gameObject.GetComponent<UILabel>();

        //技能描述
        labelSkillDesc = layerSkillNew.transform.FindChild("label_skill_des").gameObject.GetComponent<UILabel>();
        
        //消耗层
        layerConsume = content.FindChild("layer_consum").gameObject;

        mConsumeFrameList = new List<SUISoulConsumeWidget>();

        for (int i = 0; i < maxFrameCount; i++)
        {
            // Children must be named item_0 up to item_4. A missing one makes FindChild return
            // null and the constructor throw.
            GameObject item = layerConsume.transform.FindChild(string.Format("item_{0}", i)).gameObject;
            SUISoulConsumeWidget widget = new SUISoulConsumeWidget(item);
            mConsumeFrameList.Add(widget);
        }

        //已满星提示
        labelMax = content.FindChild("label_max").gameObject.GetComponent<UILabel>();
    }

    /// <summary>
    /// 结束
    /// </summary>
    public void OnFinish()
    {
        // Drops the content object and the consume widget list. UpdateData must not run after
        // this, since it iterates mConsumeFrameList.
        mContentObj = null;

        mConsumeFrameList.Clear();
        mConsumeFrameList = null;
    }

    //*********************************************************************
    //public method

    /// <summary>
    /// 显示新数据
    /// </summary>
    /// <param name="char_"></param>
    public void OnShow(LogicChar char_,  bool isSelf_)
    {
        UpdateData(char_,isSelf_);
    }

    /// <summary>
    /// 更新数据
    /// </summary>
    /// <param name="char_"></param>
    public void UpdateData(LogicChar char_, bool isSelf_)
    {
        labelLevel.text = char_.level.ToString();
        labelName.text = char_.charTemplate.name;

        //显示 头像
        spIcon.spriteName = char_.charTemplate.headID;

        //显示 框
        SUITools.SetCharFrame(spFrame, char_.charTemplate, false);

        //星级显示
        SUITools.SetCharStar(layerStar, char_.charTemplate, true);
        
        // Both skill layers start hidden and are reopened only on the evolution path below, so a
        // max-star hero shows neither.
        layerAdd.SetActive(false);
        layerSkillNew.SetActive(false);


        //提示层
        CharacterEvolutionTable.Template evoData = char_.charTemplate.characterEvolution;
        // No evolution data means the hero is at its top star: hide the button and the cost, and
        // show the max hint. The method returns before isSelf and mChar are stored, so they keep
        // their values from the last hero that had evolution data.
        if (null == evoData)
        {
            btnStarUp.gameObject.SetActive(false);
            labelMax.gameObject.SetActive(true);

            layerConsume.SetActive(false);
            return;
        }

        isSelf = isSelf_;
        mChar = char_;


        // The button appears only for the player's own hero. Another player's hero shows its costs
        // without it.
        btnStarUp.gameObject.SetActive(isSelf);
        labelMax.gameObject.SetActive(false);
        layerConsume.SetActive(true);

        layerAdd.SetActive(true);

        for (int i = 0; i < mConsumeFrameList.Count; i++)
        {
            SUISoulConsumeWidget item = mConsumeFrameList[i];

            // Only the first slot shows the soul item and amount from the evolution data. The
            // other four are cleared with null and 0.
            if (i == 0)
            {
                item.UpdateData(evoData.consumeSoul, evoData.consumeSoulAmount);
            }
            else
            {
                item.UpdateData(null, 0);
            }
        }

        // nextTemplate is the hero template after this star-up. Its fields are read below without
        // a null check.
        CharTable.Template nextTemplate = evoData.characterTamplete;


        //军师技能加成
        MasterTable.MasterAttrInfo masterInfo = null;

        // Picks the first master attribute whose enable star equals the next template's star. With
        // attributes enabling at stars 2, 3 and 4 and a next star of 3, the second one is shown.
        // If none matches, a fallback name is shown and the description is emptied.
        if (nextTemplate.masterTemplate != null)
        {
            for (int i = 0; i < nextTemplate.masterTemplate.attrList.Count; i++)
            {
                MasterTable.MasterAttrInfo temp = nextTemplate.masterTemplate.attrList[i];
                if (temp.enableStar == nextTemplate.star)
                {
                    masterInfo = temp;
                    break;
                }
            }
        }

        if(masterInfo != null)
        {
            labelMasterName.text = masterInfo.attrTemplate.name;
            labelMasterDesc.text = masterInfo.attrTemplate.description;
        }
        else
        {
            labelMasterName.text = DataMngr.GetText("UITXT_FORWARD_SKILL_NULL");
            labelMasterDesc.text = string.Empty;
        }

        // Only one gain is shown, checked in this order: default skill, XP skill, leader skill,
        // then a higher XP value. A skill counts as new when the current template has none or has
        // a different prototypeID. If nothing applies, the layer stays hidden.
        if (nextTemplate.defaultSkill != null && (char_.charTemplate.defaultSkill == null || char_.charTemplate.defaultSkill.prototypeID != nextTemplate.defaultSkill.prototypeID))
        {
            layerSkillNew.SetActive(true);
            labelSkillName.text = string.Format(DataMngr.GetText("UITXT_DEFAULT_SKILL"),nextTemplate.defaultSkill.name);
            labelSkillDesc.text = nextTemplate.defaultSkill.skillDesc;
        }
        else if (nextTemplate.xpSkill != null && (char_.charTemplate.xpSkill == null || char_.charTemplate.xpSkill.prototypeID != nextTemplate.xpSkill.prototypeID))
        {
            layerSkillNew.SetActive(true);
            labelSkillName.text = string.Format(DataMngr.GetText("UITXT_XP_SKILL"), nextTemplate.xpSkill.name);
            labelSkillDesc.text = nextTemplate.xpSkill.skillDesc;
        }
        else if (nextTemplate.leaderSkill != null && (char_.charTemplate.leaderSkill == null || char_.charTemplate.leaderSkill.prototypeID != nextTemplate.leaderSkill.prototypeID))
        {
            layerSkillNew.SetActive(true);
            labelSkillName.text = string.Format(DataMngr.GetText("UITXT_FORWARD_SKILL"), nextTemplate.leaderSkill.name);
            labelSkillDesc.text = nextTemplate.leaderSkill.skillDesc;
        }
        else if (char_.charTemplate.xpValue < nextTemplate.xpValue)
        {
            layerSkillNew.SetActive(true);
            // Shows the XP increase. For example, a current value of 120 and a next value of 150
            // give the attribute text followed by +30.
            labelSkillName.text = string.Format("{0}+{1}", DataMngr.GetText("UITXT_ATTRIBUTE_XP"), nextTemplate.xpValue - char_.charTemplate.xpValue);
            labelSkillDesc.text = string.Empty;
        }
    }

    //*********************************************************************
    //private method

    /// <summary>
    /// 升星被点击
    /// </summary>
    /// <param name="eventObj"></param>
    private void OnStarUp(GameObject eventObj)
    {
        //发送请求
        SUIWaiting.GetInstance().ShowSelf();

        //记录老数据，用于升星成功时弹框比较用
        Game.GetInstance().uiCharacter.mCharacterStarUpDialog.SetDataOld(mChar);

        //升级武将  
        UILogic.GetInstance().CharacterEvolution(mChar.instanceID);
    }
}
