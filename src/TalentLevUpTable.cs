/*
 * Builds five upgrade cost curves from a table in which each row is one level. Every row appends
 * one LevData to each of the five templates, taking the coin cost from the matching numbered
 * column. Callers use types 1 to 5, which map to array slots 0 to 4.
 */
using System;
using System.Collections.Generic;

// == 天赋升级表
public class TalentLevUpTable : DataTable
{
    private Template[] templates;

    public TalentLevUpTable(string path)
        : base(path)
    {
        templates = new Template[5];
    }

    // == 根据升级类型取得模板
    public Template getTemplate(int type)
    {
        // Type 1 reads slot 0 and type 5 reads slot 4; anything outside 1..5 returns null, as does
        // a slot that no row has filled yet.
        int index = type - 1;
        if (index < 0 || index >= templates.Length)
        {
            return null;
        }
        return templates[index];
    }

    protected override bool OnParseLine(int lineNum)
    {
        parseByType(0, "铜币消耗1");
        parseByType(1, "铜币消耗2");
        parseByType(2, "铜币消耗3");
        parseByType(3, "铜币消耗4");
        parseByType(4, "铜币消耗5");
        
        return true;
    }

    // == 取得某一类型的数据
    private void parseByType(int type, string key)
    {
        Template template = templates[type];
        if (template == null)
        {
            template = new Template();
            templates[type] = template;
        }

        int money = GetInt(key, 0, true);

        LevData data = new LevData();
        // The level is the entry's position in the list, so the third row parsed becomes level 3
        // in every template, and getLevData(3) then reads index 2.
        data.lev = template.levDataList.Count + 1;
        data.consumeMoney = money;

        // == 添加
        template.levDataList.Add(data);
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        return true;
    }

    // == 等级数据
    public class LevData
    {
        public int lev;
        public int consumeMoney;
    }

    // == 模板
    public class Template
    {
        public List<LevData> levDataList;

        public Template()
        {
            levDataList = new List<LevData>();
        }

        // == 最大级别
        public int getMaxLev()
        {
            return levDataList.Count;
        }

        // == 取得等级数据
        public LevData getLevData(int lev)
        {
            int index = lev - 1;
            if (index < 0 || index >= levDataList.Count)
            {
                return null;
            }
            return levDataList[index];
        }
    }
}
