/*
 * Loads attribute rows keyed only by prototypeStr, recording visibility, icon, name and
 * description. OnBuild then replaces the three text fields with DataMngr.GetText's results.
 */
using UnityEngine;
using System.Collections.Generic;

//!数据表
public class MasterAttrTable : DataTable
{
    //! 结构
    public class Template
    {
        public string prototypeStr;

        public bool visible = false;
        public string icon = string.Empty;
        public string name = string.Empty;
        public string description = string.Empty;
    }

    Dictionary<string, Template> strDict;

    //! 构造
    public MasterAttrTable(string path)
        : base(path)
    {
        strDict = new Dictionary<string, Template>();
    }

    //! Get
    public Template GetTemplate(string prototypeStr)
    {
        Template temp = null;
        if (strDict.TryGetValue(prototypeStr, out temp))
        {
            return temp;
        }
        return null;
    }

    protected override bool OnParseLine(int lineNum)
    {
        Template temp = new Template();

        temp.prototypeStr = GetString("属性索引", string.Empty, true);
        // The column marks hidden rows, so visible is its negation: 0 gives true, and any other
        // value, 1 or 5 alike, gives false.
        temp.visible = GetInt("隐藏") == 0;
        temp.icon = GetString("图标");
        temp.name = GetString("名称");
        temp.description = GetString("描述");

        // A repeated index string rejects the row and leaves the first one in place.
        if (strDict.ContainsKey(temp.prototypeStr))
            return false;

        strDict.Add(temp.prototypeStr, temp);

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        foreach (Template temp in strDict.Values)
        {
            temp.icon = DataMngr.GetText(temp.icon);
            temp.name = DataMngr.GetText(temp.name);
            temp.description = DataMngr.GetText(temp.description);
        }

        return true;
    }
}
