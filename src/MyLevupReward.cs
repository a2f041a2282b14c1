/*
 * Queues level-up reward templates as server notices arrive and hands back only the newest one.
 */
using System.Collections.Generic;
using Elvaro.Proto;

internal class MyLevupReward
{
	public System.Collections.Generic.LinkedList<LevupRewardTable.Template> levupRewardTemplates = new System.Collections.Generic.LinkedList<LevupRewardTable.Template>();
	public LevupGoTable.Template levelGoTemplate;

	public MyLevupReward()
	{
	}

	public void ResetLevupReward()
	{
		levupRewardTemplates.Clear();
	}

	public void OnSyncLevelUpReward(LevUpRewardNotice netMsg)
	{
		// The lookup result is queued even when it is null.
		LevupRewardTable.Template template = DataMngr.GetLevupRewardTemplate(netMsg.prototypeID);
		levupRewardTemplates.AddLast(template);
	}

	/// <summary>
	/// Returns the newest template and empties the queue, so older entries are discarded; a null
	/// newest entry leaves the queue as is and returns null.
	/// </summary>
	public LevupRewardTable.Template GetLastTemplate()
	{
		if (this.levupRewardTemplates.Last != null)
		{
			LevupRewardTable.Template template = this.levupRewardTemplates.Last.Value;
			if (template != null)
			{
				this.levupRewardTemplates.Clear();
				return template;
			}
		}

		return null;
	}
}
