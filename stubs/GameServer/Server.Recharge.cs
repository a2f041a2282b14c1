// Stand-in for the game server: recharge and VIP (job 36) and the first-charge reward (job 37).
// A pack of the recharge table (currency_exchange) is paid in two steps: CHARGE_ORDER_PREPARE makes
// an order for it, and CHARGE_VALIDATION_DATA brings back what the billing side vouched for. Only an
// order this server prepared for the account, not yet delivered, is delivered (the device stand-in
// vouches for a payment with its order id): the pack's gold (times its first-time multiple for a
// pack never paid before), as much VIP experience, levels from the vip table, the month card's
// 30 days for the month-card pack. The first paid charge makes the first-charge reward
// (first_pay_res) claimable, once.
using System;
using System.Collections.Generic;
using System.Linq;
using Elvaro.Proto;

namespace GameServer
{
    public partial class Server
    {
        const int MonthCardPack = 7;                 // the pack the client times as the month card (SUIRechargeContent)
        const int QuestMonthOrder = 41;              // LogicDef.QUEST_MONTH_ORDER
        static readonly TimeSpan MonthCardTime = TimeSpan.FromDays(30);

        void RegisterRecharge()
        {
            On<ChargeOrderPrepare>(CmdType.CHARGE_ORDER_PREPARE, OnChargeOrderPrepare);
            On<ChargeValidationData>(CmdType.CHARGE_VALIDATION_DATA, OnChargeValidationData);
            On<QueryFirstPayReward>(CmdType.QUERY_FIRST_PAY_REWARD, OnQueryFirstPayReward);
        }

        void OnChargeOrderPrepare(Connection conn, ChargeOrderPrepare req)
        {
            Account acc = accounts[conn.session.uid];
            if (TableFile.Get("currency_exchange").Find("编号", req.ceID.ToString()) == null)
            {
                conn.Send(MsgType.FEEDBACK, new Feedback { code = ErrorCode.FAIL });
                return;
            }
            string order = string.Format("{0}-{1}", acc.uid, acc.charge.nextOrder++);
            acc.charge.orders[order] = req.ceID;
            conn.Send(MsgType.CHARGE_ORDER_PREPARE_REPLY, new ChargeOrderPrepareReply { ceID = req.ceID, cpOrderID = order, cpUserInfo = acc.uid });
        }

        void OnChargeValidationData(Connection conn, ChargeValidationData req)
        {
            Account acc = accounts[conn.session.uid];
            int pack;
            if (req.validationData == null || !acc.charge.orders.TryGetValue(req.validationData, out pack))
            {
                conn.Send(MsgType.FEEDBACK, new Feedback { code = ErrorCode.FAIL });
                return;
            }
            acc.charge.orders.Remove(req.validationData);
            Dictionary<string, string> row = TableFile.Get("currency_exchange").Find("编号", pack.ToString());
            int gold = TableFile.Int(row, "元宝数");
            AccountData d = acc.data;
            d.gold += acc.charge.paidPacks.Add(pack) ? gold * TableFile.Int(row, "首冲倍数") : gold;
            AddVipExp(d, gold);
            if (pack == MonthCardPack)
            {
                long now = DateTimeOffset.Now.ToUnixTimeMilliseconds();
                acc.charge.monthCardExpiry = Math.Max(now, acc.charge.monthCardExpiry) + (long)MonthCardTime.TotalMilliseconds;
                AddQuestProgress(acc, QuestMonthOrder, 1);
            }
            if (acc.charge.firstPayFlag == 0)
            {
                acc.charge.firstPayFlag = 1;
            }
            conn.Send(MsgType.ORDER_STATE_SYNC, OrderState(acc));
            conn.Send(MsgType.MAIN_CHARACTER_UPDATE, new MainCharacterUpdate { gold = d.gold, vipLev = d.vipLev, vipexp = d.vipExp });
        }

        void OnQueryFirstPayReward(Connection conn, QueryFirstPayReward req)
        {
            Account acc = accounts[conn.session.uid];
            if (acc.charge.firstPayFlag != 1)
            {
                conn.Send(MsgType.FEEDBACK, new Feedback { code = acc.charge.firstPayFlag == 2 ? ErrorCode.FIRST_PAY_REWARD_TAKEN : ErrorCode.FAIL });
                return;
            }
            acc.charge.firstPayFlag = 2;
            GiveDrops(conn, acc, TableFile.Get("first_pay_res").rows.Select(r => new KeyValuePair<string, int>(r["物品"], TableFile.Int(r, "数量"))));
            conn.Send(MsgType.ORDER_STATE_SYNC, OrderState(acc));
            conn.Send(MsgType.FIRST_PAY_REWARD_RESULT, new FirstPayRewardResult());
        }

        /// <summary>VIP experience counts within the level (vip 经验值升级需求); the top level (0) keeps it.</summary>
        static void AddVipExp(AccountData d, int exp)
        {
            d.vipExp += exp;
            while (true)
            {
                Dictionary<string, string> level = TableFile.Get("vip").Find("VIP级别", d.vipLev.ToString());
                int need = level == null ? 0 : TableFile.Int(level, "经验值升级需求");
                if (need <= 0 || d.vipExp < need)
                {
                    return;
                }
                d.vipExp -= need;
                d.vipLev++;
            }
        }

        /// <summary>ORDER_STATE_SYNC: payflag[i] tells whether pack i + 1 was ever paid.</summary>
        static OrderStateSync OrderState(Account acc)
        {
            OrderStateSync sync = new OrderStateSync { firstpayflag = acc.charge.firstPayFlag, monthexpirydate = acc.charge.monthCardExpiry };
            int packs = TableFile.Get("currency_exchange").rows.Max(r => TableFile.Int(r, "编号"));
            for (int i = 1; i <= packs; i++)
            {
                sync.payflag.Add(acc.charge.paidPacks.Contains(i));
            }
            return sync;
        }

        /// <summary>The recharge part of the sync after login.</summary>
        void SendRechargeLoginSync(Connection conn, Account acc)
        {
            conn.Send(MsgType.ORDER_STATE_SYNC, OrderState(acc));
        }
    }
}
