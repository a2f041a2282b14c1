/*
 * Loads achievement rows and groups them by target category. Each parsed row becomes a
 * TemplateCell, and rows that share a category are appended to one Template keyed by that category
 * in idDict. The first row seen for a category sets the template's mode, its order and its initial
 * hide flag; later rows can only switch hiding on. OnBuild then walks every template, resolves
 * each cell's reward index to a drop template through DataMngr, and replaces the name, description
 * and icon keys with text from DataMngr. GetTemplate and GetFullDict read the built dictionary,
 * and GetFullDict returns the live dictionary itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementTable : DataTable
{
	// ID与模板对应Dict，高效查询使用。
	private Dictionary<int, Template> idDict;

	// 读表
	public AchievementTable( string path )
		: base( path )
	{
		idDict = new Dictionary<int, Template>();
	}

	// 获取成就模板
	public Template GetTemplate( int type )
	{
		Template template = null;
		if( idDict.TryGetValue( type, out template ))
		{
			return template;
		}
		return null;
	}

	/// <summary>
	/// One table row; several cells can share one objectType and then sit in the same Template's
	/// cellTemplates.
	/// </summary>
	public class TemplateCell
	{
		public int objectType = 0;
		public int objectNum = 0;
		public string rewardIndex = string.Empty;
		public int rewardNum = 0;
		public DropsObjectTable.Template dropTemplate = null;
		public int order = 0;
		public int isHide = 0;
		public string name = string.Empty;
		public string icon = string.Empty;
		public string desc = string.Empty;	
	}

	public class Template 
	{
		public int objectType;
		public int templateType;
		public List<TemplateCell> cellTemplates = new List<TemplateCell>();
		public int order = 0;
		public bool isHide = false;
	}

	public Dictionary<int, Template> GetFullDict()
	{
		return idDict;
	}
	
	protected override bool OnParseLine( int lineNum )
	{
		int objectType = GetInt( "目标类别", 0, true );
		TemplateCell tc = new TemplateCell();
		tc.objectNum = GetInt( "目标值", 0, true );
		tc.rewardIndex = GetString( "奖励索引", string.Empty, true );
		tc.rewardNum = GetInt("奖励数量", 0, false);
		tc.objectType = objectType;
		tc.order = GetInt( "顺序", 0, true);
		tc.name = GetString( "名称", string.Empty, true );
		tc.icon = GetString( "图标", string.Empty, true );
		tc.desc = GetString( "描述", string.Empty, true );
		tc.isHide = GetInt("是否在成就列表隐藏", 0, false);
		
		Template t = null;
		idDict.TryGetValue( objectType, out t );
		// The first row for a category creates the template, so the mode and order come from that
		// row alone; rows with order 5 and then 2 for one category leave t.order at 5.
		if( t == null )
		{
			t = new Template();
			t.objectType = objectType;
			t.templateType = GetInt( "成就模式", 0, true );
			t.order = tc.order;
			t.isHide = tc.isHide > 0;
			t.cellTemplates.Add( tc );
			idDict.Add( objectType, t );
		}
		else
		{
			// Hiding is sticky: any single row with a positive flag hides the whole template, and
			// a later row with zero does not clear it.
			if (tc.isHide > 0)
			{
				t.isHide = true;
			}

			t.cellTemplates.Add( tc );
		}
		
		return true;
	}
	
	protected override bool OnLoadComplete()
	{
		return true;
	}
	
	public override bool OnBuild()
	{
		foreach( KeyValuePair<int, Template> kvp in idDict )
		{
			Template t = kvp.Value;
			if( t.cellTemplates.Count == 0 )
			{
				Debug.LogError( string.Format( "AchievementTable object is null, achieve type ={0}", t.objectType ) );
				return false;
			}

			foreach (TemplateCell tCell in t.cellTemplates)
			{
				// The first reward index that DataMngr cannot resolve fails the whole build, and
				// cells handled before it stay resolved and localized.
				DropsObjectTable.Template dt = DataMngr.GetDropsObjectTemplate( tCell.rewardIndex );
				if( dt == null )
				{
					Debug.LogError( string.Format( "AchievementTable Build Error, achieve type = {0} dropidx = {1}" ,t.objectType, tCell.rewardIndex ) );
					return false;
				}
				
				tCell.dropTemplate = dt;
				
				// The keys are replaced in place, so a second OnBuild would pass the already
				// looked-up strings back into GetText.
				tCell.name = DataMngr.GetText( tCell.name );
				tCell.desc = DataMngr.GetText( tCell.desc );
				tCell.icon = DataMngr.GetText( tCell.icon );
			}
		}
		
		return true;
	}

}
