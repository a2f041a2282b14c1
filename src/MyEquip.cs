/*
 * Client inventory of equipment keyed by server instance ID. OnSyncEquip creates an EquipInfo for
 * an unseen ID only if its prototype has a template, and it overwrites level and bonus stats on
 * every known entry; OnRemoveEquip drops entries. The list builders filter by part and soldier
 * type, with -1 as a wildcard. They treat charInstanceID -1 as not worn and order items by
 * template equipValue, highest first, by inserting each into the result list. EquipInfo combines
 * its synced bonus stats with template growth values and checks evolution materials against the
 * main character's item store.
 */
using System.Collections.Generic;
using Elvaro.Proto;

internal class EquipInfo
{
    public EquipTable.Template template { get; set; }

    /// <summary>
    /// -1 until set from a sync; OnSyncEquip uses this value as the dictionary key.
    /// </summary>
    public int equipInstanceID = -1;   //关联的服务端唯一ID
    /// <summary>
    /// -1 means not worn; every filter below tests for exactly -1.
    /// </summary>
    public long charInstanceID = -1;	//装备在哪个英雄身上
    public int maxLevel = -1; //装备最大等级
    public int level = 1; //装备等级

    //装备的附加属性
    public int physAtk;
    public int physDef;
    public int magicAtk;
    public int magicDef;
    public int healPower;
    public int maxHp;
    public int hitLev;
    public int evasionLev;
    public int critHitLev;
    public int ignoreCritHitLev;
    public int critHitFactorLev;
    public int blockingLev;
    public int ignoreBlockingLev;
    public int blockingFactorLev;

    //装备基础属性 = 初始属性 + 成长属性
    public int physAtkUp { get { return physAtk + template.physAtkUp; } }
    /// <summary>
    /// Each ...Up property adds the synced bonus to the template value of the same name; e.g.
    /// physDef 12 with template physDefUp 30 reads 42. Only the first eight stats have such a
    /// property.
    /// </summary>
    public int physDefUp { get { return physDef + template.physDefUp; } }
    public int magicAtkUp { get { return magicAtk + template.magicAtkUp; } }
    public int magicDefUp { get { return magicDef + template.magicDefUp; } }
    public int healPowerUp { get { return healPower + template.healPowerUp; } }
    public int maxHpUp { get { return maxHp + template.maxHpUp; } }
    public int hitLevUp { get { return hitLev + template.hitLevUp; } }
    public int evasionLevUp { get { return evasionLev + template.evasionLevUp; } }

    //是否达到人物可以强化到的最高等级
    public bool IsMaxRoleLevel()
    {
        // maxLevel is the synced cap; its default of -1 makes an unsynced item read as capped.
        return level >= maxLevel;
    }

    //是否达到该装备可以强化到的最高等级
    public bool IsTheBestLevel()
    {
        // Compares against the template's upgrade table maximum, independent of the synced
        // maxLevel.
        return level >= template.upTempalte.GetMaxLevel();
    }

    //检查材料是否够进阶
    public bool IsCanEvolution()
    {
        // Without an evolution template the item cannot evolve at all.
        if (template.evolutionTemplate == null)
            return false;

        for (int i = 0; i < template.evolutionTemplate.consumeItemList.Count; i++)
        {
            EquipEvolutionTable.ItemInfo itemInfo = template.evolutionTemplate.consumeItemList[i];
            int itemHaveCount = 0;
            // Each required item is looked up in the main character's item store; a missing item
            // counts as 0, and any shortfall returns false. For example, needing 3 and holding 2
            // fails.
            ItemInfo info = Game.GetInstance().home.logicMainChar.myItem.GetItem(itemInfo.itemTemplate.prototypeID);
            if (info != null)
                itemHaveCount = info.count;

            if (itemHaveCount < itemInfo.count)
                return false;
        }

        return true;
    }
}

internal class MyEquip
{
    //所有从服务器获得的装备的列表
    public Dictionary<int, EquipInfo> equipDict { get; private set; }

    public MyEquip()
    {
        equipDict = new Dictionary<int, EquipInfo>();
    }


    //根据客户端唯一装备ID获取一个装备信息
    public EquipInfo GetEquip(int instanceID)
    {
        EquipInfo info;
        if (!equipDict.TryGetValue(instanceID, out info))
        {
            return null;
        }

        return info;
    }

