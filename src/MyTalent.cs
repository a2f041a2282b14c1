using System;
using System.Collections.Generic;
using Elvaro.Proto;

public class MyTalent
{
    public class TalentSubitem
    {
        private Talent parent;
        private int subitemIndex;

        public TalentSubitemTable.Template template;
        public int level;

        public TalentSubitem(Talent parent_, int subitemIndex_)
        {
            parent = parent_;
            subitemIndex = subitemIndex_;
        }

        /**
         * 计算 天赋可升达的最大等级
         * = min{天赋升级等级限制（不可突破策划表格中预设的天赋进阶等级）, 由角色等级带来的升级等级限制}
         */
        public int GetMaxLev()
        {
            MyParams myParams = Game.GetInstance().home.logicMainChar.myParams;
            // The cap is the lower of the level-up table's maximum and the owner level minus this
            // subitem's param. Example: level 40 with param 10 and a table max of 50 gives 30.
            int maxLevParam = myParams.GetTalentParam(subitemIndex).maxLevParam;
            int heroGrade = parent.owner.level;

            int levUpTemplateMaxLev = template.levUpTemplate.getMaxLev();
            int heroGradeLimitedMaxLev = heroGrade - maxLevParam;
            return  (heroGradeLimitedMaxLev < levUpTemplateMaxLev)? heroGradeLimitedMaxLev : levUpTemplateMaxLev;
        }

        /**
         * 取得 当前天赋所带来的数值加成
         */
        public int GetEffactValue()
        {
            // Level 1 yields baseValue; each further level adds levValue, truncated to int.
            return (int)(template.baseValue + (level - 1) * template.levValue);
        }
    }

    public class Talent
    {
        public LogicChar owner;
        public TalentTable.Template template;
        public List<TalentSubitem> subitems;

        public Talent(LogicChar logicChar)
        {
            owner = logicChar;
            template = logicChar.charTemplate.talentTemplate;
            subitems = new List<TalentSubitem>();
            // The template must hold at least MAX_TALENT_SUBITEM_COUNT subitems, otherwise
            // indexing throws.
            for (int i = 0; i < LogicDef.MAX_TALENT_SUBITEM_COUNT; i++)
            {
                TalentSubitemTable.Template templ = template.subitemList[i];
                TalentSubitem subitem = new TalentSubitem(this, i);
                subitem.template = templ;
                subitem.level = 1;
                subitems.Add(subitem);
            }
        }

        public void SyncFromServer(CharDetailInfo c)
        {
            for (int i = 0; i < LogicDef.MAX_TALENT_SUBITEM_COUNT; i++)
            {
                TalentSubitem si_localTalentSubitem = this.subitems[i];
                // Assumes the server sends subitems in the same slot order and count as the local
                // list.
                Elvaro.Proto.TalentSubitem si_syncTalentSubitem = c.talentSubitems[i];
                if (si_localTalentSubitem.template.prototypeID != si_syncTalentSubitem.prototypeID)
                {
                    si_localTalentSubitem.template = DataMngr.GetTalentSubitemTemplate(si_syncTalentSubitem.prototypeID);
                }
                si_localTalentSubitem.level = si_syncTalentSubitem.level;
            }
        }
    }

    public class ShapeInfo
    {
        public ShapeTable.Template shapeTemplate;

        public int index;

        public bool enable;
    }

    public DateTime addDate;

    public int buyCount { get; private set; }
    public int restoreCD { get; private set; }
    public int talentPoint { get; private set; }
    public int allowShapeCount { get; private set; }

    public int currShapeIndex { get; private set; }
    public List<ShapeInfo> shapeList;

    public MyTalent()
    {
        addDate = DateTime.Now;
        shapeList = new List<ShapeInfo>();
    }

    public int GetBuyPrice()
    {
        MyParams myParams = Game.GetInstance().home.logicMainChar.myParams;
        // The price grows linearly with buys. Example: base 10, increment 5 and buyCount 3 give
        // 25.
        return myParams.talentPointBasePrice + buyCount * myParams.talentPointPriceIncrement;
    }

    public bool IsTalentNumFull()
    {
        return talentPoint >= Game.GetInstance().home.logicMainChar.vipTemplate.maxTalentPoint;
    }

