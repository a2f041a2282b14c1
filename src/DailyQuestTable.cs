/*
 * Loads daily quest definitions, indexing each row by number in dataDict and by string key in
 * dataIdxDict. OnBuild then attaches each quest's reward drop template and swaps the name,
 * description and icon keys for text from DataMngr.
 */
using System.Collections.Generic;
using UnityEngine;

public class DailyQuestTable : DataTable
{
    public class Template
    {
        public int prototypeID = -1;
        public string prototypeStr;
        public int objectType;
        public int objectNum;
        /// <summary>
        /// Drop key for the reward; OnBuild resolves it into dropTemplate.
        /// </summary>
        public string rewardIndex = string.Empty;
        public int rewardNum;
        public int order;
        public string name = string.Empty;
        public string icon = string.Empty;
        public string desc = string.Empty;
        public string gotoIdx = string.Empty;
        public DropsObjectTable.Template dropTemplate;
        public int gotoLevel;
    }

    private Dictionary<int, Template> dataDict;
    private Dictionary<string, Template> dataIdxDict;

    public DailyQuestTable(string path)
        : base(path)
    {
        dataDict = new Dictionary<int, Template>();
        dataIdxDict = new Dictionary<string, Template>();
    }

    /// <summary>
    /// Both lookups return null on a miss rather than throwing.
    /// </summary>
    public Template GetTemplate(int protoID)
    {
        Template template = null;
        if (dataDict.TryGetValue(protoID, out template))
        {
            return template;
        }

        return null;
    }

    public Template GetTemplate(string protoIdx)
    {
        Template template = null;
        if (dataIdxDict.TryGetValue(protoIdx, out template))
        {
            return template;
        }

        return null;
    }

    /// <summary>
    /// Returns the live numeric index, not a copy.
    /// </summary>
    public Dictionary<int, Template> GetFullDict()
    {
        return dataDict;
    }

    protected override bool OnParseLine(int lineNum)
    {
        var newTemplate = new Template();
        newTemplate.prototypeID = GetInt("编号", 0, true);
        newTemplate.prototypeStr = GetString("索引", string.Empty, true);
        newTemplate.objectType = GetInt("目标类别", 0, true);
        newTemplate.objectNum = GetInt("目标数量", 0, true);
        newTemplate.rewardIndex = GetString("奖励索引", string.Empty, true);
        newTemplate.rewardNum = GetInt("奖励数量", 0, false);
        newTemplate.order = GetInt("顺序", 0, true);
        newTemplate.name = GetString("名称", string.Empty, true);
        newTemplate.icon = GetString("图标", string.Empty, true);
        newTemplate.desc = GetString("描述", string.Empty, true);
        newTemplate.gotoIdx = GetString("前往", string.Empty, false);
        newTemplate.gotoLevel = GetInt("前往级别", 0, false);

        // Dictionary.Add throws on a repeated number or key, so both must be unique across rows.
        dataDict.Add(newTemplate.prototypeID, newTemplate);
        dataIdxDict.Add(newTemplate.prototypeStr, newTemplate);
        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        foreach (var pair in dataDict)
        {
            var template = pair.Value;
            var dropTemplate = DataMngr.GetDropsObjectTemplate(template.rewardIndex);
            // A missing reward is only logged. The build continues and the quest keeps a null
            // dropTemplate, so readers of that field must expect null.
            if (dropTemplate == null)
            {
                Debug.LogError(
                    string.Format("DailyQuestTable Build Error, quest id = {0} dropIdx = {1}",
                    template.prototypeID,
                    template.rewardIndex
                    ));
            }
            template.dropTemplate = dropTemplate;
            // These three fields hold text keys until this point and the looked-up text
            // afterwards; the keys themselves are not kept.
            template.name = DataMngr.GetText(template.name);
            template.desc = DataMngr.GetText(template.desc);
			template.icon = DataMngr.GetText(template.icon);
        }
        return true;
    }
}
