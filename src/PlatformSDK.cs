/// <summary>
/// Base of the channel SDKs (PlatformAndroid and its Mi/UC channels). PlatformMngr calls these; a
/// channel overrides what it supports and the rest does nothing. The SDK answers through
/// PlatformMsgDispatcher, which the constructor makes sure exists.
/// </summary>
abstract class PlatformSDK : Observer
{
	public PlatformSDK()
	{
		PlatformMsgDispatcher.Create();
	}

	public virtual void InitPlatform()
	{
	}

	public virtual void Login()
	{
	}

	public virtual void Recharge(RechargeTable.Template rechargeTemplate_)
	{
	}

	/// <summary>
	/// True when the SDK takes over the exit; false lets the game ask the player itself.
	/// </summary>
	public virtual bool QuitGame()
	{
		return false;
	}

	public virtual void VersionCheck()
	{
	}

	public virtual void UserCenter()
	{
	}

	public virtual void LoginVerifactionSucceed()
	{
	}
}
