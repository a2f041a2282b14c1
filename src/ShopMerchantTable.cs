/*
 * Loads shop settings keyed by shop type. Each shop gets its refresh times and refresh costs, read
 * from numbered columns up to the first negative or absent value. OnBuild turns each title key
 * into display text through DataMngr.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopMerchantTable : DataTable
{
	public class Template
	{
        public int saleType = 0; //商店类型
        public int itemCount = 0; //上架的商品数量
        public List<int> refreshTime = new List<int>(); //刷新时间，单位 小时
        public List<int> refreshCost = new List<int>();//单次刷新费用
        public string icon = string.Empty; //商店图标
        public string title = string.Empty; //商店标题
    }

    Dictionary<int, Template> dataDict;

	public ShopMerchantTable(string path) : base(path)
	{
        dataDict = new Dictionary<int, Template>();
	}

    public Template GetTemplate(int protoID)
    {
        Template t = null;
        if(dataDict.TryGetValue(protoID, out t))
        {
            return t;
        }
        return null;
    }
	
	protected override bool OnParseLine(int lineNum)
	{
        Template template = new Template();
        template.saleType = GetInt("商店分类", 0, true);
        template.itemCount = GetInt("上架商品种类", 0, true);

        template.icon = GetString("头像", string.Empty, false);
        template.title = GetString("标题", string.Empty, false);
        // Reads 刷新时间1 to 刷新时间9, where an absent value counts as -1 and ends the list. For example,
        // values 0, 12 and then none give [0, 12].
        for(int i = 1; i < 10; ++i)
        {
            string timeText = "刷新时间"+i;
            int time = GetInt(timeText, -1, false);
            if (time < 0)
                break;
            template.refreshTime.Add(time);
        }

        // Reads cost columns 1 to 98, stopping in the same way.
        for(int j = 1; j < 99; ++j)
        {
            string costText = "刷新价格" + j;
            int cost = GetInt(costText, -1, false);
            if (cost < 0)
                break;
            template.refreshCost.Add(cost);
        }
       

        // A repeated shop type makes Dictionary.Add throw.
        dataDict.Add(template.saleType, template);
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
            template.title = DataMngr.GetText(template.title);
        }
		return true;
	}
}
