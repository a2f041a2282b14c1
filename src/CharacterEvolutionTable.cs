/*
 * Loads evolution steps, each naming a target character, up to five material items with amounts,
 * and a hero soul cost. OnParseLine keeps these as raw keys and numbers, indexing every row by
 * number and, when it has one, by string key. OnBuild then resolves the keys through DataMngr and
 * turns the five material slots into consumeItemList. Nothing missing fails this build: unresolved
 * references are left out or left null.
 */
using System.Collections.Generic;

public class CharacterEvolutionTable : DataTable
{

    /// <summary>
    /// Holds one material requirement: the resolved item and how many of it the step consumes.
    /// </summary>
    public class ItemInfo
    {
        public ItemTable.Template itemTemplate;
        public int count;
        public ItemInfo(ItemTable.Template _itemTemplate, int amount)
        {
            itemTemplate = _itemTemplate;
            count = amount;
        }
    }
    public class Template
    {
        public int prototypeID = -1;
        public string prototypeStr;
        public int level;
        public string characterPrototypeStr;
        /// <summary>
        /// Stays null when 进阶武将 is empty or names a character that cannot be found.
        /// </summary>
        public CharTable.Template characterTamplete;
        public string consumeItem1;
        public int consumeAmount1;
        public string consumeItem2;
        public int consumeAmount2;
        public string consumeItem3;
        public int consumeAmount3;
        public string consumeItem4;
        public int consumeAmount4;
        public string consumeItem5;
        public int consumeAmount5;
        /// <summary>
        /// Built by OnBuild from slots 1 to 5 in order; the constructor creates it empty, so it is
        /// never null.
        /// </summary>
        public List<ItemInfo> consumeItemList;
        public HeroSoulTable.Template consumeSoul;
        public int consumeSoulAmount;
        public string _consumeSoulPStr;

        public Template()
        {
            consumeItemList = new List<ItemInfo>();
        }
    }
    private Dictionary<int, Template> idDict;
    private Dictionary<string, Template> strDict;

    public CharacterEvolutionTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
    }

    public Template GetTemplate(int prototypeID)
    {
        Template template;
        if (idDict.TryGetValue(prototypeID, out template))
        {
            return template;
        }

        return null;
    }

    /// <summary>
    /// Returns null for a null key instead of letting Dictionary.TryGetValue throw on it.
    /// </summary>
    public Template GetTemplate(string prototypeStr)
    {
        if (prototypeStr == null)
        {
            return null;
        }
        Template template;
        if (strDict.TryGetValue(prototypeStr, out template))
        {
            return template;
        }
        return null;
    }


    protected override bool OnParseLine(int lineNum)
    {
        Template template = new Template();

        template.prototypeID = GetInt("进阶编号", 0, true);
        // The key is optional; a row without one is indexed by number only.
        template.prototypeStr = GetString("进阶索引", null, false);
        template.level = GetInt("进阶等级", 1, false);

        template.characterPrototypeStr = GetString("进阶武将", null, false);

        template.consumeItem1 = GetString("进阶材料1", null, false);
        template.consumeAmount1 = GetInt("需求数量1", 0, false);
        template.consumeItem2 = GetString("进阶材料2", null, false);
        template.consumeAmount2 = GetInt("需求数量2", 0, false);
        template.consumeItem3 = GetString("进阶材料3", null, false);
        template.consumeAmount3 = GetInt("需求数量3", 0, false);
        template.consumeItem4 = GetString("进阶材料4", null, false);
        template.consumeAmount4 = GetInt("需求数量4", 0, false);
        template.consumeItem5 = GetString("进阶材料5", null, false);
        template.consumeAmount5 = GetInt("需求数量5", 0, false);
        // Soul key and amount; OnBuild resolves the key into consumeSoul and then clears it.
        template._consumeSoulPStr = GetString("消耗将魂", null, false);
        template.consumeSoulAmount = GetInt("将魂数量", 0, false);
        // Dictionary.Add throws on a repeated number, and that includes two rows that both fall
        // back to 0.
        idDict.Add(template.prototypeID, template);
        // Rows without a string key can be reached only through the numeric GetTemplate.
        if (template.prototypeStr != null)
        {
            strDict.Add(template.prototypeStr, template);
        }
        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        foreach (var template in idDict.Values)
        {
            if (null != template.characterPrototypeStr)
            {
                var targetTemplate 
                    = DataMngr.GetCharTemplate(template.characterPrototypeStr);
                if (targetTemplate != null)
                {
                    template.characterTamplete = targetTemplate;
                }
            }

            // A slot counts only when its item key is non-null and its amount is positive. Slots
            // ("a", 3), (null, 0) and ("b", 0) give one entry, "a" with count 3, if "a" resolves.
            // The same test repeats for slots 2 to 5, so the list keeps slot order with the gaps
            // removed.
            if (null != template.consumeItem1 && 0 < template.consumeAmount1)
            {
                var tempTemplate 
                    = DataMngr.GetItemTemplate(template.consumeItem1);
                if (tempTemplate != null)
                {
                    template.consumeItemList.Add(new ItemInfo(tempTemplate, template.consumeAmount1));
                }
            }
            if (null != template.consumeItem2 && 0 < template.consumeAmount2)
            {
                var tempTemplate
                    = DataMngr.GetItemTemplate(template.consumeItem2);
                if (tempTemplate != null)
                {
                    template.consumeItemList.Add(new ItemInfo(tempTemplate, template.consumeAmount2));
                }
            }
            if (null != template.consumeItem3 && 0 < template.consumeAmount3)
            {
                var tempTemplate
                    = DataMngr.GetItemTemplate(template.consumeItem3);
                if (tempTemplate != null)
                {
                    template.consumeItemList.Add(new ItemInfo(tempTemplate, template.consumeAmount3));
                }
            }
            if (null != template.consumeItem4 && 0 < template.consumeAmount4)
            {
                var tempTemplate
                    = DataMngr.GetItemTemplate(template.consumeItem4);
                if (tempTemplate != null)
                {
                    template.consumeItemList.Add(new ItemInfo(tempTemplate, template.consumeAmount4));
                }
            }
            if (null != template.consumeItem5 && 0 < template.consumeAmount5)
            {
                var tempTemplate
                    = DataMngr.GetItemTemplate(template.consumeItem5);
                if (tempTemplate != null)
                {
                    template.consumeItemList.Add(new ItemInfo(tempTemplate, template.consumeAmount5));
                }
            }
            if (null != template._consumeSoulPStr)
            {
                // consumeSoul gets whatever the lookup returns, and the key is cleared either way.
                template.consumeSoul = DataMngr.GetHeroSoulTemplate(template._consumeSoulPStr);
                template._consumeSoulPStr = null;
            }
        }

        return true;
    }
}
