/*
 * Holds rows that pair a rune slot position with the player level that unlocks it, indexed by
 * position for direct lookup and kept in file order for level queries.
 */
using System.Collections.Generic;
using UnityEngine;

// == 神符位置开启表
public class SoulGuardRequireTable : DataTable
{
    private Dictionary<int, Template> posDict;
    private List<Template> levelList;

    public SoulGuardRequireTable(string path)
        : base(path)
    {
        posDict = new Dictionary<int, Template>();
        levelList = new List<Template>();        
    }

    //== 取得神符位置开启模板
    public Template GetTemplate(int pos)
    {
        Template temp = null;
        if (posDict.TryGetValue(pos, out temp))
        {
            return temp;
        }
        return null;
    }

    //== 根据玩家等级得到可开启的最大位置索引
    //   找不到时返回0，客户按0处理
    public int GetMaxPos(int level)
    {
        // Scans every row and keeps the largest position whose level requirement is met; rows
        // (1,10), (2,20), (3,30) give 2 for level 25 and 0 for level 5.
        int maxPos = 0;
        for (int i = 0; i < levelList.Count; i++)
        {
            if (levelList[i].levelreq <= level &&
                levelList[i].pos > maxPos)
            {
                maxPos = levelList[i].pos;
            }   
        } 
        return maxPos;
    }

    protected override bool OnParseLine(int lineNum)
    {
        Template template = new Template();
        template.pos = GetInt("位置", 0, true);
        template.levelreq = GetInt("级别需求", 0, true);

        // Positions must be unique, because Dictionary.Add throws on a repeated key instead of
        // returning false.
        posDict.Add(template.pos, template);
        levelList.Add(template);

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        return true;
    }

    public class Template
    {
        public int pos;
        public int levelreq;
    }
       
}
