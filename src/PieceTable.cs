/*
 * Loads fragment rows, each of which composes into either an item or a piece of equipment, indexed
 * by numeric ID and by string index. OnParseLine only stores a row once it passes several checks.
 * The keys must be unique, the compose category must be known, and the icon count must equal
 * requireNum. OnBuild then resolves composeIndex through DataMngr into itemTemplate or
 * equipTemplate, depending on composeType.
 */
using UnityEngine;
using System.Collections.Generic;

public class PieceTable : DataTable
{
	public class Template
	{
        public int prototypeID = -1;												//编号
        public string prototypeIndex = string.Empty;                                //索引
        /// <summary>
        /// Stored rows always have 0 (item) or 1 (equipment), because rows that map to -1 are
        /// refused.
        /// </summary>
        public int composeType = 0;                                                 //合成类型
        public string composeIndex = string.Empty;                                  //合成索引
        public int group = 0;                                                       //匹配组
        /// <summary>
        /// Filled from the numbered icon columns, up to the first empty one.
        /// </summary>
        public List<string> iconList = new List<string>();                          //所有可能的图标名
        public int requireNum = 0;                                                  //所需碎片数量
        public int cooldownTime = 0;                                                //冷却时间
        public int dropRate = 0;                                                    //掉落率
        public ItemTable.Template itemTemplate = null;
        public EquipTable.Template equipTemplate = null;
	}



    //原型ID作为碎片的uid
    Dictionary<int, Template> idDict;
    //原型索引作为碎片的uid
    Dictionary<string, Template> strDict;


	public PieceTable(string path) : base(path)
	{
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
		
	}
	
	/// <summary>
	/// Both lookups return null when the key is absent.
	/// </summary>
	public Template getTemplate(int prototypeID)
	{
        Template template = null;
        if (idDict.TryGetValue(prototypeID, out template))
            return template;
        return null;
	}

    public Template getTemplate(string Index)
    {
        Template template = null;
        if (strDict.TryGetValue(Index, out template))
            return template;
        return null;
    }
	
	protected override bool OnParseLine(int lineNum)
	{
        Template template = new Template();
        template.prototypeID = GetInt("编号", 0, true);
        template.prototypeIndex = GetString("索引名", string.Empty, true); 
        // strTypeToInt turns the category text into a number. Unknown text gives -1, and that row
        // is refused further down.
        template.composeType = strTypeToInt(GetString("合成类别", string.Empty, true));
        template.composeIndex = GetString("合成索引", string.Empty, true);
        template.group = GetInt("匹配组", 0, false);
        template.requireNum = GetInt("需求总量", 1, false);
        template.cooldownTime = GetInt("基础冷却时间", 0, false);

        // The duplicate checks run before any other work, so a duplicate row never changes either
        // dictionary.
        if (idDict.ContainsKey(template.prototypeID))
        {
            Debug.LogError(string.Format("PieceTable invalid compose type. prototypeid = {0}", template.prototypeID));
            return false;
        }
        else if (strDict.ContainsKey(template.prototypeIndex))
        {
            Debug.LogError(string.Format("PieceTable icon count is not equal to requireNum. prototypeid = {0}", template.prototypeID));
            return false;
        }

        // Reads at most nine icon columns, 图标1 to 图标9, and stops at the first empty value. For
        // example, icons in columns 1 to 3 and 5 give a list of three.
        for(int i = 1; i < 10; i++)
        {
            string num = string.Format("图标{0}", i);
            string icon = GetString(num, string.Empty);
            if (icon.Equals(string.Empty))
                break;
            template.iconList.Add(icon);
        }


        if (template.composeType == -1)
        {
            Debug.LogError(string.Format("PieceTable invalid compose type. prototypeid = {0}", template.prototypeID));
            return false;
        }
        
        // With at most nine icons, a requireNum above 9 can never match. When the column is absent
        // requireNum is 1, so exactly one icon is then needed.
        if(template.iconList.Count != template.requireNum)
        {
			Debug.LogError(string.Format("PieceTable icon count is not equal to requireNum. prototypeid = {0}", template.prototypeID));
            return false;
        }

        // The same template goes into both dictionaries, and only after every check has passed.
        idDict.Add(template.prototypeID, template);
        strDict.Add(template.prototypeIndex, template);

		return true;
	}

	
	protected override bool OnLoadComplete()
	{
		return true;
	}
	
	/// <summary>
	/// Stops with false at the first composeIndex that does not resolve in the table its
	/// composeType selects.
	/// </summary>
	public override bool OnBuild()
	{
        foreach (KeyValuePair<int, Template> kvp in idDict)
        {
            Template template = kvp.Value;
            switch(template.composeType)
            {
                case 0:
                    template.itemTemplate = DataMngr.GetItemTemplate(template.composeIndex);
                    if (template.itemTemplate == null)
                    {
                        Debug.LogError(string.Format("碎片合成表引用了一个不存在的道具. prototype = {0} composeindex = {1}", template.prototypeIndex, template.composeIndex));
                        return false;
                    }
                    break;
                case 1:
                    template.equipTemplate = DataMngr.GetEquipTemplate(template.composeIndex);
                    if (template.equipTemplate == null)
                    {
                        Debug.LogError(string.Format("碎片合成表引用了一个不存在的装备. prototype = {0} composeindex = {1}", template.prototypeIndex, template.composeIndex));
                        return false;
                    }
                    break;
            }
        }
		return true;
	}


    /// <summary>
    /// Maps "道具" to 0 and "装备" to 1. Any other text, including empty, gives -1.
    /// </summary>
    private int strTypeToInt(string strType)
    {
        int type = -1;

        switch(strType)
        {
            case "道具":
                type = 0;
                break;
            case "装备":
                type = 1;
                break;
            default:
                break;
        }

        return type;
    }
}
