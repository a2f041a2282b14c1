/*
 * Reads random drop lists in the same way as the normal drop table. Each row registers in the
 * shared DropsTable as a random drop, and OnBuild resolves the item keys to drop object templates
 * and passes the lists on.
 */
using System.Collections.Generic;

public class DropsRandomTable : DataTable
{
    public class Template
    {
        public int prototypeID = -1;
        public string prototypeStr;
        public List<DropsObjectTable.Template> dropsList;
        public List<int> amountList;
        public List<string> _objIndexList;

        public Template()
        {
            _objIndexList = new List<string>();
            dropsList = new List<DropsObjectTable.Template>();
            amountList = new List<int>();
        }
    }

    private List<Template> templateList;

    public DropsRandomTable(string path)
        : base(path)
    {
        templateList = new List<Template>();
    }

    protected override bool OnParseLine(int lineNum)
    {
        Template temp = new Template();
        temp.prototypeID = GetInt("掉落编号", -1, true);
        temp.prototypeStr = GetString("掉落索引", null, true);
        // Reads 物品1 upward and stops at the first empty column or after 物品98.
        for(int i = 1;i < 99;++i)
        {
            string key = "物品" + i;
            string objStr = GetString(key,string.Empty,false);
            if(objStr.Length <= 0)
            {
                break;
            }
            temp._objIndexList.Add(objStr);
            // Random drops have no amount column; a 0 per item keeps amountList the same length as
            // dropsList.
            temp.amountList.Add(0);
        }

        // Refuses the row when the id or key is already in the shared DropsTable, whichever table
        // added it.
        if(DataMngr._GetDropsTable().AddTemplate(temp.prototypeID,temp.prototypeStr,DropsTable.DROPS_TYPE.DROPS_TYPE_RANDOM) == null)
        {
            return false;
        }

        templateList.Add(temp);
        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }
    /// <summary>
    /// Returns false at the first unknown item key, and rows before it have already been updated in
    /// DropsTable. Nulling the key list limits OnBuild to one run.
    /// </summary>
    public override bool OnBuild()
    {
        foreach(Template temp in templateList)
        {
            foreach(string objPrototype in temp._objIndexList)
            {
                DropsObjectTable.Template objTemp = DataMngr.GetDropsObjectTemplate(objPrototype);
                if(objTemp == null)
                {
                    return false;
                }
                temp.dropsList.Add(objTemp);
            }
            temp._objIndexList.Clear();
            temp._objIndexList = null;
            DataMngr._GetDropsTable().UpdateTemplate(temp.prototypeID, temp.dropsList, temp.amountList);
        }
        return true;
    }
}
