// Stand-in for the game server: daily quests and achievements, the monthly sign-in, the 7-day gift,
// the activity hall (the daily feast inside the activity table's meal windows, the level rush, the
// lady's rescue and her gifts), level-up rewards, tutorial progress, red-dot tips, the notices after
// login and the marquee (flow-and-jobs.md jobs 32-35, 41, 43-45). Rewards name drops_object rows.
// The server's clock is Now: the machine's, or, once set (a test may set it), running on from there.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Elvaro.Proto;

namespace GameServer
{
    public partial class Server
    {
        const int QuestUserLevel = 34, QuestDailyFood = 40;   // LogicDef.QUEST_USER_LEVEL, QUEST_DAYLY_FOOD
        const int ActivityRescue = 2, ActivityFood = 4;       // MyActivity.AID
        DateTimeOffset? clock;
        Stopwatch clockRun;

        public DateTimeOffset Now
        {
            get { return clock.HasValue ? clock.Value + clockRun.Elapsed : DateTimeOffset.Now; }
            set { clock = value; clockRun = Stopwatch.StartNew(); }
        }

        void RegisterActivity()
        {
            On<DailyQuestQueryReward>(CmdType.DAILY_QUEST_QUERY_REWARD, OnDailyQuestReward);
            On<AchievementQueryReward>(CmdType.ACHIEVEMENT_QUERY_REWARD, OnAchievementReward);
            On<SignRewardTake>(CmdType.SIGN_REWARD_TAKE, OnSignRewardTake);
            On<DayRewardTake>(CmdType.DAY_REWARD_TAKE, OnDayRewardTake);
            On<QueryServerActivity>(CmdType.QUERY_SERVER_ACTIVITY, (conn, req) => SendActivities(conn, accounts[conn.session.uid]));
            On<DailyFoodEat>(CmdType.DAILY_FOOD_EAT, OnDailyFoodEat);
            On<ProtectGirl>(CmdType.GIRL_PROTECT_FIGHT, OnProtectGirl);
            On<GainGirlProtectReward>(CmdType.GIRL_GAIN_PROTECT_REWARD, OnGirlProtectReward);
            On<QueryGirlGiftList>(CmdType.GIRL_QUERY_GIFT_LIST, (conn, req) => SendGirlGifts(conn, Activity(accounts[conn.session.uid]), req.stamp));
            On<GainGirlGift>(CmdType.GIRL_GAIN_GIFT, OnGainGirlGift);
            On<SetGuide>(CmdType.SET_GUIDE, OnSetGuide);
            On<ReadTip>(CmdType.READ_TIP, (conn, req) => accounts[conn.session.uid].data.unreadTips.Remove(req.tip));
        }

        /// <summary>Part of the sync after login: the meals eaten, quests, achievements, sign-in, the 7-day
        /// gift's day, activities, the rescue and the gift count, notices, red-dot tips, the rewards of
        /// the levels reached since the last login, and the marquee texts.</summary>
        void SendActivityLoginSync(Connection conn, Account acc)
        {
            ActivityState a = Activity(acc);
            conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { dailyFoodAteFlag = a.foodAte });
            DailyQuestSync quests = new DailyQuestSync();
            quests.quests.AddRange(TableFile.Get("dailyquest").rows.Select(row => QuestCell(a, row)));
            conn.Send(MsgType.DAILY_QUEST_SYNC, quests);
            AchievementSync achievements = new AchievementSync();
            achievements.achievements.AddRange(TableFile.Get("achievement").rows.Select(row => TableFile.Int(row, "目标类别")).Distinct().Select(type => AchieveCell(acc, type)));
            conn.Send(MsgType.ACHIEVEMENT_SYNC, achievements);
            conn.Send(MsgType.SIGN_REWARD_SYNC, new SignRewardSync { month = Now.Month, takeTimes = a.signTimes, lastSignTime = a.signLast });
            conn.Send(MsgType.DAY_REWARD_SYNC, new DayRewardSync { prototypeID = a.loginDays, isTook = a.dayRewardTaken });
            SendActivities(conn, acc);
            SendRescue(conn, a);
            conn.Send(MsgType.GIRL_GIFT_COUNT_SYNC, new GirlGiftCountSync { count = a.gifts.Count });
            LoginNotice notice = new LoginNotice();
            notice.notices.AddRange(data.activity.notices);
            conn.Send(MsgType.LOGIN_NOTICE, notice);
            UpdateUnreadTip tips = new UpdateUnreadTip();
            tips.unreadTip.AddRange(acc.data.unreadTips);
            conn.Send(MsgType.SYNC_USER_UNREAD_TIP, tips);
            SendLevelUpRewards(conn, acc);
            foreach (string text in data.activity.scrollMessages)
            {
                conn.Send(MsgType.SCROLL_MSG, new ScrollMsg { text = text });
            }
        }

