/*
 * Holds VIP levels in a list whose index equals the level, so rows must appear in order starting
 * at 0. OnBuild computes each level's cumulative experience and resolves description indexes into
 * texts. It also resolves the shop gift index into a ShopTable template, then drops the raw
 * strings.
 */
using System;
using System.Collections.Generic;

// == VIP等级表
public class VIPTable : DataTable
{
    private List<Template> dataList;

    public class Template
    {
        public int VIPLv;
        public int expLimit;
        public int expTotal;

        public int staminaLimit;
        public int spriteLimit;

        public float missionRewardMod;
        public int missionResetLimit;
        public int arenaFightLimit;
        public int staminaRestoreLimit;
        public int spriteRestoreLimit;
        public int talentBuyLimit;
        public string shopItem = string.Empty;
        public ShopTable.Template shopTemplate;

        public int maxTalentPoint;

        public List<string> textIndexList = new List<string>();        
        public List<string> descList = new List<string>();              // // 描述
    }

    public VIPTable(string path)
        : base(path)
    {
        dataList = new List<Template>();
    }

    // == index
    public Template GetTemplate(int vipLV)
    {
        // Indexes the list directly by level; levels at or beyond the count return null, and a
        // negative level makes the list indexer throw.
        if (vipLV >= dataList.Count)
        {
            return null;
        }
        return dataList[vipLV];
    }

    // == 取得VIP表全数据
    public List<Template> GetAll()
    {
        return dataList;
    }

    protected override bool OnParseLine(int lineNum)
    {
        Template temp = new Template();
        temp.VIPLv = GetInt("VIP级别", 0, true);
        temp.expLimit = GetInt("经验值升级需求", 0, true);
        temp.staminaLimit = GetInt("精力上限", 0, true);
        temp.spriteLimit = GetInt("灵力上限", 0, true);
        temp.missionRewardMod = GetFloat("关卡货币奖励倍数", 0, true);
        temp.missionResetLimit = GetInt("关卡重置次数", 0, true);
        temp.arenaFightLimit = GetInt("每日竞技次数", 0, true);
        temp.staminaRestoreLimit = GetInt("通过道具恢复体力次数", 0, true);
        temp.spriteRestoreLimit = GetInt("通过道具恢复灵力次数", 0, true);
        temp.shopItem = GetString("VIP商城礼包",  string.Empty, true);
        temp.maxTalentPoint = GetInt("天赋点上限", 1, true);
        temp.talentBuyLimit = GetInt("天赋点购买次数", 1, true);

        // Reads "描述索引1" upward and stops at the first column that yields the null default, so a
        // row has at most 99 descriptions.
        for (int i = 1; i < 100; i++)
        {
            string index = GetString(string.Format("描述索引{0}", i), null, false);
            if (index == null)
            {
                break;
            }
            temp.textIndexList.Add(index);
        }

        // == 效验VIP索引
        if (temp.VIPLv != dataList.Count)
        {
            UnityEngine.Debug.LogError(string.Format("vip lv {0} load failed, line error.", temp.VIPLv));
            return false;
        }

        dataList.Add(temp);

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        int expTotal = 0;
        foreach (Template template in dataList)
        {
            if (template.VIPLv == dataList.Count)
            {
                template.expLimit = 0;
            }

            // expTotal is the experience sum of all lower levels: limits 10, 20, 30 give totals 0,
            // 10, 30.
            template.expTotal = expTotal;
            expTotal += template.expLimit;

            // == 描述索引
            foreach (string index in template.textIndexList)
            {
                template.descList.Add(DataMngr.GetText(index));
            }
            template.textIndexList.Clear();
            // Nulling textIndexList and shopItem means a second OnBuild pass would throw on the
            // null list.
            template.textIndexList = null;

            // The looked-up shop template is stored even when null, and the build still succeeds.
            template.shopTemplate = DataMngr.GetShopTemplate(template.shopItem);
            template.shopItem = null;
        }
       
        return true;
    }
}
