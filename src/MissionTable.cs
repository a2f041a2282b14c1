/*
 * Loads mission rows into two lookups, one keyed by numeric ID and one by string index. A later
 * build pass resolves each mission's text, map, difficulty, battlefields, drops, bosses and linked
 * activity through DataMngr. OnParseLine keeps the raw keys in the underscore-prefixed fields, and
 * OnBuild consumes them, totals the rewards and then clears most of them. OnBuild therefore has to
 * run after every row is parsed, once the tables it queries can answer lookups. Missions that name
 * an activity are also grouped by that activity's ID.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionTable : DataTable
{
	/// <summary>
	/// One mission row. Fields without an underscore hold resolved values that OnBuild fills.
	/// Underscore fields hold the raw keys read from the row.
	/// </summary>
	public class Template
	{
        public int prototypeID = -1;
        public string prototypeStr;
				
		public string missionName;
        public string missionMapName;
        public MissionMapTable.Template missionMapTemplate = null;
        public string mode;
        public MissionMapTable.Difficulty difficulty;
		
		public int consumeStamina;			//消耗耐力值
        public int permitLevel;				//允许角色进入等级
        public int dailyPlayCount;			//每日可挑战次数

		public List<BattleFieldTable.Template> bfList;
        public string suggestLev;			//关卡条件
        public string summary;				//简介

        public int rewardExp;
        public int rewardMoney;
        public int rewardSkyStone;
        /// <summary>
        /// The three rewardTotal fields start at 0. OnBuild sets each to the sum of every
        /// battlefield's reward plus the mission's own clearing reward.
        /// </summary>
        public int rewardTotalExp;
        public int rewardTotalMoney;
        public int rewardTotalDragonSoul;

        public string levelName;
        public string musicName;

        public int resurrectGold;

        public List<CharTable.Template> bossTemplateList = new List<CharTable.Template>();

        public List<DropsObjectTable.Template> dropClientList = new List<DropsObjectTable.Template>();

		public ActivityTable.Template relateActivityTemplate;

		/// <summary>
		/// Raw references taken from the row. OnBuild nulls all of them except _missionNameIndex
		/// and _relateActivityID once they are resolved.
		/// </summary>
		public List<string> _bfPrototypeList = null;
		public int _relateActivityID = -1;
        public string _missionNameIndex;
        public string _summaryIndex;
        public string _suggestLevIndex;
		public DataTable.DataSet _bossTempSet = null;
        public DataTable.DataSet _dropClientSet = null;
	}

    //原型ID作为关卡的uid
    Dictionary<int, Template> idDict;
    //原型索引作为关卡的uid
    Dictionary<string, Template> strDict;
    //关联的活动
    Dictionary<int, List<Template>> activityDict;
    /// <summary>
    /// Activity IDs in the order OnBuild first meets them while walking idDict. Each ID appears
    /// once and matches a key of activityDict.
    /// </summary>
    List<int> activityList;

	public MissionTable(string path) : base(path)
	{
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
        activityDict = new Dictionary<int, List<Template>>();
        activityList = new List<int>();
	}
	
	/// <summary>
	/// Returns null when the ID was never parsed or its row was refused.
	/// </summary>
	public Template GetTemplate(int prototypeID)
	{
        Template template = null;
        if(idDict.TryGetValue(prototypeID, out template))
            return template;
        return null;
	}

    public Template GetTemplate(string prototypeStr)
    {
        Template template = null;
        if (strDict.TryGetValue(prototypeStr, out template))
            return template;
        return null;
    }

    /// <summary>
    /// Returns null rather than an empty list when no mission links to the activity. The lists only
    /// exist after OnBuild.
    /// </summary>
    public List<Template> GetMissionListByActivityID(int activityID)
    {
		List<Template> template = null;
        activityDict.TryGetValue(activityID, out template);
        return template;
    }

    /// <summary>
    /// Hands out the live list, so changes made by a caller show up in later calls.
    /// </summary>
    public List<int> GetActivityMissionList()
    {
        return activityList;
    }

	protected override bool OnParseLine(int lineNum)
	{
        Template template = new Template();
        template.prototypeID = GetInt("关卡编号", -1, true);
        template.prototypeStr = GetString("关卡索引", string.Empty, true);
        template._missionNameIndex = GetString("关卡名字索引", string.Empty, false);
        template.missionMapName = GetString("关联副本", string.Empty, false);
        template.mode = GetString("难度", string.Empty, false);
        template.dailyPlayCount = GetInt("每日通关次数", 1, false);
        template.consumeStamina = GetInt("精力消耗", 0, false);
        template.permitLevel = GetInt("进入等级", 0, false);
        template._bfPrototypeList = new List<string>();
        // Each entry of the battlefield set contributes only its first value, GetString(0), as a
        // battlefield key. The keys are kept unresolved until OnBuild.
        DataTable.DataSet goSet = GetDataSet("战场列表", true);
        while (goSet.NextValues())
        {
            string bfProtoType = goSet.GetString(0);
            template._bfPrototypeList.Add(bfProtoType);
        }
        template.resurrectGold = GetInt("复活元宝消耗", 0, false);
        template._suggestLevIndex = GetString("建议等级索引", string.Empty, false);
        template._summaryIndex = GetString("关卡简介", string.Empty, false);
        // The boss set here and the drop set below are stored unread; OnBuild walks them.
        template._bossTempSet = GetDataSet("BOSS原型索引", false);
		template.levelName = GetString("场景名称", string.Empty, true);
		template.musicName = GetString("背景音乐", string.Empty, false);
		template.rewardExp = GetInt("通关经验", 0, false);
 		template.rewardMoney = GetInt("通关铜币", 0, false);
		template.rewardSkyStone = GetInt("通关乾坤令", 0, false);
        template._dropClientSet = GetDataSet("掉落显示", false);
        template._relateActivityID = GetInt("关联活动编号", -1, false);

        // A row whose ID or string index is already present is refused before either dictionary is
        // touched. Because of this, both dictionaries always hold the same templates.
        if(idDict.ContainsKey(template.prototypeID))
        {
            return false;
        }
        if(strDict.ContainsKey(template.prototypeStr))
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
	
	/// <summary>
	/// Stops with false at the first missing battlefield or activity. Templates handled before that
	/// point stay resolved.
	/// </summary>
	public override bool OnBuild()
	{
        foreach(KeyValuePair<int, Template> kvp in idDict)
        {
            Template template = kvp.Value;
            template.missionName = DataMngr.GetText(template._missionNameIndex);
            template.summary = DataMngr.GetText(template._summaryIndex);
            template.missionMapTemplate = DataMngr.GetMissionMapTemplate(template.missionMapName);
            // The mode text picks which difficulty of the mission map applies. Any other text
            // leaves difficulty unchanged.
            if (template.mode == "普通")
            {
				template.difficulty = template.missionMapTemplate.diffNormal;
            }
			else if (template.mode == "噩梦")
			{
				template.difficulty = template.missionMapTemplate.diffNightmare;
			}
            else if (template.mode == "地狱")
            {
                template.difficulty = template.missionMapTemplate.diffHell;
            }
            else if (template.mode == "炼狱")
            {
                template.difficulty = template.missionMapTemplate.diffInferno;
            }
            template.bfList = new List<BattleFieldTable.Template>();
            // Every listed battlefield must resolve, and its exp, money and sky-stone rewards are
            // added to the totals. Sky stones go into rewardTotalDragonSoul. For example,
            // battlefields giving 100 and 150 exp plus a mission reward of 50 end with
            // rewardTotalExp = 300.
            foreach (string bfProtoType in template._bfPrototypeList)
            {
                BattleFieldTable.Template bfTmp = DataMngr.GetBattleFieldTemplate(bfProtoType);
                if(bfTmp == null)
                {
					Debug.LogError("<" + template.prototypeStr + "> not found battlefield<" + bfProtoType + ">");
                    return false;
                }
                template.bfList.Add(bfTmp);
                template.rewardTotalExp += bfTmp.rewardExp;
                template.rewardTotalMoney += bfTmp.rewardMoney;
                template.rewardTotalDragonSoul += bfTmp.rewardSkyStone;
            }
            // Drop keys that resolve to nothing are skipped without failing, unlike battlefields.
            // The same holds for boss keys further down.
            while (template._dropClientSet.NextValues())
            {
                DropsObjectTable.Template dropObj = DataMngr.GetDropsObjectTemplate(template._dropClientSet.GetString(0));
                if (dropObj != null)
                    template.dropClientList.Add(dropObj);
            }

            // The mission's own clearing reward is added after all battlefield rewards.
            template.rewardTotalExp += template.rewardExp;
            template.rewardTotalMoney += template.rewardMoney;
            template.rewardTotalDragonSoul += template.rewardSkyStone;
            template.suggestLev = DataMngr.GetText(template._suggestLevIndex);
            while (template._bossTempSet.NextValues())
            {
                CharTable.Template t = DataMngr.GetCharTemplate(template._bossTempSet.GetString(0));
                if (t != null)
                    template.bossTemplateList.Add(t);
            }
            // Releases the raw keys once resolved. OnBuild is the only consumer of these fields.
            template._bossTempSet = null;
            template._suggestLevIndex = null;
            template._bfPrototypeList.Clear();
            template._bfPrototypeList = null;
            template._summaryIndex = null;
            template._dropClientSet = null;
            // A negative activity ID, -1 by default, means the mission has no linked activity.
            if(template._relateActivityID >= 0)
            {
                ActivityTable.Template activityTmp = DataMngr.GetActivityTemplate(template._relateActivityID);
                if (activityTmp == null)
                {
					Debug.LogError(string.Format("关卡表引用了一个不存在的活动索引. prototype={0} activityid={1}", template.prototypeStr, template._relateActivityID));
                    return false;
                }
                template.relateActivityTemplate = activityTmp;
                List<Template> missionTmpList = null;
                // The first mission for an activity creates its list and records the ID in
                // activityList. Later missions append to the same list.
                if (!activityDict.TryGetValue(template._relateActivityID, out missionTmpList))
                {
                    missionTmpList = new List<Template>();
                    activityDict.Add(template._relateActivityID, missionTmpList);
                    activityList.Add(template._relateActivityID);
                }
                missionTmpList.Add(template);
            }
        }

        return true;
	}
}
