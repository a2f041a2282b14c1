using System;
using System.Collections.Generic;
using Elvaro.Proto;


/**
 * 分为直接访问数据的 和 需要通过server查询的
 */

class MyUnreadTip
{
    public  const int UNREADTIP_ITEM_PACKAGE  = 1;                    //战术目标   背包  服务器
    public  const int UNREADTIP_ITEM_CONSUME  = 2;                    //战术目标   消耗品 客户端
    public  const int UNREADTIP_ITEM_MATERIAL = 3;                    //战术目标   材料  客户端

    public  const int UNREADTIP_FORMATION     = 4;                    //战术目标   调用布阵   服务器
    public  const int UNREADTIP_FORM_MEMBER   = 5;                    //横版检查角色是否上阵 服务器
    public  const int UNREADTIP_CHAR          = 6;                    //战将系统   招募战将   客户端
    public  const int UNREADTIP_SHAPE         = 7;                    //战将系统   转职        客户端
    public  const int UNREADTIP_EQUIP         = 8;                    //战将系统   装备穿戴    客户端
    public  const int UNREADTIP_PIECE         = 9;                    //战将系统   碎片        服务端 


    public MyUnreadTip()
    {
    }

    private HashSet<int> m_serverTips = new HashSet<int>();

    //由外部管理入口调用
    public bool CheckUnreadTipByType(int tipType)
    {
        // Only the package, formation and form-member types come from server flags; every other
        // type returns false here.
        if (tipType == UNREADTIP_ITEM_PACKAGE)
        {
            return this.m_serverTips.Contains(tipType);
        }
        else if (tipType == UNREADTIP_ITEM_CONSUME)
        {
        }
        else if (tipType == UNREADTIP_ITEM_MATERIAL)
        {
        }
        else if (tipType == UNREADTIP_FORMATION)
        {
            return this.m_serverTips.Contains(tipType);
        }
        else if (tipType == UNREADTIP_FORM_MEMBER)
        {
            return this.m_serverTips.Contains(tipType);
        }
        else if (tipType == UNREADTIP_CHAR)
        {
        }
        else if (tipType == UNREADTIP_SHAPE)
        {
        }
        else if (tipType == UNREADTIP_EQUIP)
        {
        }
        else if (tipType == UNREADTIP_PIECE)
        {
        }
        else
        {
        }
        return false;
    }


    public void ReadTip(int tipType)
    {
        this.m_serverTips.Remove(tipType);

        // The server flag is cleared before the UI is told, so a UI re-check sees the tip as read.
        UILogic.GetInstance().ReadTip(tipType);
    }

    public void SyncServerTips(int tipType)
    {
        this.m_serverTips.Add(tipType);
    }

    public static bool CheckCharTip()
    {
        if (Game.GetInstance().home.logicCharDict.Count == 0)
        {
            return false;
        }
        foreach (KeyValuePair<long, LogicChar> keyValue in Game.GetInstance().home.logicCharDict)
        {
            LogicChar lc = keyValue.Value;

            if (lc.IsEnableUp())
            {
                return true;
            }
        }
        return false;
    }

    public static bool CheckSoulTip()
    {
        if (Game.GetInstance().home.logicMainChar.myHeroSoul.heroSoulList.Count == 0)
        {
            return false;
        }
        for (int i = 0; i < Game.GetInstance().home.logicMainChar.myHeroSoul.heroSoulList.Count; i++)
        {
            HeroSoulInfo hsi = Game.GetInstance().home.logicMainChar.myHeroSoul.heroSoulList[i];
            if (hsi.IsEnableGacha())
            {
                return true;
            }
        }
        return false;
    }

    //碎片
    public static bool CheckPiece()
    {
        int count = Game.GetInstance().home.logicMainChar.myPiece.GetUnreadPieceLogCount();

        return 0 < count ? true : false;
    }

    public static bool CheckDailyMission()
    {
        //7 每日任务
        return Game.GetInstance().home.logicMainChar.myActivity.IsActivityMissionAvailable();
    }

