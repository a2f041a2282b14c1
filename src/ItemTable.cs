/*
 * Loads item rows into Templates keyed by prototypeID and by prototypeStr. OnParseLine stores the
 * text columns, an optional key item name with its count from the 开启消耗 data set, and an optional
 * drops name. OnBuild passes the four text fields through DataMngr.GetText, resolves the key name
 * against this same table and the drops name through DataMngr.GetDropsTemplate, and then clears
 * the raw name strings. A missing key item logs an error and fails the build, whereas a missing
 * drops entry only leaves dropsTemplate null.
 */
using UnityEngine;
using System.Collections.Generic;

//!道具数据表
public class ItemTable : DataTable
{
    // values of the 使用效果 column: a gift pack that opens into other items
    public static class eEffectType { public const int ITEM_CONTAINER = LogicDef.ITEM_USE_TYPE_OPEN; }

    //!配置
    public class Template
    {
        //!配置
        public string prototypeStr;
        public int prototypeID = -1;
        public int itemType = -1;
        public string name;
        public int quality;
        public int itemValue = -1;
        public string iconName = string.Empty;
        public string describeText = string.Empty;
        public string effectText = string.Empty;
        public int effectType;
        public ItemTable.Template keyTemplate;
        /// <summary>
        /// Number of keyTemplate items needed; stays 0 when the 开启消耗 column yields no values.
        /// </summary>
        public int keyNeedNum;
        public DropsTable.Template dropsTemplate;

        public string _keyPrototype;
        public string _dropsPrototype;

        /// <summary>
        /// Items whose use type is NULL or EXP cannot be used; every other effectType value,
        /// including ones outside LogicDef's named constants, counts as usable.
        /// </summary>
        public bool EnableUse()
        {
            return (effectType != LogicDef.ITEM_USE_TYPE_NULL &&
                    effectType != LogicDef.ITEM_USE_TYPE_EXP);
        }
    }

    //!道具索引编号
    Dictionary<int, ItemTable.Template> idDict;
    Dictionary<string, ItemTable.Template> strDict;

    public ItemTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, ItemTable.Template>();
        strDict = new Dictionary<string, ItemTable.Template>();
    }

    //!获取
    public ItemTable.Template GetTemplate(int prototypeID)
    {
        Template temp = null;
        if (idDict.TryGetValue(prototypeID, out temp))
        {
            return temp;
        }
        return null;
    }
    public ItemTable.Template GetTemplate(string prototypeStr)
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
        ItemTable.Template temp = new ItemTable.Template();

        temp.prototypeID = GetInt("道具编号", 0, true);
        temp.prototypeStr = GetString("道具索引", string.Empty, true);
        temp.itemType = GetInt("道具类型", 0, true);
        temp.quality = GetInt("道具品质", 0, true);
        temp.itemValue = GetInt("道具价值", 0, true);

        temp.effectType = GetInt("使用效果");

        temp.name = GetString("名称索引", string.Empty, true);
        temp.iconName = GetString("图标索引", string.Empty, true);
        temp.describeText = GetString("描述索引", string.Empty, true);
        temp.effectText = GetString("效果索引", string.Empty, true);

        temp._dropsPrototype = GetString("掉落索引");

        DataSet ds = GetDataSet("开启消耗");
        // Only the first value group is read: index 0 is the key item's index string and index 1
        // is its count.
        if (ds.NextValues())
        {
            temp._keyPrototype = ds.GetString(0);
            temp.keyNeedNum = ds.GetInt(1);
        }

        // Both keys are checked before adding, so a repeated id or index string rejects the row
        // without touching either dictionary.
        if (idDict.ContainsKey(temp.prototypeID))
            return false;
        if (strDict.ContainsKey(temp.prototypeStr))
            return false;

        idDict.Add(temp.prototypeID, temp);
        strDict.Add(temp.prototypeStr, temp);

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        foreach (KeyValuePair<int, ItemTable.Template> kvp in idDict)
        {
            ItemTable.Template temp = kvp.Value;

            temp.name = DataMngr.GetText(temp.name);
            temp.iconName = DataMngr.GetText(temp.iconName);
            temp.describeText = DataMngr.GetText(temp.describeText);
            temp.effectText = DataMngr.GetText(temp.effectText);

            // _keyPrototype is still null when the 开启消耗 set had no values, which is why it is
            // null-checked before Length is read.
            if (temp._keyPrototype != null && temp._keyPrototype.Length > 0)
            {
                ItemTable.Template _temp = GetTemplate(temp._keyPrototype);
                if (_temp == null)
                {
                    Debug.LogError(string.Format("Invalid _keyPrototype {0} in item table prototype = {1}",
                        temp._keyPrototype, temp.prototypeID));
                    return false;
                }
                temp.keyTemplate = _temp;
            }
            // Cleared for every row once resolved, so the raw name is no longer readable after
            // OnBuild.
            temp._keyPrototype = null;

            // A name with no matching drops template leaves dropsTemplate null, and the build
            // carries on.
            if (temp._dropsPrototype.Length > 0)
            {
                DropsTable.Template dp_temp = DataMngr.GetDropsTemplate(temp._dropsPrototype);
                if (dp_temp != null)
                {
                    temp.dropsTemplate = dp_temp;
                }

                temp.dropsTemplate = dp_temp;
            }
            temp._dropsPrototype = null;
        }

        return true;
    }
}