    public int GetHasEnableShapeCount()
    {
        int count = 0;
        for (int i = 0; i < this.shapeList.Count; i++)
        {
            ShapeInfo si = this.shapeList[i];
            if (si.enable == true)
            {
                count += 1;
            }
        }
        return count;
    }

    public int GetNextShapeOpenLv()
    {
        // The level for the next unlock is read at index allowShapeCount, so shapeEnableLevs must
        // be at least as long as shapeList. Returns -1 when every shape is already allowed.
        if (this.allowShapeCount < this.shapeList.Count)
        {
            return Game.GetInstance().home.logicMainChar.myParams.shapeEnableLevs[this.allowShapeCount];
        }
        return -1;
    }

    /**
     * 取得别职 对应的 英雄模板
     */
    public CharTable.Template GetShapeCharTemplate(int shapeIndex)
    {
        int lStar = Game.GetInstance().home.logicMainChar.character.charTemplate.star;
        int sexIndex_Male_0_Female_1 = Game.GetInstance().home.logicMainChar.sex;
        // charList is indexed by star minus one, so star must be at least 1.
        int lStar_idx = lStar - 1;
        CharTable.Template binh;
        if (sexIndex_Male_0_Female_1 == 0)
        {
            binh = this.shapeList[shapeIndex].shapeTemplate.charList[lStar_idx].maleTemplate;
        }
        else
        {
            binh = this.shapeList[shapeIndex].shapeTemplate.charList[lStar_idx].femaleTemplate;
        }
        return binh;
    }

    /**
     * MainChar 拥有 [hero-1-40]，他可转成 [hero_stoneMan-2-53]
     * 这里的 shapeIndex 是 [hero_stoneMan-2-53] 的 index
     */
    public int CalcStrength(int shapeIndex)
    {
        CharTable.Template charTemplate = GetShapeCharTemplate(shapeIndex);
        int lv = Game.GetInstance().home.logicMainChar.character.level;
        // Level 1 gives the base value; each further level adds the up factor, truncated. The same
        // formula is used by CalcIntell and CalcStrong.
        return charTemplate.strengthValue + (int)(charTemplate.strengthUpFactor * (lv - 1));
    }

    /**
     * MainChar 拥有 [hero-1-40]，他可转成 [hero_stoneMan-2-53]
     * 这里的 shapeIndex 是 [hero_stoneMan-2-53] 的 index
     */
    public int CalcIntell(int shapeIndex)
    {
        CharTable.Template charTemplate = GetShapeCharTemplate(shapeIndex);
        int lv = Game.GetInstance().home.logicMainChar.character.level;
        return charTemplate.intellValue + (int)(charTemplate.intellUpFactor * (lv - 1));
    }

    /**
     * MainChar 拥有 [hero-1-40]，他可转成 [hero_stoneMan-2-53]
     * 这里的 shapeIndex 是 [hero_stoneMan-2-53] 的 index
     */
    public int CalcStrong(int shapeIndex)
    {
        CharTable.Template charTemplate = GetShapeCharTemplate(shapeIndex);
        int lv = Game.GetInstance().home.logicMainChar.character.level;
        return charTemplate.strongValue + (int)(charTemplate.strongUpFactor * (lv - 1));
    }

    /**
     * 转天点改变
     */
    public void OnMsgSyncTalentPoint(TalentPointSync msg)
    {
        this.buyCount = msg.buyCount;
        this.restoreCD = msg.restoreCD;
        this.talentPoint = msg.talentPoint;

        // This is the local time at which the next point restores, found by adding the server's
        // remaining cooldown in seconds to now.
        addDate = DateTime.Now.AddSeconds(restoreCD);
    }

    /**
     * 角色的别职状态
     */
    public void OnMsgSyncShape(ShapeSync msg)
    {
        this.currShapeIndex = msg.currShapeIndex;
        this.allowShapeCount = msg.allowCount;

        this.shapeList.Clear();
        for (int i = 0; i < msg.infos.Count; i++)
        {
            ShapeSync.ShapeInfo psi = msg.infos[i];

            ShapeInfo li = new ShapeInfo();
            // The template comes from the list position i, not from psi.index, so the server must
            // send shapes in template order.
            li.shapeTemplate = DataMngr.GetShapeTemplate(i);
            li.index = psi.index;
            li.enable = psi.enable;

            this.shapeList.Add(li);
        }
    }
}
