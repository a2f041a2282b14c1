/*
 * Holds one row per soul-guard level, with level n stored at list index n - 1. Each row gives the
 * required character level and an experience cap for each quality. Both getters take 1-based level
 * and quality and return 0 when either is out of range.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoulGuardExpTable : DataTable
{
	public class Template
	{
        public int levelReq = 0;
        public List<int> qualityList = new List<int>();//5，花，绿，蓝，紫，橙，红
	}

    private List<Template> listTemplate;

	public SoulGuardExpTable(string path) : base(path)
	{
        listTemplate = new List<Template>();
	}

    /// <summary>
    /// For example, level 2 with quality 3 reads listTemplate[1].qualityList[2]. Level 0, or a
    /// quality past the row's cap count, gives 0.
    /// </summary>
    public int GetExpLimit(int level, int quality)
    {
        if(level <= listTemplate.Count && level >= 1)
        {
            Template t = listTemplate[level-1];
            if (quality <= t.qualityList.Count && quality >= 1)
            {
                return t.qualityList[quality-1];
            }
        }
        return 0;
    }

    public int GetCharLevelLimit(int level)
    {
        if(level <= listTemplate.Count && level >= 1)
        {
            Template t = listTemplate[level - 1];
            return t.levelReq;
        }
        return 0;
    }


	protected override bool OnParseLine(int lineNum)
	{
		Template template = new Template();
        int lv = GetInt("级别", 0, true);
        // Rows must arrive as levels 1, 2, 3 and so on in order. A gap or a repeat refuses the
        // row.
        if(lv != listTemplate.Count + 1)
        {
            Debug.LogError(string.Format("SoulGuardExpTable level line is invalid... level={0}", lv));
            return false;
        }

		template.levelReq = GetInt("升级所需等级", 0, false);
        // Reads up to 100 cap columns and stops at the first negative or absent value. The number
        // of caps can therefore differ between rows.
        for(int i = 1; i <= 100; i++)
        {
            string qualityIdx = string.Format("经验上限{0}", i);
            int exp = GetInt(qualityIdx, -1, false);
            if (exp < 0)
                break;
            template.qualityList.Add(exp);
        }
        listTemplate.Add(template);
		return true;
	}
	
	protected override bool OnLoadComplete()
	{
		return true;
	}
	
	public override bool OnBuild()
	{
		return true;
	}
}
