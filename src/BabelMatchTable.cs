/*
 * Loads one template per level, keyed by the level column, with an optional reward icon and a
 * display-drop data set. OnBuild walks each data set entry, resolves its first value to a drop
 * template through DataMngr, and keeps the ones that resolve. GetLevelCount returns the number of
 * distinct levels loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;

public class BabelMatchTable : DataTable
{
	public class Template
	{
		public int level = 0;
		public string rewardIconName = string.Empty;
		public DataTable.DataSet _dropClientSet; 
		public List<DropsObjectTable.Template> dropClientList = new List<DropsObjectTable.Template>(); 
	}
	
	private Dictionary<int, Template> idMap;
	
	public BabelMatchTable( string path )
		: base( path )
	{
		idMap = new Dictionary<int, Template>();
	}

	public Template GetTemplate( int prototypeID )
	{
		Template template = null;
		if( idMap.TryGetValue( prototypeID, out template ) )
		{
			return template;
		}
		return null;
	}

	public int GetLevelCount()
	{
		return idMap.Count;
	}
	
	protected override bool OnParseLine( int lineNum )
	{
		Template template = new Template();
		template.level = GetInt( "关卡层数", 0, true );
		template.rewardIconName = GetString( "通关奖励图标", string.Empty, false );
		template._dropClientSet = GetDataSet( "掉落显示", false );
	
		// Dictionary.Add throws if two rows give the same level.
		idMap.Add( template.level, template );
		return true;
	}
	
	protected override bool OnLoadComplete()
	{
		return true;
	}
	
	public override bool OnBuild()
	{
		foreach( KeyValuePair<int, Template> kvp in idMap )
		{
			Template template = kvp.Value;
			
			// Every entry is consumed, and indexes that resolve to null are skipped, so
			// dropClientList can be shorter than the data set.
			while( template._dropClientSet.NextValues() )
			{
				DropsObjectTable.Template dropTemplate = DataMngr.GetDropsObjectTemplate( template._dropClientSet.GetString( 0 ) );
				if ( dropTemplate != null)
				{
					template.dropClientList.Add( dropTemplate );
				}
			}
		}
		
		return true;
	}
}
