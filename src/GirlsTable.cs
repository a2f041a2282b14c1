/*
 * Loads the girl table, one Template per row. Each holds a number, an index name, normal and gift
 * reward keys with counts, a wait time, a gift item key with count, and name, portrait and
 * description keys. OnParseLine registers each Template under both its number and its index name.
 * OnBuild links both reward keys to DropsObjectTable templates and the gift item key to an
 * ItemTable template through DataMngr. It then turns giftName and giftText into text, keeping
 * giftIcon as read. Any missing link logs an error and returns false at once, leaving later rows
 * unlinked.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 美女表
/// </summary>
public class GirlsTable : DataTable
{
    /// <summary>
    /// 根据编号索引
    /// </summary>
    private Dictionary<int, Template> idDict;
    /// <summary>
    /// 根据索引名索引
    /// </summary>
    private Dictionary<string, Template> strDict;


    public GirlsTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
    }

    /// <summary>
    /// 通过编号找到模板
    /// </summary>
    /// <param name="prototypeID"></param>
    /// <returns></returns>
    public Template GetTemplate(int prototypeID)
    {
        Template temp = null;
        // A miss returns null.
        if (idDict.TryGetValue(prototypeID, out temp))
        {
            return temp;
        }

        return null;
    }

    /// <summary>
    /// 通过索引名找到模板
    /// </summary>
    /// <param name="prototypeStr"></param>
    /// <returns></returns>
    public Template GetTemplate(string prototypeStr)
    {
        // The name must not be null, as Dictionary throws on a null key.
        Template temp = null;

        if (strDict.TryGetValue(prototypeStr, out temp))
        {
            return temp;
        }

        return null;
    }

    protected override bool OnParseLine(int lineNo)
    {
        // Unlike the rescue table, the number comes from the 编号 column, so rows may appear in any
        // order.
        Template temp = new Template();

        //编号
        temp.prototypeID = GetInt("编号", 0, true);
        //索引名
        temp.prototypeStr = GetString("索引名", null, true);
        //固定奖励
        temp.normalRewardIndex = GetString("普通奖励索引", null, true);
        //固定奖励数量
        temp.normalRewardCount = GetInt("普通奖励数量", 0, false);
        //热度奖励
        temp.giftRewardIndex = GetString("示爱奖励索引", null, true);
        //热度奖励数量
        temp.giftRewardCount = GetInt("示爱奖励数量", 0, false);
        //冷却时间
        temp.rewardTicker = GetInt("等待时间", 0, true);
        // 礼物
        temp.giftItemIndex = GetString("示爱消耗索引", null, false);
        // 礼物数量
        temp.giftItemCount = GetInt("示爱消耗数量", 0, true);
        // 礼物名称
        temp.giftName = GetString("名称",string.Empty,false);
        // 礼物头像
        temp.giftIcon = GetString("头像", string.Empty, false);
        // 礼物文字
        temp.giftText = GetString("描述",string.Empty,false);

        // A repeated number or index name makes Dictionary.Add throw ArgumentException. The number
        // is added first, so a repeated name leaves the row in idDict only.
        idDict.Add(temp.prototypeID, temp);
        strDict.Add(temp.prototypeStr, temp);

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }
    
    /// <summary>
    /// 建立数据主体
    /// </summary>
    /// <returns></returns>
    public override bool OnBuild()
    {
        // Links and text are filled in place on the stored Template objects, so references
        // obtained before OnBuild see the results.
        foreach (KeyValuePair<int, Template> kvp in idDict)
        {
            Template temp = kvp.Value;

            //固定奖励模板
            temp.normalRewardTemplate = DataMngr.GetDropsObjectTemplate(temp.normalRewardIndex);
            // This message names the row by its index name; the next two name it by number.
            if (temp.normalRewardTemplate == null)
            {
                Debug.LogError(string.Format("girltable normalRewardTemplate is invalid! prototype = {0}", temp.prototypeStr));
                return false;
            }

            //熟悉度奖励模板
            temp.giftRewardTemplate = DataMngr.GetDropsObjectTemplate(temp.giftRewardIndex);
            if (temp.giftRewardTemplate == null)
            {
                Debug.LogError(string.Format("girltable giftRewardTemplate is invalid! prototype = {0}", temp.prototypeID));
                return false;
            }

            // 礼物物品
            temp.giftItemTemplate = DataMngr.GetItemTemplate(temp.giftItemIndex);
            // The gift item is required for every row, even though its key column defaults to
            // null.
            if (temp.giftItemTemplate == null)
            {
                Debug.LogError(string.Format("girltable giftTemplate is invalid! prototype = {0}", temp.prototypeID));
                return false;
            }

            // 礼物名称
            temp.giftName = DataMngr.GetText(temp.giftName);
            // 礼物介绍
            temp.giftText = DataMngr.GetText(temp.giftText);
        }

        // Reached only when every row has linked all three references.
        return true;
    }

    /// <summary>
    /// 美女模板
    /// </summary>
    public class Template
    {
        /// <summary>
        /// 编号
        /// 在表中的主键,用于索引
        /// </summary>
        public int prototypeID = -1;
        /// <summary>
        /// 索引名
        /// 在表中的主键,用于索引
        /// </summary>
        public string prototypeStr;
        /// <summary>
        /// 固定奖励索引
        /// </summary>
        public string normalRewardIndex;
        /// <summary>
        /// 固定奖励模板
        /// </summary>
        public DropsObjectTable.Template normalRewardTemplate;
        /// <summary>
        /// 固定奖励数量
        /// </summary>
        public int normalRewardCount;
        /// <summary>
        /// 熟悉奖励索引
        /// </summary>
        public string giftRewardIndex;
        /// <summary>
        /// 熟悉奖励模板
        /// </summary>
        public DropsObjectTable.Template giftRewardTemplate;
        /// <summary>
        /// 熟悉奖励数量
        /// </summary>
        public int giftRewardCount;
        /// <summary>
        /// 冷却时间
        /// </summary>
        public int rewardTicker;
        /// <summary>
        /// 礼物
        /// </summary>
        public string giftItemIndex;
        /// <summary>
        /// 礼物模板
        /// </summary>
        public ItemTable.Template giftItemTemplate;
        /// <summary>
        /// 礼物数量
        /// </summary>
        public int giftItemCount;

        /// <summary>
        /// 礼物名称
        /// </summary>
        public string giftName;
        /// <summary>
        /// 礼物头像
        /// </summary>
        public string giftIcon;
        /// <summary>
        /// 礼物说明
        /// </summary>
        public string giftText;
    }
}
