/*
 * Loads character definitions and indexes each one by number and by string key. When 同名武将 is set,
 * the character also joins a list shared by every character carrying that same value. OnParseLine
 * stores raw values plus the keys of related skill, evolution, hero soul, talent and master rows.
 * OnBuild then resolves those keys through DataMngr into templates and text, clearing several of
 * the consumed keys. A failed required lookup stops the build with false, leaving templates
 * already visited resolved and the rest untouched.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharTable : DataTable
{
    public class Template
    {
        public int prototypeID = -1;
        public string prototypeStr;
        /// <summary>
        /// Grouping key: characters with the same non-empty value end up together in one
        /// uniqueIndexDict list.
        /// </summary>
        public string uniqueIndex;
        public string headID = string.Empty;
        public string name;
        public int characterType = -1;
        public int soldierType = -1;
        public SkillTable.Template defaultSkill;
        public SkillTable.Template xpSkill;
        public SkillTable.Template leaderSkill;
        public string charModel;
        public string friendModel;
        public string weaponModel;
        public string weaponAttachPoint;
        public string weapon1Model;
        public string weapon1AttachPoint;
        public int quality;
        public string textureInCharList;
        public string description = string.Empty;
        public string shortDesc = string.Empty;
        public int country;
        public int star;
        public int expType;
        public int xpValue;
        public int strengthValue;
        public float strengthUpFactor;
        public int intellValue;
        public float intellUpFactor;
        public int strongValue;
        public float strongUpFactor;
        public int soulNumOfOverLev;
        public HeroSoulTable.Template heroSoul;
        public CharacterEvolutionTable.Template characterEvolution;
        public int maxLevel;
        public int levelNpc;
        public YuanfenTable.Template yuanfenTemplate;
        public TalentTable.Template talentTemplate;
        public MasterTable.Template masterTemplate;
        public int charTableType = -1;
        public string _nameIndex;
        public string _defaultSkillPrototype;
        public string _xpSkillPrototype;
        public string _leaderSkillPrototype;
        public string _heroSoulPrototype;
        public string _evolution;
        public string _talentTemplate;
        public string _masterTemplate;
        /// <summary>
        /// Raw 图鉴显示 value, kept as a string with "FALSE" as the fallback.
        /// </summary>
        public string charFlagStr;
    }

    private Dictionary<int, Template> idDict;
    private Dictionary<string, Template> strDict;
    /// <summary>
    /// Each list is created the first time its key is seen and gains entries in row order.
    /// </summary>
    private Dictionary<string, List<Template>> uniqueIndexDict;
    public CharTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
        uniqueIndexDict = new Dictionary<string, List<Template>>();
    }

    public CharTable(string[] paths)
        : base(paths)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
        uniqueIndexDict = new Dictionary<string, List<Template>>();
    }

    /// <summary>
    /// Returns the live dictionary itself, so changes made by a caller alter the table.
    /// </summary>
    public Dictionary<int, Template> GetAllCharTemplate()
    {
        return idDict;
    }

    public Template GetTemplate(int prototypeID)
    {
        Template template = null;
        if (idDict.TryGetValue(prototypeID, out template))
        {
            return template;
        }

        return null;
    }

    public Template GetTemplate(string prototypeStr)
    {
        Template template = null;
        if (strDict.TryGetValue(prototypeStr, out template))
        {
            return template;
        }

        return null;
    }

    /// <summary>
    /// Returns null for a value that no row used, including the empty string, since empty values
    /// are never grouped.
    /// </summary>
    public List<Template> GetTemplateByUniqueIndex(string uniqueIndex)
    {
        List<Template> l = null;
        if (uniqueIndexDict.TryGetValue(uniqueIndex, out l))
        {
            return l;
        }
        return null;
    }

    protected override bool OnParseLine(int lineNum)
    {
        var template = new Template();
        template.prototypeID = GetInt("编号", -1, true);
        template.prototypeStr = GetString("武将索引", string.Empty, true);
        template.uniqueIndex = GetString("同名武将", string.Empty, false);
        template.headID = GetString("头像ID", "head_cao_ren", false);
        template._nameIndex = GetString("名称索引", string.Empty, false);
        template.characterType = GetInt("将型", 0, true);
        template.soldierType = GetInt("兵种", -1, true);
        template._defaultSkillPrototype = GetString("普通技", string.Empty, true);
        template._xpSkillPrototype = GetString("武将技", string.Empty, false);
        template._leaderSkillPrototype = GetString("领导技", string.Empty, false);
        // Model and attach point names are lowercased at load, so these fields hold lowercase text
        // whatever case the row used.
        template.charModel = GetString("角色模型", string.Empty, false).ToLower();
        template.friendModel = GetString("小伙伴模型", string.Empty, false).ToLower();
        template.weaponModel = GetString("武器模型", string.Empty, false).ToLower();
        template.weaponAttachPoint = GetString("默认武器挂接位置", string.Empty, false).ToLower();
        template.weapon1Model = GetString("副手武器模型", string.Empty, false).ToLower();
        template.weapon1AttachPoint = GetString("默认副手武器挂接位置", string.Empty, false).ToLower();
        template.quality = GetInt("品质", 0, true);
        template.description = GetString("描述索引", string.Empty, false);
        template.shortDesc = GetString("简介索引", string.Empty, false);
        template.country = GetInt("国家", 0, true);
        template.star = GetInt("星阶", 0, true);
        // Stored one below the column value: 1 becomes 0, and the fallback 0 becomes -1.
        var expType = GetInt("升级类型", 0, true) - 1;
        template.expType = expType;
        template.textureInCharList = GetString("角色列表贴图", string.Empty, false);
        template.xpValue = GetInt("初始怒气", 0, false);
        template.strengthValue = GetInt("武力", 0, false);
        template.strengthUpFactor = GetFloat("武力成长", 0f, false);
        template.intellValue = GetInt("智力", 0, false);
        template.intellUpFactor = GetFloat("智力成长", 0f, false);
        template.strongValue = GetInt("体力", 0, false);
        template.strongUpFactor = GetFloat("体力成长", 0f, false);
        template.soulNumOfOverLev = GetInt("突破需求魂数", 0, false);
        template._heroSoulPrototype = GetString("将魂索引", string.Empty, false);
        // The fallback here is null rather than empty, so a row without 进阶索引 passes null to the
        // evolution lookup in OnBuild.
        template._evolution = GetString("进阶索引", null, false);
        template.maxLevel = GetInt("等级上限", 0, true);
        template.levelNpc = GetInt("等级", 1, false);
        template._talentTemplate = GetString("天赋索引", string.Empty, false);
        template._masterTemplate = GetString("专精索引", string.Empty, false);
        template.charTableType = GetInt("武将类型", -1, true);
        template.charFlagStr = GetString("图鉴显示", "FALSE", true);
		
		// A repeated number or key makes the row fail before any index is updated.
		if (idDict.ContainsKey(template.prototypeID)) 
		{
			return false;
		}
		
		if (strDict.ContainsKey(template.prototypeStr))
		{
			return false;
		}
		
		idDict.Add(template.prototypeID, template);
		strDict.Add(template.prototypeStr, template);
        // Rows with an empty 同名武将 value are left out of the grouping.
        if (template.uniqueIndex.Length > 0)
        {
            List<Template> l = null;
            if (!uniqueIndexDict.TryGetValue(template.uniqueIndex, out l))
            {
                l = new List<Template>();
                uniqueIndexDict.Add(template.uniqueIndex, l);
            }
            l.Add(template);
        }

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        // Fetched once and shared as the name of every character that has no name key.
        string kUnknownName = DataMngr.GetText("名字_怪通用");
        // Templates are visited in dictionary order, so when several are broken, that order
        // decides which one reports the error.
        foreach (var pair in idDict)
        {
            var template = pair.Value;

            SkillTable.Template defaultSkillTemplate = null;
            defaultSkillTemplate = DataMngr.GetSkillTemplate(template._defaultSkillPrototype);
            // An empty skill key is allowed and leaves the skill null, but a non-empty key that
            // does not resolve fails the build. The same rule holds for the xp and leader skills
            // below.
            if (defaultSkillTemplate == null && template._defaultSkillPrototype.Length > 0)
            {
                Debug.LogError("<" + template.prototypeStr + "> not found default skill");
                return false;
            }
            template.defaultSkill = defaultSkillTemplate;
            // After the key is cleared, only defaultSkill is usable. The same holds for the xp
            // skill, leader skill, name and hero soul keys cleared below.
            template._defaultSkillPrototype = null;

            SkillTable.Template xpSkillTemplate = null;
            xpSkillTemplate = DataMngr.GetSkillTemplate(template._xpSkillPrototype);
            if (xpSkillTemplate == null && template._xpSkillPrototype.Length > 0)
            {
                Debug.LogError("<" + template.prototypeStr + "> not found xp skill");
                return false;
            }
            template.xpSkill = xpSkillTemplate;
            template._xpSkillPrototype = null;

            SkillTable.Template leaderSkillTemplate = null;
            leaderSkillTemplate = DataMngr.GetSkillTemplate(template._leaderSkillPrototype);
            if (leaderSkillTemplate == null && template._leaderSkillPrototype.Length > 0)
            {
                Debug.LogError("<" + template.prototypeStr + "> not found leader skill");
                return false;
            }
            template.leaderSkill = leaderSkillTemplate;
            template._leaderSkillPrototype = null;

            if (template._nameIndex.Length > 0)
            {
                template.name = DataMngr.GetText(template._nameIndex);
                // A name key whose text comes back empty counts as missing and fails the build.
                if (template.name.Length <= 0)
                {
                    Debug.LogError("<" + template.prototypeStr + "> not found char name");
                    return false;
                }
            }
            else
            {
                template.name = kUnknownName;
            }

            CharacterEvolutionTable.Template characterEvolutionTemplate = null;

            characterEvolutionTemplate = DataMngr.GetCharacterEvolutionTemlate(template._evolution);

            // characterEvolution is assigned only on a non-null result, so otherwise it keeps its
            // earlier value.
            if (characterEvolutionTemplate != null)
            {
                template.characterEvolution = characterEvolutionTemplate;
            }
            
            template._nameIndex = null;
            // Unlike the skills, the hero soul gets whatever GetHeroSoulTemplate returns, and no
            // result fails the build.
            template.heroSoul = DataMngr.GetHeroSoulTemplate(template._heroSoulPrototype);
            template._heroSoulPrototype = null;

            // description and shortDesc change here from text keys to the text itself.
            template.description = DataMngr.GetText(template.description);
            template.shortDesc = DataMngr.GetText(template.shortDesc);

            // Talent and master keys are optional, but a non-empty key that does not resolve
            // returns false without any log message.
            if (template._talentTemplate.Length > 0)
            {
                TalentTable.Template tt
                    = DataMngr.GetTalentTemplate(template._talentTemplate);
                if (tt == null)
                {
                    return false;
                }
                template.talentTemplate = tt;
            }

            if (template._masterTemplate.Length > 0)
            {
                MasterTable.Template tm
                    = DataMngr.GetMasterTemplate(template._masterTemplate);
                if (tm == null)
                {
                    return false;
                }
                template.masterTemplate = tm;
            }
        }
        return true;
    }
}
