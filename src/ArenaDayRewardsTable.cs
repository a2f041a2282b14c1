/*
 * Loads daily arena reward brackets, each covering a rank range from startRank to endRank with up
 * to five drop indexes. Rows are indexed by id and by string index, and a repeat of either is
 * rejected. OnBuild resolves the five drop indexes to drop templates and then clears the strings.
 * Templates sort by startRank, and both GetAll and GetCurrentAndNextTemplate use that order
 * reversed, so the highest start rank comes first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArenaDayRewardsTable : DataTable
{
	public class Template : IComparable
	{
		public int prototypeID = -1;
		public string prototypeStr = null;
		public int startRank = -1;
		public int endRank = -1;
		public string dropPrototypeStr1 = null;
		public string dropPrototypeStr2 = null;
		public string dropPrototypeStr3 = null;
		public string dropPrototypeStr4 = null;
		public string dropPrototypeStr5 = null;
		public DropsObjectTable.Template dropTemplate1 = null;
		public DropsObjectTable.Template dropTemplate2 = null;
		public DropsObjectTable.Template dropTemplate3 = null;
		public DropsObjectTable.Template dropTemplate4 = null;
		public DropsObjectTable.Template dropTemplate5 = null;

		/// <summary>
		/// Returns the resolved drops in slot order and skips any slot left null; each call builds
		/// a new list.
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
		/// Orders by startRank ascending; comparing against anything that is not a Template puts
		/// this one after it.
		/// </summary>
		public int CompareTo(object obj)
		{
			Template thisObj = obj as Template;
			if( thisObj != null )
			{
				return this.startRank - thisObj.startRank;
			}
			else
			{
				return 1;
			}
		}
	}

	private Dictionary<int, Template> idDict;
	private Dictionary<string, Template> strDict;

	public ArenaDayRewardsTable( string path )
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

	/// <summary>
	/// 返回当前竞技排名的奖励，数组[1]为下一个奖励。注意这并不一定是数值依次递增，而是要找到合适的rank间隔的奖励（故使用迭代法）。
	/// 找不到则返回null
	/// </summary>
	/// <param name="rank"></param>
	/// <returns></returns>
	public Template[] GetCurrentAndNextTemplate(int rank)
	{
		Template[] ret = new Template[2];
		Template currentRank = null;
		Template nextRank = null;

		// Sorting and then reversing puts the largest startRank first, so the scan runs from the
		// highest rank numbers toward rank 1.
		List<Template> list = new List<Template>(idDict.Values);
		list.Sort();
		list.Reverse();

		// Example with brackets 1-1, 2-10 and 11-50 and rank 5: the scan order is 11-50, 2-10,
		// 1-1; 11-50 misses, 2-10 becomes current, and 1-1, the entry after it, becomes next. If
		// the match is the last entry, next stays null.
		for (int i = 0; i < list.Count; i++)
		{
			Template t = list[i];
			if (currentRank == null)
			{
				//寻找当前档次
				if (t.startRank <= rank && t.endRank >= rank)
				{
					currentRank = t;
				}
			}
			else
			{
				//寻找下一个档次
				nextRank = t;
				break;
			}
		}

		//找不到当前档次，则说明无竞技，这时将显示最低档(列表第1个)
		if (currentRank == null)
		{
			// In this case list[0] is the entry with the largest startRank, and ret[0] stays null.
			nextRank = list[0];
		}

		ret[0] = currentRank;
		ret[1] = nextRank;

		return ret;
	}

	public List<Template> GetAll()
	{
		// Builds a fresh list on each call, largest startRank first.
		List<Template> ret = new List<Template>(idDict.Values);
		ret.Sort();
		ret.Reverse();
		return ret;
	}
	
	protected override bool OnParseLine( int lineNum )
	{
		Template t = new Template();
		t.prototypeID = GetInt( "奖励编号", 0, true );
		t.prototypeStr = GetString( "奖励索引", string.Empty, true );
		t.startRank = GetInt( "竞技排名起始", 0, true );
		t.endRank = GetInt( "竞技排名截止", 0, true );
		t.dropPrototypeStr1 = GetString( "每日奖励1", string.Empty, false );
		t.dropPrototypeStr2 = GetString( "每日奖励2", string.Empty, false );
		t.dropPrototypeStr3 = GetString( "每日奖励3", string.Empty, false );
		t.dropPrototypeStr4 = GetString( "每日奖励4", string.Empty, false );
		t.dropPrototypeStr5 = GetString( "每日奖励5", string.Empty, false );
	
		// Both duplicate checks run before either Add, so a rejected row is stored in neither
		// dictionary.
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
			// A slot for which DataMngr returns null stays null, and getDrops leaves it out.
			t.dropTemplate1 = DataMngr.GetDropsObjectTemplate( t.dropPrototypeStr1 );
			t.dropTemplate2 = DataMngr.GetDropsObjectTemplate( t.dropPrototypeStr2 );
			t.dropTemplate3 = DataMngr.GetDropsObjectTemplate( t.dropPrototypeStr3 );
			t.dropTemplate4 = DataMngr.GetDropsObjectTemplate( t.dropPrototypeStr4 );
			t.dropTemplate5 = DataMngr.GetDropsObjectTemplate( t.dropPrototypeStr5 );
			// The index strings are cleared after resolving, so only the template references
			// remain after a build.
			t.dropPrototypeStr1 = null;
			t.dropPrototypeStr2 = null;
			t.dropPrototypeStr3 = null;
			t.dropPrototypeStr4 = null;
			t.dropPrototypeStr5 = null;
		}
		
		return true;
	}
}
