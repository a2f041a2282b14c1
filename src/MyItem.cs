/*
 * Keeps the client's inventory keyed by item prototype ID and fills it from server ItemSync
 * messages. OnSyncItem creates an entry from the item table the first time an ID appears. It then
 * overwrites that entry's count and drops the entry from the dictionary once the count reaches
 * zero or below. Container-type items also go into a separate list, which IsItemContainerOpenable
 * walks while using GetItem to check key counts.
 */
using System.Collections.Generic;
using Elvaro.Proto;

internal class ItemInfo
{
	public int count;

	public ItemInfo()
	{
	}

	// Property...
	public ItemTable.Template template { get; set; }
}

internal class MyItem
{
	public Dictionary<int, ItemInfo> itemDict { get; private set; }
	public List<ItemInfo> itemContainerList { get; private set; }

	public MyItem()
	{
		itemDict = new Dictionary<int, ItemInfo>();
		itemContainerList = new List<ItemInfo>();
	}

	/// <summary>
	/// Returns null for an unknown prototype ID instead of throwing.
	/// </summary>
	public ItemInfo GetItem(int prototypeID)
	{
		ItemInfo itemInfo = null;
		if (!itemDict.TryGetValue(prototypeID, out itemInfo))
			return null;
		
		return itemInfo;
	}

	public void OnSyncItem(ItemSync netMsg)
	{
		foreach (ItemSync.ItemInfo itemInfo in netMsg.itemInfos)
		{
			ItemInfo logicItemInfo = null;
			if (!itemDict.TryGetValue(itemInfo.prototypeID, out logicItemInfo))
			{
				ItemTable.Template itemTemplate = DataMngr.GetItemTemplate(itemInfo.prototypeID);
				// Items with no table entry are skipped, so unknown IDs never enter the
				// dictionary.
				if (itemTemplate == null)
					continue;

				logicItemInfo = new ItemInfo();
				logicItemInfo.template = itemTemplate;
				itemDict.Add(logicItemInfo.template.prototypeID, logicItemInfo);
				if (logicItemInfo.template.effectType == ItemTable.eEffectType.ITEM_CONTAINER)
				{
					itemContainerList.Add(logicItemInfo);
				}
			}

			// The server count replaces the local one rather than adding to it.
			logicItemInfo.count = itemInfo.count;
			if (logicItemInfo.count <= 0)
			{
				itemDict.Remove(logicItemInfo.template.prototypeID);
			}
		}
	}

	public void OnRemoveItem(ItemRemove netMsg)
	{
		if (itemDict.ContainsKey(netMsg.prototypeID))
		{
			itemDict.Remove(netMsg.prototypeID);
		}
		for (int i = 0; i < itemContainerList.Count; i++)
		{
			if (netMsg.prototypeID == itemContainerList[i].template.prototypeID)
			{
				itemContainerList.RemoveAt(i);
			}
		}
	}

	/// <summary>
	/// True as soon as one container needs no key or its key is held in at least keyNeedNum copies;
	/// needing 3 keys while holding 2 moves on to the next container.
	/// </summary>
	public bool IsItemContainerOpenable()
	{
		for (int i = 0; i < itemContainerList.Count; ++i)
		{
			ItemInfo itemInfo = itemContainerList[i];
			if (itemInfo.template.keyTemplate == null)
			{
				return true;
			}
			ItemInfo keyInfo = GetItem(itemInfo.template.keyTemplate.prototypeID);
			if (keyInfo == null)
			{
				continue;
			}

			if (keyInfo.count >= itemInfo.template.keyNeedNum)
			{
				return true;
			}
		}
		return false;
	}

}
