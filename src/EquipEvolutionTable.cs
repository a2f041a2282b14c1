/*
 * Loads equipment evolution rows into Template objects keyed by number and, when present, by index
 * name, then links them to other tables. OnParseLine builds one Template per row. Each holds a
 * level, a next-equipment key and up to five consumed item/count pairs, all kept as strings.
 * OnBuild then swaps each string for the matching EquipTable or ItemTable template fetched through
 * DataMngr and nulls the string. Lookups give linked templates only once OnBuild has returned
 * true; until then equipTemplate and itemTemplate stay null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备升级表
/// </summary>
public class EquipEvolutionTable : DataTable
{
    /// <summary>
    /// 根据编号索引
    /// </summary>
    private Dictionary<int, Template> idDict;
    /// <summary>
    /// 根据索引名索引
    /// </summary>
    private Dictionary<string, Template> strDict;


    public EquipEvolutionTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
    }


    /// <summary>
    /// 根据编号找对应模板
    /// </summary>
    /// <param name="prototypeID"></param>
    /// <returns></returns>
    public Template GetTemplate(int prototypeID)
    {
        Template temp = null;
        // TryGetValue leaves temp null on a miss, so an unknown number yields null rather than an
        // exception.
        if (idDict.TryGetValue(prototypeID, out temp))
            return temp;

        return null;
    }

    /// <summary>
    /// 根据索引名找对应模板
    /// </summary>
    /// <param name="prototypeStr"></param>
    /// <returns></returns>
    public Template GetTemplate(string prototypeStr)
    {
        Template temp = null;
        // The key must not be null, since Dictionary lookups throw ArgumentNullException on a null
        // key.
        if (strDict.TryGetValue(prototypeStr, out temp))
            return temp;

        return null;
    }


    protected override bool OnParseLine(int lineNum)
    {
        Template temp = new Template();

        // 编号
        temp.prototypeID = GetInt("进阶编号", 0, true);
        // 索引名
        temp.prototypeStr = GetString("进阶索引", null, false);
        // 阶数
        temp.level = GetInt("进阶等级", 1, false);
        // 下阶装备
        temp._equip = GetString("下阶装备", null, false);

        // 消耗物品
        for (int i = 1; i <= 5; i++)
        {
            // 列名
            string itemColName = "消耗道具" + i;
            string itemCountColName = "消耗数量" + i;
            // 值
            string itemStr = GetString(itemColName, string.Empty, false);
            // Reading stops at the first empty item column, so later pairs are skipped even if
            // filled. For example, with 消耗道具1 and 消耗道具2 set and 消耗道具3 empty, the list gets two
            // entries and columns 4 and 5 are never read.
            if (itemStr.Length == 0)
                break;
            
            // The count is read only for a present item and falls back to 0.
            int itemCount = GetInt(itemCountColName, 0, false);
            // 数据
            ItemInfo itemInfo = new ItemInfo();
            itemInfo._item = itemStr;
            itemInfo.count = itemCount;
            // 添加
            temp.consumeItemList.Add(itemInfo);
        }


        // 添加进列表
        idDict.Add(temp.prototypeID, temp);
        // The index name defaults to null, so rows without one are reachable only by number. A
        // repeated number or name makes Dictionary.Add throw ArgumentException.
        if (temp.prototypeStr != null)
            strDict.Add(temp.prototypeStr, temp);

        return true;
    }

    protected override bool OnLoadComplete()
    {

        return true;
    }

    /// <summary>
    /// The first reference that DataMngr cannot resolve returns false at once. Earlier templates
    /// stay linked and later ones still hold their key strings.
    /// </summary>
    public override bool OnBuild()
    {
        foreach (Template temp in idDict.Values)
        {
            // 下阶装备
            if (temp._equip != null)
            {
                EquipTable.Template equipTemp = DataMngr.GetEquipTemplate(temp._equip);
                if (equipTemp == null)
                    return false;

                temp.equipTemplate = equipTemp;
                // Nulling the key marks the link as done, so a repeated OnBuild skips this
                // template's equipment lookup.
                temp._equip = null;
            }

            // 消耗道具
            foreach (ItemInfo itemInfo in temp.consumeItemList)
            {
                ItemTable.Template itemTemp = DataMngr.GetItemTemplate(itemInfo._item);
                if (itemTemp == null)
                    return false;

                itemInfo.itemTemplate = itemTemp;
                itemInfo._item = null;
            }
        }

        return true;
    }




    
    /// <summary>
    /// 道具消耗信息
    /// </summary>
    public class ItemInfo
    {
        /// <summary>
        /// 道具模板
        /// </summary>
        public ItemTable.Template itemTemplate;
        /// <summary>
        /// 数量
        /// </summary>
        public int count;


        /// <summary>
        /// 道具模板  临时变量
        /// </summary>
        public string _item;
    }


    /// <summary>
    /// 模板类
    /// </summary>
    public class Template
    {

        /// <summary>
        /// 编号
        /// 该装备类别的唯一标志 用于关联数据
        /// </summary>
        public int prototypeID = -1;
        /// <summary>
        /// 索引名
        /// 该装备类别的唯一标志 方便寻找对应装备
        /// </summary>
        public string prototypeStr;
        /// <summary>
        /// 阶段
        /// 用于确定该进阶是第几次可以用
        /// </summary>
        public int level;
        /// <summary>
        /// 升阶后转换成下阶装备模板
        /// </summary>
        public EquipTable.Template equipTemplate;
        /// <summary>
        /// 消耗道具列表
        /// </summary>
        public List<ItemInfo> consumeItemList;


        // 临时变量
        public string _equip = null;

        public Template()
        {
            // Created here so OnParseLine can append consumed items without a null check.
            consumeItemList = new List<ItemInfo>();
        }
    }

}
