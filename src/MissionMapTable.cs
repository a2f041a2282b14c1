/*
 * Builds mission maps from rows in which each row supplies one difficulty of a map. Rows sharing a
 * 副本编号 merge into a single Template, which is created on the first such row and appended to
 * templateList in file order. OnLoadComplete links each map to the one before it in that order.
 * OnBuild, through relateTable, fills each present difficulty's texts, resolves its mission names
 * into MissionTable templates while skipping unknown ones, and resolves its clear reward. Neither
 * phase fails on a missing reference.
 */
using UnityEngine;
using System.Collections.Generic;


//!副本地图数据表
public class MissionMapTable : DataTable
{
    /// <summary>
    /// Number of 关卡N columns read per row, from 关卡1 to 关卡20.
    /// </summary>
    public const int MAX_MISSION_PER_MAP = 20;    //!一张地图最多含有二十个关卡

    //!难度定义
    public class Difficulty
    {
        public List<MissionTable.Template> missionList;
        public string mapResIndex;
        public string title;
        public string suggest;
        public DropsObjectTable.Template reward;

        /// <summary>
        /// Raw names collected while parsing; relateTable turns them into missionList, title,
        /// suggest and reward, and clears _reward afterwards.
        /// </summary>
        public List<string> _prototypeList;
        public string _titleIndex;
        public string _suggestIndex;
        public string _reward;

        public Difficulty()
        {
            missionList = new List<MissionTable.Template>();
            _prototypeList = new List<string>();
        }
    }

    //!模板定义
    public class Template
    {
        public int prototypeID = -1;
        public string prototypeStr;
        public MissionMapTable.Template prevMap; //! OnBuild
        /// <summary>
        /// Position in templateList, fixed when the map's first row is parsed, so
        /// GetTemplateByIndex(index) returns this map.
        /// </summary>
        public int index;            //!在列表中的位置, OnBuild

        public Difficulty diffNormal;
        public Difficulty diffNightmare;
        public Difficulty diffHell;
        public Difficulty diffInferno;

        public Difficulty GetDfTemplate(int dfID)
        {
            switch (dfID)
            {
                case LogicDef.MISSION_DIFFICULTY_NORMAL: return diffNormal;
                case LogicDef.MISSION_DIFFICULTY_NIGHTMARE: return diffNightmare;
                case LogicDef.MISSION_DIFFICULTY_HELL: return diffHell;
                case LogicDef.MISSION_DIFFICULTY_INFERNO: return diffInferno;
                default: break;
            }
            return null;
        }
        /// <summary>
        /// Counts by the highest filled slot, not by how many slots are set: a map with only normal
        /// and hell rows reports 3.
        /// </summary>
        public int GetDifficultyCount()
        {
            if (diffInferno != null)
                return 4;
            if (diffHell != null)
                return 3;
            if (diffNightmare != null)
                return 2;
            return 1;
        }
    }

    List<MissionMapTable.Template> templateList;
    Dictionary<int, MissionMapTable.Template> idDict;
    Dictionary<string, MissionMapTable.Template> strDict;

    public MissionMapTable(string path)
        : base(path)
    {
        templateList = new List<MissionMapTable.Template>();
        idDict = new Dictionary<int, MissionMapTable.Template>();
        strDict = new Dictionary<string, MissionMapTable.Template>();
    }

    public MissionMapTable.Template GetTemplate(int prototypeID)
    {
        MissionMapTable.Template temp = null;
        if (!idDict.TryGetValue(prototypeID, out temp))
        {
            return null;
        }
        return temp;
    }
    public MissionMapTable.Template GetTemplate(string prototypeStr)
    {
        MissionMapTable.Template temp = null;
        if (!strDict.TryGetValue(prototypeStr, out temp))
        {
            return null;
        }
        return temp;
    }
    public MissionMapTable.Template GetTemplateByIndex(int index)
    {
        // Returns null for any index at or past the end of the list.
        if (index >= templateList.Count)
        {
            return null;
        }

        return templateList[index];
    }
    public int GetTemplateCount()
    {
        return templateList.Count;
    }

