/*
 * Loads rank reward tiers, each row giving a rank threshold and up to ten drop keys with amounts.
 * OnParseLine appends one Template per row to rankList in file order. OnBuild then resolves the
 * stored drop keys into drop templates through DataMngr, and GetTemplateByRank searches the
 * finished list.
 */
using System.Collections.Generic;
using UnityEngine;

public class BabelRankGiftTable : DataTable
{
    public class Template
    {
        public int requirement;
        
        /// <summary>
        /// These two lists run in parallel: entry j of each comes from the same numbered column
        /// pair.
        /// </summary>
        public List<string> dropIndexList = new List<string>();
        public List<int> dropModifyList = new List<int>();

        public List<DropsObjectTable.Template> dropObjectTemplateList = new List<DropsObjectTable.Template>();
    }

    private List<Template> rankList;

    public BabelRankGiftTable(string path)
        : base(path)
    {
        rankList = new List<Template>();
    }

    /// <summary>
    /// Returns the first tier in list order whose requirement is at least rank. With requirements
    /// 10, 50 and 100, rank 30 skips 10 and returns 50, while rank 120 gives null.
    /// </summary>
    public Template GetTemplateByRank(int rank)
    {
        if (rank < 0)
        {
            return null;
        }
        for (int index = 0; index < rankList.Count; ++index)
        {
            var template = rankList[index];
            if (template.requirement < rank)
            {
                continue;
            }
            return template;
        }

        return null;
    }

    protected override bool OnParseLine(int lineNum)
    {
        var template = new Template();

        template.requirement = GetInt("奖励条件", 0, true);
        // Stops at the first empty drop key, so when pair 3 is empty a filled pair 4 is never
        // read.
        for (int index = 1; index <= 10; ++index)
        {
            var dropIndexKey = string.Format("奖励掉落{0}", index);
            var dropModifyKey = string.Format("奖励数量{0}", index);
            var dropIndex = GetString(dropIndexKey, string.Empty, false);
            var dropModify = GetInt(dropModifyKey, 0, false);
            if (dropIndex.Equals(string.Empty))
            {
                break;
            }
            else
            {
                template.dropIndexList.Add(dropIndex);
                template.dropModifyList.Add(dropModify);
            }
        }

        rankList.Add(template);

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        for (int i = 0; i < rankList.Count; i++)
        {
            Template template = rankList[i];
            for (int j = 0; j < template.dropIndexList.Count; ++j)
            {
                var dropTemplate = DataMngr.GetDropsObjectTemplate(template.dropIndexList[j]);
                // One unknown drop key logs an error and fails the build; rows before it keep the
                // drops already resolved.
                if (dropTemplate == null)
                {
                    Debug.LogError(string.Format("invalid dropindex {0} in babelrankgift table with requirement {1}",
                        template.dropIndexList[j], template.requirement));
                    return false;
                }
                template.dropObjectTemplateList.Add(dropTemplate);
            }
        }
        
        return true;
    }
    
    private class TemplateComparer : System.Collections.Generic.IComparer<Template>
    {
        public int Compare(Template x, Template y)
        {
            // Sorts ascending by requirement: 10 against 50 gives -40, so the lower threshold
            // sorts first.
            return x.requirement - y.requirement;
        }
    }
}