    //统计未装备的装备数量
    //part为-1 表示所有部位
    //psoldierType 为-1 表示所有兵种
    public int GetUnequipedCount(int part, int soldierType)
    {
        int iResult = 0;
        if (equipDict.Count == 0)
            return iResult;

        foreach (KeyValuePair<int, EquipInfo> pair in equipDict)
        {
            EquipInfo info = pair.Value;

            // 检查装备的部位是否符合条件
            int infoPart = info.template.part;
            if (part != -1 && infoPart != part)
                continue;

            // 检查装备的兵种类型是否符合条件
            //soldierType==-1  表示所有兵种都可以个装备                     
            int infoSoldierType = info.template.soldierType;
            // Equipment whose soldierType is -1 fits any requested type; e.g. asking for type 2
            // keeps items of type 2 and -1 and skips type 3.
            if (soldierType != -1 && infoSoldierType != soldierType && infoSoldierType != -1)
                continue;

            // 检查装备是否已经装备到角色身上
            if (info.charInstanceID == -1)
            {
                //没有装备的装备
                iResult++;
            }
        }
        return iResult;
    }

    //获取可以出售的装备列表
    //参数part:  -1 表示 拉取所有部位的列表

    public void GetEquipSellList(out List<EquipInfo> resultList, int part)
    {
        resultList = new List<EquipInfo>();
        if (equipDict.Count == 0)
            return;

        foreach (KeyValuePair<int, EquipInfo> pair in equipDict)
        {
            EquipInfo info = pair.Value;
            // Templates without a breakPrototype are left out of the sell list entirely.
            if (string.IsNullOrEmpty(info.template.breakPrototype))   //配置无法分解的装备类型
                continue;

            // 检查装备的部位是否符合条件
            int infoPart = info.template.part;
            if (part != -1 && infoPart != part)
                continue;

            // 检查装备是否已经装备到角色身上
            if (info.charInstanceID != -1)
                continue;

            // 将该装备插入到result列表中
            bool isInserted = false;
            // Inserting before the first entry with a lower equipValue keeps the list descending;
            // e.g. [50,30] plus 40 gives [50,40,30]. Equal values go after existing ones, so ties
            // keep dictionary enumeration order.
            for (int i = 0; i < resultList.Count; i++)
            {
                EquipInfo resultListInfo = resultList[i];

                if (resultListInfo.template.equipValue < info.template.equipValue)
                {
                    // 大于已存在的装备时，插入
                    resultList.Insert(i, info);
                    isInserted = true;
                    break;
                }
            }

            // 没小于过result列表中任何一个装备时，进入此步骤，直接放入result列表尾部！
            if (!isInserted)
                resultList.Add(info);
        }
    }

    //按部位排序
    //part为-1 表示所有部位
    //psoldierType 为-1 表示所有兵种
    //未装备的放在列表的后面
    public void GetEquipList(out List<EquipInfo> resultList, int part, int soldierType)
    {
        resultList = new List<EquipInfo>();
        if (equipDict.Count == 0)
            return;

        // 定义一个独立的列表，用于存放未装备的装备；
        // 以便将未装备的装备统一插入到result列表尾部；
        List<EquipInfo> unequipedList = new List<EquipInfo>();

        foreach (KeyValuePair<int, EquipInfo> pair in equipDict)
        {
            EquipInfo info = pair.Value;
            bool isInserted = false;

            // 检查装备的部位是否符合条件
            int infoPart = info.template.part;
            if (part != -1 && infoPart != part)
                continue;

            // 检查装备的兵种类型是否符合条件
            int infoSoldierType = info.template.soldierType;
            //soldierType==-1  表示所有兵种都可以个装备                     
            if (soldierType != -1 && infoSoldierType != soldierType && infoSoldierType != -1)
                continue;

            // 将该装备插入到result列表中
            List<EquipInfo> workingList = resultList;
            // Worn items are sorted into resultList and unworn ones into unequipedList, each by
            // descending equipValue.
            if (info.charInstanceID == -1)
            {// 未穿戴时，插入到一个独立的列表(不管层级高低)
                workingList = unequipedList;
            }
            for (int i = 0; i < workingList.Count; i++)
            {
                EquipInfo resultListInfo = workingList[i];

                if (resultListInfo.template.equipValue < info.template.equipValue)
                {
                    // 大于已存在的装备时，插入
                    workingList.Insert(i, info);
                    isInserted = true;
                    break;
                }
            }

            // 没小于过result列表中任何一个装备时(或)层级最低时，进入此步骤，直接放入result列表尾部！
            if (!isInserted)
                workingList.Add(info);
        }

        // Unworn items are appended after all worn ones, so the final list is worn-descending
        // followed by unworn-descending.
        for (int i = 0; i < unequipedList.Count; i++)
        {
            resultList.Add(unequipedList[i]);
        }
    }