    protected override bool OnParseLine(int lineNum)
    {
        int tempPrototypeID = GetInt("副本编号", -1, true);   // ID

        //首先检查该副本地图是否已经存在于预设中
        MissionMapTable.Template newTemp = null;
        // Later rows for an existing map reuse it without reading their 副本索引 column, so only the
        // first row's index string names the map.
        if (!idDict.TryGetValue(tempPrototypeID, out newTemp))
        {
            //如果不存在则添加至列表
            newTemp = new MissionMapTable.Template();
            newTemp.prototypeID = tempPrototypeID;
            newTemp.prototypeStr = GetString("副本索引", string.Empty, true);
            newTemp.index = templateList.Count;

            templateList.Add(newTemp);

            idDict.Add(newTemp.prototypeID, newTemp);
            // If a different 副本编号 uses an index string that is already taken, Dictionary.Add
            // throws ArgumentException.
            strDict.Add(newTemp.prototypeStr, newTemp);
        }

        // 解析难度
        MissionMapTable.Difficulty diff = new Difficulty();
        diff.mapResIndex = GetString("地图资源");   //地图索引
        diff._titleIndex = GetString("地图标题索引");
        diff._suggestIndex = GetString("标题备注索引");   //备注

        diff._reward = GetString("通关奖励");		//!通关掉落列表

        for (int j = 0; j < MAX_MISSION_PER_MAP; ++j)
        {
            //根据关卡索引获取关卡数据，根据难易程度存储
            string curMissionColumn = "关卡" + (j + 1).ToString();
            string missionStrTemp = GetString(curMissionColumn);
            // Empty mission columns are skipped instead of ending the scan, so if 关卡3 is empty and
            // 关卡4 is set, 关卡4 is still kept.
            if (missionStrTemp.Length > 0)
            {
                diff._prototypeList.Add(missionStrTemp);
            }
        }

        string difficultyStr = GetString("模式", string.Empty, true);   //模式类型
        // A mode string other than these four leaves the parsed difficulty unattached, and a
        // repeated mode for the same map replaces the earlier one.
        if (difficultyStr == "普通")
        {
            newTemp.diffNormal = diff;
        }
        else if (difficultyStr == "噩梦")
        {
            newTemp.diffNightmare = diff;
        }
        else if (difficultyStr == "地狱")
        {
            newTemp.diffHell = diff;
        }
        else if (difficultyStr == "炼狱")
        {
            newTemp.diffInferno = diff;
        }

        return true;
    }

    protected override bool OnLoadComplete()
    {
        // prevMap follows the file order of each map's first row, not prototypeID, and the first
        // map keeps prevMap null.
        for (int i = 0; i < templateList.Count; ++i)
        {
            MissionMapTable.Template temp = templateList[i];

            if (i > 0)
            {
                MissionMapTable.Template prevMap = templateList[i - 1];
                temp.prevMap = prevMap;
            }
        }
        return true;
    }

    public override bool OnBuild()
    {
        foreach (MissionMapTable.Template temp in templateList)
        {
            relateTable(temp.diffNormal);
            relateTable(temp.diffNightmare);
            relateTable(temp.diffHell);
            relateTable(temp.diffInferno);
        }
        return true;
    }

    private void relateTable(MissionMapTable.Difficulty diff)
    {
        // A map holds only the difficulties its rows supplied, so absent slots are skipped here.
        if (diff == null)
        {
            return;
        }

        diff.title = DataMngr.GetText(diff._titleIndex);
        diff.suggest = DataMngr.GetText(diff._suggestIndex);

        foreach (string missionStr in diff._prototypeList)
        {
            MissionTable.Template missionTemp = DataMngr.GetMissionTemplate(missionStr);
            // Unknown mission names are dropped without an error, so missionList can be shorter
            // than _prototypeList.
            if (missionTemp != null)
            {
                diff.missionList.Add(missionTemp);
            }
        }

        // An empty reward name leaves reward null.
        if (diff._reward.Length > 0)
        {
            diff.reward = DataMngr.GetDropsObjectTemplate(diff._reward);
        }
        diff._reward = null;
    }
}
