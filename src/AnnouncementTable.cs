/*
 * Loads announcements and keys each one both by numeric id and by string index, and also keeps
 * them in file order in a list. A row whose id or index repeats an earlier one makes OnParseLine
 * return false before anything is stored, so the three collections always hold the same set.
 * OnBuild replaces the title and content keys with localized text through DataMngr.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnnouncementTable : DataTable
{
	public class Template
	{
		public int prototypeID = -1;
		public string prototypeStr = null;
		public bool isNew = false;
		public string title = null;
		public string content = null;
	}
	
	private List<Template> list;
	private Dictionary<int, Template> idDict;
	private Dictionary<string, Template> strDict;
	
	public AnnouncementTable( string path )
		: base( path )
	{
		idDict = new Dictionary<int, Template>();
		strDict = new Dictionary<string, Template>();
		list = new List<Template>();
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
		return list;
	}
	
	protected override bool OnParseLine( int lineNum )
	{
		Template t = new Template();
		t.prototypeID = GetInt( "编号", 0, true );
		t.prototypeStr = GetString( "索引", string.Empty, true );
		t.isNew = GetBoolean( "新提示", false, false );
		t.title = GetString( "标题", string.Empty, true );
		t.content = GetString( "内容", string.Empty, false );
	
		// Both checks run before any Add, so a rejected row leaves no partial entry.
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
		list.Add( t );

		return true;
	}
	
	protected override bool OnLoadComplete()
	{
		return true;
	}
	
	public override bool OnBuild()
	{
		// The same template objects sit in all three collections, so localizing them through
		// idDict also updates list and strDict.
		foreach( Template t in idDict.Values )
		{
			t.title = DataMngr.GetText( t.title );
			t.content = DataMngr.GetText( t.content );
		}
		
		return true;
	}
}
