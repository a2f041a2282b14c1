/*
 * Loads score reward tiers, keeping the scores in file order in scoreList and each row's Template
 * keyed by its exact score in scoreDict. OnBuild then walks every tier's display data set and
 * gathers all resolvable drops into one shared rewardList.
 */
using System.Collections.Generic;

public class BabelScoreGiftTable : DataTable
{
    public class Template
    {
        public int score;
        public DataSet _dropClientSet;
        public string rewardIconName = string.Empty;
    }
    private List<int> scoreList = new List<int>();
    private Dictionary<int, Template> scoreDict = new Dictionary<int, Template>();

    public List<DropsObjectTable.Template> rewardList = new List<DropsObjectTable.Template>();

    public BabelScoreGiftTable(string path)
        : base(path)
    {
    }

    /// <summary>
    /// Only an exact match is found: with tiers 50 and 100, a score of 75 returns null.
    /// </summary>
    public Template GetTemplateByScore(int score)
    {
        Template template = null;
        if (scoreDict.TryGetValue(score, out template))
        {
            return template;
        }

        return null;
    }

    public List<int> GetScoreList()
    {
        return scoreList;
    }

    public List<DropsObjectTable.Template> GetDropList()
    {
        return rewardList;
    }

    protected override bool OnParseLine(int lineNum)
    {
        var template = new Template();
        template.score = GetInt("奖励条件", 0, true);
        template.rewardIconName = GetString("奖励图标", string.Empty, false);
        template._dropClientSet = GetDataSet("掉落显示", false);
        scoreList.Add(template.score);
        // Dictionary.Add throws on a repeated score, so each 奖励条件 value must be unique across
        // rows.
        scoreDict.Add(template.score, template);

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        foreach (KeyValuePair<int, Template> pair in scoreDict)
        {
            Template tpl = pair.Value;
            // Column 0 of each data set row is a drop key. Keys that DataMngr cannot resolve are
            // skipped without error, and drops from all tiers land in the same list.
            while(tpl._dropClientSet.NextValues())
            {
                DropsObjectTable.Template drops_tpl = DataMngr.GetDropsObjectTemplate(tpl._dropClientSet.GetString(0));
                if (drops_tpl != null)
                {
                    //加入列表
                    rewardList.Add(drops_tpl);
                }
            }
        }
        return true;
    }
}
