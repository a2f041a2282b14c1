/*
 * Extension methods that pass Hashtable or Dictionary values to MiniJSON for encoding, and decode
 * JSON strings back into collections.
 */
using System.Collections;
using System.Collections.Generic;


	public static class MiniJsonExtensions
	{

    	public static string toJson( this Hashtable obj )
    	{
    		return MiniJSON.jsonEncode( obj );
    	}
    	
    	public static string toJson( this Dictionary<string,string> obj )
    	{
    		return MiniJSON.jsonEncode( obj );
    	}
    	
    	/// <summary>
    	/// The as cast yields null whenever the decoded root value is not an ArrayList.
    	/// </summary>
    	public static ArrayList arrayListFromJson( this string json ) 
    	{
    		return MiniJSON.jsonDecode( json ) as ArrayList;
    	}
    	
    	
    	public static Hashtable hashtableFromJson( this string json ) 
    	{
    		return MiniJSON.jsonDecode( json ) as Hashtable;
    	}
    	
	}
