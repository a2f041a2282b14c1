/*
 * Holds one hero-soul record and two result holders for hero operations. HeroSoulInfo pairs a soul
 * template with an owned fragment count and the recruited LogicChar, if any. Recruitment status is
 * simply whether that character reference is set, and that status drives both the recruit
 * eligibility check and the sort order. HSSplitCharReslut derives a min/max soul yield from a
 * character's template when it is constructed. HSOverLevelReslut exposes increment and result stat
 * properties with private setters.
 */
using System;


public class HeroSoulInfo : IComparable<HeroSoulInfo>
{
    public HeroSoulTable.Template template { get; set; }
    public int count; //拥有该的英雄灵魂碎片数量
    public long characterInstanceID; //英雄实例id,可以根据这个ID从MyMainChar.characterDict取到LogicChar数据
    /// <summary>
    /// Null means not recruited; IsZhaoMu and everything built on it read only this field, not
    /// characterInstanceID.
    /// </summary>
    public LogicChar character; //拥有该灵魂已经招募的英雄

    //是否已经拥有该灵魂对应的英雄("招募")
    public bool IsZhaoMu()
    {
        return null != character;
    }

    //该灵魂是否可以合成英雄
    public bool IsEnableGacha()
    {
        //该灵魂允许招募 && 该灵魂没有合成英雄 && 灵魂数量足够的情况下
        if (template.allowRecruit && !IsZhaoMu() && count >= template.soulNumOfRecruit)
        {
            // Reached only when all three conditions hold; e.g. with soulNumOfRecruit 30, a count
            // of 30 qualifies and 29 does not, because the test is >=.
            return true;
        }

        return false;
    }

    //排序:已招募 在后面；其他按星级排序
    public int CompareTo(HeroSoulInfo other)
    {
        bool b1 = IsZhaoMu();
        bool b2 = other.IsZhaoMu();
        // Unrecruited souls sort before recruited ones (-1 when only this one is unrecruited).
        // Within the same group, lower star comes first; e.g. star 3 against star 5 gives -2.
        if (b1 == b2)
        {
            return template.recruitChar.star - other.template.recruitChar.star;
        }
        return (b1 ? 1 : -1);
    }

    public override bool Equals(object obj)
    {
        if (!(obj is HeroSoulInfo))
        {
            return false;
        }

        HeroSoulInfo toUid = obj as HeroSoulInfo;
        // Equality is by template prototypeID only, so two records with different counts or
        // characters compare equal.
        return this.template.prototypeID == toUid.template.prototypeID;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}


internal class HSSplitCharReslut //分解英雄的结果
{
    public HeroSoulTable.Template heroSoulTemplate { get; private set; } //信物模组
    public int minSoulNum { get; private set; } //产出信物的数量下限
    public int maxSoulNum { get; private set; } //产出信物的数量上限
    public HSSplitCharReslut(LogicChar targetChar)
    {
        heroSoulTemplate = null;
        minSoulNum = 0;
        maxSoulNum = 0;
        // A null character leaves the template null and both bounds at 0.
        if (targetChar == null)
            return;

        // Example: soulNumOfOverLev 10 gives a range of 5 to 9; a value of 1 gives 0 to 0, since
        // integer division truncates.
        int totalCostSoulNum = targetChar.charTemplate.soulNumOfOverLev;
        minSoulNum = totalCostSoulNum / 2;
        maxSoulNum = totalCostSoulNum - 1;
        heroSoulTemplate = targetChar.charTemplate.heroSoul;
    }
}


internal class HSOverLevelReslut //英雄突破后增加属性
{
    public int strengthIncrement { get; private set; }
    public int intellIncrement { get; private set; }  //增加值
    public int strongIncrement { get; private set; }
    public int strengthResult { get; private set; }
    public int intellResult { get; private set; }  //增加后属性
    public int strongResult { get; private set; }

    public HSOverLevelReslut(LogicChar targetChar_)
    {

    }
}