        /// <summary>The account's activity state, its daily counts started again on a new server day
        /// (a day more for the 7-day gift) and its sign-ins on a new month.</summary>
        ActivityState Activity(Account acc)
        {
            ActivityState a = acc.data.activity;
            DateTimeOffset now = Now;
            if (a.day != now.Date)
            {
                a.day = now.Date;
                a.questCounts.Clear();
                a.questsTaken.Clear();
                a.foodAte = 0;
                a.rescueCount = 0;
                a.loginDays++;
                a.dayRewardTaken = false;
            }
            if (a.signMonth != now.Year * 12 + now.Month)
            {
                a.signMonth = now.Year * 12 + now.Month;
                a.signTimes = 0;
            }
            return a;
        }

        /// <summary>Counts n towards the daily quests and achievements of a 目标类别; an online client is told.</summary>
        public void AddQuestProgress(Account acc, int type, int n)
        {
            lock (sync)
            {
                ActivityState a = Activity(acc);
                a.questCounts[type] = a.questCounts.GetValueOrDefault(type) + n;
                a.achieveCounts[type] = a.achieveCounts.GetValueOrDefault(type) + n;
                Session session;
                Connection conn = sessions.TryGetValue(acc.uid, out session) ? session.connection : null;
                if (conn == null)
                {
                    return;
                }
                foreach (Dictionary<string, string> row in TableFile.Get("dailyquest").rows.Where(r => TableFile.Int(r, "目标类别") == type))
                {
                    conn.Send(MsgType.DAILY_QUEST_UPDATE, QuestCell(a, row));
                }
                if (AchieveStages(type).Count > 0)
                {
                    conn.Send(MsgType.ACHIEVEMENT_UPDATE, AchieveCell(acc, type));
                }
            }
        }

        static DailyQuestCell QuestCell(ActivityState a, Dictionary<string, string> row)
        {
            int id = TableFile.Int(row, "编号");
            return new DailyQuestCell { questID = id, count = a.questCounts.GetValueOrDefault(TableFile.Int(row, "目标类别")), isgain = a.questsTaken.Contains(id) };
        }

        static List<Dictionary<string, string>> AchieveStages(int type)
        {
            return TableFile.Get("achievement").rows.Where(r => TableFile.Int(r, "目标类别") == type).ToList();
        }

        static AchievementCell AchieveCell(Account acc, int type)
        {
            ActivityState a = acc.data.activity;
            int count = type == QuestUserLevel ? acc.MainChar.level : a.achieveCounts.GetValueOrDefault(type);
            return new AchievementCell { achievetype = type, count = count, gaincount = a.achieveTaken.GetValueOrDefault(type) };
        }

        static void ActivityFeedback(Connection conn, ErrorCode code)
        {
            conn.Send(MsgType.FEEDBACK, new Feedback { code = code });
        }

        static KeyValuePair<string, int> Reward(Dictionary<string, string> row, string item, string count)
        {
            return new KeyValuePair<string, int>(row[item], TableFile.Int(row, count));
        }

        void OnDailyQuestReward(Connection conn, DailyQuestQueryReward req)
        {
            Account acc = accounts[conn.session.uid];
            ActivityState a = Activity(acc);
            Dictionary<string, string> row = TableFile.Get("dailyquest").Find("编号", req.questid.ToString());
            if (row != null && a.questsTaken.Contains(req.questid))
            {
                ActivityFeedback(conn, ErrorCode.DAILY_QUEST_REWARD_GAINED);
                return;
            }
            if (row == null || a.questCounts.GetValueOrDefault(TableFile.Int(row, "目标类别")) < TableFile.Int(row, "目标数量"))
            {
                ActivityFeedback(conn, ErrorCode.DAILY_QUEST_REWARD_INVALID);
                return;
            }
            a.questsTaken.Add(req.questid);
            GiveDrops(conn, acc, new[] { Reward(row, "奖励索引", "奖励数量") });
            conn.Send(MsgType.DAILY_QUEST_REWARD_RESULT, new DailyQuestRewardResult { questid = req.questid });
        }

