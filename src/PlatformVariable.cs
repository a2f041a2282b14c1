/*
 * Holds per-platform settings in a singleton that is created on first use; the private constructor
 * sets the announcement file name.
 */
using UnityEngine;
using Elvaro.Proto;


public class PlatformVariable {

	public string announcementFile = string.Empty;

	PlatformVariable() 
	{
		announcementFile = "announce_common.txt";
	}

	private static PlatformVariable _instance = null;

	public static PlatformVariable GetInstance() 
	{
		if (_instance == null) 
		{
			_instance = new PlatformVariable();
		}
		return _instance;
	}
}
