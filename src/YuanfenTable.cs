/*
 * Links each character to its bond list: each row names one character index and up to six bond
 * indexes. OnBuild resolves these through DataMngr, which must already hold the character and bond
 * detail templates. It then writes the row's template into yuanfenTemplate of every character that
 * shares the resolved character's uniqueIndex. Templates are held only in an internal list, and
 * the class has no lookup method of its own.
 */
using System.Collections.Generic;

public class YuanfenTable : DataTable
{
    public class Template	
    {
        public CharTable.Template charTemplate;
        public List<YuanfenDetailTable.Template> yuanfenList;
        public string _charPrototype;
        public List<string> _yuanfenList;
        public Template()
        {
            yuanfenList = new List<YuanfenDetailTable.Template>();
            _yuanfenList = new List<string>();
        }
    }
    
    private List<Template> templateList;

    public YuanfenTable(string path)
        : base(path)
    {
        templateList = new List<Template>();
    }
	
	protected override bool OnParseLine(int lineNum)
    {
        YuanfenTable.Template template = new YuanfenTable.Template();

        template._charPrototype = GetString("武将索引", string.Empty, true);
        // Reads "缘分1" to "缘分6" and stops at the first empty column.
        for (int i = 0; i < 6; ++i)
        {
            string key = "缘分" + (i+1);
            string yuanfenID = GetString(key, string.Empty, false);
            if (yuanfenID.Length <= 0)
            {
                break;
            }
            template._yuanfenList.Add(yuanfenID);
        }

        templateList.Add(template);	
        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        foreach (Template template in templateList)
        {
            CharTable.Template charTemplate = DataMngr.GetCharTemplate(template._charPrototype);
            if (charTemplate==null)
            {
                return false;
            }
            template._charPrototype = null;
            template.charTemplate = charTemplate;


            // == 同类型武将列表赋值
            List<CharTable.Template> charList = DataMngr.GetCharTemplateByUniqueIndex(charTemplate.uniqueIndex);
            if (charList != null)
            {
                foreach (CharTable.Template temp in charList)
                {
                    temp.yuanfenTemplate = template;	
                }

            }

            foreach (string yuanfenDetailPrototype in template._yuanfenList)
            {
                YuanfenDetailTable.Template yuanfenDetailTemplate = DataMngr.GetYuanfenDetailTemplate(yuanfenDetailPrototype);
                if (yuanfenDetailTemplate == null)
                {
                    // This failure comes after the character links were written, so those
                    // characters already reference a template whose bond list is incomplete.
                    return false;
                }
                template.yuanfenList.Add(yuanfenDetailTemplate);
            }
            template._yuanfenList.Clear();
            template._yuanfenList = null;
        }
        return true;
    }
}
