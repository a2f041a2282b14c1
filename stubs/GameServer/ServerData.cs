// Stand-in for the game server: the data file beside it (account.json). It holds the start of the
// player's account (resources, main-character stats by sex, heroes, formation, tutorial progress),
// the game parameters the server sends, the gift codes, and the other players (names, characters, formations).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Elvaro.Proto;

namespace GameServer
{
    public class ServerData
    {
        public string clientVersion;
        public AccountData account;
        public List<PlayerData> players = new List<PlayerData>();
        public ParamsData @params;
        public List<GachaData> gacha = new List<GachaData>();   // by gacha type: 0 copper, 1 silver, 2 gold
        public List<GiftCardData> giftCards = new List<GiftCardData>();
        public ActivityData activity = new ActivityData();   // the feast's meal, notices, marquee texts
        public ArenaData arena = new ArenaData();             // what an arena win gives, the rank list's page size
        public TrialData trial = new TrialData();            // the tower's floor score, a fragment fight's spirit

        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
            // the message classes' lists have getters only, so they are filled in place
            PreferredObjectCreationHandling = System.Text.Json.Serialization.JsonObjectCreationHandling.Populate,
        };

        string accountJson;   // the account part as read, so each new account starts from a fresh copy

        public static string DefaultPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "account.json"); }
        }

        public static ServerData Load(string path)
        {
            string text = File.ReadAllText(path);
            ServerData data = JsonSerializer.Deserialize<ServerData>(text, options);
            using (JsonDocument doc = JsonDocument.Parse(text, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                data.accountJson = doc.RootElement.GetProperty("account").GetRawText();
            }
            return data;
        }

        /// <summary>Set by the option --tutorial: new accounts start with no tutorial step done, so the
        /// opening battle runs first.</summary>
        public bool tutorial;

        public AccountData NewAccountData()
        {
            AccountData d = JsonSerializer.Deserialize<AccountData>(accountJson, options);
            if (tutorial)
            {
                d.guides.Clear();
            }
            return d;
        }
    }

    /// <summary>A new account as it starts; mainChar is indexed by sex (0 male, 1 female).</summary>
    public class AccountData
    {
        public int money, gold, stamina, maxStamina, sprite, maxSprite, dragonSoul, skyStone, vipLev, vipExp, maxFightChar;
        public List<CharDetailInfo> mainChar = new List<CharDetailInfo>();
        public List<CharDetailInfo> heroes = new List<CharDetailInfo>();
        public List<FormationSync.FMInfo> formations = new List<FormationSync.FMInfo>();
        public int currentFormation;
        public List<CellData> formation = new List<CellData>();
        public List<GuideInfo> guides = new List<GuideInfo>();
        public Dictionary<int, int> items = new Dictionary<int, int>();       // item prototype -> count
        public List<EquipInfo> equips = new List<EquipInfo>();                // equipment pieces: prototypeID, level
        public Dictionary<int, int> heroSouls = new Dictionary<int, int>();   // hero_soul 将魂编号 -> count
        public int talentPoint;
        public int honor;                                                      // arena honour, the honour shop's currency
        public List<MailData> mails = new List<MailData>();
        public List<int> unreadTips = new List<int>();         // red-dot tips (MyUnreadTip.UNREADTIP_*) not read yet
        public ActivityState activity = new ActivityState();   // tasks, sign-in, 7-day gift, activities
        public PieceState piece = new PieceState();            // fragments held, sets composed, the fragment fight log
        public BabelState babel = new BabelState();            // the tower climb
    }

    /// <summary>Another player: characters[0] is the main character; formation cells name heroes by prototype.</summary>
    public class PlayerData
    {
        public string name;
        public int sex;
        public int formationID, formationLevel;   // the formation (formation 阵法编号) and its level
        public List<CharDetailInfo> characters = new List<CharDetailInfo>();
        public List<CellData> formation = new List<CellData>();
        public Dictionary<int, List<int>> pieces = new Dictionary<int, List<int>>();   // piece 编号 -> count held of each part
        public int babelScore;                                                           // tower score
    }

    /// <summary>A formation cell: the main character, or the hero of that prototype.</summary>
    public class CellData
    {
        public bool main;
        public int hero;
        public int cell;
        public bool leader;
    }

    public class ParamsData
    {
        public int arenaOpenLev, missionResetGold, speedX2Lev, speedX4VipLev, formationResetGold;
        public string soulGuardRefreshItem;
        public List<ParamsSync.TalentSubitem> talentSubitems = new List<ParamsSync.TalentSubitem>();
        public int talentPointBasePrice, talentPointPriceIncrement, sweepVipLev, babelInitLevel, arenaRanklistCapacity;
        public List<int> shapeEnableLev = new List<int>();
        public List<int> resetBabelGold = new List<int>();
    }
}
