// Stand-in for the game server: login, character creation, heartbeat, and the data sync that
// follows a login (flow-and-jobs.md 4.2 and 4.4).
using System;
using System.Linq;
using Elvaro.Proto;

namespace GameServer
{
    public partial class Server
    {
        void RegisterLogin()
        {
            On<Login>(CmdType.LOGIN, OnLogin);
            On<MainCharCreate>(CmdType.MAIN_CHAR_CREATE, OnMainCharCreate);
            On<HeartbeatReq>(CmdType.HEARTBEAT_REQ, (conn, req) => conn.Send(MsgType.HEARTBEAT_ACK, new HeartbeatAck()));
        }

        void OnLogin(Connection conn, Login req)
        {
            Session session;
            sessions.TryGetValue(req.uid, out session);
            // a second login of the same uid puts the first connection out
            if (session != null && session.connection != null && session.connection != conn)
            {
                session.connection.Send(MsgType.KICK_OUT, new KickOut { cause = KickOut.Cause.SAME_USER });
                session.connection.Close();
                session.connection.session = null;
            }
            // a dropped connection coming back with its serialNum is resumed
            bool resume = session != null && req.serialNum > 0 && req.serialNum <= session.sent.Count;
            if (!resume)
            {
                session = new Session { uid = req.uid };
                sessions[req.uid] = session;
            }
            session.connection = conn;
            conn.session = session;

            Account acc;
            accounts.TryGetValue(req.uid, out acc);
            conn.Send(MsgType.LOGIN_REPLY, new LoginReply
            {
                result = LoginReply.ResultType.LOGIN_OK,
                newUser = acc == null,
                clientVersion = data.clientVersion,
                username = req.uid,
                enableHeartbeat = true,
                isReconnect = resume,
            });
            if (resume)
            {
                foreach (byte[] packet in session.sent.Skip(req.serialNum).ToList())
                {
                    conn.SendRaw(packet);
                }
            }
            else if (acc != null)
            {
                SendLoginSync(conn, acc);
            }
        }

        void OnMainCharCreate(Connection conn, MainCharCreate req)
        {
            string name = req.playerName;
            if (data.players.Any(p => p.name == name) || accounts.Values.Any(a => a.name == name))
            {
                conn.Send(MsgType.MAIN_CHAR_CREATE_REPLY, new MainCharCreateReply { result = MainCharCreateReply.Result.RESULT_ERROR_NAME_EXIST });
                return;
            }
            Account acc = Account.Create(data.NewAccountData(), conn.session.uid, name, req.sex);
            accounts[acc.uid] = acc;
            conn.Send(MsgType.MAIN_CHAR_CREATE_REPLY, new MainCharCreateReply { result = MainCharCreateReply.Result.RESULT_OK });
            SendLoginSync(conn, acc);
        }

        /// <summary>The sync after login, in the order the client's handlers need, ending in LOAD_DATA_OVER.</summary>
        void SendLoginSync(Connection conn, Account acc)
        {
            AccountData d = acc.data;
            DateTimeOffset now = Now;
            conn.Send(MsgType.SERVER_TIME, new ServerTime { serverTicks = now.ToUnixTimeMilliseconds(), zone = (int)now.Offset.TotalMilliseconds });

            CharacterAdd add = new CharacterAdd();
            add.charInfos.AddRange(acc.characters);
            conn.Send(MsgType.CHARACTER_ADD, add);

            conn.Send(MsgType.MAIN_CHARACTER_INIT, new MainCharacterInit
            {
                instanceID = acc.MainChar.instanceID,
                charName = acc.name,
                sex = acc.sex,
                maxStamina = d.maxStamina,
                stamina = d.stamina,
                money = d.money,
                dragonSoul = d.dragonSoul,
                skyStone = d.skyStone,
                gold = d.gold,
                vipLev = d.vipLev,
                maxSprite = d.maxSprite,
                sprite = d.sprite,
                maxFightChar = d.maxFightChar,
                vipexp = d.vipExp,
            });

            ParamsData p = data.@params;
            ParamsSync ps = new ParamsSync
            {
                arenaOpenLev = p.arenaOpenLev,
                missionResetGold = p.missionResetGold,
                speedX2Lev = p.speedX2Lev,
                speedX4VipLev = p.speedX4VipLev,
                soulGuardRefreshItem = p.soulGuardRefreshItem,
                formationResetGold = p.formationResetGold,
                talentPointBasePrice = p.talentPointBasePrice,
                talentPointPriceIncrement = p.talentPointPriceIncrement,
                sweepVipLev = p.sweepVipLev,
                babelInitLevel = p.babelInitLevel,
                arenaRanklistCapacity = p.arenaRanklistCapacity,
            };
            ps.talentSubitems.AddRange(p.talentSubitems);
            ps.shapeEnableLev.AddRange(p.shapeEnableLev);
            ps.resetBabelGold.AddRange(p.resetBabelGold);
            conn.Send(MsgType.PARAMS_SYNC, ps);

            FormationSync fs = new FormationSync();
            fs.infos.AddRange(d.formations);
            conn.Send(MsgType.FORMATION_SYNC, fs);
            conn.Send(MsgType.FORMATION_CURRENT, new FormationCurrent { prototypeID = d.currentFormation });
            FormationSyncChars fc = new FormationSyncChars();
            fc.charInfos.AddRange(acc.formationChars);
            conn.Send(MsgType.FORMATION_SYNC_CHARS, fc);

            SyncUserGuide guide = new SyncUserGuide { type = SyncUserGuide.SyncType.SUG_LOAD };
            guide.guides.AddRange(d.guides);
            conn.Send(MsgType.SYNC_USER_GUIDE, guide);

            SendMissionSync(conn, acc);
            SendHoldingsLoginSync(conn, acc);
            SendHeroSync(conn, acc);
            SendRechargeLoginSync(conn, acc);
            SendSettingsLoginSync(conn, acc);
            SendActivityLoginSync(conn, acc);
            SendArenaLoginSync(conn, acc);
            SendTrialLoginSync(conn, acc);

            SendMailSync(conn, acc);
            SendShopRecord(conn, acc);
            conn.Send(MsgType.LOAD_DATA_OVER, new LoadDataOver());
        }
    }
}
