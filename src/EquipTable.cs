/*
 * Loads equipment definitions, one Template per row. Each holds numbers, names, price, growth and
 * base stat columns, three bond attribute descriptions, and string keys to a bound character, a
 * strengthen template and an evolution template. OnParseLine rejects a row by returning false when
 * its number or index name is already stored, so both dictionaries hold the same set of templates.
 * OnBuild turns the name, icon, description and bond title keys into text through
 * DataMngr.GetText. It also replaces the three reference keys with CharTable, EquipUpTable and
 * EquipEvolutionTable templates, nulling each key once linked. EquipEvolutionTable in turn looks
 * up these templates through DataMngr to fill its next-equipment links.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 装备配置表
/// </summary>
public class EquipTable : DataTable
{

    /// <summary>
    /// 根据编号找装备
    /// </summary>
    private Dictionary<int,Template> idDict;
    /// <summary>
    /// 根据索引名找装备
    /// </summary>
    private Dictionary<string, Template> strDict;

    public EquipTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();

    }

    /// <summary>
    /// 获取装备字典
    /// </summary>
    /// <returns></returns>
    public Dictionary<int,Template> GetAllEquipTemplate()
    {
        // Returns the live dictionary, not a copy, so callers that add or remove entries change
        // what GetTemplate(int) finds, while strDict is left as it was.
        return idDict;
    }

    /// <summary>
    /// 通过ID获得装备模板
    /// </summary>
    /// <param name="prototypeID"></param>
    /// <returns></returns>
    public EquipTable.Template GetTemplate(int prototypeID)
    {
        Template t = null;

        // A missing number gives null; TryGetValue does not throw for an int key.
        if (idDict.TryGetValue(prototypeID, out t))
        {
            return t;
        }
        else
            return null;
    }

    /// <summary>
    /// 通过索引名获得装备模板
    /// </summary>
    /// <param name="prototypeStr"></param>
    /// <returns></returns>
    public EquipTable.Template GetTemplate(string prototypeStr)
    {
        Template t = null;

        // The index name must not be null, since Dictionary throws on a null key.
        if (strDict.TryGetValue(prototypeStr, out t))
        {
            return t;
        }
        else
        {
            return null;
        }
    }

    protected override bool OnParseLine(int lineNum)
    {
        Template data = new Template();

        // 编号
        data.prototypeID = GetInt("道具编号", 0, true);
        // 索引
        data.prototypeStr = GetString("道具索引", string.Empty, true);
        // 装备类型
        data.equipType = GetInt("道具类型", 0, false);
        // 品质 颜色等级
        data.quality = GetInt("道具品质", 0, false);
        // 物品价值
        data.equipValue = GetInt("道具价值", 0, false);
        // 名称文字
        data.name = GetString("名称索引", string.Empty, true);
        // 图标
        data.iconName = GetString("图标索引", string.Empty, true);
        // 说明文字
        data.describeText = GetString("描述索引", string.Empty, true);
        // 兵种限制
        data.soldierType = GetInt("兵种限制", -1, false);
        // 部位
        data.part = GetInt("装配部位", 0, true);
        // 出售价格
        data.price = GetInt("出售价格", 0, false);
        // 宝石孔数
        data.gemNum = GetInt("宝石孔数", 0, false);
        // 进阶等级
        data.maxLevel = GetInt("进阶等级", 0, false);


        // 获取羁绊属性描述
        DataTable.DataSet dataSet = null;
        // Each value group in the cell overwrites the previous one, so only the last group is
        // kept. Element 0 is the title key and element 1 the value text. With no group, the bond
        // keeps its empty strings.
        dataSet = GetDataSet("属性描述1", false);
        while (dataSet.NextValues())
        {
            data.yfAttr_0.titleStr = dataSet.GetString(0);
            data.yfAttr_0.valueStr = dataSet.GetString(1);
        }

        // Second bond slot, filled the same way from its own column.
        dataSet = GetDataSet("属性描述2", false);
        while (dataSet.NextValues())
        {
            data.yfAttr_1.titleStr = dataSet.GetString(0);
            data.yfAttr_1.valueStr = dataSet.GetString(1);
        }

        // Third bond slot, filled the same way.
        dataSet = GetDataSet("属性描述3", false);
        while (dataSet.NextValues())
        {
            data.yfAttr_2.titleStr = dataSet.GetString(0);
            data.yfAttr_2.valueStr = dataSet.GetString(1);
        }

        // 缘分武将
        data._yfCharPrototype = GetString("缘分武将", string.Empty, false);
        // 强化模板
        data._upTemplate = GetString("强化类型", string.Empty, false);
        // 进阶模板
        data._evolationTemplate = GetString("进阶类型", string.Empty, false);

        // Growth columns, each falling back to 0 when empty.
        data.physAtkUp = GetInt("物攻成长", 0, false);
        data.physDefUp = GetInt("物防成长", 0, false);
        data.magicAtkUp = GetInt("法攻成长", 0, false);
        data.magicDefUp = GetInt("法防成长", 0, false);
        data.healPowerUp = GetInt("回复成长", 0, false);
        data.maxHpUp = GetInt("气血成长", 0, false);
        data.hitLevUp = GetInt("命中成长", 0, false);
        data.evasionLevUp = GetInt("闪避成长", 0, false);
        
        // Base stat columns, also falling back to 0.
        data.physAtk = GetInt("物攻", 0, false);
        data.physDef = GetInt("物防", 0, false);
        data.magicAtk = GetInt("法攻", 0, false);
        data.magicDef = GetInt("法防", 0, false);
        data.healPower = GetInt("回复", 0, false);
        data.maxHp = GetInt("气血", 0, false);
        data.hitLev = GetInt("命中等级", 0, false);
        data.evasionLev = GetInt("闪避等级", 0, false);
        data.critHitLev = GetInt("暴击等级", 0, false);
        data.ignoreCritHitLev = GetInt("免暴等级", 0, false);
        data.critHitFactorLev = GetInt("会心等级", 0, false);
        data.blockingLev = GetInt("格挡等级", 0, false);
        data.ignoreBlockingLev = GetInt("击破等级", 0, false);
        data.blockingFactorLev = GetInt("化解等级", 0, false);

        // 拆解索引
        data.breakPrototype = GetString("拆解索引", string.Empty, false);
        

        // 添加检测
        if (idDict.ContainsKey(data.prototypeID)){
            // Both duplicate checks run before either Add, so a rejected row leaves neither
            // dictionary changed and Dictionary.Add never sees a repeated key here.
            return false;
        }

        if (strDict.ContainsKey(data.prototypeStr))
        {
            return false;
        }

        // 添加进列表
        idDict.Add(data.prototypeID, data);
        strDict.Add(data.prototypeStr, data);

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        // Returns false on the first reference it cannot resolve. Templates visited before that
        // keep their translated text and links; later ones keep raw keys.
        foreach (KeyValuePair<int, Template> kvp in idDict)
        {
            Template temp = kvp.Value;

            // 名称
            temp.name = DataMngr.GetText(temp.name);

            // 图片路径
            temp.iconName =  DataMngr.GetText(temp.iconName);

            // 描述
            temp.describeText =  DataMngr.GetText(temp.describeText);

            // 缘分武将
            if (temp._yfCharPrototype.Length > 0)
            {
                // Runs only for a non-empty key. The column defaults to string.Empty, so equipment
                // without a bound character keeps yfChar null.
                CharTable.Template charTemp = DataMngr.GetCharTemplate(temp._yfCharPrototype);
                if (charTemp == null)
                {
                    // This is the only failed lookup here that logs; a missing strengthen or
                    // evolution template returns false without a message.
                    Debug.LogError("<" + temp._yfCharPrototype + "> not found bind char");
                    return false;
                }

                temp.yfChar = charTemp;
                // Nulling the key marks the character as linked.
                temp._yfCharPrototype = null;
            }

            // 强化模板
            if(temp._upTemplate != null && temp._upTemplate.Length > 0)
            {
                // Checked for both null and empty because the key is set to null after linking.
                EquipUpTable.Template templ =  DataMngr.GetEquipUpTemplate(temp._upTemplate);
                if (templ == null)
                    return false;

                temp.upTempalte = templ;
                temp._upTemplate = null;
            }

            // 进阶模板
            if(temp._evolationTemplate != null && temp._evolationTemplate.Length > 0)
            {
                // Same pattern for the evolution template, matched by its index name.
                EquipEvolutionTable.Template templ =  DataMngr.GetEquipEvolutionTemlate(temp._evolationTemplate);
                if (templ == null)
                    return false;

                temp.evolutionTemplate = templ;
                temp._evolationTemplate = null;
            }

            // 描述
            temp.yfAttr_0.titleStr =  DataMngr.GetText(temp.yfAttr_0.titleStr);
            // Only the titles pass through GetText; valueStr stays as read from the cell.
            temp.yfAttr_1.titleStr =  DataMngr.GetText(temp.yfAttr_1.titleStr);
            temp.yfAttr_2.titleStr =  DataMngr.GetText(temp.yfAttr_2.titleStr);

        }
        
        return true;
    }


    /// <summary>
    /// 装备模板
    /// </summary>
    public class Template
    {
        /// <summary>
        /// Stays -1 until OnParseLine overwrites it with the row's number.
        /// </summary>
        public int prototypeID = -1;
        public string prototypeStr;
        public string name;
        public string iconName = string.Empty;

        // 装备描述
        public string describeText = string.Empty;
        // 装备类型
        public int equipType = -1;
        // 装备品质
        public int quality;
        /// <summary>
        /// 适合兵种
        /// </summary>
        public int soldierType;
        // 装备位置
        public int part;
        // 出售价格
        public int price;

        /// <summary>
        /// 物品价值
        /// </summary>
        public int equipValue = -1;

        /// <summary>
        /// 宝石孔数
        /// </summary>
        public int gemNum;
        
        /// <summary>
        /// 缘分武将
        /// </summary>
        public CharTable.Template yfChar;
        /// <summary>
        /// 羁绊1描述
        /// </summary>
        public YFAttr yfAttr_0;
        /// <summary>
        /// 羁绊2描述
        /// </summary>
        public YFAttr yfAttr_1;
        /// <summary>
        /// 羁绊3描述
        /// </summary>
        public YFAttr yfAttr_2;
        /// <summary>
        /// 强化模板
        /// </summary>
        public EquipUpTable.Template upTempalte;
        /// <summary>
        /// 进阶模版
        /// </summary>
        public EquipEvolutionTable.Template evolutionTemplate;
        /// <summary>
        /// 进阶最大等级
        /// </summary>
        public int maxLevel;


        // 物攻成长
        public int physAtkUp;
        // 物防成长
        public int physDefUp;
        // 法攻成长
        public int magicAtkUp;
        // 法防成长
        public int magicDefUp;
        // 回复成长
        public int healPowerUp;
        // 最大生命成长
        public int maxHpUp;
        // 命中等级成长
        public int hitLevUp;
        // 闪避等级成长
        public int evasionLevUp;

        // 物攻
        public int physAtk;
        // 物防
        public int physDef;
        // 法攻
        public int magicAtk;
        // 法防
        public int magicDef;
        // 回复
        public int healPower;
        // 最大生命
        public int maxHp;
        // 命中等级
        public int hitLev;
        // 闪避等级
        public int evasionLev;
        // 暴击等级
        public int critHitLev;
        // 免暴等级
        public int ignoreCritHitLev;
        // 会心等级
        public int critHitFactorLev;
        // 格挡等级
        public int blockingLev;
        // 击破等级
        public int ignoreBlockingLev;
        // 化解等级
        public int blockingFactorLev;


        // 拆解索引
        public string breakPrototype = string.Empty;


        // 临时变量
        public string _yfCharPrototype = string.Empty;
        /// <summary>
        /// Holds the strengthen key from parsing until OnBuild links it and sets it to null.
        /// </summary>
        public string _upTemplate = string.Empty;
        public string _evolationTemplate = string.Empty;

        // 羁绊
        public class YFAttr
        {
            // 标题
            public string titleStr = string.Empty;
            // 描述
            public string valueStr = string.Empty; 
        }

        /// <summary>
        /// The three bond objects exist from construction, so parsing can assign titleStr and
        /// valueStr directly and unset bonds read as empty strings.
        /// </summary>
        public Template()
        {
            yfAttr_0 = new YFAttr();
            yfAttr_1 = new YFAttr();
            yfAttr_2 = new YFAttr();
        }
    }

}
