/*
 * Loads guide rows into one Template per row, indexed by numeric guide_id and by string guide_idx,
 * and tracks the largest guide_id seen in each group_id. OnParseLine reads the raw columns and
 * keeps the save and next references as index strings. OnBuild then walks every row, replaces txt
 * with what DataMngr.GetText returns for it, and turns _next_idx and _save_idx into the referenced
 * rows' guide_id values. A reference to a missing row, or a next row whose id is not greater than
 * the current one, logs an error and makes OnBuild return false.
 */
using System.Collections.Generic;
using UnityEngine;

//!数据表，指引
public class GuideTable : DataTable
{
    //! 结构
    public class Template
    {
        public int start_level;

        public string guide_idx = string.Empty;
        public int guide_id = -1;
        public int group_id = -1;
        /// <summary>
        /// save_id and next_id keep -1 when the matching index column is empty; only OnBuild fills
        /// them in.
        /// </summary>
        public int save_id = -1;
        public int next_id = -1;

        public string txt = string.Empty;
        public string _save_idx = string.Empty;
        public string _next_idx = string.Empty;
    }

    Dictionary<int, Template> idDict;
    Dictionary<string, Template> idxDict;
    /// <summary>
    /// Maps group_id to the largest guide_id parsed for it; getMaxGuideID returns 0 for a group
    /// with no rows.
    /// </summary>
    Dictionary<int, int> idMaxDict;

    //! 构造
    public GuideTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
        idxDict = new Dictionary<string, Template>();
        idMaxDict = new Dictionary<int, int>();
    }

    //! Get
    public Template getTemplate(int guide_id)
    {
        Template temp;
        if (idDict.TryGetValue(guide_id, out temp))
        {
            return temp;
        }
        return null;
    }
    public Template getTemplate(string guide_idx)
    {
        Template temp;
        if (idxDict.TryGetValue(guide_idx, out temp))
        {
            return temp;
        }
        return null;
    }
    public int getMaxGuideID(int group_id)
    {
        if (idMaxDict.ContainsKey(group_id))
        {
            return idMaxDict[group_id];
        }
        return 0;
    }

    protected override bool OnParseLine(int lineNum)
    {
        Template temp = new Template();

        temp.guide_idx = GetString("指引索引", string.Empty, true);
        temp.guide_id = GetInt("指引编号", -1, true);
        temp.group_id = GetInt("所属分组", -1, true);

        temp.start_level = GetInt("开启等级", 0);

        temp._save_idx = GetString("存储指引索引");
        temp._next_idx = GetString("后续指引索引");
        temp.txt = GetString("文字索引");

        // Only guide_id is checked for repeats here; a repeated guide_idx reaches idxDict.Add,
        // which throws ArgumentException.
        if (idDict.ContainsKey(temp.guide_id))
        {
            Debug.LogError("GuideTable invalid guide_id = " + temp.guide_id);
            return false;
        }
        idDict.Add(temp.guide_id, temp);
        idxDict.Add(temp.guide_idx, temp);

        // Example: rows of group 2 with ids 5, 9 and 7 leave idMaxDict[2] at 9.
        int max_gid = -1;
        if (idMaxDict.TryGetValue(temp.group_id, out max_gid))
        {
            if (temp.guide_id > max_gid)
            {
                idMaxDict[temp.group_id] = temp.guide_id;
            }
        }
        else
        {
            idMaxDict.Add(temp.group_id, temp.guide_id);
        }

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        foreach (KeyValuePair<int, Template> kvp in idDict)
        {
            Template temp = kvp.Value;

            if (temp.txt != string.Empty)
            {
                temp.txt = DataMngr.GetText(temp.txt);
            }

            if (temp._next_idx != string.Empty)
            {
                // Looks the name up within this table, so a row may point to one defined later in
                // the file, because every row has been parsed into idxDict before OnBuild walks
                // them.
                Template next_temp = getTemplate(temp._next_idx);
                if (next_temp == null)
                {
                    Debug.LogError(string.Format("Guild表引用了一个不存在的后续编号. guide_id = {0} next_id = {1}",
                        temp.guide_id, temp._next_idx));
                    return false;
                }
                temp.next_id = next_temp.guide_id;
                // Requiring next_id to be greater than guide_id means each step along next links
                // climbs in id, so a chain can never revisit a row.
                if (temp.next_id <= temp.guide_id)
                {
                    Debug.LogError(string.Format("Guild表后续编号小于当前编号. guide_id = {0} next_id = {1}",
                        temp.guide_id, temp.next_id));
                    return false;
                }
            }

            if (temp._save_idx != string.Empty)
            {
                Template save_temp = getTemplate(temp._save_idx);
                if (save_temp == null)
                {
                    Debug.LogError(string.Format("Guild表引用了一个不存在的存储编号. guide_id = {0} next_id = {1}",
                        temp.guide_id, temp._save_idx));
                    return false;
                }
                // Unlike next_id, save_id may be equal to or lower than guide_id; only its
                // existence is checked.
                temp.save_id = save_temp.guide_id;
            }
        }

        return true;
    }
}
