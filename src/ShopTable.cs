/*
 * Loads shop goods, indexed by numeric ID and by string index. OnBuild links each good to the drop
 * object named by itemIndex. A missing drop object is logged but does not fail the build, and
 * itemTemplate is then null.
 */
using UnityEngine;
using System.Collections.Generic;
public class ShopTable : DataTable
{
    public class Template
    {
        public int protoId = 0;
        public string protoIndex = string.Empty;
        public int saleType;
        public string itemIndex = string.Empty;
        public int itemCount;

        //货币类型定义参考Property_Type中java定义的GOLD与COIN
        //暂定GOLD为0
        //COIN为1
        public int costType;
        public int costValue = 0;

        //以下为VIP界面折扣使用数据
        public int discountValue = 0;
        /// <summary>
        /// OnParseLine always overwrites this initializer, and its fallback for the column is
        /// false.
        /// </summary>
        public bool isEternal = true;
        public int tagType;
        public int levelLimit = 0;
        public int vipLvLimit = 0;
        public int stockNum = 0;
        public int refreshType;
        public int itemOrder = 0;

        public DropsObjectTable.Template itemTemplate;
    }

    Dictionary<int, Template> dataDict;
    Dictionary<string, Template> dataIdxDict;

    public ShopTable(string path) : base(path)
    {
        dataDict = new Dictionary<int, Template>();
        dataIdxDict = new Dictionary<string, Template>();
    }

    public Template GetTemplate(int protoID)
    {
        Template t = null;
        if (dataDict.TryGetValue(protoID, out t))
        {
            return t;
        }
        return null;
    }

    /// <summary>
    /// Returns the live dictionary, not a copy.
    /// </summary>
    public Dictionary<int, Template> GetFullTemplates()
    {
        return dataDict;
    }

    public Template GetTemplate(string protoIdx)
    {
        Template t = null;
        if (dataIdxDict.TryGetValue(protoIdx, out t))
        {
            return t;
        }
        return null;
    }

    protected override bool OnParseLine(int lineNum)
    {
        Template template = new Template();
        template.protoId = GetInt("编号", 0, true);
        template.protoIndex = GetString("索引", string.Empty, true);
        template.saleType = GetInt("分类", 1, true);
        template.itemIndex = GetString("商品索引", string.Empty, true);
        template.itemCount = GetInt("商品数量", 1, true);
        template.costType = GetInt("货币", 1, true);
        template.costValue = GetInt("售价", 0, true);

        template.discountValue = GetInt("基础折扣价", 0, true);
        template.isEternal = GetBoolean("是否永久上架", false, true);
        template.tagType = GetInt("商品标签类别", 1, true);
        template.levelLimit = GetInt("等级限制", 0, true);
        template.vipLvLimit = GetInt("VIP等级限制", 0, true);
        template.stockNum = GetInt("库存", 0, true);
        template.refreshType = GetInt("刷新类别", 1, true);
        template.itemOrder = GetInt("商品顺序", 0, true);

        // Dictionary.Add throws on a repeated ID or a repeated index.
        dataDict.Add(template.protoId, template);
        dataIdxDict.Add(template.protoIndex, template);
        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        foreach (KeyValuePair<int, Template> kvp in dataDict)
        {
            Template template = kvp.Value;
            DropsObjectTable.Template temp = DataMngr.GetDropsObjectTemplate(template.itemIndex);
            // The build continues and still returns true, so callers must allow a null
            // itemTemplate.
            if(temp == null)
            {
                Debug.LogError(string.Format("ShopTable Build Error, shop id = {0} dropidx = {1}", template.protoId, template.itemIndex));
            }
            template.itemTemplate = temp;
        }
        return true;
    }
}