        /// <summary>Claims the next stage of an achievement (for the level: the level rush).</summary>
        void OnAchievementReward(Connection conn, AchievementQueryReward req)
        {
            Account acc = accounts[conn.session.uid];
            ActivityState a = Activity(acc);
            List<Dictionary<string, string>> stages = AchieveStages(req.achievetype);
            AchievementCell cell = AchieveCell(acc, req.achievetype);
            if (cell.gaincount >= stages.Count)
            {
                ActivityFeedback(conn, ErrorCode.ACHIEVEMENT_REWARD_GAINED);
                return;
            }
            if (cell.count < TableFile.Int(stages[cell.gaincount], "目标值"))
            {
                ActivityFeedback(conn, ErrorCode.ACHIEVEMENT_REWARD_INVALID);
                return;
            }
            a.achieveTaken[req.achievetype] = cell.gaincount + 1;
            GiveDrops(conn, acc, new[] { Reward(stages[cell.gaincount], "奖励索引", "奖励数量") });
            conn.Send(MsgType.ACHIEVEMENT_REWARD_RESULT, new AchievementRewardResult { type = req.achievetype, count = cell.gaincount + 1 });
        }

        /// <summary>Today's sign-in, once a day: the month's next day of the single (odd months) or double
        /// (even months) table, and its VIP reward too from the row's VIP level.</summary>
        void OnSignRewardTake(Connection conn, SignRewardTake req)
        {
            Account acc = accounts[conn.session.uid];
            ActivityState a = Activity(acc);
            DateTimeOffset now = Now;
            Dictionary<string, string> row = TableFile.Get(now.Month % 2 == 0 ? "sign_reward_double" : "sign_reward_single").Find("登陆天数", (a.signTimes + 1).ToString());
            if (a.signLast > 0 && DateTimeOffset.FromUnixTimeMilliseconds(a.signLast).ToOffset(now.Offset).Date == now.Date || row == null)
            {
                ActivityFeedback(conn, ErrorCode.SIGN_REWARD_TAKEN);
                return;
            }
            a.signTimes++;
            a.signLast = now.ToUnixTimeMilliseconds();
            List<KeyValuePair<string, int>> drops = new List<KeyValuePair<string, int>> { Reward(row, "普通奖励", "普通奖励数量") };
            if (row["VIP奖励"].Length > 0 && acc.data.vipLev >= TableFile.Int(row, "VIP翻倍等级"))
            {
                drops.Add(Reward(row, "VIP奖励", "VIP奖励数量"));
            }
            GiveDrops(conn, acc, drops);
            SignRewardReply reply = new SignRewardReply { isTakeReward = true, takeTimes = a.signTimes, lastSignTime = a.signLast, dropNormal = DropInfo(drops[0]) };
            if (drops.Count > 1)
            {
                reply.dropVip = DropInfo(drops[1]);
            }
            conn.Send(MsgType.SIGN_REWARD_REPLY, reply);
        }

        static DropsInfo DropInfo(KeyValuePair<string, int> drop)
        {
            Dictionary<string, string> obj = TableFile.Get("drops_object").Find("物品索引", drop.Key);
            return new DropsInfo { prototypeID = TableFile.Int(obj, "物品编号"), dropsNum = drop.Value * TableFile.Int(obj, "数量") };
        }

        /// <summary>The 7-day gift of the login day, once; the day's state is sent back either way.</summary>
        void OnDayRewardTake(Connection conn, DayRewardTake req)
        {
            Account acc = accounts[conn.session.uid];
            ActivityState a = Activity(acc);
            Dictionary<string, string> row = TableFile.Get("day_reward").Find("第N天", a.loginDays.ToString());
            if (!a.dayRewardTaken && row != null)
            {
                a.dayRewardTaken = true;
                List<KeyValuePair<string, int>> drops = new List<KeyValuePair<string, int>>();
                for (int i = 1; row.ContainsKey("奖励" + i) && row["奖励" + i].Length > 0; i++)
                {
                    drops.Add(Reward(row, "奖励" + i, "数量" + i));
                }
                GiveDrops(conn, acc, drops);
            }
            conn.Send(MsgType.DAY_REWARD_SYNC, new DayRewardSync { prototypeID = a.loginDays, isTook = a.dayRewardTaken });
        }

