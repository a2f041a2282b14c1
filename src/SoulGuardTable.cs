/*
 * Parses rune definitions keyed by numeric id, keeping both an id dictionary and a file-order
 * list. In OnBuild the name, icon and effect index strings are swapped for the texts
 * DataMngr.GetText returns. A row whose attribute column is not an AttrModifyType value fails
 * parsing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// == 神符配置表
public class SoulGuardTable : DataTable
{
    private Dictionary<int, Template> idDict;
    private List<Template> listTemplate;

    public SoulGuardTable(string path) 
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
        listTemplate = new List<Template>();
    }

    //== 取得神符模板
    public Template GetTemplate(int type)
    {
        Template temp = null;
        if (idDict.TryGetValue(type, out temp))
        {
            return temp;
        }
        return null;
    }

    //== 取得所有神符模板
    public List<Template> GetFullList()
    {
        // Returns the live list, so callers see OnBuild's text replacements, and any change they
        // make alters the table itself.
        return listTemplate;
    }

    protected override bool OnParseLine(int lineNum)
    {
        //== 解析一行
        Template template = new Template();
        template.prototypeID = GetInt("编号", 0, true);
        template.quality = GetInt("品质", 0, true);
        template.attrIndex = GetString("属性", string.Empty, true);
        template.valuebase = GetInt("属性基础值", 0, true);
        template.valuemod = GetFloat("属性成长值", 0, true);
        template.name = GetString("名称索引", string.Empty, false);
        template.icon = GetString("图标", string.Empty, false);
        template.effactText = GetString("效果", string.Empty, false);

        try
        {
            // Enum.Parse accepts an AttrModifyType member name, matched case-sensitively, or a
            // number; an empty or unknown value throws and this row fails.
            template.attrType = (LogicDef.AttrModifyType)Enum.Parse(typeof(LogicDef.AttrModifyType), template.attrIndex);
        }
        catch (Exception)
        {
            return false;
        }

        // A repeated id makes Dictionary.Add throw, since no duplicate check runs first.
        idDict.Add(template.prototypeID, template);
 
        listTemplate.Add(template);

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        for (int i = 0; i < listTemplate.Count; i++)
        {
            Template temp = listTemplate[i];
            // After this loop the fields hold resolved text rather than index keys, so running
            // OnBuild again would look up texts by their own text.
            temp.name = DataMngr.GetText(temp.name);
            temp.icon = DataMngr.GetText(temp.icon);
            temp.effactText = DataMngr.GetText(temp.effactText);
        }

        return true;
    }

    public class Template
    {
        public int prototypeID;
        public int quality;
        public string attrIndex = string.Empty;
        public int valuebase;
        public float valuemod;
        public LogicDef.AttrModifyType attrType;
        public string name = string.Empty;
        public string icon = string.Empty;
        public string effactText = string.Empty;
    }
}
