/*
 * Loads rescue rewards without a number column. Each row's number is the count of rows stored
 * before it, so numbers run 0, 1, 2 in row order. OnBuild links each reward key to a
 * DropsObjectTable template through DataMngr. It fails if any link is missing or no row was
 * loaded.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 救援奖励表
/// </summary>
public class GirlRescueTable : DataTable
{
    /// <summary>
    /// 根据编号索引
    /// </summary>
    private Dictionary<int, Template> idDict;



    public GirlRescueTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
    }

    /// <summary>
    /// 通过编号找到模板
    /// </summary>
    /// <param name="prototypeID"></param>
    /// <returns></returns>
    public Template GetTemplate(int prototypeID)
    {
        Template temp = null;
        // Valid numbers are 0 to GetTemplateCount() - 1.
        if(idDict.TryGetValue(prototypeID,out temp))
        {
            return temp;
        }

        return null;
    }

    public int GetTemplateCount()
    {
        return idDict.Count;
    }

    /// <summary>
    /// Using idDict.Count as the number means the Add below never meets a repeated key.
    /// </summary>
    protected override bool OnParseLine(int lineNo)
    {
        Template temp = new Template();

        //编号
        temp.prototypeID = idDict.Count;
        //固定奖励
        temp.normalRewardIndex = GetString("固定奖励索引", null, true);
        //固定奖励数量
        temp.normalRewardCount = GetInt("固定奖励数量", 0, false);
        //冷却时间
        temp.waitTicker = GetInt("CD时间", 0, true);

        idDict.Add(temp.prototypeID, temp);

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
        foreach (KeyValuePair<int, Template> kvp in idDict)
        {
            Template temp = kvp.Value;

            //固定奖励模板
            temp.normalRewardTemplate = DataMngr.GetDropsObjectTemplate(temp.normalRewardIndex);
            // A missing reward logs the row's number and fails the whole build.
            if (temp.normalRewardTemplate == null)
            {
                Debug.LogError(string.Format("girlrescuetable normalRewardTemplate is invalid! prototype = {0}", temp.prototypeID));
                return false;
            }

        }

        // Checked after the loop: with no rows the loop does nothing, and this rejects the table.
        if (idDict.Count == 0)
        {
            Debug.LogError("girlrescuetable has no valid data");
            return false;
        }

        return true;
    }

    /// <summary>
    /// 救援模板
    /// </summary>
    public class Template
    {
        /// <summary>
        /// 编号
        /// 在表中的主键,用于索引
        /// </summary>
        public int prototypeID = -1;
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
        /// 冷却时间
        /// </summary>
        public int waitTicker;
    }


  
}
