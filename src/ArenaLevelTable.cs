/*
 * Loads arena levels in file order and links each row to the next. Parsing a row writes its score
 * into the previous row's nextLevScore, and OnLoadComplete sets the last row's nextLevScore to its
 * own score. GetTemplate finds a row by its position in the list, not by the level column.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 竞技等级表
/// </summary>
public class ArenaLevelTable : DataTable
{
	public class Template
	{
		public int level = -1;
		public int score = 0;
		public int nextLevScore = 0;
		public int grade = 0;
	}

	private List<Template> templateList;

	public ArenaLevelTable( string path )
		: base( path )
	{
		templateList = new List<Template>();
	}

	public Template GetTemplate(int level)
	{
		// Level 1 maps to the first parsed row; levels below 1 or beyond the row count return
		// null.
		int index = level - 1;
		if (index >= 0 && index < templateList.Count)
		{
			return templateList[index];
		}
		else
		{
			return null;
		}
	}

	protected override bool OnParseLine( int lineNum )
	{
		Template t = new Template();
		t.level = GetInt( "竞技等级", 0, true );
		t.score = GetInt( "竞技积分", 0, false );
		t.grade = GetInt( "显示档次", 0, true );

		int lastIndex = templateList.Count - 1;
		if (lastIndex >= 0)
		{
			//当前记录在上一条记录中记录nextLev
			Template last = templateList[lastIndex];
			last.nextLevScore = t.score;
		}
		
		templateList.Add(t);
		return true;
	}
	
	protected override bool OnLoadComplete()
	{
		//处理最后一级
		if (templateList.Count > 0)
		{
			int lastIndex = templateList.Count - 1;
			Template last = templateList[lastIndex];
			last.nextLevScore = last.score;
		}

		return true;
	}
	
	public override bool OnBuild()
	{
		return true;
	}
}
