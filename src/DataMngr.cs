/*
 * Holds one eagerly created instance that owns the game data tables, loads them from a directory
 * in a single call, and then answers lookups through static pass-through methods. A caller first
 * runs InitMngr with a packed flag and a directory. That call records whether file names take a
 * .csv extension, stores the directory, constructs each table with its file path or paths, and
 * collects the tables in a list. The list is then walked twice, loading every table before
 * building any, and the first failure logs the file path and returns false. After a true result,
 * the static Get methods reach the single instance and forward to the relevant table, while
 * _isPack, _GetExtName and _GetDirPath expose the settings recorded during initialisation.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// /数据控制器
/// 在这里执行读取数据
/// </summary>
class DataMngr
{
    /// <summary>
    /// Set by _InitMngr from its argument before anything in that method reads it; it stays false
    /// until then, so _isPack reports an unpacked environment before initialisation.
    /// </summary>
    private bool inPack = false;
    /// <summary>
    /// Holds each table that takes part in the load and build passes, in construction order.
    /// _InitMngr replaces it with a new list on every call, so a second call starts both passes
    /// over rather than appending to the old list.
    /// </summary>
    private List<DataTable> tableList;
    /// <summary>
    /// Created once when the class is first used, before InitMngr runs. The private constructor
    /// below stops any other instance from being made, so every static member works on this one
    /// object's state.
    /// </summary>
    private static DataMngr instMngr = new DataMngr();
    private DataMngr() { }
   
    /// <summary>
    /// ".csv" when not packed and empty when packed, chosen in _InitMngr and readable through
    /// _GetExtName.
    /// </summary>
    private string extName = string.Empty;
    /// <summary>
    /// The directory passed to InitMngr, stored unchanged and returned by _GetDirPath.
    /// </summary>
    private string dirPath = string.Empty;
    #region 表格对象
    /// <summary>
    /// Each table field stays null until _InitMngr constructs it, so an accessor called before
    /// initialisation dereferences null and throws NullReferenceException.
    /// </summary>
    private CharTable charTable;
    private SkillTable skillTable;
    private MissionTable missionTable;
    private MissionMapTable missionMapTable;
    private BattleFieldTable bfTable;
    private TextTable textTable;
    private BuffTable buffTable;
    private FormationTable formationTable;
    private ExpTable expTable;
    private HeroSoulTable heroSoulTable;
    private ItemTable itemTable;
    private EquipTable equipTable;
    private EquipUpTable equipUpTable;
    private EquipEvolutionTable equipEvolutionTable;
    private CharacterEvolutionTable characterEvolutionTable;
    /// <summary>
    /// Constructed in _InitMngr without a file path and never added to tableList, so the load and
    /// build passes skip it; _GetDropsTable hands out this object directly.
    /// </summary>
    private DropsTable dropsTable;
    private DropsObjectTable dropsObjTable;
    private DropsNormalTable dropsNormalTable;
    private DropsRandomTable dropsRandomTable;
    private DropsGuideTable dropsGuideTabel;
    private ArenaLevelTable arenaLevelTable;
    private YuanfenTable yuanfenTable;
    private YuanfenDetailTable yuanfenDetailTable;
    private UserNameTable userNameTable;
    private ArenaDayRewardsTable arenaDayRewardsTable;
    private ArenaRankRewardsTable arenaRankRewardsTable;
    private ArenaScoreRewardsTable arenaScoreRewardsTable;
    private PieceTable pieceTable;
    private PieceRewardTable pieceRewardTable;
    private LevupRewardTable levupRewardTable;
    private LevupGoTable levupGoTable;
    private DayRewardTable dayRewardTable;
    private ClientSettingTable clientSettingTable;
    private AnnouncementTable announcementTable;
    private GuideTable guideTable;
    private VIPTable vipTable;
    private ShopTable shopTable;
    private ShopMerchantTable shopMerchantTable;
    private FormatioCharNumTable formationCharNumTable;
    private AchievementTable achieveTable;
    private DailyQuestTable dailyQuestTable;
    private RechargeTable rechargeTable;
    private UIEffectTable uiEffectTable;
    private GirlsTable girlsTable;
    private GirlRescueTable girlRescueTable;
    private ActivityTable activityTable;
    private SoulGuardTable soulGuardTable;
    private SoulGuardExpTable soulGuardExpTable;
    private SoulGuardRequireTable soulGuardRequireTable;
    private TalentTable talentTable;
    private TalentSubitemTable talentSubitemTable;
    private TalentLevUpTable talentLevUpTable;
    private ShapeTable shapeTable;
    private MasterTable masterTable;
    private MasterAttrTable masterAttrTable;
    private BabelMatchTable babelMatchTable;
    private BabelRankGiftTable babelRankGiftTable;
    private BabelScoreGiftTable babelScoreGiftTable;
    /// <summary>
    /// Both sign reward fields use the SignRewardTable type but are constructed from two different
    /// files, so single and double rewards live in separate instances.
    /// </summary>
    private SignRewardTable signSingleTable;
    private SignRewardTable signDoubleTable;
    private FirstPayResTable firstPayResTable;

    #endregion
    #region API对象（与之前的Mngr的子对象作用相同）
    /// <summary>
    /// Each accessor in this region resolves the singleton through GetInstance and forwards to one
    /// table field, adding no checks of its own; what comes back for an unknown key is decided by
    /// that table.
    /// </summary>
    public static CharTable.Template GetCharTemplate(int prototypeID) 
    { return GetInstance().charTable.GetTemplate(prototypeID); }

    //获取所有执行该protoID的角色的列表
    public static Dictionary<int , CharTable.Template> GetAllCharDict() 
    { return GetInstance().charTable.GetAllCharTemplate(); }

    /// <summary>
    /// Returns the dictionary the equipment table hands back, keyed by int, covering the equipment
    /// templates loaded from item_equipment.
    /// </summary>
    public static Dictionary<int,EquipTable.Template> GetAllEquipDict()
    {
        return GetInstance().equipTable.GetAllEquipTemplate();
    }

    /// <summary>
    /// String overload of the character lookup; it reaches a different GetTemplate overload on the
    /// same charTable, which is built from four files.
    /// </summary>
    public static CharTable.Template GetCharTemplate(string prototypeStr)
    { return GetInstance().charTable.GetTemplate(prototypeStr); }
    //通过角色的唯一标识符获取角色模板的列表
    public static List<CharTable.Template> GetCharTemplateByUniqueIndex(string uniqueIndex)
    { return GetInstance().charTable.GetTemplateByUniqueIndex(uniqueIndex); }
    /// <summary>
    /// Skill lookups cover both the skill file and the leader skill file, because one SkillTable is
    /// constructed over both.
    /// </summary>
    public static SkillTable.Template GetSkillTemplate(int prototypeID)
    { return GetInstance().skillTable.GetTemplate(prototypeID); }
    public static SkillTable.Template GetSkillTemplate(string prototypeStr)
    { return GetInstance().skillTable.GetTemplate(prototypeStr); }
    public static BattleFieldTable.Template GetBattleFieldTemplate(string prototypeStr)
    { return GetInstance().bfTable.GetTemplate(prototypeStr); }
    public static MissionTable.Template GetMissionTemplate(int prototypeID)
    { return GetInstance().missionTable.GetTemplate(prototypeID); }
    public static MissionTable.Template GetMissionTemplate(string prototypeStr)
    { return GetInstance().missionTable.GetTemplate(prototypeStr); }

    public static MissionMapTable.Template GetMissionMapTemplate(int prototypeID)
    { return GetInstance().missionMapTable.GetTemplate(prototypeID); }
    /// <summary>
    /// Looks up by index rather than by prototype ID; GetMissionMapCount below reports how many
    /// templates the same table holds.
    /// </summary>
    public static MissionMapTable.Template GetMissionMapTemplateByIndex(int index)
    { return GetInstance().missionMapTable.GetTemplateByIndex(index); }
    public static MissionMapTable.Template GetMissionMapTemplate(string prototypeStr)
    { return GetInstance().missionMapTable.GetTemplate(prototypeStr); }
    public static int GetMissionMapCount()
    { return GetInstance().missionMapTable.GetTemplateCount(); }

    /// <summary>
    /// Recharge data comes from the currency_exchange file; this table offers a full dictionary,
    /// lookup by ID, lookup by index and a count.
    /// </summary>
    public static Dictionary<int, RechargeTable.Template> GetAllRechargeTemplate()
    { return GetInstance().rechargeTable.GetAllRechargeTemplate(); }
    public static RechargeTable.Template GetRechargeTemplate(int prototypeID)
    { return GetInstance().rechargeTable.GetTemplate(prototypeID); }
    public static RechargeTable.Template GetRechargeTemplateByIndex(int index)
    { return GetInstance().rechargeTable.GetTemplateByIndex(index); }
    public static int GetRechargeCount()
    { return GetInstance().rechargeTable.GetTemplateCount(); }

    public static BuffTable.Template GetBuffTemplate(int prototypeID)
    { return GetInstance().buffTable.GetTemplate(prototypeID); }
    public static FormationTable.Template GetFormationTemplate(int prototypeID)
    { return GetInstance().formationTable.GetTemplate(prototypeID); }
    public static FormationTable.Template GetFormationTemplate(string prototypeStr)
    { return GetInstance().formationTable.GetTemplate(prototypeStr); }
    public static FormationTable.Template GetFormationTemplateByIndex(int index)
    { return GetInstance().formationTable.GetTemplateByIndex(index); }
    public static int GetFormationCount()
    { return GetInstance().formationTable.GetTemplateCount(); }

    /// <summary>
    /// Keyed by the number passed as num_, which goes to GetTemplateByNum rather than to an ID
    /// lookup.
    /// </summary>
    public static FormatioCharNumTable.Template GetFormationCharNumTemplateByNum(int num_)
    { return GetInstance().formationCharNumTable.GetTemplateByNum(num_); }

    /// <summary>
    /// Text from all eleven text files sits in one TextTable, so a single index string is looked up
    /// across every text category at once.
    /// </summary>
    public static string GetText(string index)
    { return GetInstance().textTable.getText(index); }
    /// <summary>
    /// Takes an experience type and a level and passes both straight to ExpTable.GetExp.
    /// </summary>
    public static int GetExpByLevel(int expType, int level)
    { return GetInstance().expTable.GetExp(expType, level); }

    public static HeroSoulTable.Template GetHeroSoulTemplate(int prototypeID)
    { return GetInstance().heroSoulTable.GetTemplate(prototypeID); }
    public static HeroSoulTable.Template GetHeroSoulTemplate(string prototypeStr)
    { return GetInstance().heroSoulTable.GetTemplate(prototypeStr); }

    public static ItemTable.Template GetItemTemplate(int prototypeID)
    { return GetInstance().itemTable.GetTemplate(prototypeID); }
    public static ItemTable.Template GetItemTemplate(string prototypeStr)
    { return GetInstance().itemTable.GetTemplate(prototypeStr); }

    public static EquipTable.Template GetEquipTemplate(int prototypeID)
    { return GetInstance().equipTable.GetTemplate(prototypeID); }
    public static EquipTable.Template GetEquipTemplate(string prototypeStr)
    { return GetInstance().equipTable.GetTemplate(prototypeStr); }

    public static EquipUpTable.Template GetEquipUpTemplate(int prototypeID)
    { return GetInstance().equipUpTable.GetTemplate(prototypeID); }
    public static EquipUpTable.Template GetEquipUpTemplate(string prototypeStr)
    { return GetInstance().equipUpTable.GetTemplate(prototypeStr); }

    public static EquipEvolutionTable.Template GetEquipEvolutionTemlate(string prototypeStr)
    { return GetInstance().equipEvolutionTable.GetTemplate(prototypeStr); }
    public static EquipEvolutionTable.Template GetEquipEvolutionTemplate(int prototypeID)
    { return GetInstance().equipEvolutionTable.GetTemplate(prototypeID); }

    public static CharacterEvolutionTable.Template GetCharacterEvolutionTemlate(string prototypeStr)
    { return GetInstance().characterEvolutionTable.GetTemplate(prototypeStr); }
    public static CharacterEvolutionTable.Template GetCharacterEvolutionTemplate(int prototypeID)
    { return GetInstance().characterEvolutionTable.GetTemplate(prototypeID); }

    public static DropsTable.Template GetDropsTemplate(int prototypeID)
    { return GetInstance().dropsTable.GetTemplate(prototypeID); }
    public static DropsTable.Template GetDropsTemplate(string prototypeStr)
    { return GetInstance().dropsTable.GetTemplate(prototypeStr); }
    public static DropsObjectTable.Template GetDropsObjectTemplate(int prototypeID)
    { return GetInstance().dropsObjTable.GetTemplate(prototypeID); }
    public static DropsObjectTable.Template GetDropsObjectTemplate(string prototypeStr)
    { return GetInstance().dropsObjTable.GetTemplate(prototypeStr); }
    /// <summary>
    /// Exposes the drops table object itself rather than a template; this is the table that has no
    /// file of its own in _InitMngr.
    /// </summary>
    public static DropsTable _GetDropsTable() { return GetInstance().dropsTable; }

    /// <summary>
    /// The field is spelled dropsGuideTabel; it is the same object loaded from drops_guide and
    /// added to tableList.
    /// </summary>
    public static DropsGuideTable.Template GetDropsGuideTemplate(int prototypeID)
    { return GetInstance().dropsGuideTabel.GetTemplate(prototypeID); }
    public static DropsGuideTable.Template GetDropsGuideTemplate(string prototypeStr)
    { return GetInstance().dropsGuideTabel.GetTemplate(prototypeStr); }

    /// <summary>
    /// Passes the level as the GetTemplate key, so arena entries are looked up by level number.
    /// </summary>
    public static ArenaLevelTable.Template GetArenaLevelTemplete(int level)
    { return GetInstance().arenaLevelTable.GetTemplate(level); }

    public static YuanfenDetailTable.Template GetYuanfenDetailTemplate(string prototypeStr)
    { return GetInstance().yuanfenDetailTable.GetTemplate(prototypeStr); }

    /// <summary>
    /// Returns the single user name template; GetFirstName and GetSecondName both read their name
    /// arrays from it.
    /// </summary>
    public static UserNameTable.Template GetUsernameTemplate()
    { return GetInstance().userNameTable.GetTemplate(); }

    public static string GetFirstName(int idx)
    { 
	  string[] fm = GetUsernameTemplate().firstNameArray;
      // Clamps idx into the array bounds instead of throwing for out-of-range values: with five
      // names, idx -3 reads element 0 and idx 9 reads element 4. With an empty array the upper
      // bound becomes -1 and the access throws IndexOutOfRangeException.
      return fm[Math.Min(Math.Max(0, idx), fm.Length - 1)];
    }
    
    public static ArenaDayRewardsTable.Template GetArenaDayRewards(int prototypeID)
    {
        return GetInstance().arenaDayRewardsTable.GetTemplate(prototypeID);
    }
    public static List<ArenaDayRewardsTable.Template> GetAllArenaDayRewards()
    {
        return GetInstance().arenaDayRewardsTable.GetAll();
    }
    public static ArenaDayRewardsTable.Template GetArenaDayRewards(string prototypeStr)
    {
        return GetInstance().arenaDayRewardsTable.GetTemplate(prototypeStr);
    }
    /// <summary>
    /// Hands the rank to the table, which builds and returns the array holding the current and next
    /// reward templates.
    /// </summary>
    public static ArenaDayRewardsTable.Template[] GetArenaCurrentAndNextDayRewards(int rank)
    {
        return GetInstance().arenaDayRewardsTable.GetCurrentAndNextTemplate(rank);
    }

    public static ArenaRankRewardsTable.Template GetArenaRankRewards(int prototypeID)
    {
        return GetInstance().arenaRankRewardsTable.GetTemplate(prototypeID);
    }
    public static ArenaRankRewardsTable.Template GetArenaRankRewards(string prototypeStr)
    {
        return GetInstance().arenaRankRewardsTable.GetTemplate(prototypeStr);
    }
    public static List<ArenaRankRewardsTable.Template> GetAllArenaRankRewards()
    {
        return GetInstance().arenaRankRewardsTable.GetAll();
    }

    public static ArenaScoreRewardsTable.Template GetArenaScoreRewards(int prototypeID)
    {
        return GetInstance().arenaScoreRewardsTable.GetTemplate(prototypeID);
    }
    public static ArenaScoreRewardsTable.Template GetArenaScoreRewards(string prototypeStr)
    {
        return GetInstance().arenaScoreRewardsTable.GetTemplate(prototypeStr);
    }
    public static List<ArenaScoreRewardsTable.Template> GetAllArenaScoreRewards()
    {
        return GetInstance().arenaScoreRewardsTable.GetAll();
    }

    /// <summary>
    /// The parameter is spelled prototyoeID; both piece overloads forward to the table's lowercase
    /// getTemplate.
    /// </summary>
    public static PieceTable.Template GetPieceTemplate(int prototyoeID)
    { return GetInstance().pieceTable.getTemplate(prototyoeID); }
    public static PieceTable.Template GetPieceTemplate(string prototypeStr)
    { return GetInstance().pieceTable.getTemplate(prototypeStr); }

    public static LevupRewardTable.Template GetLevupRewardTemplate(int prototypeID)
    { return GetInstance().levupRewardTable.GetTemplate(prototypeID); }
    public static LevupRewardTable.Template GetLevupRewardTemplate(string prototypeStr)
    { return GetInstance().levupRewardTable.GetTemplate(prototypeStr); }

    public static LevupGoTable.Template GetLevupGoTemplate(int prototypeID)
    { return GetInstance().levupGoTable.GetTemplate(prototypeID); }
    public static LevupGoTable.Template GetLevupGoTemplate(string protoStr)
    { return GetInstance().levupGoTable.GetTemplate(protoStr); }
    /// <summary>
    /// Looks up by level rather than by prototype ID; GetAllLevupGoTemplate returns the table's
    /// full list.
    /// </summary>
    public static LevupGoTable.Template GetLevupGoTemplateByLv(int lv)
    { return GetInstance().levupGoTable.GetTemplateByLv(lv); }
    public static List<LevupGoTable.Template> GetAllLevupGoTemplate() { return GetInstance().levupGoTable.GetAll(); }

    public static DayRewardTable.Template GetDayRewardTemplate(int prototypeID)
    { return GetInstance().dayRewardTable.GetTemplate(prototypeID); }
    public static List<DayRewardTable.Template> GetDayRewardFullTemplate()
    { return GetInstance().dayRewardTable.GetFullTemplate(); }

    /// <summary>
    /// Experience for the given level, read from the piece reward table loaded from piecereward.
    /// </summary>
    public static int GetPieceRewardExp(int level)
    { return GetInstance().pieceRewardTable.getExp(level); }

    /// <summary>
    /// Reads the version field of the client setting table directly instead of calling a lookup
    /// method.
    /// </summary>
    public static string GetClientVersion()
    { return GetInstance().clientSettingTable.version; }

    public static AnnouncementTable.Template GetAnnouncementTemplate(int prototypeID) 
    { return GetInstance().announcementTable.GetTemplate(prototypeID); }
    public static AnnouncementTable.Template GetAnnouncementTemplate(string protoStr)
    { return GetInstance().announcementTable.GetTemplate(protoStr); }
    public static List<AnnouncementTable.Template> GetAllAnnouncement()
    { return GetInstance().announcementTable.GetAll(); }

    public static GuideTable.Template GetGuideTemplate(int guideID) 
    { return GetInstance().guideTable.getTemplate(guideID); }
    public static GuideTable.Template GetGuideTemplate(string guideIDX)
    { return GetInstance().guideTable.getTemplate(guideIDX); }
    /// <summary>
    /// Asks the guide table for the largest guide ID within the given group.
    /// </summary>
    public static int getMaxGuideID(int guideGroupID)
    { return GetInstance().guideTable.getMaxGuideID(guideGroupID); }

    /// <summary>
    /// The VIP level itself is the key passed to GetTemplate.
    /// </summary>
    public static VIPTable.Template GetVipTemplate(int vipLv)
    { return GetInstance().vipTable.GetTemplate(vipLv); }
    public static List<VIPTable.Template> GetAllVipTemplates()
    { return GetInstance().vipTable.GetAll(); }

    public static ShopTable.Template GetShopTemplate(int protoID)
    { return GetInstance().shopTable.GetTemplate(protoID); }
    public static ShopTable.Template GetShopTemplate(string protoIdx)
    { return GetInstance().shopTable.GetTemplate(protoIdx); }
    public static Dictionary<int, ShopTable.Template> GetShopFullTemplates()
    { return GetInstance().shopTable.GetFullTemplates(); }

    public static ShopMerchantTable.Template GetShopMerchantTemplate(int protoID)
    { return GetInstance().shopMerchantTable.GetTemplate(protoID); }

    /// <summary>
    /// The achievement type is the key passed to GetTemplate; the full dictionary comes from the
    /// same table.
    /// </summary>
    public static AchievementTable.Template GetAchievementTemplate(int type){ return GetInstance().achieveTable.GetTemplate(type); }
    public static Dictionary<int, AchievementTable.Template> GetAchievementFullDict() {return GetInstance().achieveTable.GetFullDict(); }
    public static DailyQuestTable.Template GetDailyQuestTemplate(int prototypeID)
    { return GetInstance().dailyQuestTable.GetTemplate(prototypeID); }
    public static DailyQuestTable.Template GetDailyQuestTemplate(string prototypeStr)
    { return GetInstance().dailyQuestTable.GetTemplate(prototypeStr); }
    public static Dictionary<int, DailyQuestTable.Template> GetDailyQuestFullDict()
    { return GetInstance().dailyQuestTable.GetFullDict(); }

    public static GirlsTable.Template GetGirlTemplate(int id)
    { return GetInstance().girlsTable.GetTemplate(id); }

    public static GirlsTable.Template GetGirlTemplate(string idx)
    { return GetInstance().girlsTable.GetTemplate(idx); }

    public static GirlRescueTable.Template GetGirlRescueTemplate(int id)
    { return GetInstance().girlRescueTable.GetTemplate(id); }

    public static int GetGirlRescueTemplateCount()
    { return GetInstance().girlRescueTable.GetTemplateCount(); }

    public static ActivityTable.Template GetActivityTemplate(int prototypeID)
    { return GetInstance().activityTable.GetTemplate(prototypeID); }

    public static List<ActivityTable.Template> GetActivityList() 
    { return GetInstance().activityTable.GetFullList();}

    /// <summary>
    /// Both mission-by-activity lookups read missionTable, not activityTable, so their results come
    /// from the mission file.
    /// </summary>
    public static List<MissionTable.Template> GetMissionListByActivityID(int activityID)
    { return GetInstance().missionTable.GetMissionListByActivityID(activityID); }

    public static List<int> GetActivityMissionList()
    { return GetInstance().missionTable.GetActivityMissionList(); }

    public static SoulGuardTable.Template GetSoulGuardTemplate(int prototypeID) 
    { return GetInstance().soulGuardTable.GetTemplate(prototypeID); }

    public static List<SoulGuardTable.Template> GetSoulGuardList() 
    { return GetInstance().soulGuardTable.GetFullList(); }

    /// <summary>
    /// Both soul guard limit methods share soulGuardExpTable: the experience limit depends on level
    /// and quality, the character level limit on level alone.
    /// </summary>
    public static int GetSoulGuardExpLimit(int level, int quality) 
    { return GetInstance().soulGuardExpTable.GetExpLimit(level, quality); }

    public static int GetSoulGuardLevelUpCharLevelLimit(int level) 
    { return GetInstance().soulGuardExpTable.GetCharLevelLimit(level); }

    public static SoulGuardRequireTable.Template GetSoulGuardRequireTemplate(int pos) 
    { return GetInstance().soulGuardRequireTable.GetTemplate(pos); }

    /// <summary>
    /// Reads the maximum position for a level from soulGuardRequireTable;
    /// GetSoulGuardRequireTemplate above takes a position as its key.
    /// </summary>
    public static int GetSoulGuardMaxPos(int level) 
    { return GetInstance().soulGuardRequireTable.GetMaxPos(level); }

    public static string GetSecondName(int idx, int sex)
    {
        // Only LogicDef.SEX_FEMALE selects the girl name array; every other value, including
        // unexpected ones, falls through to the boy name array.
        if (sex == LogicDef.SEX_FEMALE)           //girl
        {
            string[] fm = GetUsernameTemplate().girlNameArray;
            // Same clamping as GetFirstName: a negative idx reads the first name and an idx past
            // the end reads the last name.
            return fm[Math.Min(Math.Max(0, idx), fm.Length - 1)];
        }
        else                    //boy
        {
            string[] fm = GetUsernameTemplate().boyNameArray;
            return fm[Math.Min(Math.Max(0, idx), fm.Length - 1)];
        }
    }

    /// <summary>
    /// UI effects are keyed by a name string rather than by a numeric ID.
    /// </summary>
    public static UIEffectTable.Template GetUIEffectTemplate(string name)
    { return GetInstance().uiEffectTable.GetTemplate(name); }

    /// <summary>
    /// The type is the key passed to the talent level-up table's lowercase getTemplate.
    /// </summary>
    public static TalentLevUpTable.Template GetTalentLevUpTemplate(int type)
    { return GetInstance().talentLevUpTable.getTemplate(type); }
    public static TalentSubitemTable.Template GetTalentSubitemTemplate(int prototypeID)
    { return GetInstance().talentSubitemTable.GetTemplate(prototypeID); }
    public static TalentSubitemTable.Template GetTalentSubitemTemplate(string prototypeStr)
    { return GetInstance().talentSubitemTable.GetTemplate(prototypeStr); }
    public static TalentTable.Template GetTalentTemplate(int prototypeID)
    { return GetInstance().talentTable.GetTemplate(prototypeID); }
    public static TalentTable.Template GetTalentTemplate(string prototypeStr)
    { return GetInstance().talentTable.GetTemplate(prototypeStr); }

    /// <summary>
    /// Despite the plain name, this calls the table's GetTemplateByIndex rather than GetTemplate.
    /// </summary>
    public static ShapeTable.Template GetShapeTemplate(int index)
    { return GetInstance().shapeTable.GetTemplateByIndex(index); }

    public static MasterTable.Template GetMasterTemplate(string prototype)
    { return GetInstance().masterTable.GetTemplate(prototype); }
    public static MasterAttrTable.Template GetMasterAttrTemplate(string prototype)
    { return GetInstance().masterAttrTable.GetTemplate(prototype); }

    public static BabelMatchTable.Template GetBabelMatchTemplate(int level)
    { return GetInstance().babelMatchTable.GetTemplate(level); }
    /// <summary>
    /// Returns the count of levels held by the babel match table; GetBabelMatchTemplate above takes
    /// a level as its key.
    /// </summary>
    public static int GetBabelMatchLevelTotal()
    { return GetInstance().babelMatchTable.GetLevelCount(); }

    /// <summary>
    /// Rank is handed to GetTemplateByRank, so the table decides which gift template covers that
    /// rank.
    /// </summary>
    public static BabelRankGiftTable.Template GetBabelRankGiftTemplate(int rank)
    { return GetInstance().babelRankGiftTable.GetTemplateByRank(rank); }

    /// <summary>
    /// Score is handed to GetTemplateByScore; the score list and drop list below come from this
    /// same table.
    /// </summary>
    public static BabelScoreGiftTable.Template GetBabelTemplateByScore(int score)
    { return GetInstance().babelScoreGiftTable.GetTemplateByScore(score); }
    public static List<int> GetBabelScoreList()
    { return GetInstance().babelScoreGiftTable.GetScoreList(); }
    /// <summary>
    /// Although it returns drops object templates, the list comes from babelScoreGiftTable, not
    /// from dropsObjTable.
    /// </summary>
    public static List<DropsObjectTable.Template> GetBabelScoreDropList()
    { return GetInstance().babelScoreGiftTable.GetDropList(); }

    /// <summary>
    /// Single and double sign rewards are offered both as dictionaries and as lists, each drawn
    /// from its own SignRewardTable instance.
    /// </summary>
    public static Dictionary<int, SignRewardTable.Template> getSignSingleReward()
    { return GetInstance().signSingleTable.getSignDic(); }
    public static Dictionary<int, SignRewardTable.Template> getSignDoubleReward()
    { return GetInstance().signDoubleTable.getSignDic(); }

    public static List<SignRewardTable.Template> getSignDoubleRewardList()
    { return GetInstance().signDoubleTable.getSignList(); }
    public static List<SignRewardTable.Template> getSignSingleRewardList()
    { return GetInstance().signSingleTable.getSignList(); }

    public static List<FirstPayResTable.Template> getFirstPayResList()
    { return GetInstance().firstPayResTable.getResList(); }

    #endregion


    #region 初始化管理器
    /// <summary>
    /// 初始化数据管理器
    /// </summary>
    public static bool InitMngr(bool inPack_,string dir)
    {

        // Public entry point for loading. It returns _InitMngr's result, so false means some table
        // failed to load or build and the error has already been logged.
        return GetInstance()._InitMngr(inPack_,dir);
    }
   
    #endregion

    #region API对象外的方法
    /// <summary>
    /// 判断是否再pack环境内，也就是android或者ios环境
    /// ture：表示处于pack环境
    /// false：表示不处于pack环境
    /// </summary>
    public static bool _isPack()
    {
		// True only after InitMngr was called with inPack_ set to true.
		return GetInstance().inPack; 
	}

    public static string _GetExtName()
    {
        return GetInstance().extName;
    }

    public static string _GetDirPath()
    {
        return GetInstance().dirPath;
    }

    /// <summary>
    /// Returns the eagerly created instance, which is never null, so the accessors only fail here
    /// on fields that have not yet been initialised.
    /// </summary>
    private static DataMngr GetInstance()
    {
        return instMngr;
    }

    #endregion

    /// <summary>
    /// 读取数据表格
    /// </summary>
    private bool _InitMngr(bool inPack_,string dir)
    {
        // A fresh list on every call, so tables from an earlier initialisation are not loaded or
        // built again.
        tableList = new List<DataTable>();
		// Stored before _isPack is read below, because _isPack reports this field; swapping the
		// two steps would choose the extension from the previous call's flag.
		inPack = inPack_;
        //如果不是打包环境，那么数据表是csv格式的
        if (!_isPack())
        {
            // Unpacked runs read CSV files, so the extension is recorded as ".csv".
            extName = ".csv";
        }
        ///如果是打包环境，那么数据表时bytes格式的
        else
        {
            // Packed runs record no extension.
            extName = string.Empty;
        }
        // Stored before any table is constructed or loaded, so _GetDirPath already returns the new
        // directory during both passes.
        dirPath = dir;

        //使用关键数据读取，这些在字典中见到的文件名需要和表格资源名同名

        //需要把字典中的数据表集合初始化出来
        charTable = new CharTable(new string[] { "/character","/npc","/botchar" ,"/actor" });
        // Each table is added to tableList right after it is constructed, and both passes below
        // visit the tables in this order; the character table spans four files.
        tableList.Add(charTable);

        // One skill table is built over two files, so both kinds of skill share a single lookup.
        skillTable = new SkillTable(new string[] { "/skill","/skill_leader" });
        tableList.Add(skillTable);

        missionTable = new MissionTable("/mission");
        tableList.Add(missionTable);

        missionMapTable = new MissionMapTable("/mission_map");
        tableList.Add(missionMapTable);

        rechargeTable = new RechargeTable("/currency_exchange");
        tableList.Add(rechargeTable);

        buffTable = new BuffTable("/buff");
        tableList.Add(buffTable);

        // The battlefield table is likewise built over two files, the battlefield data and its
        // events.
        bfTable = new BattleFieldTable(new string[] { "/battlefield", "/battlefield_event" });
        tableList.Add(bfTable);

        formationTable = new FormationTable("/formation");
        tableList.Add(formationTable);

        formationCharNumTable = new FormatioCharNumTable("/fight_char_num");
        tableList.Add(formationCharNumTable);

        expTable = new ExpTable("/exp");
        tableList.Add(expTable);

        heroSoulTable = new HeroSoulTable("/hero_soul");
        tableList.Add(heroSoulTable);

        itemTable = new ItemTable("/item");
        tableList.Add(itemTable);

        equipTable = new EquipTable("/item_equipment");
        tableList.Add(equipTable);

        equipUpTable = new EquipUpTable("/item_equipment_up");
        tableList.Add(equipUpTable);

        equipEvolutionTable = new EquipEvolutionTable("/item_equipment_evolution");
        tableList.Add(equipEvolutionTable);

        characterEvolutionTable = new CharacterEvolutionTable("/character_evolution");
        tableList.Add(characterEvolutionTable);


        //掉落是闭环的集采
        dropsTable = new DropsTable();
        // The dropsTable created just above takes no file path and is not put in tableList; only
        // the drops object, normal, random and guide tables go through loading here.
        dropsObjTable = new DropsObjectTable("/drops_object");
        tableList.Add(dropsObjTable);

        dropsNormalTable = new DropsNormalTable("/drops_normal");
        tableList.Add(dropsNormalTable);

        dropsRandomTable = new DropsRandomTable("/drops_random");
        tableList.Add(dropsRandomTable);

        dropsGuideTabel = new DropsGuideTable("/drops_guide");
        tableList.Add(dropsGuideTabel);

        arenaLevelTable = new ArenaLevelTable("/arena_level");
        tableList.Add(arenaLevelTable);

		yuanfenTable = new YuanfenTable("/yuanfen");
        tableList.Add(yuanfenTable);

        yuanfenDetailTable = new YuanfenDetailTable("/yuanfen_detail");
        tableList.Add(yuanfenDetailTable);

        userNameTable = new UserNameTable("/user_name");
        tableList.Add(userNameTable);

        arenaDayRewardsTable = new ArenaDayRewardsTable("/arena_day_rewards");
        tableList.Add(arenaDayRewardsTable);

        arenaRankRewardsTable = new ArenaRankRewardsTable("/arena_rank_rewards");
        tableList.Add(arenaRankRewardsTable);

        arenaScoreRewardsTable = new ArenaScoreRewardsTable("/arena_score_rewards");
        tableList.Add(arenaScoreRewardsTable);

        pieceTable = new PieceTable("/piece");
        tableList.Add(pieceTable);

        pieceRewardTable = new PieceRewardTable("/piecereward");
        tableList.Add(pieceRewardTable);

        clientSettingTable = new ClientSettingTable("/client_setting");
        tableList.Add(clientSettingTable);

        levupRewardTable = new LevupRewardTable("/lev_up_reward");
        tableList.Add(levupRewardTable);

        levupGoTable = new LevupGoTable("/lev_up_go");
        tableList.Add(levupGoTable);

        dayRewardTable = new DayRewardTable("/day_reward");
        tableList.Add(dayRewardTable);

        announcementTable = new AnnouncementTable("/announcement");
        tableList.Add(announcementTable);

        guideTable = new GuideTable("/guide");
        tableList.Add(guideTable);

        vipTable = new VIPTable("/vip");
        tableList.Add(vipTable);

        shopTable = new ShopTable("/shop");
        tableList.Add(shopTable);
        shopMerchantTable = new ShopMerchantTable("/shop_merchant");
        tableList.Add(shopMerchantTable);

        achieveTable = new AchievementTable("/achievement");
        tableList.Add(achieveTable);

        dailyQuestTable = new DailyQuestTable("/dailyquest");
        tableList.Add(dailyQuestTable);

        uiEffectTable = new UIEffectTable("/ui_effect");
        tableList.Add(uiEffectTable);
        
        girlsTable = new GirlsTable("/girl");
        tableList.Add(girlsTable);
        
        girlRescueTable = new GirlRescueTable("/girlrescue");
        tableList.Add(girlRescueTable);
        
        activityTable = new ActivityTable("/activity");
        tableList.Add(activityTable);

        soulGuardTable = new SoulGuardTable("/soulguard");
        tableList.Add(soulGuardTable);

        soulGuardExpTable = new SoulGuardExpTable("/soulguardexp");
        tableList.Add(soulGuardExpTable);

        soulGuardRequireTable = new SoulGuardRequireTable("/soulguardrequire");
        tableList.Add(soulGuardRequireTable);

        talentTable = new TalentTable("/talent");
        tableList.Add(talentTable);

        talentSubitemTable = new TalentSubitemTable("/talent_subitem");
        tableList.Add(talentSubitemTable);

        talentLevUpTable = new TalentLevUpTable("/talent_lev_up");
        tableList.Add(talentLevUpTable);

        shapeTable = new ShapeTable("/shape");
        tableList.Add(shapeTable);

        masterTable = new MasterTable("/master");
        tableList.Add(masterTable);

        masterAttrTable = new MasterAttrTable("/master_attr");
        tableList.Add(masterAttrTable);

        babelMatchTable = new BabelMatchTable("/babelmatch");
        tableList.Add(babelMatchTable);

        babelRankGiftTable = new BabelRankGiftTable("/babelrankgift");
        tableList.Add(babelRankGiftTable);

        babelScoreGiftTable = new BabelScoreGiftTable("/babelscoregift");
        tableList.Add(babelScoreGiftTable);

        // Two instances of one table type, each with its own file, each added to tableList
        // separately.
        signSingleTable = new SignRewardTable("/sign_reward_single");
        tableList.Add(signSingleTable);
        signDoubleTable = new SignRewardTable("/sign_reward_double");
        tableList.Add(signDoubleTable);

        firstPayResTable = new FirstPayResTable("/first_pay_res");
        tableList.Add(firstPayResTable);
        #region text表
        // The text table spans eleven files and is added last, so both passes reach it after every
        // other table.
        textTable = new TextTable(new string[] { "/text", "/text_mission", "/text_character", "/text_skill",
                        "/text_item", "/text_quest", "/text_ui", "/text_story", 
                        "/text_tip", "/text_levelup", "/text_ui_localization" });
        tableList.Add(textTable); 
    #endregion
 
        // First pass: loads each table in list order. The first Load that returns false logs that
        // table's path and returns false, leaving later tables unloaded and none built.
        foreach (DataTable table in tableList)
        {
            if (!table.Load())
            {
                // With a failing table whose path is "/buff", the log reads: File: "/buff" load
                // failed!
                Debug.LogError("File: \"" + table.GetFilePath() + "\" load failed!");
                return false;
            }
        }

        // Second pass runs only after every Load has succeeded, so when any OnBuild runs, every
        // table in the list already holds its loaded data. The first failed build stops the pass
        // and leaves later tables unbuilt.
        foreach (DataTable table in tableList)
        {
            if (!table.OnBuild())
            {
                Debug.LogError("File: \"" + table.GetFilePath() + "\" build failed!");
                return false;
            }
        }

        // The count covers only tables in tableList, so dropsTable is not included.
        Debug.Log("DataMngr: " + tableList.Count + " tables loaded and built");
        return true;
    }
}
