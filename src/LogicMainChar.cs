/*
 * Holds the client-side state of the player's own role: currency and stamina counters, VIP level,
 * formations, the roster of owned characters and the module sub-objects that the constructor
 * creates. Assigning character rebuilds mCharList from the game's shared character dictionary with
 * the main character first, so that dictionary must be filled before the assignment. The formation
 * helpers search formationCharList. SetForwardInFormation rewrites the leader flags there and then
 * refreshes the formation window, unless the chosen id is the main character or the current
 * forward. The constructor builds MyActivity, which reads activity tables from DataMngr, so those
 * tables must be loaded before a LogicMainChar is created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elvaro.Proto;


/// <summary>
///   role存放的数据类，和UIPlayInfo的功能大致相同
/// </summary>
class LogicMainChar
{
    #region Private Variables

    /// <summary>
    /// Backing field for character; outside the constructor it is written through the setter, so
    /// every assignment rebuilds the roster.
    /// </summary>
    private LogicChar mCharacter = null;
    /// <summary>
    /// Backing field for VIPLevel; the setter keeps it at a level that has a VIP template, or at 0.
    /// </summary>
    private int vipLevel = 0;

    public bool needShowMissionOverUI = false;


    #endregion

    #region Constructor

    public LogicMainChar()
    {
        // Only the module objects and the formation character list are created here;
        // formationList, mCharList, currentFormation and accountName stay null until set from
        // outside.
        mCharacter = null;
        charName = string.Empty;
        sex = 0;
        dragonSoul = 0;
        formationMaxCharacterAmount = 5;

        formationCharList = new List<FormationChar>();

        myTalent = new MyTalent();
        myMission = new MyMission();
        myGacha = new MyGacha();
        myHeroSoul = new MyHeroSoul();
        myParams = new MyParams();
        myItem = new MyItem();
        myEquip = new MyEquip();
        myLevelupReward = new MyLevupReward();
        myLoginReward = new MyLoginReward();
        myArena = new MyArena();
        myPiece = new MyPiece();
        myActivity = new MyActivity();
        myGuide = new MyGuide();
        myShop = new MyShop();
        myAchievement = new MyAchievement();
        myDailyQuest = new MyDailyQuest();
        myGirl = new MyGirl();
        myMail = new MyMail();
        dailyFood = new DailyFood();
        myNotice = new MyNotice();
        myMarquee = new MyMarquee();
        myBabel = new MyBabel();
        myCollection = new MyCollection();
        mySignReward = new MySignReward();
        myUnreadTip = new MyUnreadTip();
        myOrderState = new MyOrderState();
    }
    #endregion

    #region Public Properties

    /// <summary>
    /// 角色
    /// </summary>
    public LogicChar character
    {
        get
        {
            return mCharacter;
        }
        set
        {
            mCharacter = value;            
            // Runs after the field is stored because UpdateCharDataList reads character to choose
            // the entry placed first; assigning null leaves mCharList null.
            UpdateCharDataList();
        }
    }

    public string charName { get; private set; }

    /// <summary>
    ///  账号
    /// </summary>
    public string accountName { get; private set; }

    /// <summary>
    /// 性別
    /// </summary>
    public int sex { get; set; }

    /// <summary>
    /// 铜钱
    /// </summary>
    public int money { get; set; }

    /// <summary>
    /// 体力上限
    /// </summary>
    public int maxStamina { get; set; }

    /// <summary>
    /// 当前体力
    /// </summary>
    public int stamina { get; set; }

    /// <summary>
    /// 龙魂
    /// </summary>
    public int dragonSoul { get; set; }

    /// <summary>
    /// 精力上限
    /// </summary>
    public int maxSprite { get; set; }

    /// <summary>
    /// 精力
    /// </summary>
    public int sprite { get; set; }

    /// <summary>
    /// 天石
    /// </summary>
    public int skyStone { get; set; }

    /// <summary>
    /// 绑定元宝
    /// </summary>
    public int gold { get; set; }

    /// <summary>
    /// 体力恢复时间
    /// </summary>
    public DateTime staminaRestoreTime { get; set; }

    /// <summary>
    /// 精力恢复时间
    /// </summary>
    public DateTime spriteRestoreTime { get; set; }

    /// <summary>
    /// 体力恢复次数
    /// </summary>
    public int staminaRestoreCount { get; set; }

    /// <summary>
    /// 精力恢复次数
    /// </summary>
    public int spriteRestoreCount { get; set; }

    /// <summary>
    /// vip配置文件模板
    /// </summary>
    public VIPTable.Template vipTemplate { get; private set; }

    /// <summary>
    /// vip经验值
    /// </summary>
    public int vipExp { get; set; }

    /// <summary>
    /// vip等级
    /// </summary>
    public int VIPLevel
    {
        get
        {
            return vipLevel;
        }
        set
        {
            // An unknown level falls back to template 0 and level 0: setting 99 with no matching
            // template stores 0, so vipTemplate holds template 0 in that case.
            vipTemplate = DataMngr.GetVipTemplate(value);

            if (vipTemplate == null)
            {
                vipTemplate = DataMngr.GetVipTemplate(0);
                vipLevel = 0;
            }
            else
            {
                vipLevel = value;
            }
        }
    }

    /// <summary>
    /// 关卡结果
    /// </summary>
    public MissionOver missionOver { get; set; }

    /// <summary>
    /// 队伍最大角色量
    /// </summary>
    public int formationMaxCharacterAmount { get; set; }

    /// <summary>
    /// 当前队伍
    /// </summary>
    public Formation currentFormation { get; set; }

    /// <summary>
    ///  玩家队伍
    /// </summary>
    public List<Formation> formationList { get; set; }

    /// <summary>
    /// 角色队伍列表
    /// </summary>
    public List<FormationChar> formationCharList { get; set; }
    
    /// <summary>
    ///  玩家全部武将（包括队友，仓库）
    /// </summary>
    public List<LogicChar> mCharList { get; set; }

    /// <summary>
    /// 天赋数据
    /// </summary>
    public MyTalent myTalent { get; set; }
    /// <summary>
    /// 任务数据
    /// </summary>
    public MyMission myMission { get; set; }
    /// <summary>
    /// 我的召集令
    /// </summary>
    public MyGacha myGacha { get; set; }
    /// <summary>
    /// 我的点将台
    /// </summary>
    public MyHeroSoul myHeroSoul { get; set; }
    /// <summary>
    /// 各模块参数
    /// </summary>
    public MyParams myParams { get; set; }
    /// <summary>
    /// 我的道具
    /// </summary>
    public MyItem myItem { get; set; }
    /// <summary>
    /// 我的装备
    /// </summary>
    public MyEquip myEquip { get; set; }
    /// <summary>
    /// 升级奖励
    /// </summary>
    public MyLevupReward myLevelupReward { get; set; }

    /// <summary>
    /// 每日签到
    /// </summary>
    public MyLoginReward myLoginReward { get; set; }
    /// <summary>
    /// 竞技场
    /// </summary>
    public MyArena myArena { get; set; }
    /// <summary>
    /// 碎片
    /// </summary>
    public MyPiece myPiece { get; set; }
    /// <summary>
    /// 活动
    /// </summary>
    public MyActivity myActivity { get; set; }
    /// <summary>
    /// 新手引导
    /// </summary>
    public MyGuide myGuide { get; set; }

    /// <summary>
    ///  玩家元宝商店数据
    /// </summary>
    public MyShop myShop { get; set; }
    /// <summary>
    /// 成就
    /// </summary>
    public MyAchievement myAchievement { get; set; }

    /// <summary>
    /// 每日任务
    /// </summary>
    public MyDailyQuest myDailyQuest { get; set; }

    /// <summary>
    /// 美人
    /// </summary>
    public MyGirl myGirl { get; set; }

    /// <summary>
    /// 邮件
    /// </summary>
    public MyMail myMail { get; set; }

    /// <summary>
    /// 每日美食数据
    /// </summary>
    public DailyFood dailyFood { get; set; }

    /// <summary>
    /// 通关挑战
    /// </summary>
    public MyBabel myBabel { get; set; }

    /// <summary>
    /// 玩家图鉴
    /// </summary>
    public MyCollection myCollection { get; set; }

    /// <summary>
    /// 主界面未读消息提示
    /// </summary>
    public MyUnreadTip myUnreadTip { get; set; }

    /// <summary>
    /// 订单状态
    /// </summary>
    public MyOrderState myOrderState { get; set; }

    /// <summary>
    /// 公告
    /// </summary>
    public MyNotice myNotice { get; set; }

    /// <summary>
    /// 跑马灯
    /// </summary>
    public MyMarquee myMarquee { get; set; }

    /// <summary>
    /// 签到奖励数据
    /// </summary>
    public MySignReward mySignReward { get; set; }

    /// <summary>
    /// 查看玩家阵容返回信息
    /// </summary>
    public ViewOtherDetailReply otherDetial { get; set; }

    #endregion

    public Formation GetFormationLogicData(int formationPID)
    {
        // Searches the formation list of the game's shared main character rather than this
        // instance's field, and returns the first formation whose prototype id matches, or null.
        foreach (Formation temp in Game.GetInstance().home.logicMainChar.formationList)
        {
            if (temp.formation.prototypeID == formationPID)
            {
                return temp;
            }
        }

        return null;
    }

    /// <summary>
    /// 获取除主角之外等级最高的角色
    /// </summary>
    public FormationChar GetMaxLevelFormationChar()
    {
        // With one entry or none, null is returned without building a list.
        if (formationCharList.Count > 1)
        {
            List<FormationChar> tempList = new List<FormationChar>();

            foreach (FormationChar temp in formationCharList)
            {
                if (temp.character.instanceID == character.instanceID)
                {
                    continue;
                }
                tempList.Add(temp);
            }

            // Sorts ascending with FormationChar's own comparison, so the last element is the
            // largest by that ordering.
            tempList.Sort();

            return tempList[tempList.Count - 1];
        }

        return null;
    }

    /// <summary>
    /// Find character db instance by cell index
    /// </summary>
    /// <param name="cell">
    /// position: 1 ~ 5
    /// locate in formation detail
    /// </param>
    public FormationChar FindCharacterByPosition(int cell)
    {
        // Returns the first entry whose cell matches, or null when no entry sits in that cell.
        foreach (FormationChar formationCharData in formationCharList)
        {
            if (formationCharData.cell == cell)
            {
                return formationCharData;
            }
        }

        return null;
    }


    /// <summary>
    /// 获取队伍前锋
    /// </summary>
    public FormationChar GetForwardChar()
    {
        // The first entry flagged isLeader wins; null when no entry carries the flag.
        foreach (FormationChar temp in formationCharList)
        {
            if (temp.isLeader)
            {
                return temp;
            }
        }

        return null;
    }

    /// <summary>
    /// 设置队伍前锋
    /// </summary>
    public FormationChar SetForwardInFormation(long instanceID)
    {
        // The main character can't be made the forward: the current forward is returned and no
        // flag changes.
        if (instanceID == character.instanceID)
        {
            return GetForwardChar();
        }

        FormationChar oldLeader = GetForwardChar();

        if (oldLeader != null)
        {
            // Choosing the existing forward changes nothing either.
            if (instanceID == oldLeader.character.instanceID)
            {
                return GetForwardChar();
            }
        }

        FormationChar newForwardChar = null;

        // Every entry is visited, so the flag ends on the matching entry only; if the id isn't in
        // the formation, all flags are cleared and null is returned.
        foreach (FormationChar temp in formationCharList)
        {
            if (temp.character.instanceID == instanceID)
            {
                newForwardChar = temp;
                temp.isLeader = true;
            }
            else
            {
                temp.isLeader = false;
            }
        }

        // The block and vanguard views of the formation window are refreshed after the flags
        // change, so that window must exist when this runs.
        Game.GetInstance().uiSetFormationWin.uiFormationBlock.UpdateBlockData();
        Game.GetInstance().uiSetFormationWin.uiVanguardAndFormation.UpdateVanguardData();

        return newForwardChar;
    }

    public void SetCharName(string name)
    {
        this.charName = name;
        // The name is also copied into the character's template so views that read the template
        // show it; this is skipped while character or its template is null.
        if (this.character != null && this.character.charTemplate != null)
        {
            this.character.charTemplate.name = name;
        }
    }

    /// <summary>
    /// 设置账号名称
    /// </summary>
    public void SetAccountName(string name)
    {
        this.accountName = name;
    }

    /// <summary>
    /// 竞技场系统是否开启
    /// </summary>
    public bool IsArenaEnebled()
    {
        // Needs character to be set; the arena is open once the level reaches
        // myParams.arenaOpenLev, e.g. level 20 with arenaOpenLev 20 returns true.
        return this.character.level >= myParams.arenaOpenLev;
    }

    /// <summary>
    /// 更新角色列表 主角排在第一
    /// </summary>
    public void UpdateCharDataList()
    {
        // The old list is dropped first, so the early return for a missing main character leaves
        // mCharList null rather than stale.
        if (mCharList != null)
        {
            mCharList.Clear();
            mCharList = null;
        }

        if (character == null)
        {
            return;
        }     

        //对图鉴武将排序
        mCharList = new List<LogicChar>(Game.GetInstance().home.logicCharDict.Values);

        // With zero or one character, the copied list is kept in dictionary order and nothing is
        // moved.
        if (mCharList.Count < 2)
        {
            return;
        }

        LogicChar mainChar = null;

        // Finds the dictionary's entry for the main character by instanceID so it can be taken out
        // before sorting.
        for (int i = 0; i < mCharList.Count; ++i)
        {
            LogicChar temp = mCharList[i];

            if (temp.instanceID == this.character.instanceID)
            {
                mainChar = temp;
                break;
            }
        }

        mCharList.Remove(mainChar);
        
        // LogicChar's own ordering sorts ascending, and Reverse turns it descending, so the
        // largest by that ordering comes right after the main character.
        mCharList.Sort();

        mCharList.Reverse();

        // Index 0 receives the object held in character.
        mCharList.Insert(0, character);

    }

    /// <summary>
    /// 升级
    /// </summary>
    public void OnLevelUp()
    {
    }

    /// <summary>
    /// 当关卡结束时的处理
    /// </summary>
    /// <param name="missionId">关卡id</param>
    public void OnMissionOver(int missionId)
    {
    }

    /// <summary>
    /// Maps the four wildcard names to a prototype id chosen by sex: e.g. WILDCARD_GUANG_DAO gives
    /// 5 for LogicDef.SEX_MALE and 6 for SEX_FEMALE. Any other string, or a sex that is neither
    /// value, falls through to the main character's own prototype, which needs character to be set.
    /// </summary>
    public int GetProtoIdByWildcard(string wildcard)
    {
        if (wildcard == "WILDCARD_GUANG_GONG")
        {
            if (this.sex == LogicDef.SEX_MALE)
            {
                return 3;
            }
            else if (this.sex == LogicDef.SEX_FEMALE)
            {
                return 4;
            }            
        }
        else if (wildcard == "WILDCARD_GUANG_DAO")
        {
            if (this.sex == LogicDef.SEX_MALE)
            {
                return 5;
            }
            else if (this.sex == LogicDef.SEX_FEMALE)
            {
                return 6;
            }
        }
        else if (wildcard == "WILDCARD_AN_QIANG")
        {
            if (this.sex == LogicDef.SEX_MALE)
            {
                return 7;
            }
            else if (this.sex == LogicDef.SEX_FEMALE)
            {
                return 8;
            }
        }
        else if (wildcard == "WILDCARD_AN_SHI")
        {
            if (this.sex == LogicDef.SEX_MALE)
            {
                return 9;
            }
            else if (this.sex == LogicDef.SEX_FEMALE)
            {
                return 10;
            }
        }

        return this.character.prototype;
    }
}
