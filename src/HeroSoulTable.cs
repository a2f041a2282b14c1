/*
 * Loads soul rows into Templates keyed by prototypeID and by prototypeStr, then in OnBuild links
 * each one to the CharTable template named in its 招募武将 column. A row whose id or index string
 * repeats an earlier row makes OnParseLine return false. A non-empty recruit name that
 * DataMngr.GetCharTemplate cannot resolve makes OnBuild return false.
 */
using UnityEngine;
using System.Collections.Generic;

//!魂数据表
public class HeroSoulTable : DataTable
{
    //!结构
    public class Template
    {
        public int prototypeID = -1;
        public string prototypeStr;
        //!结构 end

        //!属性
        public int expSoul;
        //!属性 end

        public CharTable.Template recruitChar;
        public int soulNumOfRecruit;
        public bool allowRecruit;       //是否准许招募英雄
        public bool allowUpStar;        //是否准许占星

        /// <summary>
        /// Raw name from the 招募武将 column; OnBuild resolves it into recruitChar and leaves this
        /// string in place.
        /// </summary>
        public string _recruitChar;

        /// <summary>
        /// Returns a new two-element array on each call, with the same contents whatever the
        /// template's fields hold.
        /// </summary>
        public string[] GetAttrExp()
        {
            return new string[] { "soul_0", "0" };
        }
    }


    //!索引编号
    Dictionary<int, Template> idDict;
    Dictionary<string, Template> strDict;

    public HeroSoulTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
    }


    //!获取
    public Template GetTemplate(int prototypeID)
    {
        Template temp = null;
        if (idDict.TryGetValue(prototypeID, out temp))
        {
            return temp;
        }
        return null;
    }
    public Template GetTemplate(string prototypeStr)
    {
        Template temp = null;
        if (strDict.TryGetValue(prototypeStr, out temp))
        {
            return temp;
        }
        return null;
    }

    protected override bool OnParseLine(int lineNum)
    {
        Template temp = new Template();

        temp.prototypeID = GetInt("将魂编号", 0, true);
        temp.prototypeStr = GetString("将魂索引", string.Empty, true);

        temp.expSoul = GetInt("炼魂经验");

        temp._recruitChar = GetString("招募武将", string.Empty, true);
        temp.soulNumOfRecruit = GetInt("招募需求魂数");

        // Any non-zero integer counts as true, so 1 and 2 both allow recruiting, while 0 disallows
        // it.
        temp.allowRecruit = GetInt("是否可招募") != 0 ? true : false;
        temp.allowUpStar = GetInt("是否可占星") != 0 ? true : false;

        // Both keys are checked before either Add, so a rejected row leaves both dictionaries
        // unchanged.
        if (idDict.ContainsKey(temp.prototypeID))
            return false;
        if (strDict.ContainsKey(temp.prototypeStr))
            return false;

        idDict.Add(temp.prototypeID, temp);
        strDict.Add(temp.prototypeStr, temp);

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

            CharTable.Template tempAssist = null;
            // An empty name leaves recruitChar null instead of failing the build.
            if (temp._recruitChar.Length > 0)
            {
                tempAssist = DataMngr.GetCharTemplate(temp._recruitChar);
                if (tempAssist == null)
                    return false;
            }
            temp.recruitChar = tempAssist;
        }

        return true;
    }
}
