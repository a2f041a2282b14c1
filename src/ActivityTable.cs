/*
 * Loads activity rows into templates and indexes every one by its number in idDict. It also splits
 * them into two lists: numbers up to 10000 go to listTemplateQiyu and larger numbers go to
 * listTemplateOther. Parsing reads up to ten daily open and close time pairs and up to seven
 * weekdays, and it stops at the first missing entry in each. OnBuild localizes names and
 * descriptions, turns the display-drop data set into drop templates, and sorts the first list by
 * order and then by number. GetFullList returns only that sorted first list, while GetTemplate
 * finds activities from either group by number.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class ActivityTable : DataTable
{
	// ID与模板对应Dict，高效查询使用。
	private Dictionary<int, Template> idDict;
	
	// 模板列表（气羽活动）
	private List<Template> listTemplateQiyu;
	
	// 模板列表（其他活动）
	private List<Template> listTemplateOther;

	// 读表
	public ActivityTable( string path )
		: base( path )
	{
		idDict = new Dictionary<int, Template>();
		listTemplateQiyu = new List<Template>();
		listTemplateOther = new List<Template>();
	}

	// 获取活动模板
	public Template GetTemplate( int type )
	{
		Template template = null;
		if( idDict.TryGetValue( type, out template ))
		{
			return template;
		}
		return null;
	}

	// 获取气羽活动模板列表
	public List<Template> GetFullList()
	{
		return listTemplateQiyu;
	}

	public class Template
	{
		public int prototypeID = 0;
		public int levelMin = 0;
		public bool isServerControl = false;
		public int dailyCountLimit = 0;
		public int cooldownTime = 0;
		public string strName = string.Empty;
		public string strIcon = string.Empty;
		public string strUIPrefab = string.Empty;
		public string strText = string.Empty;
		public string strBigPic = string.Empty;
		public List<int> listTimeStart = new List<int>(); 
		public List<int> listTimeEnd = new List<int>(); 
		public List<int> listDayOfWeek = new List<int>(); 
		/// <summary>
		/// Raw drop data set kept from parsing; OnBuild steps through it with NextValues to fill
		/// dropClientList.
		/// </summary>
		public DataSet _dropClientSet;
		public List<DropsObjectTable.Template> dropClientList = new List<DropsObjectTable.Template>(); 
		public int order = 0;	
		public bool newFlag = false;
	}
	
	protected override bool OnParseLine( int lineNum )
	{
		Template t = new Template();
		t.prototypeID = GetInt( "活动编号", 0, true );
		t.levelMin = GetInt( "级别下限", 1, true );
		t.isServerControl = GetBoolean( "是否受服务器控制", false, true );
		t.dailyCountLimit = GetInt( "每日次数限制", 0, false );
		t.cooldownTime = GetInt( "活动冷却时间", 0, false );
		t.strText = GetString( "描述", string.Empty, false );
		t.strBigPic = GetString( "大图", string.Empty, false );
		t._dropClientSet = GetDataSet( "显示掉落", false );
		t.order = GetInt( "顺序", 0, true);
		t.newFlag = GetInt( "新品标志", 0, false) > 0;

		// Time pairs are read in slot order 1 to 10. A slot with either value missing (default -1)
		// ends the loop, so a gap at slot 3 discards slots 4 to 10 even when they are filled, and
		// the start and end lists always stay the same length.
		for( int i = 1; i <= 10; ++i )
		{
			string startKey = string.Format( "每日开启时间{0}", i );
			string endKey = string.Format( "每日关闭时间{0}", i );
			int startTime = GetInt( startKey, -1, false );
			int endTime = GetInt( endKey, -1, false );
			if( startTime < 0 || endTime < 0 )
			{
				break;
			}
			t.listTimeStart.Add( startTime );
			t.listTimeEnd.Add( endTime );
		}

		// Weekday slots 1 to 7 also stop at the first missing one, so the list holds only the
		// leading run of filled slots.
		for( int i = 1; i <= 7; ++i )
		{
			string dayKey = string.Format( "开放的星期{0}", i );
			int day = GetInt( dayKey, -1, false );
			if( day < 0 )
			{
				break;
			}
			t.listDayOfWeek.Add( day );
		}

		//气羽特殊处理：名钱和图标不允许为空，且需要放入另外的List里
		if (t.prototypeID <= 10000)
		{
			t.strName = GetString( "名称", string.Empty, true );
			t.strIcon = GetString( "图标", string.Empty, true );
			t.strUIPrefab = GetString("界面预设", string.Empty, false);

			listTemplateQiyu.Add( t );
		}
		else
		{
			// For numbers above 10000 the name and icon are optional and the UI prefab is always
			// empty.
			t.strName = GetString( "名称", string.Empty, false );
			t.strIcon = GetString( "图标", string.Empty, false );
			t.strUIPrefab = string.Empty;
		
			listTemplateOther.Add( t );
		}

		// Dictionary.Add throws on a repeated activity number, and by then the template has
		// already been appended to one of the lists.
		idDict.Add( t.prototypeID, t );
		return true;
	}
	
	protected override bool OnLoadComplete()
	{
		return true;
	}
	
	public override bool OnBuild()
	{
		for( int i = 0; i < listTemplateQiyu.Count; ++i )
		{
			Template t = listTemplateQiyu[i];
			t.strName = DataMngr.GetText( t.strName );
			t.strText = DataMngr.GetText( t.strText );
			
			// For this list only the first entry of the drop data set is consumed, so at most one
			// drop is kept, and an index that resolves to null is skipped.
			if( t._dropClientSet.NextValues() )
			{
				DropsObjectTable.Template dropTemplate = DataMngr.GetDropsObjectTemplate( t._dropClientSet.GetString( 0 ) );
				if ( dropTemplate != null)
				{
					t.dropClientList.Add( dropTemplate );
				}
			}
		}
		
		// Sorting runs after localization; listTemplateOther is never sorted and keeps file order.
		listTemplateQiyu.Sort( new TemplateComparer() );
		for( int i = 0; i < listTemplateOther.Count; ++i )
		{
			Template t = listTemplateOther[i];
			t.strName = DataMngr.GetText( t.strName );
			t.strText = DataMngr.GetText( t.strText );
			
			// Every entry of the data set is consumed here; entries that resolve to null are
			// skipped.
			while( t._dropClientSet.NextValues() )
			{
				DropsObjectTable.Template dropTemplate = DataMngr.GetDropsObjectTemplate( t._dropClientSet.GetString( 0 ) );
				if ( dropTemplate != null)
				{
					t.dropClientList.Add( dropTemplate );
				}
			}
		}

		return true;
	}
	

	
	private class TemplateComparer : IComparer<Template>
	{
		/// <summary>
		/// Ascending by order, with ties broken by activity number; (order 2, #5), (order 1, #9)
		/// and (order 2, #3) sort to #9, #3, #5.
		/// </summary>
		public int Compare(Template x, Template y)
		{
			if (x.order != y.order)
			{
				return x.order - y.order;
			}
			else
			{
				return x.prototypeID - y.prototypeID;
			}
		}
	}

}
