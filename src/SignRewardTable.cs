/*
 * Loads daily sign-in rewards keyed by login day, kept both in a dictionary and in file order.
 * OnParseLine stores the normal and VIP reward keys as strings. OnBuild assigns whatever
 * GetDropsObjectTemplate returns for each key to the matching drop field, without checking the
 * result.
 */
using UnityEngine;
using System.Collections.Generic;

public class SignRewardTable : DataTable
{
	public class Template
	{
        public int day;
        public DropsObjectTable.Template dropsNormal;
        public int amountNormal;
        public DropsObjectTable.Template dropsVip;
        public int amountVip;
        public int vipLevel;

        public string dropNormalString;
        public string dropVipString;
	}

    /// <summary>
    /// Both collections receive the same templates in OnParseLine, so they always hold the same
    /// count.
    /// </summary>
    Dictionary<int, Template> signDic = new Dictionary<int,Template>();
    List<Template> templateList = new List<Template>();

	public SignRewardTable(string path) : base(path)
	{
		
	}

    /// <summary>
    /// Returns null when no row has that day.
    /// </summary>
    public Template getTemplate(int day)
    {
        Template template = null;
        if (signDic.TryGetValue(day, out template))
            return template;
        else
            return null;
    }

    public int getTemplateCount()
    {
        return signDic.Count;
    }

    public Dictionary<int, Template> getSignDic()
    {
        return signDic;
    }

    
    public List<Template> getSignList()
    {
        return templateList;
    }

	protected override bool OnParseLine(int lineNum)
	{
		Template template = new Template();
        template.day = GetInt("登陆天数", 0, true);

        template.dropNormalString = GetString("普通奖励", string.Empty, true);
        template.dropVipString = GetString("VIP奖励", string.Empty, false);
        
        template.amountNormal = GetInt("普通奖励数量", 0);
        template.amountVip = GetInt("VIP奖励数量", 0);

        template.vipLevel = GetInt("VIP翻倍等级", 0);

        // A repeated day makes Dictionary.Add throw before the template reaches templateList.
        signDic.Add(template.day, template);
        templateList.Add(template);

		return true;
	}
	
	protected override bool OnLoadComplete()
	{
		return true;
	}
	
	public override bool OnBuild()
    {
        foreach (KeyValuePair<int, Template>kvp in signDic)
        {
            Template template = kvp.Value;
            DropsObjectTable.Template dt = DataMngr.GetDropsObjectTemplate(template.dropNormalString);
            template.dropsNormal = dt;

            // Only a null VIP key skips the lookup and leaves dropsVip null. Any other value,
            // including empty, is looked up.
            if(template.dropVipString != null)
            {
                DropsObjectTable.Template dt2 = DataMngr.GetDropsObjectTemplate(template.dropVipString);
                template.dropsVip = dt2;
            }
            else
            {
                template.dropsVip = null;
            }
        }

        return true;

	}
}
