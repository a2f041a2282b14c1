/*
 * Loads level reward rows keyed by prototypeID and by prototypeStr, each naming up to three
 * rewards by index string. OnBuild resolves each reward name into a DropsObjectTable template
 * through DataMngr.GetDropsObjectTemplate, nulls the raw reward strings, and replaces desc1 with
 * DataMngr.GetText's result. Unlike the other tables here, its OnBuild never returns false on a
 * missing reference.
 */
using System.Collections.Generic;


//!等级奖励数据
public class LevupRewardTable : DataTable
{
    //! 结构
    public class Template
    {
        public int prototypeID = -1;
        public string prototypeStr;

        public int level;
        public string reward1 = string.Empty;
        public string reward2 = string.Empty;
        public string reward3 = string.Empty;
        public string desc1 = string.Empty;
        public string goParam = string.Empty;

        /// <summary>
        /// Filled in OnBuild from reward1 to reward3; whatever the lookup returns for an empty or
        /// unmatched name is stored as it is.
        /// </summary>
        public DropsObjectTable.Template dropObj1;
        public DropsObjectTable.Template dropObj2;
        public DropsObjectTable.Template dropObj3;
    }

    Dictionary<int, Template> idDict;
    Dictionary<string, Template> strDict;

    //! 构造
    public LevupRewardTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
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

    protected override bool OnParseLine(int lineNum)
    {
        Template temp = new Template();

        temp.prototypeID = GetInt("编号", 0, true);
        temp.prototypeStr = GetString("索引", string.Empty, true);

        temp.level = GetInt("级别", 0, false);
        temp.reward1 = GetString("奖励1");
        temp.reward2 = GetString("奖励2");
        temp.reward3 = GetString("奖励3");
        temp.desc1 = GetString("描述1");
        // Defaults to null rather than an empty string, and is left untranslated by OnBuild.
        temp.goParam = GetString("前往", null, false);

        // Both keys are checked before any Add, so a repeated id or index string rejects the row
        // without changing either dictionary.
        if (idDict.ContainsKey(temp.prototypeID))
            return false;
        if (strDict.ContainsKey(temp.prototypeStr))
            return false;

        idDict.Add(temp.prototypeID, temp);
        strDict.Add(temp.prototypeStr, temp);

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        foreach (int key in idDict.Keys)
        {
            Template temp = idDict[key];

            temp.dropObj1 = DataMngr.GetDropsObjectTemplate(temp.reward1);
            // Each raw string is dropped once resolved, so after the build only dropObj1 to
            // dropObj3 hold the rewards.
            temp.reward1 = null;
            temp.dropObj2 = DataMngr.GetDropsObjectTemplate(temp.reward2);
            temp.reward2 = null;
            temp.dropObj3 = DataMngr.GetDropsObjectTemplate(temp.reward3);
            temp.reward3 = null;

            temp.desc1 = DataMngr.GetText(temp.desc1);
        }

        return true;
    }
}
