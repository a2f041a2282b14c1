using System;
using UnityEngine;

/// <summary>
/// Statistics through the Braririx SDK on Android: every call goes to a Java method on the current
/// Unity activity, as PlatformAndroid does for the channel SDK, so those methods must exist there.
/// </summary>
class StatisticBraririxAndroid : StatisticSDK
{
	private AndroidJavaObject statisticJO;

	public StatisticBraririxAndroid()
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		statisticJO = jc.GetStatic<AndroidJavaObject>("currentActivity");
	}

	public void StartGameStatistic()
	{
		statisticJO.Call("statisticStartGame");
	}

	public void LoginGameStatistic()
	{
		statisticJO.Call("statisticLoginGame");
	}

	public void LogoutGameStatistic()
	{
		statisticJO.Call("statisticLogoutGame");
	}

	public void ExitGameStatistic()
	{
		statisticJO.Call("statisticExitGame");
	}

	public void LevelUpStatistic(int level)
	{
		statisticJO.Call("statisticLevelUp", level);
	}

	public void VIPLevelUpStatistic()
	{
		statisticJO.Call("statisticVIPLevelUp");
	}

	public void GuideStepStatistic(int groupid, int guideid)
	{
		statisticJO.Call("statisticGuideStep", groupid, guideid);
	}

	public void UserConsumeStatistic(String consumeId, String ignotAmount, String category)
	{
		statisticJO.Call("statisticUserConsume", consumeId, ignotAmount, category);
	}

	public void CustomMessageStatistic(String message)
	{
		statisticJO.Call("statisticCustomMessage", message);
	}

	public void CustomMessageAdditionStatistic(String message)
	{
		statisticJO.Call("statisticCustomMessageAddition", message);
	}

	public String GetDevicesIMEI()
	{
		return statisticJO.Call<String>("statisticGetDevicesIMEI");
	}
}
