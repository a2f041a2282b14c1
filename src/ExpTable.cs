/*
 * Holds six experience curves, A to F, one per column. Each row appends one value to every curve,
 * so row order is level order. GetExp returns int.MaxValue for an unknown curve or a level outside
 * the parsed rows.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 经验配置
/// </summary>
public class ExpTable : DataTable
{
    Template[] templates;

    public ExpTable(string path)
        : base(path)
    {
        // Six slots, one per curve column; each Template is created lazily on the first parsed
        // row.
        templates = new Template[6];
    }

    public int GetExp(int expType, int level)
    {
        if (expType < 0 || expType >= templates.Length)
            return int.MaxValue;

       // Before any row is parsed the slot is still null, so this needs at least one row.
       return templates[expType].GetExpByLevel(level);
    }

    protected override bool OnParseLine(int lineNum)
    {
        parseByExpType(0, "A型经验");
        parseByExpType(1, "B型经验");
        parseByExpType(2, "C型经验");
        parseByExpType(3, "D型经验");
        parseByExpType(4, "E型经验");
        parseByExpType(5, "F型经验");

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    /// <summary>
    /// 建立数据主体
    /// </summary>
    /// <returns></returns>
    public override bool OnBuild()
    {
        return true;
    }


    /// <summary>
    /// 根据类型解析
    /// </summary>
    /// <param name="expType"></param>
    /// <param name="key"></param>
    private void parseByExpType(int expType, string key)
    {
        Template template = templates[expType];

        if (template == null)
        {
            template = new Template();
            templates[expType] = template;
        }

        // An empty cell falls back to int.MaxValue, the same value used for missing levels.
        int exp = GetInt(key, int.MaxValue, true);
        template.AddExp(exp);
    }


    // 等级—经验模板
    public class Template
    {

        // 经验数组
        private List<int> expList;


        public Template()
        {
            expList = new List<int>();
        }

        public int GetExpByLevel(int lev)
        {
            // Level 1 maps to the first row's value; level 0 or a level past the row count returns
            // int.MaxValue.
            int idx = lev - 1;
            if (idx < 0 || idx >= expList.Count)
                return int.MaxValue;

            return expList[idx];
        }

        // 添加到队列中
        public void AddExp(int exp)
        {
            expList.Add(exp);
        }
    }

}
