// Stand-in for the game server's battle: fights are not simulated. A BattleReplay (the client's
// ReplayDecoder reads it) is built from the two sides' fighters, with their prototypes and normal
// skills (普通技) from the data tables. The stronger side wins: the one with the higher fight power
// (the sum of its fighters' fight scores, as the client shows a line-up's; the own side on a tie).
// In rounds, each living fighter of the winning side strikes down the first living one of the
// other side in one blow, and each living loser strikes the first winner for a tenth of its
// health, until no loser stands. Cells 0-8 are the own side, 9-17 the enemy side (battlefield
// position + 9).
using System.Collections.Generic;
using System.Linq;
using Elvaro.Proto;

namespace GameServer
{
    /// <summary>One fighter of a battle: its cell, instance id, prototype (character or npc 编号),
    /// name ("" keeps the client's own), health, normal skill (skill 技能编号) and fight score.</summary>
    public class Fighter
    {
        public int cell;
        public long instanceID;
        public int prototypeID;
        public string name = "";
        public int maxHp;
        public int skill;
        public int power;
    }

    public static class ReplayBuilder
    {
        public const int EnemyCell = 9;    // the enemy side's cells start here
        const int MaxXp = 100;

        /// <summary>An account's character in an own cell (0-8): its health and fight score, and the normal skill of its character row.</summary>
        public static Fighter Own(CharDetailInfo c, int cell, string name)
        {
            Dictionary<string, string> row = TableFile.Get("character").Find("编号", c.prototype.ToString());
            return new Fighter { cell = cell, instanceID = c.instanceID, prototypeID = c.prototype, name = name ?? "", maxHp = c.maxHp, skill = Skill(row), power = c.fightscore };
        }

        /// <summary>The account's formation (FORMATION_SYNC_CHARS cells) as the own side.</summary>
        public static List<Fighter> Formation(Account acc)
        {
            return acc.formationChars.Select(f => acc.characters.Find(c => c.instanceID == f.charInstanceID))
                .Select((c, i) => Own(c, acc.formationChars[i].cellIndex, c == acc.MainChar ? acc.name : "")).ToList();
        }

        /// <summary>Another player's character on the enemy side: cell = its formation cell + 9.</summary>
        public static Fighter Enemy(CharDetailInfo c, int formationCell, long instanceID, string name)
        {
            Fighter f = Own(c, formationCell + EnemyCell, name);
            f.instanceID = instanceID;
            return f;
        }

        /// <summary>
        /// The enemies a battlefield row (battlefield or battlefield_event, by 战场索引) places: the npc in
        /// each of its 0号位-8号位 at cell position + 9, with instance id -(position + 9) as the client
        /// gives them, health and fight score as a character's stats at the npc's level.
        /// </summary>
        public static List<Fighter> Battlefield(string bfIndex)
        {
            Dictionary<string, string> bf = TableFile.Get("battlefield").Find("战场索引", bfIndex) ?? TableFile.Get("battlefield_event").Find("战场索引", bfIndex);
            List<Fighter> enemies = new List<Fighter>();
            for (int pos = 0; pos < 9; pos++)
            {
                string npcIndex;
                if (!bf.TryGetValue(pos + "号位", out npcIndex) || npcIndex.Length == 0)
                {
                    continue;
                }
                Dictionary<string, string> npc = TableFile.Get("npc").Find("武将索引", npcIndex);
                CharDetailInfo stats = new CharDetailInfo { level = TableFile.Int(npc, "等级") };
                Server.Stats(stats, npc);
                enemies.Add(new Fighter
                {
                    cell = pos + EnemyCell,
                    instanceID = -(pos + EnemyCell),
                    prototypeID = TableFile.Int(npc, "编号"),
                    maxHp = stats.maxHp,
                    skill = Skill(npc),
                    power = stats.fightscore,
                });
            }
            return enemies;
        }

        static int Skill(Dictionary<string, string> charRow)
        {
            return TableFile.Int(TableFile.Get("skill").Find("技能索引", charRow["普通技"]), "技能编号");
        }

        /// <summary>The replay of the fight, squads named ownName and enemyName: the stronger side wins, or
        /// the side ownWins names (a logged fight's outcome).</summary>
        public static BattleReplay Build(List<Fighter> own, List<Fighter> enemy, string ownName, string enemyName, bool? ownWins = null)
        {
            bool won = ownWins ?? own.Sum(f => f.power) >= enemy.Sum(f => f.power);
            BattleReplay replay = new BattleReplay { winner = won ? 0 : 1 };
            List<Fighter> losers = won ? enemy : own;
            Dictionary<Fighter, int> hp = new Dictionary<Fighter, int>();
            foreach (Fighter f in own.Concat(enemy))
            {
                hp[f] = f.maxHp;
                replay.cells.Add(new BattleReplay.CellInfo
                {
                    index = f.cell,
                    charInfo = new CharSnapshotInfo { instanceID = f.instanceID, prototypeID = f.prototypeID, name = f.name, maxHp = f.maxHp, initHp = f.maxHp, maxXp = MaxXp, initXp = 0 },
                });
            }
            replay.squads.Add(new BattleReplay.SquadInfo { name = ownName ?? "" });
            replay.squads.Add(new BattleReplay.SquadInfo { name = enemyName ?? "" });

            for (int round = 1; losers.Any(e => hp[e] > 0); round++)
            {
                replay.cmds.Add(new BattleReplay.ReplayCmd { cmdChangeRound = new BattleReplay.CmdChangeRound { round = round } });
                foreach (Fighter f in own.OrderBy(x => x.cell).Concat(enemy.OrderBy(x => x.cell)).Where(x => hp[x] > 0))
                {
                    Fighter target = (own.Contains(f) ? enemy : own).OrderBy(x => x.cell).FirstOrDefault(x => hp[x] > 0);
                    if (target == null)
                    {
                        break;
                    }
                    Strike(replay, f, target, losers.Contains(f) ? System.Math.Min(target.maxHp / 10, hp[target] - 1) : hp[target], hp);
                }
            }
            return replay;
        }

        /// <summary>One action: the skill, its hit on the target and the health it takes, then the action's end.</summary>
        static void Strike(BattleReplay replay, Fighter by, Fighter target, int damage, Dictionary<Fighter, int> hp)
        {
            hp[target] -= damage;
            replay.cmds.Add(new BattleReplay.ReplayCmd { cmdSkill = new BattleReplay.CmdSkillHeader { charID = by.instanceID, mainTargetID = target.instanceID, skillProtoID = by.skill } });
            replay.cmds.Add(new BattleReplay.ReplayCmd { cmdEffect = new BattleReplay.CmdEffect { targetID = target.instanceID, effStart = new BattleReplay.EffStart { type = BattleReplay.EffStart.Type.HIT } } });
            replay.cmds.Add(new BattleReplay.ReplayCmd { cmdEffect = new BattleReplay.CmdEffect { targetID = target.instanceID, effUpdateHp = new BattleReplay.EffUpdateHp { updateHp = -damage } } });
            replay.cmds.Add(new BattleReplay.ReplayCmd { cmdCommit = new BattleReplay.CmdCommit { commitType = 2 } });
        }
    }
}
