/*
 * Loads buff definitions and indexes each one by number and by string key. A duplicate of either
 * makes OnParseLine return false before anything is added. OnBuild afterwards replaces each
 * description key with its text from DataMngr.
 */
using System.Collections.Generic;

public class BuffTable : DataTable
{
    public class Template
    {
        public int prototypeID = -1;
        public string prototypeStr;
        public string attachTriggeredEffect;
        public string applyTriggeredEffect;
        /// <summary>
        /// Holds a BuffType value read from 状态类型, with 0 (BuffType.None) as the fallback passed to
        /// GetInt.
        /// </summary>
        public int buffType;
        /// <summary>
        /// Holds the text key after parsing, and the text itself once OnBuild has run.
        /// </summary>
        public string buffDes;
        // values of the 状态类型 column
        public static class BuffType { public const int None = 0, Buff = 1, DeBuff = 2, Ctrl = 3; }
    }

    private Dictionary<int, Template> idDict;
    private Dictionary<string, Template> strDict;

    public BuffTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
    }

    public Template GetTemplate(int prototypeID)
    {
        Template template = null;
        if (idDict.TryGetValue(prototypeID, out template))
        {
            return template;
        }

        return null;
    }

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
        var template = new Template();
        template.prototypeID = GetInt("状态编号", -1, true);
        template.prototypeStr = GetString("状态索引", string.Empty, true);
        template.attachTriggeredEffect = GetString("附加触发特效", string.Empty, false);
        template.applyTriggeredEffect = GetString("应用触发特效", string.Empty, false);
		template.buffType = GetInt( "状态类型", 0, false );
        template.buffDes = GetString("描述索引", string.Empty, false);
        
        // Checking both keys before adding keeps the two dictionaries holding exactly the same
        // rows.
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
        foreach (var pair in idDict)
        {
            var template = pair.Value;
            // Overwrites the key in place, so the original key is no longer kept anywhere once the
            // build has run.
            template.buffDes = DataMngr.GetText(template.buffDes);
        }
        return true;
    }
}