    //拷贝装备信息
    public void CopyEquipInfo(EquipInfo targetInfo, EquipInfo disInfo)
    {
        if (targetInfo == null)
        {
            targetInfo = new EquipInfo();
        }
        // Copies identity, template, ownership, levels and all fourteen bonus stats from disInfo
        // onto targetInfo, field by field.
        targetInfo.equipInstanceID = disInfo.equipInstanceID;
        targetInfo.template = disInfo.template;
        targetInfo.charInstanceID = disInfo.charInstanceID;
        targetInfo.level = disInfo.level;
        targetInfo.maxLevel = disInfo.maxLevel;

        targetInfo.physAtk = disInfo.physAtk;
        targetInfo.physDef = disInfo.physDef;
        targetInfo.magicAtk = disInfo.magicAtk;
        targetInfo.magicDef = disInfo.magicDef;
        targetInfo.healPower = disInfo.healPower;
        targetInfo.maxHp = disInfo.maxHp;
        targetInfo.hitLev = disInfo.hitLev;
        targetInfo.evasionLev = disInfo.evasionLev;
        targetInfo.critHitLev = disInfo.critHitLev;
        targetInfo.ignoreCritHitLev = disInfo.ignoreCritHitLev;
        targetInfo.critHitFactorLev = disInfo.critHitFactorLev;
        targetInfo.blockingLev = disInfo.blockingLev;
        targetInfo.ignoreBlockingLev = disInfo.ignoreBlockingLev;
        targetInfo.blockingFactorLev = disInfo.blockingFactorLev;
    }
    //处理服务器装备
    public void OnSyncEquip(EquipSync netMsg)
    {
        foreach (Elvaro.Proto.EquipInfo eInfo in netMsg.equipInfos)
        {
            EquipInfo info_;
            // Template and instance ID are set once, at creation; an unknown prototype skips this
            // sync entry entirely.
            if (!equipDict.TryGetValue(eInfo.equipInstanceID, out info_))
            {
                EquipTable.Template template = DataMngr.GetEquipTemplate(eInfo.prototypeID);
                if (template == null)
                    continue;

                info_ = new EquipInfo();
                info_.equipInstanceID = eInfo.equipInstanceID;
                info_.template = template;

                equipDict.Add(info_.equipInstanceID, info_);
            }

            // Both new and existing entries take every remaining field from the message, so a sync
            // fully replaces ownership, levels and stats.
            info_.charInstanceID = eInfo.charInstanceID;
            info_.level = eInfo.level;
            info_.maxLevel = eInfo.maxLevel;
            info_.physAtk = eInfo.physAtk;
            info_.physDef = eInfo.physDef;
            info_.magicAtk = eInfo.magicAtk;
            info_.magicDef = eInfo.magicDef;
            info_.healPower = eInfo.healPower;
            info_.maxHp = eInfo.maxHp;
            info_.hitLev = eInfo.hitLev;
            info_.evasionLev = eInfo.evasionLev;
            info_.critHitLev = eInfo.critHitLev;
            info_.ignoreCritHitLev = eInfo.ignoreCritHitLev;
            info_.critHitFactorLev = eInfo.critHitFactorLev;
            info_.blockingLev = eInfo.blockingLev;
            info_.ignoreBlockingLev = eInfo.ignoreBlockingLev;
            info_.blockingFactorLev = eInfo.blockingFactorLev;
        }
    }

    public void OnRemoveEquip(EquipRemove netMsg)
    {
        // An unknown instance ID is ignored.
        if (equipDict.ContainsKey(netMsg.instanceID))
        {
            equipDict.Remove(netMsg.instanceID);
        }
    }
}
