/*
 * Keeps the first-purchase reward list in row order. Each row gives an object key and a count, and
 * OnBuild replaces the key with a DropsObjectTable template through DataMngr.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 首充奖励物品表
/// </summary>
public class FirstPayResTable : DataTable
{
    private List<Template> resList = new List<Template>();

    public FirstPayResTable(string path)
        : base(path)
    {
    }
    /// <summary>
    /// 获取奖励列表
    /// </summary>
    /// <returns></returns>
    public List<Template> getResList()
    {
        // Returns the live list, so changes made by a caller affect every later reader.
        return resList;
    }
    protected override bool OnParseLine(int lineNum)
    {
        Template temp = new Template();

        //物品类型
        temp._objTemplate = GetString("物品", string.Empty, true);
        //物品数量
        temp.num = GetInt("数量", 0, false);

        resList.Add(temp);

        return true;
    }

    protected override bool OnLoadComplete()
    {

        return true;
    }

    public override bool OnBuild()
    {
        foreach (Template temp in resList)
        {
            // One missing object logs an error and returns false, leaving later entries unlinked.
            temp.objTemplate = DataMngr.GetDropsObjectTemplate(temp._objTemplate);
            if (temp.objTemplate == null)
            {
                Debug.LogError("item not exist");
                return false;
            }
        }
        return true;
    }

    public class Template
    {
        public DropsObjectTable.Template objTemplate;

        public int num;

        //临时变量
        public string _objTemplate;
    }

}
