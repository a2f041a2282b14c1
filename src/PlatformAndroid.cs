/*
 * Connects the game to its Android activity: the base class gets Unity's current activity once and
 * sends init and login to Java methods on it. In the two subclasses, recharge takes two steps:
 * Recharge asks the server to prepare an order, and the reply, raised as event 70, is passed with
 * the template's platform price to the Java platformRecharge method.
 */
using UnityEngine;
using Elvaro.Proto;

abstract class PlatformAndroid : PlatformSDK
{
	protected AndroidJavaObject platformJO;

	public PlatformAndroid()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// The currentActivity value is read only here, so every later Call goes to this activity
		// object, and each Java method named below must exist on it.
		platformJO = jc.GetStatic<AndroidJavaObject>("currentActivity");
	}

	public override void InitPlatform()
	{
		platformJO.Call("platformInitSDK");
	}

	public override void Login()
	{
		platformJO.Call("platformLogin");
	}

    /// <summary>
    /// This is empty, so recharge does nothing unless a subclass overrides it.
    /// </summary>
    public override void Recharge(RechargeTable.Template rechargeTemplate_)
    {

    }

	public override bool QuitGame()
	{
		return false;
	}
}

class PlatformAndroidMi : PlatformAndroid
{
	public PlatformAndroidMi()
		: base()
	{
		UILogic.GetInstance().RegisterObserver(this);
		// Recharge depends on this subscription, because the prepared order only comes back to
		// OnChargeOrderReply as event 70.
		RegisterEvent(70, OnChargeOrderReply);
	}

	public override void Recharge(RechargeTable.Template rechargeTemplate_)
	{
		Debug.Log("Platform Android Mi: Recharge 请求订单");
		UILogic.GetInstance().ChargeOrderPrepare(rechargeTemplate_.prototypeID);
	}

	private void RechargeToSdk(ChargeOrderPrepareReply netMsg)
	{
		Debug.Log("Platform Android Mi: RechargeToSdk 向SDK发送请求");
		RechargeTable.Template tmplate = DataMngr.GetRechargeTemplate(netMsg.ceID);

		// The arguments are passed by position, so their order must match the Java method's
		// parameters; the UC class sends mPriceU plus role data.
		platformJO.Call("platformRecharge", netMsg.cpOrderID, netMsg.cpUserInfo, tmplate.mPriceMi);
	}

	private void OnChargeOrderReply(object eventParam, Subject subject)
	{
		Debug.Log("Platform Android Mi: OnChargeOrderReply 接收到服务器返回消息");
		ChargeOrderPrepareReply netMsg = eventParam as ChargeOrderPrepareReply;
		RechargeToSdk(netMsg);
	}
}


class PlatformAndroidUC : PlatformAndroid
{
	public PlatformAndroidUC()
		: base()
	{
		UILogic.GetInstance().RegisterObserver(this);
		RegisterEvent(70, OnChargeOrderReply);
	}

	public override void Recharge(RechargeTable.Template rechargeTemplate_)
	{
		Debug.Log("Platform Android UC: Recharge 请求订单");
		UILogic.GetInstance().ChargeOrderPrepare(rechargeTemplate_.prototypeID);
	}

	private void RechargeToSdk(ChargeOrderPrepareReply netMsg)
	{
		Debug.Log("Platform Android UC: RechargeToSdk 向SDK发送请求");
		string roleName = Game.GetInstance().home.logicMainChar.charName;
		string roleId = Game.GetInstance().home.logicMainChar.charName;
		RechargeTable.Template tmplate = DataMngr.GetRechargeTemplate(netMsg.ceID);

		Debug.Log("UC CallBack Info:netMsg.cpUserInfo");
		platformJO.Call("platformRecharge", netMsg.cpOrderID, netMsg.cpUserInfo, tmplate.mPriceU, roleId, roleName);
	}

	private void OnChargeOrderReply(object eventParam, Subject subject)
	{
		Debug.Log("Platform Android UC: OnChargeOrderReply 接收到服务器返回消息");
		ChargeOrderPrepareReply netMsg = eventParam as ChargeOrderPrepareReply;
		RechargeToSdk(netMsg);
	}

	public override void LoginVerifactionSucceed()
	{
		string roleLevel = Game.GetInstance().home.logicMainChar.character.level.ToString();
		string roleName = Game.GetInstance().home.logicMainChar.charName;
		string roleID = Game.GetInstance().home.logicMainChar.charName;

		// These fall back to fixed defaults when PlayerPrefs has no saved server.
		string serverID = PlayerPrefs.GetString("last_server_id", "sgxz001s001");
		string serverName = PlayerPrefs.GetString("last_server_name", "默认服务器");
		
		Debug.Log("Platform Android UC: LoginVerifactionSucceed 接收到服务器返回登陆成功消息");
		platformJO.Call("platformVerifactionSucceed", roleID, roleName, roleLevel, serverID, serverName);
	}

	public override bool QuitGame()
	{
		// This returns true after handing the exit to the Java side.
		platformJO.Call("platformExit");
		return true;
	}
		
}
