/*
 * Reads fixed drop lists, each an id, a key and numbered item and amount columns, and registers
 * each one in the shared DropsTable as a normal drop. OnBuild resolves the item keys to drop
 * object templates and hands the resulting lists to that shared table.
 */
using System.Collections.Generic;

public class DropsNormalTable : DataTable
{
    public class Template
    {
        public int prototypeID = -1;
        public string prototypeStr;
        public List<DropsObjectTable.Template> dropsList;
        public List<int> amountList;
        /// <summary>
        /// Raw item keys from the file, kept only until OnBuild resolves them.
        /// </summary>
        public List<string> _objIndexList;

        public Template()
        {
            _objIndexList = new List<string>();
            dropsList = new List<DropsObjectTable.Template>();
            amountList = new List<int>();
        }
    }

    private List<Template> templateList;

    public DropsNormalTable(string path)
        : base(path)
    {
        templateList = new List<Template>();
    }

    protected override bool OnParseLine(int lineNum)//逻辑首先要求第一列不能为空，因此通过第一列是否开始读取列
    {
        Template temp = new Template();
        temp.prototypeID = GetInt("掉落编号", -1, true);
        temp.prototypeStr = GetString("掉落索引",null,true);
      
        // Reads 物品1 upward and stops at the first empty item column or after 物品98; a missing 数量
        // column gives amount 0.
        for(int i = 1;i < 99;i++)
        {
            string key = "物品" + i;
            string objStr = GetString(key,string.Empty,false);
            if(objStr.Length <= 0)
            {
                break;
            }
            temp._objIndexList.Add(objStr);

            key = "数量" + i;
            int amount = GetInt(key, 0,false);
            temp.amountList.Add(amount);
        }

        // AddTemplate returns null when the id or key already exists in the shared DropsTable,
        // including one registered by the random drop table, and the row is then refused.
        if(DataMngr._GetDropsTable().AddTemplate(temp.prototypeID,temp.prototypeStr,DropsTable.DROPS_TYPE.DROPS_TYPE_NORMAL) == null)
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
            // After this the key list is null, so OnBuild can run only once. The lists passed to
            // UpdateTemplate are the same instances the shared table then holds.
            temp._objIndexList.Clear();
            temp._objIndexList = null;
            DataMngr._GetDropsTable().UpdateTemplate(temp.prototypeID, temp.dropsList, temp.amountList);
        }
        return true;
    }
}
