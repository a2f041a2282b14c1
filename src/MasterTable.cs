/*
 * Loads specialisation rows, each holding up to twelve attribute entries read from numbered column
 * pairs. OnParseLine keeps each attribute as a raw name together with its unlock star. OnBuild
 * resolves the names through DataMngr.GetMasterAttrTemplate, returns false if any cannot be found,
 * and removes entries whose attribute template is not visible.
 */
using UnityEngine;
using System.Collections.Generic;

//!专精数据表
public class MasterTable : DataTable
{
    //! 结构
    public class Template
    {
        public string prototypeStr;

        public List<MasterAttrInfo> attrList = new List<MasterAttrInfo>();
    }
    //属性描述
    public class MasterAttrInfo
    {
        public MasterAttrTable.Template attrTemplate;
        public int enableStar;

        public string _attrTemplate;
    }

    Dictionary<string, Template> strDict;

    //! 构造
    public MasterTable(string path)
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

        temp.prototypeStr = GetString("专精索引", string.Empty, true);
        // Columns run from 专精属性1/开启星级1 to 专精属性12/开启星级12; the first empty attribute column ends the
        // scan, so entries after a gap are not read.
        for (int i = 1; i <= 12; ++i)
        {
            string attrColumn = "专精属性" + i;
            string starColumn = "开启星级" + i;

            string tempAttrStr = GetString(attrColumn);
            if (tempAttrStr.Length <= 0)
                break;
            int enableStar = GetInt(starColumn, 0, true);

            MasterAttrInfo info = new MasterAttrInfo();
            info._attrTemplate = tempAttrStr;
            info.enableStar = enableStar;
            temp.attrList.Add(info);
        }

        // A repeated index string rejects the row and keeps the first one.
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
            // Walking backwards lets RemoveAt drop the current entry without moving any entry
            // still to be visited; for example, removing index 3 of 5 leaves indexes 0 to 2 at
            // their old positions.
            for (int i = temp.attrList.Count - 1; i >= 0; --i)
            {
                //load attrTemplate
                MasterAttrInfo info = temp.attrList[i];
                info.attrTemplate = DataMngr.GetMasterAttrTemplate(info._attrTemplate);
                if (info.attrTemplate == null)
                    return false;
                info._attrTemplate = null;

                if (!info.attrTemplate.visible)
                    temp.attrList.RemoveAt(i);
            }
        }

        return true;
    }
}
