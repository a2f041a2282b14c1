/*
 * Holds the login-reward day number and today's claimed flag as last reported by the server, and
 * returns them unchanged.
 */
using Elvaro.Proto;

internal class MyLoginReward
{
	private int m_curDay;
	private bool m_isGainedToday;

	public MyLoginReward()
	{
	}

	public void OnSyncLoginReward(int day, bool isGained)
	{
		m_curDay = day;
		m_isGainedToday = isGained;
	}

	public int GetTodayNum()
	{
		return m_curDay;
	}

	public bool IsTodayGained()
	{
		return m_isGainedToday;
	}
}