        /// <summary>The activity table's activities open for the server day, and today's records of the
        /// feast (meals eaten), the rescue (rescues, time to the next) and the daily trials (the missions'
        /// 关联活动编号: plays, cooldown left); other records are kept.</summary>
        void SendActivities(Connection conn, Account acc)
        {
            ActivityState a = Activity(acc);
            ActivitySync list = new ActivitySync();
            long dayStart = new DateTimeOffset(a.day, Now.Offset).ToUnixTimeMilliseconds();
            list.activitylist.AddRange(TableFile.Get("activity").rows.Select(row => new ActivityDB { activityID = TableFile.Int(row, "活动编号"), begintime = dayStart, endtime = dayStart + 86400000 }));
            conn.Send(MsgType.ACTIVITY_SYNC, list);
            ActivityRecordGroup records = new ActivityRecordGroup { isFullUpdate = false };
            records.activities.Add(new ActivityRecord { activityID = ActivityFood, completecount = Enumerable.Range(0, 31).Count(i => (a.foodAte >> i & 1) == 1) });
            records.activities.Add(new ActivityRecord { activityID = ActivityRescue, completecount = a.rescueCount, cdlasttime = RescueWait(a) });
            foreach (int trial in TableFile.Get("mission").rows.Where(r => r["关联活动编号"].Length > 0).Select(r => TableFile.Int(r, "关联活动编号")).Distinct())
            {
                records.activities.Add(TrialRecord(Missions(acc), trial));
            }
            conn.Send(MsgType.ACTIVITY_RECORD_SYNC, records);
        }

