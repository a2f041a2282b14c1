/*
 * Connects the game to its platform and statistics SDKs through one shared instance, created when
 * the class is first used. That instance owns one platform SDK and one statistics SDK and forwards
 * init, version-check, login, recharge, user-center and quit requests to them. The OnPMsg and On
 * callbacks receive the results and store the logged-in identity, channel and update flag for the
 * rest of the game. Login results are handled differently depending on the current game state.
 * Statistics go either to the statistics SDK, with exceptions logged, or out as fire-and-forget
 * HTTP GET requests keyed by the device identifier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlatformMngr
{
	/// <summary>
	/// Base address for every TmpStat_ request; each method appends its own page name and query
	/// string.
	/// </summary>
	private const string TMP_STAT_WEBSITE = "http://stats.example/stats/";

	public bool showUserButton;

	#region PlatformMsgData
	// 升级时候的返回数据
	public Dictionary<string, string> updateMsg;

	#endregion

	#region SDK instances

	/// <summary>
	/// Set once in the constructor; every platform call below checks it for null and does nothing
	/// when it is missing.
	/// </summary>
	private PlatformSDK platformSDK;

	/// <summary>
	/// Each statistics wrapper skips its call when this is null and logs, rather than rethrows, any
	/// exception the SDK throws.
	/// </summary>
	private StatisticSDK statisticSDK;

	#endregion

	#region constructors

	/// <summary>
	/// Private, so the only instance is the one built in the static field below; it starts logged
	/// out on the DEVELOPMENT channel with the Android SDK implementations.
	/// </summary>
	private PlatformMngr ()
	{
		this.mUserID = null;
		this.mSessionID = null;
		this.mChannel = Elvaro.Proto.Platform.DEVELOPMENT;

		statisticSDK = new StatisticBraririxAndroid ();

		platformSDK = new PlatformAndroidUC ();
	}

	/// <summary>
	/// Static, so it lasts for the whole process; InitPlatform sets it on the first call, before
	/// the SDK has reported back.
	/// </summary>
	private static bool mIsInit = false;
	/// <summary>
	/// Built by the static initializer, so GetInstance never returns null and all callers share one
	/// set of state.
	/// </summary>
	private static PlatformMngr _this = new PlatformMngr ();
	
	public static PlatformMngr GetInstance ()
	{
		return PlatformMngr._this;
	}

	#endregion

	#region properties

	/// <summary>
	/// Written only by OnPMsgLogin; IsLogined treats null or empty as logged out.
	/// </summary>
	public string mUserID {get; private set;}

	public string mUserName {get; private set;}

	public string mSessionID {get; private set;}

	/// <summary>
	/// Parsed from the login message's channel number, or DEVELOPMENT when the message has none.
	/// </summary>
	public Elvaro.Proto.Platform mChannel {get; private set;}

	/// <summary>
	/// Set by OnVersionCheck: true only when the message's update value is exactly the lowercase
	/// string true.
	/// </summary>
	public bool versionUpdate {get; private set;}

	#endregion

	#region methods called from PlatformMsgDispatcher

	/// <summary>
	/// the dictionary of platfrom message
	/// </summary>
	/// <param name="dicMsg"></param>
	public void OnPMsgInitComplete (Dictionary<string, string> dicMsg)
	{
		// no param in dicMsg
		Debug.Log ("On platform init complete");

		// Each call moves the shared global state forward by exactly one step, including the calls
		// InitPlatform makes itself, so two calls move it two steps.
		++ GlobalMngr.GetInstance ().state;
	}
	
	/// <summary>
	/// on user login success
	/// </summary>
	/// <param name="dicMsg">Dic message.</param>
	public void OnPMsgLogin (Dictionary<string, string> dicMsg)
	{
		// All four stay null when their keys are missing, because TryGetValue writes the default
		// value on a miss.
		string uid = null;
		string username = null;
		string sessionid = null;
		string channel = null;

		if (null != dicMsg) {

			dicMsg.TryGetValue ("uid", out uid);
			dicMsg.TryGetValue ("sessionid", out sessionid);
			dicMsg.TryGetValue ("username", out username);
			dicMsg.TryGetValue ("channel", out channel);

			string DeviceIdentify = null;
			dicMsg.TryGetValue ("DeviceIdentify", out DeviceIdentify);

			// Any non-empty DeviceIdentify value replaces uid and session with the device
			// identifier, and clears the channel so it falls back to DEVELOPMENT.
			if (!string.IsNullOrEmpty (DeviceIdentify)) {
				uid = SystemInfo.deviceUniqueIdentifier;
				sessionid = SystemInfo.deviceUniqueIdentifier;
				channel = null;
			}

			Debug.Log ("uid " + uid);
			// Only whether a session value is present is logged, never the value itself.
			Debug.Log ("sessionid " + (string.IsNullOrEmpty (sessionid) ? "<empty>" : "<set>"));
			Debug.Log ("username " + username);
			Debug.Log ("channel " + channel);
		} else {
			// A null message counts as a failed login: the tip is shown and the stored identity is
			// left unchanged.
			SUITips.GetInstance ().ShowWithMsg (DataMngr.GetText ("UITXT_LOGIN_FAIL"));
			return;
		}

		// During login or version update the new identity is always stored, even when it matches
		// the current one, and no version check is started from here.
		if (Game.GetInstance ().curStateType == GameStateEnum.LOGIN
			|| Game.GetInstance ().curStateType == GameStateEnum.VERSION_UPDATE) {
			this.mUserID = uid;
			this.mSessionID = sessionid;
			this.mUserName = username;

			if (string.IsNullOrEmpty (channel)) {
				this.mChannel = Elvaro.Proto.Platform.DEVELOPMENT;
			} else {
				// The channel must be a decimal integer string; int.Parse throws on anything else,
				// after the user ID, session and name have already been stored.
				this.mChannel = (Elvaro.Proto.Platform)int.Parse (channel);
			}

			// 在Login状态，直接显示平台的登录结果
			if (Game.GetInstance ().curStateType == GameStateEnum.LOGIN) {
				UILogic.GetInstance ().SendMsg (UIMsgEnum.PLATFORM_LOGIN_RESULT, null);
			}

			return;
		}
		
		// Outside those states the SDK has logged in again. The same non-empty user ID is ignored,
		// while a different or empty one replaces the identity and sends the UI back to the
		// version check state. For example, a stored uid 42 with a message uid 42 returns here,
		// while a message uid 43 falls through.
		if (!string.IsNullOrEmpty (uid) && uid == this.mUserID) {
			return;
		}
		
		this.mUserID = uid;
		this.mSessionID = sessionid;
		this.mUserName = username;
		if (string.IsNullOrEmpty (channel)) {
			this.mChannel = Elvaro.Proto.Platform.DEVELOPMENT;
		} else {
			this.mChannel = (Elvaro.Proto.Platform)int.Parse (channel);
		}

		UILogic.GetInstance ().ToVersionCheckState ();
	}

	public void OnRechargeResult (Dictionary<string, string> dicMsg)
	{
		// Hides the waiting panel that Recharge showed, before anything else, so it is hidden even
		// when the message is null.
		SUIWaiting.GetInstance ().HideSelf ();

		string result = null;
		string validationData = null;

		if (null != dicMsg) {
			dicMsg.TryGetValue ("result", out result);
			Debug.Log ("PlatformMngr Info: pay result is: " + result);

			// A missing result key leaves result null, which the switch sends to default and
			// reports as a failure.
			switch (result) {
			// 充值成功
			case "0":
				SUITips.GetInstance ().ShowWithMsg (DataMngr.GetText ("UITXT_TIPS_CHONG_ZHI_CHENG_GONG"));

				// 如果有验证数据，发到服务器验证，成功后发货
				if (dicMsg.TryGetValue ("validationData", out validationData)) {
					Debug.Log ("get validationData" + (string.IsNullOrEmpty (validationData) ? " <empty>" : " <set>"));
					UILogic.GetInstance ().ChargeValidationData (validationData);
				} 

				break;
			// 取消
			case "1":
				SUITips.GetInstance ().ShowWithMsg (DataMngr.GetText ("UITXT_TIPS_CHONG_ZHI_QU_XIAO"));
				break;
			// 充值失败
			case "2":
				SUITips.GetInstance ().ShowWithMsg (DataMngr.GetText ("UITXT_TIPS_CHONG_ZHI_SHI_BAI"));
				break;
			// 创建订单成功
			case "3":
				// Order creation is only an intermediate step, so no tip is shown for it.
				break;
			// 充值失败
			default:
				SUITips.GetInstance ().ShowWithMsg (DataMngr.GetText ("UITXT_TIPS_CHONG_ZHI_SHI_BAI"));
				break;
			}
		}
	}

	public void OnVersionCheck (Dictionary<string, string> dicMsg)
	{
		if (null != dicMsg) {
			string result = null;
			// A message without the update key clears the flag.
			dicMsg.TryGetValue ("update", out result);

			if (result == "true") {
				versionUpdate = true;
			} else {
				versionUpdate = false;
			}

			this.updateMsg = dicMsg;
		}
	}
	#endregion

	#region  SDK Statistic

	/// <summary>
	/// Each wrapper in this region calls the statistics SDK only when it exists and logs any
	/// exception, so a failing SDK does not interrupt the game code calling it.
	/// </summary>
	public void StartGameStatistic ()
	{
		if (statisticSDK != null) {
			try {
				statisticSDK.StartGameStatistic ();
			} catch (System.Exception e) {
				UnityEngine.Debug.LogException (e);
			}
		}
	}

	public void LoginGameStatistic ()
	{
		if (statisticSDK != null) {
			try {
				statisticSDK.LoginGameStatistic ();
			} catch (System.Exception e) {
				UnityEngine.Debug.LogException (e);
			}
		}
	}

	public void LogoutGameStatistic ()
	{
		if (statisticSDK != null) {
			try {
				statisticSDK.LogoutGameStatistic ();
			} catch (System.Exception e) {
				UnityEngine.Debug.LogException (e);
			}
		}
	}
	
	public void ExitGameStatistic ()
	{
		if (statisticSDK != null) {
			try {
				statisticSDK.ExitGameStatistic ();
			} catch (System.Exception e) {
				UnityEngine.Debug.LogException (e);
			}
		}
	}
	
	public void LevelUpStatistic (int level)
	{
		if (statisticSDK != null) {
			try {
				statisticSDK.LevelUpStatistic (level);
			} catch (System.Exception e) {
				UnityEngine.Debug.LogException (e);
			}
		}
	}
	
	public void VIPLevelUpStatistic ()
	{
		if (statisticSDK != null) {
			try {
				statisticSDK.VIPLevelUpStatistic ();
			} catch (System.Exception e) {
				UnityEngine.Debug.LogException (e);
			}
		}
	}
	
	public void GuideStepStatistic (int groupid, int guideid)
	{
		if (statisticSDK != null) {
			try {
				statisticSDK.GuideStepStatistic (groupid, guideid);
			} catch (System.Exception e) {
				UnityEngine.Debug.LogException (e);
			}
		}
	}

	public void UserConsumeStatistic (string consumeId, string ignotAmount, string category)
	{
		if (statisticSDK != null) {
			try {
				statisticSDK.UserConsumeStatistic (consumeId, ignotAmount, category);
			} catch (System.Exception e) {
				UnityEngine.Debug.LogException (e);
			}
		}
	}

	/// <summary>
	/// Returns null both when there is no statistics SDK and when the SDK call throws, so callers
	/// cannot tell these apart from an SDK that returned null.
	/// </summary>
	public string GetDeviceIMEI ()
	{
		if (statisticSDK != null) {
			string imei = null;
			try {
				imei = statisticSDK.GetDevicesIMEI ();
			} catch (System.Exception e) {
				UnityEngine.Debug.LogException (e);
			}
			return imei;
		} else {
			return null;
		}
	}
	#endregion // SDK Statistic

	#region Temp Statistic

	// 记录启动app
	public void TmpStat_Start ()
	{
		if (!this.IsOpenPlatform ()) {
			return;
		}

		// The request is started but not kept or awaited; any exception while creating it is
		// caught and dropped, and the reply is never read.
		string url = TMP_STAT_WEBSITE + @"start.php?device="
			+ SystemInfo.deviceUniqueIdentifier;
		WWW request = null;

		try {
			request = new WWW (url);
		} catch (System.Exception e) {
		}
	}

	// 记录开始更新版本
	public void TmpStat_UpdateBegin ()
	{
		if (!this.IsOpenPlatform ()) {
			return;
		}

		string url = TMP_STAT_WEBSITE + @"update_begin.php?device="
			+ SystemInfo.deviceUniqueIdentifier;
		WWW request = null;

		try {
			request = new WWW (url);
		} catch (System.Exception e) {
		}
	}

	// 记录结束更新版本
	public void TmpStat_UpdateEnd ()
	{
		if (!this.IsOpenPlatform ()) {
			return;
		}

		string url = TMP_STAT_WEBSITE + @"update_end.php?device="
			+ SystemInfo.deviceUniqueIdentifier;
		WWW request = null;

		try {
			request = new WWW (url);
		} catch (System.Exception e) {
		}
	}

	// 记录开始加载资源
	public void TmpStat_LoadBegin ()
	{
		if (!this.IsOpenPlatform ()) {
			return;
		}

		string url = TMP_STAT_WEBSITE + @"load_begin.php?device="
			+ SystemInfo.deviceUniqueIdentifier;
		WWW request = null;

		try {
			request = new WWW (url);
		} catch (System.Exception e) {
		}
	}

	// 记录结束加载资源
	public void TmpStat_LoadEnd ()
	{
		if (!this.IsOpenPlatform ()) {
			return;
		}

		string url = TMP_STAT_WEBSITE + @"load_end.php?device="
			+ SystemInfo.deviceUniqueIdentifier;
		WWW request = null;

		try {
			request = new WWW (url);
		} catch (System.Exception e) {
		}
	}

	// 记录开始登陆
	public void TmpStat_LoginBegin (Elvaro.Proto.Platform pfm, string uid)
	{
		if (!this.IsOpenPlatform ()) {
			return;
		}

		// 增加平台到uid前面，方便定位
		if (pfm == 0) {
			uid = "dev&" + uid;
		} else if (pfm == Elvaro.Proto.Platform.XIAOMI) {
			uid = "xiaomi&" + uid;
		}

		string url = TMP_STAT_WEBSITE + @"login_begin.php?";
		url += "device=" + SystemInfo.deviceUniqueIdentifier;
		// The prefixed ID is percent-encoded in full, so the & in the tag is sent as %26 and does
		// not split the query; for example dev&u1 becomes %64%65%76%26%75%31.
		url += "&uid=" + TmpStat_UrlEncode (uid);
		WWW request = null;

		try {
			request = new WWW (url);
		} catch (System.Exception e) {
		}
	}

	// 记录结束登陆
	public void TmpStat_LoginEnd (Elvaro.Proto.Platform pfm, string uid, int result, bool isNewUser)
	{
		if (!this.IsOpenPlatform ()) {
			return;
		}
		
		string url = TMP_STAT_WEBSITE + @"login_end.php?";
		url += "device=" + SystemInfo.deviceUniqueIdentifier;
		url += "&uid=" + TmpStat_UrlEncode (uid);
		// The result is written as a decimal number and isNewUser as 1 or 0, so a new user with
		// result 0 sends &result=0&is_new_user=1.
		url += "&result=" + result;
		url += "&is_new_user=" + (isNewUser ? 1 : 0);
		WWW request = null;
		
		try {
			request = new WWW (url);
		} catch (System.Exception e) {
		}
	}

	/// <summary>
	/// Encodes every UTF-8 byte, letters and digits included, as a percent sign followed by the
	/// byte in lowercase hexadecimal as Convert.ToString produces it; for example é is the two
	/// bytes C3 A9 and is written %c3%a9.
	/// </summary>
	private string TmpStat_UrlEncode (string str)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder ();
		byte[] byStr = System.Text.Encoding.UTF8.GetBytes (str); 
		for (int i = 0; i < byStr.Length; i++)
			sb.Append ("%" + System.Convert.ToString (byStr [i], 16));
		
		return (sb.ToString ());
	}

	#endregion // Temp Statistic

	#region other methods

	/// <summary>
	/// Fixed to true, so every IsOpenPlatform guard in this class lets the call through.
	/// </summary>
	public bool IsOpenPlatform ()
	{
		return true;
	}

	public bool IsLogined ()
	{
		// Only the user ID decides this; the session and channel are not checked.
		return !string.IsNullOrEmpty (mUserID);
	}

	public void InitPlatform ()
	{
		// On a repeat call, completion is reported at once, advancing the global state, and the
		// SDK init below is skipped.
		if(mIsInit) {
			OnPMsgInitComplete(null);
			return;
		}
		
		// Set before the SDK call, so any later call takes the repeat path above even if the SDK
		// has not yet reported completion.
		mIsInit = true;

		if (!this.IsOpenPlatform ()) {
			OnPMsgInitComplete(null);
			return;
		}

		// init UCSDK
		if (null != platformSDK) {
			Debug.Log ("init sdk");
			Debug.Log (platformSDK);
			// On this path the global state does not advance here; it waits for a separate
			// OnPMsgInitComplete call.
			platformSDK.InitPlatform ();
			return;
		}
	}

	public void VersionCheck ()
	{
		if (!this.IsOpenPlatform ()) {
			return;
		}

		if (null != platformSDK) {
			platformSDK.VersionCheck ();
			return;
		}
	}

	/// <summary>
	/// try to login to platform
	/// </summary>
	public void Login ()
	{
		if (!this.IsOpenPlatform ()) {
			return;
		}

		if (null != platformSDK) {
			Debug.Log ("Platform Login Begin");
			platformSDK.Login ();
			return;
		}
	}
	
	/// <summary>
	/// notice platform that login verification succeed
	/// </summary>
	public void LoginVerifactionSucceed ()
	{
		if (!this.IsOpenPlatform ()) {
			return;
		}
		
		if (null != platformSDK) {
			Debug.Log ("call LoginVerifactionSucceed");
			platformSDK.LoginVerifactionSucceed ();
			return;
		}
	}

	// 退出游戏
	public bool QuitGame ()
	{
		// Returns false when there is no SDK, otherwise whatever the SDK reports.
		if (!this.IsOpenPlatform () || this.platformSDK == null) {
			return false;
		}
		
		return this.platformSDK.QuitGame ();

	}

	// platform recharge
	public void Recharge (RechargeTable.Template rechargeTemplate_)
	{
		if (!this.IsOpenPlatform ()) {
			SUITips.GetInstance ().ShowWithMsg ("No SDK , No pay !");
			return;
		}

		if (null != platformSDK) {
			// The waiting panel shown here stays up until OnRechargeResult hides it.
			SUIWaiting.GetInstance ().ShowSelf ();
			platformSDK.Recharge (rechargeTemplate_);
			return;
		}
	}

	public void UserCenter ()
	{
		if (!this.IsOpenPlatform ()) {
			return;
		}

		if (null != platformSDK) {
			platformSDK.UserCenter ();
			return;
		}
	}

	#endregion

	#region cJSON value

	private static Dictionary<string, int> jsonValues;

	#endregion
}
