/*
 * Tracks which hero and equipment prototype IDs are marked as collected. SyncCollections replaces
 * both sets from a server message, and UpdateCollect adds single IDs between syncs. Because they
 * are sets, repeated IDs are stored once; an unknown type value adds nothing.
 */
using System.Collections.Generic;
using Elvaro.Proto;

internal class MyCollection
{
    private HashSet<int> heroSet = new HashSet<int>(); //已经激活的 英雄id
    private HashSet<int> equipSet = new HashSet<int>(); //已经激活的 装备id

    public MyCollection()
    {
        
    }

    //同步服务器数据
    public void SyncCollections(CollectionSync msg)
    {
        heroSet.Clear();
        equipSet.Clear();

        for (int i = 0; i < msg.heroes.Count; i ++)
        {
            heroSet.Add(msg.heroes[i]);
        }

        for (int i = 0; i < msg.equips.Count; i++)
        {
            equipSet.Add(msg.equips[i]);
        }
    }

    //当前端获得新的角色或装备时调用
    public void UpdateCollect(int type, int prototypeID)
    {
        if (type == LogicDef.COLLECTIONS_HERO)
        {
            heroSet.Add(prototypeID);
        }
        else if (type == LogicDef.COLLECTIONS_EQUIP)
        {
            equipSet.Add(prototypeID);
        }
    }

    public HashSet<int> GetHeroCollection()
    {
        return heroSet;
    }

    public HashSet<int> GetEquipCollection()
    {
        return equipSet;
    }
}
