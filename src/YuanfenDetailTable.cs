/*
 * Parses bond definitions keyed by string index, each listing up to six character index strings
 * plus title and description keys. OnBuild resolves the characters through
 * DataMngr.GetCharTemplate and fails on the first unknown one. It then turns the title and
 * description into texts and discards the raw character list.
 */
using System.Collections.Generic;

public class YuanfenDetailTable : DataTable
{
    public class  Template
    {
        public string prototypeStr;//缘分索引
        public List<CharTable.Template> charList;
        public List<string> _charList;

        public string yuanfenTitle = string.Empty;//缘分名称
        public string yuanfenDesc = string.Empty;//缘分简介

        public Template()
        {
            charList = new List<CharTable.Template>();
            _charList = new List<string>();
        }
    }

    private Dictionary<string, Template> strDict;

    public YuanfenDetailTable(string path)
        : base(path)
    {
        strDict = new Dictionary<string, Template>();
    }

    public Template GetTemplate(string prototypeStr)
    {
        Template template = null;
        if (strDict.TryGetValue(prototypeStr,out template))
        {
            return template;	
        }

        return null;
    }

    protected override bool OnParseLine(int lineNum)
    {
        YuanfenDetailTable.Template template = new YuanfenDetailTable.Template();
        template.prototypeStr = GetString("缘分索引", string.Empty, true);

        // Columns "缘分武将1" to "缘分武将6" are read in order, and the first empty one ends the list.
        for (int i = 0; i < 6; ++i)
        {
            string key = "缘分武将"+(i+1);
            string charPrototype = GetString(key, string.Empty, false);
            if (charPrototype.Length<=0)
            {
                break;
            }
            template._charList.Add(charPrototype);
        }

        template.yuanfenTitle = GetString("缘分名称", string.Empty, false);
        template.yuanfenDesc = GetString("缘分简介", string.Empty, false);

        // A repeated index logs an error and fails this row, keeping the first definition.
        if (strDict.ContainsKey(template.prototypeStr))
        {
            UnityEngine.Debug.LogError("duplicate text index! line:" + lineNum + " index:" + template.prototypeStr);
            return false;
        }
        strDict.Add(template.prototypeStr, template);
        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        foreach (KeyValuePair<string, Template> kvp in strDict)
        {
            YuanfenDetailTable.Template template = kvp.Value;
            foreach (string charPrototype in template._charList)
            {
                CharTable.Template charTemplate = DataMngr.GetCharTemplate(charPrototype);
                if (charTemplate == null)
                {
                    // Returning here leaves earlier entries resolved and this one partly filled,
                    // with its _charList still present.
                    return false;
                }
                else
                {
                    template.charList.Add(charTemplate);
                }
            }

            template.yuanfenTitle = DataMngr.GetText(template.yuanfenTitle);
            template.yuanfenDesc = DataMngr.GetText(template.yuanfenDesc);

            template._charList.Clear();
            // Once the raw list is null, a second OnBuild pass would throw on this entry.
            template._charList = null;
        }

        return true;
    }
}
