/*
 * Maps a level to the experience value read from its row. getExp returns 0 for any level the table
 * lacks, and a repeated level makes Dictionary.Add throw while parsing.
 */
using UnityEngine;
using System.Collections.Generic;

public class PieceRewardTable : DataTable
{
	public class Template
	{
        public int level = 1;
        public int exp = 0;
    }

    Dictionary<int, Template> idDict;

	public PieceRewardTable(string path) : base(path)
	{
        idDict = new Dictionary<int, Template>();
	}

    public int getExp(int level)
    {
        Template template = null;
        if (idDict.TryGetValue(level, out template))
            return template.exp;
        return 0;
    }

	protected override bool OnParseLine(int lineNum)
	{
		Template template = new Template();
		template.level = GetInt("等级", 1, true);
		template.exp = GetInt("经验", 0, false);
        idDict.Add(template.level, template);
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
