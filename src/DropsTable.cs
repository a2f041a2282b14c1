/*
 * Keeps one registry of drop lists, looked up by id or by key and shared by the normal and random
 * drop tables. Each table reserves an entry with AddTemplate while parsing and then fills its
 * lists with UpdateTemplate during OnBuild. Until that second step an entry's lists are null.
 */
using System.Collections.Generic;

public class DropsTable
{
    public enum DROPS_TYPE
    {
        DROPS_TYPE_NORMAL= 0,
        DROPS_TYPE_RANDOM= 1,
        DROPS_TYPE_PRESETTING = 2,
    }
    /// <summary>
    /// Shorthand for the normal drop type.
    /// </summary>
    public static class eDropType { public const DROPS_TYPE NORMAL = DROPS_TYPE.DROPS_TYPE_NORMAL; }

    public class Template
    {
        public int prototypeID = -1;
        public string prototypeStr;
        public DROPS_TYPE dropsType;
        public List<DropsObjectTable.Template> dropsList;
        public List<int> amountList;

        public Template()
        {
        }
    }


    private Dictionary<int, Template> idDict;
    private Dictionary<string, Template> strDict;

    public DropsTable()
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
    }

    public Template GetTemplate(int prototypeID)
    {
        Template value = null;
        if (idDict.TryGetValue(prototypeID, out value))
        {
            return value;
        }
        return null;
    }

    public Template GetTemplate(string prototypeStr)
    {
        Template value = null;
        if (strDict.TryGetValue(prototypeStr, out value))
        {
            return value;
        }
        return null;
    }

    /// <summary>
    /// Returns null without adding anything when either the id or the key is taken, so both stay
    /// unique across all drop kinds.
    /// </summary>
    public Template AddTemplate(int prototypeID, string prototypeStr,DROPS_TYPE dropsType)
    {
        if (idDict.ContainsKey(prototypeID) || strDict.ContainsKey(prototypeStr))
        {
            return null;
        }
        Template temp = new Template();
        temp.prototypeID = prototypeID;
        temp.prototypeStr = prototypeStr;
        temp.dropsType = dropsType;

        idDict.Add(temp.prototypeID, temp);
        strDict.Add(temp.prototypeStr, temp);
        return temp;
    }

    /// <summary>
    /// Stores the given list references rather than copies; an unknown id is ignored.
    /// </summary>
    public void UpdateTemplate(int prototyepID,List<DropsObjectTable.Template> dropsList,List<int> amountList)
    {
        Template dropsTemp = GetTemplate(prototyepID);
        if(dropsTemp != null)
        {
            dropsTemp.dropsList = dropsList;
            dropsTemp.amountList = amountList;
        }
    }
}
