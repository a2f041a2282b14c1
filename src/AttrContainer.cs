/*
 * Keeps string attributes by name: Set inserts or overwrites, Get gives null for an unknown name,
 * Reset blanks every value but keeps the keys, and Clear drops all entries.
 */
using UnityEngine;
using System.Collections.Generic;

class AttrContainer
{
	private Dictionary< string, string > dict = new Dictionary< string, string >();

	public AttrContainer()
	{

	}

	public string Get( string name )
	{
		//ignore null return
		string result = null;
		dict.TryGetValue( name, out result );
		return result;	
	}

	public void Set( string name, string attr )
	{
		if( dict.ContainsKey( name ) )
		{
			dict[name] = attr;
		}
		else
		{
			dict.Add( name, attr );
		}
	}

	public void Reset()
	{
		foreach( string key in new List<string>( dict.Keys ) )
		{
			dict[ key ] = string.Empty; 
		}
	}

	public void Clear()
	{
		dict.Clear();
	}
}
