/*
 * Loads equipment strengthen types where several rows share one number. The first row with a
 * number creates the Template and registers its index name. Every row, that first one included,
 * appends one LevelData with the level, money cost and an item key with count. OnBuild later links
 * each item key that has a positive count to its ItemTable template. Level lookups rely on a
 * type's rows appearing in level order starting at 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 装备强化类型表
/// </summary>
public class EquipUpTable : DataTable
{
    // 根据编号索引
    private Dictionary<int,Template> idDict;
    // 根据索引名索引
    private Dictionary<string, Template> strDict;

    public EquipUpTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int,Template>();
        strDict = new Dictionary<string, Template>();
    }

    /// <summary>
    /// 通过编号找强化模板
    /// </summary>
    /// <param name="prototypeID"></param>
    /// <returns></returns>
    public Template GetTemplate(int prototypeID)
    {
        // A miss leaves temp null and returns null.
        Template temp = null;
        if(idDict.TryGetValue(prototypeID,out temp))
            return temp;

        return null;
    }

    /// <summary>
    /// 通过索引名找强化模板
    /// </summary>
    /// <param name="prototypeStr"></param>
    /// <returns></returns>
    public Template GetTemplate(string prototypeStr)
    {
        Template temp = null;
        if(strDict.TryGetValue(prototypeStr,out temp))
            return temp;

        return null;
    }


    /// <summary>
    /// Reuses GetTemplate to find an existing type, so grouping does not depend on rows being
    /// adjacent.
    /// </summary>
    protected override bool OnParseLine(int lineNum)
    {
        // 类型编号
        int prototypeID = GetInt("强化编号", -1, true);
        Template temp = null;

        // 如果有数据
        temp = GetTemplate(prototypeID);

        // The index name is read only from a type's first row; the same column on later rows is
        // ignored.
        if(temp == null)
        {
            temp = new Template();

            // 编号
            temp.prototypeID = prototypeID;
            // 索引名
            temp.prototypeStr = GetString("强化索引", string.Empty, true);

            // 添加进列表
            idDict.Add(temp.prototypeID, temp);
            // Two different numbers carrying the same index name make this Add throw
            // ArgumentException.
            strDict.Add(temp.prototypeStr,temp);
        }

        // 创建一个新的等级数据
        LevelData levData = new LevelData();

        // 等级
        levData.level = GetInt("强化等级", 0, true);
        // 消耗金钱
        levData.consumeMoney = GetInt("铜币消耗", 0, false);
        // 消耗材料字符串
        levData._consumeItem = GetString("消耗道具", string.Empty, false);
        // 消耗材料数量
        levData.consumeItemCount = GetInt("道具数量", 0, false);

        // 添加等级数据
        temp.levDataList.Add(levData);

        // Always true; a row's level is not checked against the ones already stored.
        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        foreach (Template temp in idDict.Values)
        {
            foreach (LevelData levData in temp.levDataList)
            {
                // Levels with an empty item key or a count of 0 or less keep consumeItem null and
                // cost money only.
                if (levData._consumeItem.Length > 0 && levData.consumeItemCount > 0)
                {
                    ItemTable.Template consumeItem = DataMngr.GetItemTemplate(levData._consumeItem);

                    // One unresolvable item key aborts the whole build.
                    if (consumeItem == null)
                        return false;

                    levData.consumeItem = consumeItem;
                }
            }
        }

        return true;
    }


    /// <summary>
    /// 装备强化等级数据
    /// </summary>
    public class LevelData
    {
        /// <summary>
        /// 等级
        /// </summary>
        public int level;

        /// <summary>
        /// 消耗铜钱
        /// </summary>
        public int consumeMoney;
        
        /// <summary>
        /// 消耗道具
        /// </summary>
        public ItemTable.Template consumeItem;
        /// <summary>
        /// 消耗道具数量
        /// </summary>
        public int consumeItemCount;

        /// <summary>
        /// 消耗道具临时变量
        /// </summary>
        public string _consumeItem;
    }


    /// <summary>
    /// 模板类
    /// </summary>
    public class Template
    {
        /// <summary>
        /// 编号
        /// 该强化类别的唯一标志
        /// </summary>
        public int prototypeID = -1;
        /// <summary>
        /// 索引名
        /// 方便寻找该强化类别的标示值
        /// </summary>
        public string prototypeStr;

        /// <summary>
        /// 一个虚拟强化的数据列表
        /// </summary>
        public List<LevelData> levDataList;

        public Template()
        {
            // Created here so the first row of a type can append its level at once.
            levDataList = new List<LevelData>();
        }

        /// <summary>
        /// 根据某一等级拿数据
        /// </summary>
        /// <param name="lev"></param>
        /// <returns></returns>
        public LevelData GetLevelData(int lev)
        {
            // Lookup is by position, not by the stored level. With rows for levels 1, 2, 3 in
            // order, GetLevelData(2) returns index 1; level 0 or a level past the count gives
            // null.
            int index = lev - 1;
            if (index < 0 || index >= levDataList.Count)
                return null;

            return levDataList[index];
        }


        /// <summary>
        /// 获取强化最大等级
        /// </summary>
        /// <returns></returns>
        public int GetMaxLevel()
        {
            // Copies and sorts the stored levels and returns the last one, so list order does not
            // matter: levels 3, 1, 2 give 3. At least one level is required, since an empty list
            // makes the index -1.
            int[] levs = new int[levDataList.Count];
            for (int j = 0; j < levDataList.Count; j++)
            {
                levs[j] = levDataList[j].level;
            }

            Array.Sort(levs);
            int max = levs[levs.Length - 1];

            return max;
        }
    }

}
