/*
 * Loads level-prompt rows into Templates indexed three ways: by prototypeID, by prototypeStr and
 * by conditionLevel, so at most one row can exist per level. OnParseLine rejects a row that
 * repeats any of the three keys before adding it to any dictionary. OnBuild replaces desc1, desc2,
 * sysName and btnText with DataMngr.GetText's results and leaves picStr as parsed.
 */
using System.Collections.Generic;


//!等级提示数据
public class LevupGoTable : DataTable
{
    public const int CHARACTER_EVOLUTION = 15;   //! 英雄进阶

    //! 结构
    public class Template
    {
        public string prototypeStr;
        public int prototypeID = -1;

        public int conditionLevel = -1;
        public string desc1 = string.Empty;
        public string desc2 = string.Empty;
        public string sysName = string.Empty;
        public string btnText = string.Empty;
        public string picStr = string.Empty;
    }

    Dictionary<int, Template> idDict;
    Dictionary<string, Template> strDict;
    /// <summary>
    /// Keyed by conditionLevel, so two rows with the same level cannot both load, and this includes
    /// two rows that both fall back to the -1 default.
    /// </summary>
    Dictionary<int, Template> lvDict;

    //! 构造
    public LevupGoTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
        lvDict = new Dictionary<int, Template>();
    }

    //! Get
    public Template GetTemplate(int prototypeID)
    {
        Template temp = null;
        if (idDict.TryGetValue(prototypeID, out temp))
        {
            return temp;
        }
        return null;
    }
    public Template GetTemplate(string prototypeStr)
    {
        Template temp = null;
        if (strDict.TryGetValue(prototypeStr, out temp))
        {
            return temp;
        }

        return null;
    }
    /// <summary>
    /// Exact match only: a level that lies between two configured levels returns null rather than
    /// the nearest row.
    /// </summary>
    public Template GetTemplateByLv(int lv)
    {
        Template temp = null;
        if (lvDict.TryGetValue(lv, out temp))
        {
            return temp;
        }

        return null;
    }
    /// <summary>
    /// Returns a new list each call, so callers may change it without affecting the table; its
    /// order is the dictionary's enumeration order and is not guaranteed to follow ids or levels.
    /// </summary>
    public List<Template> GetAll()
    {
        return new List<Template>(strDict.Values);
    }

    protected override bool OnParseLine(int lineNum)
    {
        Template temp = new Template();

        temp.prototypeID = GetInt("编号", 0, true);
        temp.prototypeStr = GetString("索引", string.Empty, true);

        temp.conditionLevel = GetInt("条件级别", -1, false);
        temp.desc1 = GetString("文字描述1");
        temp.desc2 = GetString("文字描述2");
        temp.sysName = GetString("功能名称");
        temp.btnText = GetString("按钮文字");
        temp.picStr = GetString("图片");

        if (idDict.ContainsKey(temp.prototypeID))
            return false;
        if (strDict.ContainsKey(temp.prototypeStr))
            return false;
        if (lvDict.ContainsKey(temp.conditionLevel))
            return false;

        idDict.Add(temp.prototypeID, temp);
        strDict.Add(temp.prototypeStr, temp);
        lvDict.Add(temp.conditionLevel, temp);

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        // Assigning to fields inside the loop is allowed because only the Template objects change,
        // not the dictionary being enumerated.
        foreach (int key in idDict.Keys)
        {
            Template temp = idDict[key];

            temp.desc1 = DataMngr.GetText(temp.desc1);
            temp.desc2 = DataMngr.GetText(temp.desc2);
            temp.sysName = DataMngr.GetText(temp.sysName);
            temp.btnText = DataMngr.GetText(temp.btnText);
        }

        return true;
    }
}
