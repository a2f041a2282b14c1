using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives the device side's messages (UnitySendMessage("PlatformMsgDispatcher", method, text))
/// and hands them to PlatformMngr. Each text is a JSON object of string values; anything that is
/// not a JSON object reaches PlatformMngr as a null dictionary.
/// </summary>
class PlatformMsgDispatcher : MonoBehaviour
{
	public const string OBJECT_NAME = "PlatformMsgDispatcher";

	private static PlatformMsgDispatcher _this;

	/// <summary>
	/// Makes the object once and keeps it across scene loads; later calls return it.
	/// </summary>
	public static PlatformMsgDispatcher Create()
	{
		if (_this == null) {
			GameObject go = new GameObject(OBJECT_NAME);
			DontDestroyOnLoad(go);
			_this = go.AddComponent<PlatformMsgDispatcher>();
		}
		return _this;
	}

	public void OnPMsgInitComplete(string msg)
	{
		PlatformMngr.GetInstance().OnPMsgInitComplete(ToDictionary(msg));
	}

	public void OnPMsgLogin(string msg)
	{
		PlatformMngr.GetInstance().OnPMsgLogin(ToDictionary(msg));
	}

	public void OnRechargeResult(string msg)
	{
		PlatformMngr.GetInstance().OnRechargeResult(ToDictionary(msg));
	}

	public void OnVersionCheck(string msg)
	{
		PlatformMngr.GetInstance().OnVersionCheck(ToDictionary(msg));
	}

	private static Dictionary<string, string> ToDictionary(string msg)
	{
		Hashtable table = MiniJSON.jsonDecode(msg) as Hashtable;
		if (table == null) {
			return null;
		}

		Dictionary<string, string> dicMsg = new Dictionary<string, string>();
		foreach (DictionaryEntry entry in table) {
			dicMsg[(string)entry.Key] = entry.Value == null ? null : entry.Value.ToString();
		}
		return dicMsg;
	}
}
