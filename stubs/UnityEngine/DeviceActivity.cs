// Stand-in for the device side of the Android build: the SDK activity behind
// UnityPlayer.currentActivity (the channel SDK's sign-in and billing, and the statistics SDK),
// written for this project. It answers as the Java side does, by sending a message to a game
// object by name (UnitySendMessage: GameObject.Find(name), then SendMessage(method, text)).
// Sign-in is this device's account; billing always answers unpaid unless a test's own call
// (PayForTest) says otherwise; statistics calls are taken and dropped.
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine
{
	public class DeviceActivity : AndroidJavaObject
	{
		// The receivers in the game: its platform message dispatcher, and the code object that
		// takes the exit confirmation.
		const string Dispatcher = "PlatformMsgDispatcher";
		const string CodeObject = "code_group";

		internal static readonly DeviceActivity current = new DeviceActivity();

		static bool paid;

		DeviceActivity() : base("com.unity3d.player.UnityPlayerActivity")
		{
		}

		// For tests only: from now on a payment answers paid (true) or unpaid (false).
		public static void PayForTest(bool pays)
		{
			paid = pays;
		}

		public override void Call(string methodName, params object[] args)
		{
			switch (methodName)
			{
			case "platformInitSDK":
				UnitySendMessage(Dispatcher, "OnPMsgInitComplete", "{}");
				break;
			case "platformLogin":
				// This device's account: the device id is the user id and the session.
				string id = SystemInfo.deviceUniqueIdentifier;
				UnitySendMessage(Dispatcher, "OnPMsgLogin", Json("uid", id, "sessionid", id));
				break;
			case "platformRecharge":
				// args: cpOrderID, cpUserInfo, price[, roleId, roleName]; a payment is vouched for by its order.
				if (paid)
				{
					UnitySendMessage(Dispatcher, "OnRechargeResult", Json("result", "0", "validationData", (string)args[0]));
				}
				else
				{
					UnitySendMessage(Dispatcher, "OnRechargeResult", Json("result", "2"));
				}
				break;
			case "platformExit":
				// The exit dialog is confirmed.
				UnitySendMessage(CodeObject, "OnPMsgExit", "");
				break;
			default:
				// platformVerifactionSucceed and the statistic* calls are taken.
				break;
			}
		}

		static void UnitySendMessage(string objectName, string methodName, string message)
		{
			GameObject.Find(objectName).SendMessage(methodName, message);
		}

		static string Json(params string[] keysAndValues)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			for (int i = 0; i < keysAndValues.Length; i += 2) d[keysAndValues[i]] = keysAndValues[i + 1];
			return JsonSerializer.Serialize(d);
		}
	}
}