        /// <summary>A meal, once per meal window of the feast's row (每日开启时间N..每日关闭时间N, seconds
        /// of the server's day), gives the data file's stamina and gold.</summary>
        void OnDailyFoodEat(Connection conn, DailyFoodEat req)
        {
            Account acc = accounts[conn.session.uid];
            ActivityState a = Activity(acc);
            Dictionary<string, string> row = TableFile.Get("activity").Find("活动编号", ActivityFood.ToString());
            int second = (int)Now.TimeOfDay.TotalSeconds;
            int meal = -1;
            for (int i = 1; meal < 0 && row.ContainsKey("每日开启时间" + i) && row["每日开启时间" + i].Length > 0; i++)
            {
                if (second >= TableFile.Int(row, "每日开启时间" + i) && second <= TableFile.Int(row, "每日关闭时间" + i))
                {
                    meal = i - 1;
                }
            }
            if (meal < 0)
            {
                ActivityFeedback(conn, ErrorCode.ACTIVITY_NOT_ENABLED);
                return;
            }
            if ((a.foodAte >> meal & 1) == 1)
            {
                ActivityFeedback(conn, ErrorCode.DAILY_FOOD_HAVE_ATE);
                return;
            }
            a.foodAte |= 1 << meal;
            AccountData d = acc.data;
            d.stamina += data.activity.foodStamina;
            d.gold += data.activity.foodGold;
            conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { stamina = d.stamina, gold = d.gold, dailyFoodAteFlag = a.foodAte });
            conn.Send(MsgType.DAILY_FOOD_EAT_REPLY, new DailyFoodEatReply { stamina = data.activity.foodStamina, gold = data.activity.foodGold });
            AddQuestProgress(acc, QuestDailyFood, 1);
        }

        long RescueWait(ActivityState a)
        {
            return Math.Max(0, (long)(a.rescueReady - Now).TotalMilliseconds);
        }

        void SendRescue(Connection conn, ActivityState a)
        {
            conn.Send(MsgType.GIRL_PROTECT_SYNC, new GirlProtectSync { rescuecount = a.rescueCount, rewardID = a.rescueReward, rescuenext = RescueWait(a) });
        }

        /// <summary>The first entry of a data-set cell: "(a)(b)" gives "a".</summary>
        static string FirstOf(string set)
        {
            return set.TrimStart('(').Split(')')[0];
        }

        /// <summary>The rescue fight, at the rescue activity's level while today's rescues last, the last
        /// reward is taken and the wait is over: the formation against the girl mission's (400000) first
        /// battlefield, the stronger side winning; the reward won is the activity's first shown drop.</summary>
        void OnProtectGirl(Connection conn, ProtectGirl req)
        {
            Account acc = accounts[conn.session.uid];
            ActivityState a = Activity(acc);
            Dictionary<string, string> act = TableFile.Get("activity").Find("活动编号", ActivityRescue.ToString());
            if (acc.MainChar.level < TableFile.Int(act, "级别下限") || a.rescueCount >= TableFile.Get("girlrescue").rows.Count)
            {
                ActivityFeedback(conn, ErrorCode.ACTIVITY_NOT_ENABLED);
                return;
            }
            if (a.rescueReward != -1 || a.rescueReady > Now)
            {
                ActivityFeedback(conn, ErrorCode.GIRL_RESCUE_PREPAREING);
                return;
            }
            string battlefield = FirstOf(TableFile.Get("mission").Find("关卡编号", "400000")["战场列表"]);
            BattleReplay replay = ReplayBuilder.Build(ReplayBuilder.Formation(acc), ReplayBuilder.Battlefield(battlefield), acc.name, "");
            bool won = replay.winner == 0;
            if (won)
            {
                a.rescueReward = TableFile.Int(TableFile.Get("drops_object").Find("物品索引", FirstOf(act["显示掉落"])), "物品编号");
                SendRescue(conn, a);
            }
            conn.Send(MsgType.GIRL_PROTECT_RESULT, new GirlProtectResult { replay = replay, bfresult = won, star = won ? 3 : 0 });
        }

        /// <summary>The won rescue's reward: the girlrescue row of today's rescue count and the won drop (a
        /// girl sends a gift, ready after her 等待时间 seconds); the next rescue waits the row's CD时间.</summary>
        void OnGirlProtectReward(Connection conn, GainGirlProtectReward req)
        {
            Account acc = accounts[conn.session.uid];
            ActivityState a = Activity(acc);
            if (a.rescueReward == -1)
            {
                ActivityFeedback(conn, ErrorCode.GIRL_RESCUE_PREPAREING);
                return;
            }
            Dictionary<string, string> rescue = TableFile.Get("girlrescue").rows[Math.Min(a.rescueCount, TableFile.Get("girlrescue").rows.Count - 1)];
            Dictionary<string, string> extra = TableFile.Get("drops_object").Find("物品编号", a.rescueReward.ToString());
            List<KeyValuePair<string, int>> drops = new List<KeyValuePair<string, int>> { Reward(rescue, "固定奖励索引", "固定奖励数量") };
            if (extra["类型"] == "美女")
            {
                Dictionary<string, string> girl = TableFile.Get("girl").Find("索引名", extra["索引"]);
                a.gifts.Add(new ActivityState.Gift { id = ++a.lastGiftID, girl = TableFile.Int(girl, "编号"), ready = Now.AddSeconds(TableFile.Int(girl, "等待时间")) });
            }
            else
            {
                drops.Add(new KeyValuePair<string, int>(extra["物品索引"], 1));
            }
            GirlProtectRewardResult result = new GirlProtectRewardResult { result = Math.Min(a.rescueCount, TableFile.Get("girlrescue").rows.Count - 1), extrareward = a.rescueReward };
            a.rescueCount++;
            a.rescueReward = -1;
            a.rescueReady = Now.AddSeconds(TableFile.Int(rescue, "CD时间"));
            GiveDrops(conn, acc, drops);
            SendRescue(conn, a);
            conn.Send(MsgType.GIRL_GIFT_COUNT_SYNC, new GirlGiftCountSync { count = a.gifts.Count });
            conn.Send(MsgType.GIRL_PROTECT_REWARD_RESULT, result);
        }

        /// <summary>The gifts after the stamp (a gift id), each with the milliseconds until it is ready.</summary>
        void SendGirlGifts(Connection conn, ActivityState a, int stamp)
        {
            GirlGiftSync list = new GirlGiftSync();
            list.girls.AddRange(a.gifts.Where(g => g.id > stamp).Select(g => new GirlGiftCell { giftID = g.id, girlID = g.girl, rewarddate = Math.Max(0, (long)(g.ready - Now).TotalMilliseconds) }));
            conn.Send(MsgType.GIRL_GIFT_SYNC, list);
            conn.Send(MsgType.GIRL_GIFT_COUNT_SYNC, new GirlGiftCountSync { count = a.gifts.Count });
        }

        /// <summary>A ready gift: gain type 0 gives the girl's normal reward; any other spends her 示爱消耗
        /// items and gives twice the normal reward and her 示爱 reward.</summary>
        void OnGainGirlGift(Connection conn, GainGirlGift req)
        {
            Account acc = accounts[conn.session.uid];
            ActivityState a = Activity(acc);
            ActivityState.Gift gift = a.gifts.Find(g => g.id == req.giftid);
            if (gift == null || gift.ready > Now)
            {
                ActivityFeedback(conn, ErrorCode.GIRL_GIFT_PREPAREING);
                return;
            }
            Dictionary<string, string> girl = TableFile.Get("girl").Find("编号", gift.girl.ToString());
            KeyValuePair<string, int> normal = Reward(girl, "普通奖励索引", "普通奖励数量");
            List<KeyValuePair<string, int>> drops = new List<KeyValuePair<string, int>> { normal };
            if (req.gaintype != 0)
            {
                int item = TableFile.Int(TableFile.Get("item").Find("道具索引", girl["示爱消耗索引"]), "道具编号");
                int cost = TableFile.Int(girl, "示爱消耗数量");
                if (acc.items.GetValueOrDefault(item) < cost)
                {
                    ActivityFeedback(conn, ErrorCode.ITEM_NOT_ENOUGH);
                    return;
                }
                acc.items[item] -= cost;
                ItemSync spent = new ItemSync();
                spent.itemInfos.Add(new ItemSync.ItemInfo { prototypeID = item, count = acc.items[item] });
                conn.Send(MsgType.ITEM_SYNC, spent);
                drops = new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>(normal.Key, normal.Value * 2), Reward(girl, "示爱奖励索引", "示爱奖励数量") };
            }
            a.gifts.Remove(gift);
            GiveDrops(conn, acc, drops);
            conn.Send(MsgType.GIRL_GIFT_COUNT_SYNC, new GirlGiftCountSync { count = a.gifts.Count });
            conn.Send(MsgType.GIRL_GIFT_GAIN_RESULT, new GirGiftGainResult { result = gift.id, type = req.gaintype });
        }

        /// <summary>A tutorial step saved: the group's progress moves forward to it.</summary>
        void OnSetGuide(Connection conn, SetGuide req)
        {
            List<GuideInfo> guides = accounts[conn.session.uid].data.guides;
            GuideInfo group = guides.Find(g => g.groupID == req.guideGroupID);
            if (group == null)
            {
                guides.Add(new GuideInfo { groupID = req.guideGroupID, guideID = req.guideID });
            }
            else if (group.guideID < req.guideID)
            {
                group.guideID = req.guideID;
            }
        }

        /// <summary>The lev_up_reward rows of the levels the main character reached since the last call:
        /// their rewards (奖励1-3, one of each drop) given and their notices sent.</summary>
        void SendLevelUpRewards(Connection conn, Account acc)
        {
            ActivityState a = acc.data.activity;
            int level = acc.MainChar.level;
            List<KeyValuePair<string, int>> drops = new List<KeyValuePair<string, int>>();
            List<LevUpRewardNotice> notices = new List<LevUpRewardNotice>();
            foreach (Dictionary<string, string> row in TableFile.Get("lev_up_reward").rows.Where(r => TableFile.Int(r, "级别") > a.levelRewarded && TableFile.Int(r, "级别") <= level))
            {
                for (int i = 1; row.ContainsKey("奖励" + i) && row["奖励" + i].Length > 0; i++)
                {
                    drops.Add(new KeyValuePair<string, int>(row["奖励" + i], 1));
                }
                notices.Add(new LevUpRewardNotice { prototypeID = TableFile.Int(row, "编号"), level = TableFile.Int(row, "级别") });
            }
            a.levelRewarded = Math.Max(a.levelRewarded, level);
            GiveDrops(conn, acc, drops);
            foreach (LevUpRewardNotice notice in notices)
            {
                conn.Send(MsgType.LEV_UP_REWARD_NOTICE, notice);
            }
        }
    }
}
