// Stand-in for the game server: a player's account as the server keeps it in memory, made at
// character creation from the data file's account start, with the chosen name and sex.
using System.Collections.Generic;
using System.Linq;
using Elvaro.Proto;

namespace GameServer
{
    public class Account
    {
        public string uid;
        public string name;
        public int sex;
        public AccountData data;                      // resources, formations and guides as they stand now
        public List<CharDetailInfo> characters = new List<CharDetailInfo>();   // the main character first
        public List<FormationSyncChars.CharInfo> formationChars = new List<FormationSyncChars.CharInfo>();
        public MissionState mission = new MissionState();                         // campaign progress, the mission being fought
        public Dictionary<int, int> items = new Dictionary<int, int>();            // item prototype -> count
        public List<EquipInfo> equips = new List<EquipInfo>();
        public CollectionSync collection = new CollectionSync();                   // hero and equipment prototypes ever held
        public ChargeState charge = new ChargeState();                             // recharge orders, first pay, month card
        public HashSet<string> giftCardsUsed = new HashSet<string>();
        public List<MailInfo> mails = new List<MailInfo>();
        public ShopState shop = new ShopState();                                   // purchases, merchants
        public HeroState hero = new HeroState();                                   // gacha draws, talent buys, shapes
        long nextInstanceID = 1;

        public CharDetailInfo MainChar
        {
            get { return characters[0]; }
        }

        public static Account Create(AccountData data, string uid, string name, int sex)
        {
            Account acc = new Account { uid = uid, name = name, sex = sex, data = data };
            acc.Add(data.mainChar[sex]);
            foreach (CharDetailInfo hero in data.heroes)
            {
                acc.Add(hero);
            }
            foreach (KeyValuePair<int, int> item in data.items)
            {
                acc.items[item.Key] = item.Value;
            }
            foreach (EquipInfo e in data.equips)
            {
                Server.FormationEquip.Keep(acc, e);
            }
            acc.collection.heroes.AddRange(data.heroes.Select(h => h.prototype).Distinct());
            acc.collection.equips.AddRange(data.equips.Select(e => e.prototypeID).Distinct());
            for (int i = 0; i < data.mails.Count; i++)
            {
                acc.mails.Add(data.mails[i].ToMail(i + 1, System.DateTimeOffset.Now));
            }
            foreach (CellData cell in data.formation)
            {
                CharDetailInfo c = cell.main ? acc.MainChar : acc.characters.Find(x => x != acc.MainChar && x.prototype == cell.hero);
                acc.formationChars.Add(new FormationSyncChars.CharInfo { charInstanceID = c.instanceID, cellIndex = cell.cell, isLeader = cell.leader });
            }
            return acc;
        }

        public CharDetailInfo Add(CharDetailInfo c)
        {
            c.instanceID = nextInstanceID++;
            while (c.equips.Count < 6)   // the six equipment slots, empty
            {
                c.equips.Add(new EquipSnapshot());
            }
            characters.Add(c);
            return c;
        }
    }
}
