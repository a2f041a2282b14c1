/*
 * Loads arena score reward brackets, each spanning a score level range with up to five drop
 * indexes and a total reward amount. Rows are stored by id and by string index, and a repeat of
 * either is rejected. OnBuild resolves the five drop indexes through DataMngr and then clears
 * them. GetAll here sorts by startScoreLevel ascending and does not reverse the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArenaScoreRewardsTable : DataTable
{
	public class Template : IComparable
	{
		public int prototypeID = -1;
		public string prototypeStr = null;
		public int startScoreLevel = -1;
		public int endScoreLevel = -1;
		public string dropPrototypeStr1 = null;
		public string dropPrototypeStr2 = null;
		public string dropPrototypeStr3 = null;
		public string dropPrototypeStr4 = null;
		public string dropPrototypeStr5 = null;
		public int rewardsSumAmount = 0;
		public DropsObjectTable.Template dropTemplate1 = null;
		public DropsObjectTable.Template dropTemplate2 = null;
		public DropsObjectTable.Template dropTemplate3 = null;
		public DropsObjectTable.Template dropTemplate4 = null;
		public DropsObjectTable.Template dropTemplate5 = null;

		/// <summary>
		/// Builds a new list of the non-null resolved drops, in slot order.
		/// </summary>
		public List<DropsObjectTable.Template> getDrops()
		{
			List<DropsObjectTable.Template> ret = new List<DropsObjectTable.Template>();
			if (dropTemplate1 != null)
			{
				ret.Add(dropTemplate1);
			}
			if (dropTemplate2 != null)
			{
				ret.Add(dropTemplate2);
			}
			if (dropTemplate3 != null)
			{
				ret.Add(dropTemplate3);
			}
			if (dropTemplate4 != null)
			{
				ret.Add(dropTemplate4);
			}
			if (dropTemplate5 != null)
			{
				ret.Add(dropTemplate5);
			}
			return ret;
		}
		
		
		/// <summary>
		/// The sort key is startScoreLevel; any argument that is not a Template compares as
		/// smaller.
		/// </summary>
		public int CompareTo(object obj)
		{
			Template thisObj = obj as Template;
			if( thisObj != null )
			{
				return this.startScoreLevel - thisObj.startScoreLevel;
			}
			else
			{
				return 1;
			}
		}
	}

	private Dictionary<int, Template> idDict;
	private Dictionary<string, Template> strDict;

	public ArenaScoreRewardsTable( string path )
		: base( path )
	{
		idDict = new Dictionary<int, Template>();
		strDict = new Dictionary<string, Template>();
	}

	public Template GetTemplate( int prototypeID )
	{
		Template str = null;
		if ( idDict.TryGetValue( prototypeID, out str ) )
		{
			return str;
		}
		
		return null;
	}

	
	public Template GetTemplate( string prototypeStr )
	{
		Template str = null;
		if ( strDict.TryGetValue( prototypeStr, out str ) )
		{
			return str;
		}
		
		return null;
	}
	
	public List<Template> GetAll()
	{
		// Example: brackets starting at levels 10, 1 and 5 come back as 1, 5, 10.
		List<Template> ret = new List<Template>(idDict.Values);
		ret.Sort();
		return ret;
	}
	
	protected override bool OnParseLine( int lineNum )
	{
		Template t = new Template();
		t.prototypeID = GetInt( "奖励编号", 0, true );
		t.prototypeStr = GetString( "奖励索引", string.Empty, true );
		t.startScoreLevel = GetInt( "积分等级起始", 0, true );
		t.endScoreLevel = GetInt( "积分等级截止", 0, true );
		t.dropPrototypeStr1 = GetString( "奖励1", string.Empty, false );
		t.dropPrototypeStr2 = GetString( "奖励2", string.Empty, false );
		t.dropPrototypeStr3 = GetString( "奖励3", string.Empty, false );
		t.dropPrototypeStr4 = GetString( "奖励4", string.Empty, false );
		t.dropPrototypeStr5 = GetString( "奖励5", string.Empty, false );
		t.rewardsSumAmount = GetInt( "奖励总数", 0, true );
	
		// A repeated id or index returns false before either dictionary is changed.
		if ( idDict.ContainsKey( t.prototypeID ) )
		{
			return false;
		}

		if( strDict.ContainsKey(t.prototypeStr))
		{
			return false;
		}
		
		idDict.Add( t.prototypeID, t );
		strDict.Add( t.prototypeStr, t);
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
			// A slot for which DataMngr returns null stays null, and getDrops skips it.
			t.dropTemplate1 = DataMngr.GetDropsObjectTemplate( t.dropPrototypeStr1 );
			t.dropTemplate2 = DataMngr.GetDropsObjectTemplate( t.dropPrototypeStr2 );
			t.dropTemplate3 = DataMngr.GetDropsObjectTemplate( t.dropPrototypeStr3 );
			t.dropTemplate4 = DataMngr.GetDropsObjectTemplate( t.dropPrototypeStr4 );
			t.dropTemplate5 = DataMngr.GetDropsObjectTemplate( t.dropPrototypeStr5 );
			// Clearing the strings leaves only the resolved templates after a build.
			t.dropPrototypeStr1 = null;
			t.dropPrototypeStr2 = null;
			t.dropPrototypeStr3 = null;
			t.dropPrototypeStr4 = null;
			t.dropPrototypeStr5 = null;
		}
		
		return true;
	}
}
