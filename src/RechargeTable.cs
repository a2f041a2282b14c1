/*
 * Loads recharge offers, keeping them in file order in templateList and by numeric ID in idDict. A
 * row whose ID was already seen is skipped but still reported as success, so the first row for an
 * ID wins. OnBuild replaces the name and display-price keys with their text through DataMngr.
 */
using UnityEngine;
using System.Collections.Generic;

public class RechargeTable : DataTable
{
	public class Template
	{
        public int prototypeID = -1;
        public string prototypeStr;
        public string mName;
        public string mIconName;
        public string mPriceString;
        public int mGoldNum;
        public int mFirstTimeReward;
        public int mPriceMi;
        public int mPrice91;
        public string mItemID91;
        public int mPricePPZSIOS;
        public string mAppleID;
        public int mPriceU;
	}

    List<Template> templateList;
    Dictionary<int, Template> idDict;

	public RechargeTable(string path) : base(path)
	{
        templateList = new List<Template>();
        idDict = new Dictionary<int, Template>();
	}
	
    /// <summary>
    /// Returns the live dictionary, not a copy.
    /// </summary>
    public Dictionary<int, Template> GetAllRechargeTemplate()
    {
        return idDict;
    }


	public Template GetTemplate(int prototypeID)
	{
        Template template = null;
        if (!idDict.TryGetValue(prototypeID, out template))
            return null;
        return template;
	}

    /// <summary>
    /// The index is a position in file order among distinct IDs, so it ranges from 0 to
    /// GetTemplateCount() - 1.
    /// </summary>
    public Template GetTemplateByIndex(int index)
    {
        if(index >= templateList.Count)
        {
            return null;
        }
        return templateList[index];
    }

    public int GetTemplateCount()
    {
        return templateList.Count;
    }
	
	protected override bool OnParseLine(int lineNum)
	{
        int id = GetInt("编号", -1, true);
        Template template = null;
        // None of a repeated ID's columns are read, and the earlier template stays untouched.
        if (!idDict.TryGetValue(id, out template))
        {
            template = new Template();
            template.prototypeID = id;
            template.prototypeStr = GetString("索引", string.Empty, true);
            template.mName = GetString("道具名", string.Empty, true);
            template.mIconName = GetString("图标", string.Empty, true);
            template.mPriceString = GetString("显示RMB", string.Empty, true);
            template.mGoldNum = GetInt("元宝数", 0, true);
            template.mFirstTimeReward = GetInt("首冲倍数", 0, true);

            template.mPriceMi = GetInt("小米币", 0, true);

            template.mPrice91 = GetInt("91币", 0, true);
            template.mItemID91 = GetString("91商品ID", string.Empty, true);

            template.mPricePPZSIOS = GetInt("PP助手IOS币", 0, true);

            template.mAppleID = GetString("Apple商品ID", string.Empty, true);

            template.mPriceU = GetInt("U点", 0, true);



			templateList.Add(template);
            idDict.Add(template.prototypeID, template);
        }
		
		return true;
	}
	
	protected override bool OnLoadComplete()
	{
		return true;
	}
	
	public override bool OnBuild()
	{
        for(int i = 0; i < templateList.Count; i++)
        {
            Template template = templateList[i];
            // mName and mPriceString hold text keys until this point, when they are overwritten
            // with the looked-up text.
            template.mName = DataMngr.GetText(template.mName);
            template.mPriceString = DataMngr.GetText(template.mPriceString);
        }

		return true;
	}
}
