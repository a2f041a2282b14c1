/*
 * Loads formations where several rows share one number. The first row creates the Template and
 * registers it by number, by index name and in parse order. Every row adds a LevelData with costs
 * and three effect slots read from the front, middle and rear columns. A level is kept only when
 * it directly follows the last stored one, so position level - 1 matches the level. OnBuild turns
 * the name, summary and each effect name into text through DataMngr.GetText. GetFieldsString and
 * GetAddFieldsString format effect values as percentages or whole numbers depending on valueType.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FormationTable : DataTable
{
    private Dictionary<int, Template> idDic;
    private Dictionary<string, Template> strDic;

    private List<Template> templateList;

    public FormationTable(string path)
        : base(path)
    {
        idDic = new Dictionary<int, Template>();
        strDic = new Dictionary<string, Template>();
        templateList = new List<Template>();
    }

    /// <summary>
    /// Counts distinct formations, not rows.
    /// </summary>
    public int GetTemplateCount()
    {
        return templateList.Count;
    }

    public Template GetTemplateByIndex(int index)
    {
        // Only the upper bound is checked, so the index must not be negative.
        if (index >= templateList.Count)
            return null;

        return templateList[index];
    }

    public Template GetTemplate(int prototypeID)
    {
        Template temp = null;
        if (idDic.TryGetValue(prototypeID, out temp))
            return temp;

        return null;
    }

    public Template GetTemplate(string prototypeStr)
    {
        Template temp = null;

        if (strDic.TryGetValue(prototypeStr, out temp))
            return temp;

        return null;
    }

    protected override bool OnParseLine(int lineNum)
    {
        int prototypeID = GetInt("阵法编号", -1, true);
        Template temp = null;

        if (!idDic.TryGetValue(prototypeID, out temp))
        {
            // 创建一个新的类型数据
            temp = new Template();

            // 编号
            temp.prototypeID = prototypeID;
            // 编号字符串
            temp.prototypeStr = GetString("阵法索引", null, true);
            // 阵法名称字符串
            temp._nameIndex = GetString("名字索引", string.Empty, false);
            // 阵法描述字符串
            temp._summaryIndex = GetString("阵法描述", string.Empty, false);
            // 阵法图标
            temp.iconResIndex = GetString("阵法图标", string.Empty, false);
            // 开放阵法等级
            temp.openLevel = GetInt("开放等级", 1, true);
            // 显示效果类型
            temp.valueType = GetInt("效果显示类型", 0, false);




            // 添加进字典
            idDic.Add(prototypeID, temp);
            // The index name defaults to null and must be unique; a null or repeated name makes
            // Dictionary.Add throw.
            strDic.Add(temp.prototypeStr, temp);
            // The list keeps first-appearance order for index access.
            templateList.Add(temp);
        }

        // 升级数据
        Template.LevelData data = new Template.LevelData();

        // 等级
        data.level = GetInt("等级", 1, true);

        // 消耗铜钱
        data.consumeMoney = GetInt("升级消耗_金钱", 0, false);

        // 消耗材料
        data.consumeSkyStone = GetInt("升级消耗_乾坤令", 0, false);




        // Slot 0 is front, 1 is middle and 2 is rear, matching colNames.
        data.fields = new Template.FieldInfo[3];
        string[] colNames = new string[3] { "前军效果","中军效果","后军效果"};
        for(int i = 0; i < colNames.Length; i++)
        {
            string colName = colNames[i];
            // Each value group in a cell overwrites the slot, so only the last group counts.
            // Element 0 is the effect name key and element 2 the value; element 1 is not read. A
            // cell with no group leaves its slot null.
            DataTable.DataSet dataSet = GetDataSet(colName, true);
            while (dataSet.NextValues())
            {
                Template.FieldInfo fieldInfo = new Template.FieldInfo();

                //属性
                fieldInfo.effName = dataSet.GetString(0);
                // 每一级的值
                fieldInfo.effValue = dataSet.GetFloat(2);

                data.fields[i] = fieldInfo;
            }
            
        }

       // 添加升级数据
        if (data.level == temp.levDataList.Count + 1)
            temp.levDataList.Add(data);
        // The row returns true whether or not its level was stored. The check above keeps a level
        // only when it equals levDataList.Count + 1. So with levels 1 and 2 stored, a row for 3 is
        // appended, while a repeated 2 or a jump to 4 is dropped.
        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        foreach (KeyValuePair<int, Template> kvp in idDic)
        {
            // The name and summary keys are cleared once translated.
            kvp.Value.nameStr = DataMngr.GetText(kvp.Value._nameIndex);
            kvp.Value.summary = DataMngr.GetText(kvp.Value._summaryIndex);
            kvp.Value._nameIndex = null;
            kvp.Value._summaryIndex = null;


            // Each level holds its own FieldInfo objects, so every effect name is translated
            // exactly once.
            for (int i = 0; i < kvp.Value.levDataList.Count; i++)
            {
                Template.LevelData levelData = kvp.Value.levDataList[i];
                Template.FieldInfo field0 = levelData.fields[0];
                field0.effName = DataMngr.GetText(field0.effName);

                Template.FieldInfo field1 = levelData.fields[1];
                field1.effName = DataMngr.GetText(field1.effName);

                Template.FieldInfo field2 = levelData.fields[2];
                field2.effName = DataMngr.GetText(field2.effName);
            }
        }
        return true;
    }


    // 阵法模板
    public class Template
    {
        //编号
        public int prototypeID = -1;
        //名称
        public string prototypeStr;
        //名称字符串
        public string nameStr = string.Empty;
        //开放阵法等级
        public int openLevel;
        //三级阵法概述
        public string summary = string.Empty;
        //阵法图片资源
        public string iconResIndex = string.Empty;
        //效果显示类型  0-百分比  1-数值
        public int valueType;

        // 阵法数据列表
        public List<LevelData> levDataList;

        // 临时变量
        public string _nameIndex;
        public string _summaryIndex;

        /// <summary>
        /// Created here so the first row of a formation can append its level.
        /// </summary>
        public Template()
        {
            levDataList = new List<LevelData>();
        }

        
        // 获取对应信息
        public FieldInfo GetFieldInfo(int level, int idx)
        {
            // idx selects slot 0 to 2; an absent level yields null.
            LevelData levelData = GetLevelData(level);
            if (levelData != null)
                return levelData.fields[idx];
            
            return null;
        }


        /// <summary>
        /// 根据一个等级，返回对应的数据
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public LevelData GetLevelData(int level)
        {
            // Parsing stores only consecutive levels from 1, so slot level - 1 holds that level;
            // the comparison below rechecks it.
            if (level < 1 || level > levDataList.Count)
                return null;

            LevelData temp = levDataList[level - 1];
            
            if (temp.level == level)
                return temp;

            return null;
        }


        public string GetFieldsString(int level, int idx)
        {
            // The level must exist, since field is used without a null check.
            FieldInfo field = GetFieldInfo(level, idx);
            string format = "{0} +{1}";

            string value = ((int)(field.effValue)).ToString();
            // valueType 0 shows a percentage with one decimal: effValue 0.125 gives the effect
            // name followed by "+12.5%". Other types truncate, so 12.7 gives "+12".
            if (valueType == 0)
            {
                float v = field.effValue * 100;
                value = string.Format("{0}%",v.ToString("F1"));
            }

            return string.Format(format, field.effName, value);
        }

        public string GetAddFieldsString(int level, int idx)
        {
            // 等级+1
            FieldInfo curField = GetFieldInfo(level, idx);
            // Both level and level + 1 must exist, so this cannot be used at the top level.
            FieldInfo nextField = GetFieldInfo(level + 1, idx);

            string format = "+{0}";
            // Whole-number output truncates the difference, so 3.0 to 7.5 shows "+4". With
            // valueType 0, 0.10 to 0.15 shows "+5.0%".
            string value = ((int)(nextField.effValue - curField.effValue)).ToString();

            if (valueType == 0)
            {
                float v = (nextField.effValue - curField.effValue) * 100;
                value = string.Format("{0}%", v.ToString("F1"));
            }

            return string.Format(format, value);
        }

               
        /// <summary>
        /// 一级阵法信息
        /// </summary>
        public class FieldInfo
        {
            /// <summary>
            /// 效果名称
            /// </summary>
            public string effName;
            /// <summary>
            /// 效果每级成长值
            /// </summary>
            public float effValue;
        }


        /// <summary>
        /// 升级数据
        /// </summary>
        public class LevelData
        {
            // 等级
            public int level;

            // 模块
            public FieldInfo[] fields;

            /// <summary>
            /// 消耗铜钱
            /// </summary>
            public int consumeMoney;
            /// <summary>
            /// 消耗乾坤令
            /// </summary>
            public int consumeSkyStone;

        }
    }
}
