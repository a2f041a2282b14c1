/*
 * Loads skills indexed by numeric ID and by string index. It is built from one path or from
 * several paths given to the base class. OnBuild replaces the name key and the description key
 * with display text through DataMngr.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillTable : DataTable
{
	public class Template
	{
        public int prototypeID = -1;
        public string prototypeStr;
        public string name;
        public string skillAnim;
        public string skillIcon = "skill_icon_1";
        public string skillDesc = string.Empty;

        public string _nameIndex;
	}

    Dictionary<int, Template> idDict;
    Dictionary<string, Template> strDict;

	public SkillTable(string path) : base(path)
	{
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
	}

    /// <summary>
    /// Same setup as the single-path constructor. Only the argument passed to the base class
    /// differs.
    /// </summary>
    public SkillTable(string[] paths): base(paths)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
    }

    public Template GetTemplate(int prototypeID)
    {
        Template template = null;
        if (idDict.TryGetValue(prototypeID, out template))
            return template;
        return null;
    }

    public Template GetTemplate(string prototypeStr)
    {
        Template template = null;
        if (strDict.TryGetValue(prototypeStr, out template))
            return template;
        return null;
    }
	
	protected override bool OnParseLine(int lineNum)
	{
		Template template = new Template();
		template.prototypeID = GetInt("技能编号", -1, true);
        template.prototypeStr = GetString("技能索引", string.Empty, true);
		template.skillAnim = GetString("技能动作", string.Empty, false);
        template._nameIndex = GetString("名字索引", string.Empty, false);
        // Uses the same fallback icon as the field initializer.
        template.skillIcon = GetString("技能图标", "skill_icon_1", false);
        template.skillDesc = GetString("技能描述", string.Empty, false);

        // A row whose ID or index already exists is refused before either dictionary changes.
        if (idDict.ContainsKey(template.prototypeID))
        {
            return false;
        }
        if(strDict.ContainsKey(template.prototypeStr))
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
        foreach (KeyValuePair<int, Template> kvp in idDict)
        {
            Template template = kvp.Value;
            // The name key is dropped once resolved. skillDesc holds a text key until this line
            // overwrites it.
            template.name = DataMngr.GetText(template._nameIndex);
            template._nameIndex = null;
            template.skillDesc = DataMngr.GetText(template.skillDesc);
        }
        return true;
	}
}
