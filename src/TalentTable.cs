/*
 * Parses talents, each registered by numeric id and by string index, with up to five subitem index
 * strings per row. OnBuild turns those strings into TalentSubitemTable templates through DataMngr
 * and fails the whole build on the first index it cannot resolve. A row with a duplicate id or
 * index is rejected.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalentTable : DataTable
{
    private Dictionary<int, Template> idDict;
    private Dictionary<string, Template> strDict;

    public TalentTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
    }

    //== 取得天赋模板
    public Template GetTemplate(int prototypeID)
    {
        Template template = null;
        if (idDict.TryGetValue(prototypeID, out template))
        {
            return template;
        }
        return null;
    }

    //== 取得天赋模板    
    public Template GetTemplate(string prototypeStr)
    {
        Template template = null;
        if (strDict.TryGetValue(prototypeStr, out template))
        {
            return template;
        }
        return null;
    }

    protected override bool OnParseLine(int lineNum)
    {
        //== 解析一行
        Template template = new Template();
        template.prototypeID = GetInt("天赋编号", -1, true);
        template.prototypeStr = GetString("天赋索引", null, true);

        // Reads columns "天赋1" to "天赋5" in order and stops at the first empty one, so a gap hides
        // later columns: values in 1, 2 and 4 yield only two subitems.
        for (int i = 1; i <= 5; i++)
        {
            string subitem = GetString("天赋" + i, string.Empty, false);
            if (subitem.Length <= 0)
            {
                break;
            }
            template._subitemList.Add(subitem);
        }

        // == 效验重复定义
        if (idDict.ContainsKey(template.prototypeID))
        {
            return false;
        }
        if (strDict.ContainsKey(template.prototypeStr))
        {
            return false;
        }

        idDict.Add(template.prototypeID, template);
        strDict.Add(template.prototypeStr, template);

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        // ==  查表确保相关索引合法性
        foreach (KeyValuePair<int, Template> kvp in idDict)
        {
            Template template = kvp.Value;

            // Resolved subitems are appended in column order, so subitemList[i] matches
            // _subitemList[i].
            for (int i = 0; i < template._subitemList.Count; i++)
            {
                string subitem = template._subitemList[i];

                TalentSubitemTable.Template subitemTemplate = DataMngr.GetTalentSubitemTemplate(subitem);
                if (subitemTemplate == null)
                {
                    return false;
                }

                template.subitemList.Add(subitemTemplate);
            }
        }  

        return true;
    }

    public class Template
    {
        public int prototypeID = -1;                         // // 天赋编号
        public string prototypeStr;                               // // 天赋索引
        public List<TalentSubitemTable.Template> subitemList;                  // // 天赋项        
        /// <summary>
        /// Raw subitem index strings from parsing; OnBuild reads them but does not clear them.
        /// </summary>
        public List<string> _subitemList;


        public Template()
        {
            subitemList = new List<TalentSubitemTable.Template>();
            _subitemList = new List<string>();
        }        
    }
}
