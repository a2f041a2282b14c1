/*
 * Keeps owned hero soul fragments in a dictionary keyed by prototype ID, plus a parallel list used
 * for ordering. OnSyncHeroSoul creates entries for new prototypes that have a template and updates
 * counts. It drops entries whose count falls to zero or below and links the recruited character by
 * instance ID. SortHeroSoul orders the list by the recruited character's quality, highest first,
 * then by prototype ID.
 */
using System.Collections.Generic;
using Elvaro.Proto;

internal class MyHeroSoul
{
	public class HeroSoulComparer : IComparer<HeroSoulInfo>
	{
		public HeroSoulComparer()
		{
		}

		// IComparer...
		public int Compare(HeroSoulInfo x, HeroSoulInfo y)
		{
			// Higher quality comes first; e.g. x quality 3 against y quality 5 returns 2, placing
			// y first. Equal quality falls back to ascending prototype ID.
			if (x.template.recruitChar.quality != y.template.recruitChar.quality)
				return y.template.recruitChar.quality - x.template.recruitChar.quality;

			return x.template.prototypeID - y.template.prototypeID;
		}
	}

	public Dictionary<int, HeroSoulInfo> heroSoulDict { get; private set; }
	public List<HeroSoulInfo> heroSoulList { get; private set; }

	public MyHeroSoul()
	{
		heroSoulDict = new Dictionary<int, HeroSoulInfo>();
		heroSoulList = new List<HeroSoulInfo>();
	}

	// 取得吞噬武魂的武魂...
	public void GetConsumeSoulList(out List<HeroSoulInfo> resultList)
	{
		resultList = new List<HeroSoulInfo>();

		for (int i = 0; i < heroSoulList.Count; ++i)
		{
			HeroSoulInfo heroSoulInfo = heroSoulList[i];
			// Keeps only souls whose template allows star upgrades, in the list's current order.
			if (heroSoulInfo.template.allowUpStar)
			{
				resultList.Add(heroSoulInfo);
			}
		}
	}
	public HeroSoulInfo GetHeroSoul(int prototypeID)
	{
		HeroSoulInfo heroSoulInfo = null;
		if (!heroSoulDict.TryGetValue(prototypeID, out heroSoulInfo))
			return null;
		
		return heroSoulInfo;
	}

	public void OnSyncHeroSoul(HeroSoulSync netMsg)
	{
		foreach (HeroSoulSync.HeroSoulInfo soulInfo in netMsg.heroSoulInfos)
		{
			HeroSoulInfo logicHeroSoul = null;
			if (!heroSoulDict.TryGetValue(soulInfo.prototypeID, out logicHeroSoul))
			{
				HeroSoulTable.Template heroSoulTemplate = DataMngr.GetHeroSoulTemplate(soulInfo.prototypeID);
				if (heroSoulTemplate == null)
					continue;

				logicHeroSoul = new HeroSoulInfo();
				logicHeroSoul.template = heroSoulTemplate;
				heroSoulDict.Add(logicHeroSoul.template.prototypeID, logicHeroSoul);
				heroSoulList.Add(logicHeroSoul);
			}

			logicHeroSoul.count = soulInfo.count;

			// A count of 0 or less removes the soul from both collections; a new entry synced with
			// count 0 is added and removed in the same pass.
			if (logicHeroSoul.count <= 0)
			{
				heroSoulDict.Remove(logicHeroSoul.template.prototypeID);
				for (int i = 0; i < heroSoulList.Count; ++i)
				{
					if (heroSoulList[i].template.prototypeID == logicHeroSoul.template.prototypeID)
					{
						heroSoulList.RemoveAt(i);
					}
				}
			}
			else
			{
				logicHeroSoul.characterInstanceID = soulInfo.charInstanceID;
				// -1 means not recruited; any other ID must already be present in
				// home.logicCharDict, since the indexer is used.
				if (logicHeroSoul.characterInstanceID != -1L)
				{
					logicHeroSoul.character = Game.GetInstance().home.logicCharDict[logicHeroSoul.characterInstanceID];
				}
				else
				{
					logicHeroSoul.character = null;
				}
			}
		}
	}

	public void SortHeroSoul()
	{
		heroSoulList.Sort(new HeroSoulComparer());
	}
}
