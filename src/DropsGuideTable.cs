/*
 * Reads drop guide rows, keyed both by numeric id and by item key, each holding two parenthesised
 * mission lists kept as raw DataSets. OnBuild walks every row's two sets and collects the
 * MissionTable templates they name. It takes the first value of each group as the mission key.
 */
using System.Collections.Generic;

public class DropsGuideTable : DataTable
{
    public class Template
    {
        public int prototypeID = -1;
        public int purchaseType = -1;
        public string prototypeStr;
        /// <summary>
        /// Empty when the column is missing or blank. OnBuild consumes it, leaving its cursor at
        /// the end.
        /// </summary>
        public DataTable.DataSet missionsSet;
        public DataTable.DataSet trialsSet;
        public List<MissionTable.Template> missionsList = new List<MissionTable.Template>();
        public List<MissionTable.Template> trialsList = new List<MissionTable.Template>(); 

    }

    private Dictionary<int,Template> idDict;
    private Dictionary<string,Template> strDict;

    public DropsGuideTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
    }

    public Template GetTemplate(int prototypeID)
    {
        Template val = null;
        if (idDict.TryGetValue(prototypeID, out val))
        {
            return val;
        }
        return null;
    }

    public Template GetTemplate(string prototypeStr)
    {
        Template val = null;
        if (strDict.TryGetValue(prototypeStr, out val))
        {
            return val;
        }
        return null;
    }

    protected override bool OnParseLine(int lineNum)
    {
        Template temp = new Template();
        temp.prototypeID = GetInt("掉落引导编号", 0, true);
        temp.prototypeStr = GetString("物品索引", string.Empty, true);
        temp.purchaseType = GetInt("是否可购买", 0, true);

        temp.missionsSet = GetDataSet("掉落关卡列表", false);
        temp.trialsSet = GetDataSet("试炼关卡列表", false);

        // A repeated id or item key refuses the row, which ParseData reports and which ends the
        // load. All columns are read first, so a missing column is reported before a duplicate.
        if (idDict.ContainsKey(temp.prototypeID))
        {
            return false;
        }
        if (strDict.ContainsKey(temp.prototypeStr))
        {
            return false;
        }

        idDict.Add(temp.prototypeID, temp);
        strDict.Add(temp.prototypeStr, temp);
        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    /// <summary>
    /// Group keys that name no mission are skipped without failing the build. Each DataSet can be
    /// walked only once, so a second call adds nothing.
    /// </summary>
    public override bool OnBuild()
    {
        foreach (KeyValuePair<int, Template> pair in idDict)
        {
            Template temp = pair.Value;
            while (temp.missionsSet.NextValues())
            {
                MissionTable.Template mt = DataMngr.GetMissionTemplate(temp.missionsSet.GetString(0));
                if(mt != null)
                {
                    temp.missionsList.Add(mt);
                }         
            }
            while (temp.trialsSet.NextValues())
            {
                MissionTable.Template mt = DataMngr.GetMissionTemplate(temp.trialsSet.GetString(0));
                if (mt != null)
                {
                    temp.trialsList.Add(mt);
                }
            }   
        }
        return true;
    }
}