    public static bool CheckActivity()
    {
        //8 活动
        LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
        ActivityTable.Template t = DataMngr.GetActivityTemplate(2);
        //充值抽卡
        if (t != null && mainChar.myActivity.IsActivityEnabled(t) && mainChar.myActivity.IsActivityLevelEnough(t) && mainChar.myActivity.IsActivityActivied(t))
        {
            return true;
        }
        t = DataMngr.GetActivityTemplate(4);
        //激情签名
        if (t != null && mainChar.myActivity.IsActivityEnabled(t) && mainChar.myActivity.IsActivityLevelEnough(t) && mainChar.myActivity.IsActivityActivied(t))
        {
            return true;
        }
        t = DataMngr.GetActivityTemplate(3);
        //游龙争辉
        if (t != null && mainChar.myActivity.IsActivityEnabled(t) && mainChar.myActivity.IsActivityLevelEnough(t) && mainChar.myActivity.IsActivityActivied(t))
        {
            return true;
        }
        return false;
    }

    public static bool CheckArena()
    {
        //9 竞技场
        int logCount = Game.GetInstance().home.logicMainChar.myArena.logCount;
        if (0 < logCount)
        {
            return true;
        }
        Elvaro.Proto.ArenaRewardInfo.UnitInfo ui = Game.GetInstance().home.logicMainChar.myArena.GetDailyRewardsInfo();
        if (ui != null && ui.isOkCondition && !ui.hasReceived)
        {
            return true;
        }
        return false;
    }

    public static bool CheckGacha()
    {
        //10 卡池
        for (int i = 0; i < 3; i++)
        {
            GachaInfo gachaInfo = Game.GetInstance().home.logicMainChar.myGacha.GetGachaWithType(i);
            if (0 < gachaInfo.freeCount && gachaInfo.freeCDSecond <= 0)
            {
                return true;
            }
        }

        return false;
    }

    //任职
    public static bool CheckMainCharTalent()
    {
        MyTalent myTalent = Game.GetInstance().home.logicMainChar.myTalent;
        // Shows the tip while the player is allowed more shapes than have been enabled.
        return myTalent.allowShapeCount > myTalent.GetHasEnableShapeCount();
    }

    //签到
    public static bool CheckSign()
    {
        return !Game.GetInstance().home.logicMainChar.mySignReward.checkTodayGet();
    }

    //布阵
    public static bool CheckFormation()
    {
        //布阵：主界面（无主将）不区分是上阵未满超时还是超出
        //      布阵按钮 fmt+ & fmc-
        //      上阵未满&超时 fct+ & fmc<= 或 fmt+ & fct- & fmc<=
        if (Game.GetInstance().home.logicMainChar.formationCharList.Count < Game.GetInstance().home.logicMainChar.formationMaxCharacterAmount)
        {
            //上阵未满（超时必然未满）
            return true;
        }
        bool bFormMask = Game.GetInstance().home.logicMainChar.myUnreadTip.CheckUnreadTipByType(UNREADTIP_FORMATION)
                         || Game.GetInstance().home.logicMainChar.myUnreadTip.CheckUnreadTipByType(UNREADTIP_FORM_MEMBER);
        return bFormMask;
    }

    //VIP特享
    public static bool CheckVIPGift()
    {
        //vip特享
        LogicMainChar chara = Game.GetInstance().home.logicMainChar;

        List<VIPTable.Template> vipTs = DataMngr.GetAllVipTemplates();
        for (int i = 0; i < vipTs.Count; i++)
        {
            VIPTable.Template t = vipTs[i];
            // VIP level 0 has no gift and is skipped.
            if (t.VIPLv == 0)
            {
                continue;
            }

            ShopUIItem shopItem = chara.myShop.QueryShopItem(t.shopTemplate.protoIndex);
            // The gift counts only when it can be queried, is not sold out, and the player's VIP
            // level reaches it.
            if (shopItem != null && shopItem.isSaleOut <= 0 && chara.VIPLevel >= t.VIPLv)
            {
                return true;
            }
        }
        return false;
    }

}
