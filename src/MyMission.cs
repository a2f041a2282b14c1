/*
 * Tracks mission progress per map from server MissionSync messages. OnSyncMission builds a
 * MissionMap from the map table the first time a map ID appears, then overwrites its difficulty,
 * medal and progress. Each mission in the map is likewise created once, linked to its parent map
 * and refreshed. Per-difficulty rewards sit in four MissionDfInfo slots whose statuses are copied
 * by position. IsOpen unlocks a map when it is first in order or its previous map's progress has
 * reached 100.
 */
using System.Collections.Generic;
using Elvaro.Proto;

internal class MissionReward
{
	public DropsObjectTable.Template objTemplate;

	/// <summary>
	/// Holds one of the STATUS_ constants below, as sent by the server.
	/// </summary>
	public int status;

	public const int STATUS_DISABLE = 0;
	public const int STATUS_ENABLE = 1;
	public const int STATUS_TOOK = 2;

	public MissionReward()
	{ }
}

internal class MissionInfo
{
	public MissionMap parentMap;
	public MissionTable.Template template;
	public int star;
	public int dailyCount;
	public int dailyRefresh;

	public MissionInfo()
	{ }
}

internal class MissionDfInfo
{
	public int dfID;
	public MissionMapTable.Difficulty dfTemplate;
	public MissionReward reward = new MissionReward();

	public MissionDfInfo()
	{ }
}

internal class MissionMap
{
	public int difficulty;
	public int mapMedal;
	public int progress;
	public MissionMapTable.Template template;
	public MissionDfInfo[] dfInfos;

	public MissionMap(MissionMapTable.Template template_)
	{
		this.template = template_;
		this.difficulty = 0;
		this.mapMedal = 0;
		// Four slots are always built, for difficulty indexes 0 to 3; a slot with no difficulty
		// template keeps a null dfTemplate and a reward with no object.
		this.dfInfos = new MissionDfInfo[4];

		for (int i = 0; i < 4; ++i)
		{
			MissionDfInfo p = new MissionDfInfo();
			p.dfID = i;

			MissionMapTable.Difficulty df = this.template.GetDfTemplate(i);
			if (df != null)
			{
				p.dfTemplate = df;
				p.reward.objTemplate = df.reward;
			}

			this.dfInfos[i] = p;
		}

		this.progress = 0;
	}
}

internal class MyMission
{
	private Dictionary<int, MissionInfo> missionDict;
	private Dictionary<int, MissionMap> mapDict;

	public MyMission()
	{
		missionDict = new Dictionary<int, MissionInfo>();
		mapDict = new Dictionary<int, MissionMap>();
	}

	public bool IsOpen(int prototypeID)
	{
		MissionMapTable.Template t = DataMngr.GetMissionMapTemplate(prototypeID);
		if (t == null)
		{
			return false;
		}

		// A map with index 0 needs no predecessor and is always open.
		if (t.index == 0)
		{
			return true;
		}

		// The previous map must already be synced and have progress of 100 or more; a map that
		// OnSyncMission has never seen counts as locked.
		MissionMap m = GetMap(t.prevMap.prototypeID);
		if (m == null || m.progress < 100)
		{
			return false;
		}
		return true;
	}

	public MissionMap GetMap(int prototypeID)
	{
		MissionMap missionDfInfo = null;
		if (!mapDict.TryGetValue(prototypeID, out missionDfInfo))
			return null;

		return missionDfInfo;
	}

	public MissionInfo GetMission(int prototypeID)
	{
		MissionInfo missionInfo = null;
		if (!missionDict.TryGetValue(prototypeID, out missionInfo))
			return null;

		return missionInfo;
	}

	public void OnSyncMission(MissionSync netMsg)
	{
		foreach (MissionSync.MapInfo mapInfo in netMsg.mapInfos)
		{
			MissionMap logic_map = null;
			if (!mapDict.TryGetValue(mapInfo.mapID, out logic_map))
			{
				MissionMapTable.Template table_map = DataMngr.GetMissionMapTemplate(mapInfo.mapID);
				if (table_map == null)
				{
					continue;
				}

				logic_map = new MissionMap(table_map);
				mapDict.Add(logic_map.template.prototypeID, logic_map);
			}

			logic_map.difficulty = mapInfo.difficulty;
			logic_map.mapMedal = mapInfo.mapMedal;
			logic_map.progress = mapInfo.progress;

			foreach (MissionSync.MissionInfo missionInfo in mapInfo.missionInfos)
			{
				MissionInfo logicMissionInfo = null;
				if (!missionDict.TryGetValue(missionInfo.missionID, out logicMissionInfo))
				{
					MissionTable.Template missionTemplate = DataMngr.GetMissionTemplate(missionInfo.missionID);
					if (missionTemplate == null)
					{
						continue;
					}

					logicMissionInfo = new MissionInfo();
					logicMissionInfo.parentMap = logic_map;
					logicMissionInfo.template = missionTemplate;
					missionDict.Add(logicMissionInfo.template.prototypeID, logicMissionInfo);
				}

				logicMissionInfo.star = missionInfo.star;
				logicMissionInfo.dailyCount = missionInfo.dailyCount;
				logicMissionInfo.dailyRefresh = missionInfo.dailyRefresh;
			}

			// Reward entries are matched to difficulty slots by order, so the first entry goes to
			// slot 0.
			int i = 0;
			foreach (MissionSync.RewardInfo rewardInfo in mapInfo.dfRewards)
			{
				logic_map.dfInfos[i].reward.status = rewardInfo.status;
				++i;
			}
		}
	}

}
