/*
 * Maps each deployable party size to the player level that opens it; only the first row for a
 * given size is stored.
 */
using System.Collections.Generic;
using UnityEngine;

public class FormatioCharNumTable : DataTable
{
    private Dictionary<int, Template> numDic;

    public FormatioCharNumTable(string path)
        : base(path)
    {
        numDic = new Dictionary<int, Template>();
    }

    /// <summary>
    /// A size with no row returns null.
    /// </summary>
    public Template GetTemplateByNum(int num)
    {
        Template temp = null;
        if (numDic.TryGetValue(num, out temp))
            return temp;

        return null;
    }

    protected override bool OnParseLine(int lineNum)
    {
        int charNum = GetInt("上阵人数", -1, true);
        Template temp = null;

        // A repeated size is skipped without reading its level, so the earliest row wins.
        if (!numDic.TryGetValue(charNum, out temp))
        {
            temp = new Template();

            // 人数
            temp.charNum = charNum;

            // 玩家等级
            temp.charLevel = GetInt("主角等级", -1, true);
            
            // 添加进字典
            numDic.Add(charNum, temp);
        }

        // Always true, so duplicate rows never fail the load.
        return true;
    }


    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
       
        return true;
    }

    // 上阵人数模板
    public class Template
    {
        // 玩家开放等级
        public int charLevel;
        // 上阵人数
        public int charNum;
    }

}
