/*
 * Reads daily reward rows into a list, each with an id, a day number, a text key, a title key and
 * up to three reward and amount pairs. OnBuild then resolves every reward name to a
 * DropsObjectTable template through DataMngr and replaces the text and title keys with the result
 * of DataMngr.GetText. It must therefore run once, after the drop object table has loaded.
 */
using UnityEngine;

using System.Collections.Generic;

public class DayRewardTable : DataTable
{
    public class Template :System.IComparable
    {
        public int prototypeID = -1;
        public int dayNum;
        public List<string> rewardList = new List<string>(); 
        public List<int> amountList = new List<int>();
        public List<DropsObjectTable.Template> dropObjList = new List<DropsObjectTable.Template>();
        public string text = string.Empty;
        public string title = string.Empty;

        public Template()
        {

        }

        /// <summary>
        /// Orders by day number: day 3 against day 5 gives -2, so a sort puts day 3 first. A null
        /// or non-Template argument gives -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj != null)
            {
                Template temp = obj as Template;
                if (temp != null)
                {
                    return dayNum - temp.dayNum;
                }
            }
            return -1;
        }

        public List<DropsObjectTable.Template> GetDrops()
        {
            List<DropsObjectTable.Template> list = new List<DropsObjectTable.Template>();

            return list;
        }
    }


    /// <summary>
    /// Rows in file order; ids are not checked for duplicates.
    /// </summary>
    private List<Template> templateList;

    public DayRewardTable(string path)
        : base(path)
    {
        templateList = new List<Template>();
    }

    /// <summary>
    /// Linear search that returns the first row with the id, or null.
    /// </summary>
    public Template GetTemplate(int prototypeID)
    {
        for(int i = 0; i < templateList.Count; ++i)
        {
            if(templateList[i].prototypeID == prototypeID)
            {
                return templateList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the internal list itself, so sorting or editing it changes the table.
    /// </summary>
    public List<Template> GetFullTemplate()
    {
        return templateList;
    }

    protected override bool OnParseLine(int lineNum)
    {
        Template temp = new Template();
        temp.prototypeID = GetInt("编号", 0, true);
        temp.dayNum = GetInt("第N天", 0, true);
       
        temp.text = GetString("描述", string.Empty, false);
        temp.title = GetString("标题",string.Empty,false);

        // Reads 奖励1 to 奖励3 and stops at the first empty one, so when only 奖励1 and 奖励2 are filled,
        // two pairs are kept. A missing amount gives 0, which keeps amountList the same length as
        // rewardList.
        for (int i = 1; i <= 3; i++)
        {
            string cols = string.Format("奖励{0}", i);
            string rewardType = GetString(cols, string.Empty, false);

            if(rewardType == string.Empty)
            {
                break;
            }
            temp.rewardList.Add(rewardType);

            cols = string.Format("数量{0}", i);
            int amount = GetInt(cols, 0, false);
            temp.amountList.Add(amount);
        }
        templateList.Add(temp);
        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    /// <summary>
    /// Returns false at the first reward name that has no drop object, leaving earlier rows already
    /// linked. A second call would append the drops again and pass already converted text back to
    /// GetText.
    /// </summary>
    public override bool OnBuild()
    {
        for(int i = 0;i<templateList.Count;++i)
        {
            Template rt = templateList[i];

            for(int x = 0;x<rt.rewardList.Count;++x)
            {
                DropsObjectTable.Template dropsTemp = DataMngr.GetDropsObjectTemplate(rt.rewardList[x]);
                if (dropsTemp == null)
                {
                    UnityEngine.Debug.LogError(string.Format("每日奖励表引用一个不存在的掉落物品. prototype={0} drops{1}", rt.prototypeID,rt.rewardList[x]));
                    return false;
                }
                rt.dropObjList.Add(dropsTemp);
            }
            rt.text = DataMngr.GetText(rt.text);
            rt.title = DataMngr.GetText(rt.title);
        }
        return true;
    }
}
