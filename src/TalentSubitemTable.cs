/*
 * Parses talent subitems and registers each one under both its numeric id and its string index,
 * rejecting rows whose id or index is already taken. OnBuild replaces the name and effect index
 * strings with looked-up texts. It also resolves the stored upgrade type number into a
 * TalentLevUpTable template through DataMngr. A row fails parsing on an unknown attribute name,
 * and the build stops at the first subitem whose upgrade type has no template.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// == 天赋小项表
public class TalentSubitemTable : DataTable
{
    private Dictionary<int, Template> idDict;
    private Dictionary<string, Template> strDict;

    public TalentSubitemTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
    }

    //== 取得小项模板
    public Template GetTemplate(int prototypeID)
    {
        Template template = null;
        if (idDict.TryGetValue(prototypeID, out template))
        {
            return template;
        }
        return null;
    }

    //== 取得小项模板    
    public Template GetTemplate(string prototypeStr)
    {
        Template template = null;
        if (strDict.TryGetValue(prototypeStr, out template))
        {
            return template;
        }
        return null;
    }

    protected override bool OnParseLine(int lineNum)
    {
        //== 解析一行
        Template template = new Template();
        template.prototypeID = GetInt("天赋项编号", -1, true);
        template.prototypeStr = GetString("天赋项索引", null, true);

        // == 读取各项数据
        template.name = GetString("名称索引", null, false);
        template.effactName = GetString("效果名称", null, false);
        template.effactDesc = GetString("效果描述", null, false);

        string attr = GetString("增强属性", string.Empty, false);
        // An empty attribute column leaves attrModifyType at the enum's default value; only a
        // non-empty unknown value fails the row.
        if (attr.Length > 0)
        {
            try
            {
                template.attrModifyType = (LogicDef.AttrModifyType)Enum.Parse(typeof(LogicDef.AttrModifyType), attr);
            }
            catch (Exception)
            {
                return false;
            }
        }

        // The column number is cast straight to SOLDER_TYPE with no check that it is a defined
        // member; 0 is passed as the default.
        template.increaseDamageSoldier = (LogicDef.SOLDER_TYPE)GetInt("克兵术", 0, false);
        template.reduceDamageSoldier = (LogicDef.SOLDER_TYPE)GetInt("御兵术", 0, false);
        template.upSkill = GetInt("增强技能", -1, false);

        template.baseValue = GetInt("初始值", 0, true);
        // Read as a float so fractional growth values in the table are kept.
        template.levValue = GetFloat("成长值", 0, true);

        // == 升级类型
        template._levUpTemplate = GetInt("升级类型", 0, true);

        // == 效验重复定义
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

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        // ==  查表确保相关索引合法性
        foreach (KeyValuePair<int, Template> kvp in idDict)
        {
            Template template = kvp.Value;

            template.name = DataMngr.GetText(template.name);
            template.effactName = DataMngr.GetText(template.effactName);
            template.effactDesc = DataMngr.GetText(template.effactDesc);
            template.levUpTemplate = DataMngr.GetTalentLevUpTemplate(template._levUpTemplate);
            if (template.levUpTemplate == null)
            {
                return false;
            } 
        }  


        return true;
    }

    public class Template
    {
        public int prototypeID = -1;                                // // 编号
        public string prototypeStr;                                       // // 索引
        public string name;                                               // // 名称
        public string effactName;                                         // // 效果名称
        public string effactDesc;                                         // // 效果描述
        public LogicDef.AttrModifyType attrModifyType;                                // // 增强属性
        public LogicDef.SOLDER_TYPE increaseDamageSoldier;        // // 克兵术
        public LogicDef.SOLDER_TYPE reduceDamageSoldier;          // // 御兵术
        public int upSkill = -1;                                            // // 增强技能
        public int baseValue;                                               // // 初始值
        public float levValue;                                              // // 成长值

        // == 升级模板
        public TalentLevUpTable.Template levUpTemplate;
        /// <summary>
        /// Upgrade type number as read from the table; levUpTemplate stays null until OnBuild
        /// resolves this entry.
        /// </summary>
        public int _levUpTemplate;             
    }
}
