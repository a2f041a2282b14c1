/*
 * Keeps one shared client-side link to the game server: it owns a NetClient, opens and reopens the
 * connection, and on every Update drains all queued network events. On a successful connect it
 * sends a Login built from the stored address, credentials, platform and serial number. On a
 * failed connect, or a disconnect while RunParam.needReconnect is set, it retries at once and then
 * holds back polling for a short interval. Each received packet goes to Receive, which picks a
 * handler by message type; the handler deserializes the protobuf payload and updates state under
 * Game.GetInstance().home.logicMainChar, notifies UILogic, or both. Conn must run before Update
 * has anything to poll, and Fini stops the loop by dropping the client.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using ProtoBuf;
using Elvaro.Proto;


/// <summary>
/// Stateful hub between the socket layer and the game logic; handlers reach one another's results
/// only through this instance's fields and the shared Game, RunParam and UILogic singletons.
/// </summary>
class NetMsg
{
    // 连接网络参数
    private string ip = "127.0.0.1";
    /// <summary>
    /// Both defaults are overwritten by every Conn call, and ConnImpl reads these fields again on
    /// each retry, so every reconnect goes to the address last passed to Conn.
    /// </summary>
    private int port = 5000;

    /// <summary>
    /// userName and sessionID are copied into the Login sent on every successful connect, so a
    /// reconnect sends the same credentials as the first attempt.
    /// </summary>
    private string userName = "username";
    private string sessionID = "sessionID";

    /// <summary>
    /// Set only by Conn; it is written into each Login, passed to the login statistics calls, and
    /// returned by GetPlatform for the login-reply handler.
    /// </summary>
    private Platform platform;

    /// <summary>
    /// Count of received messages that addSerialNum counts, sent in every Login. ProcLoginReply
    /// reads 0 as the first login of a session; Fini resets it to 0, and so does a successful login
    /// that the server does not flag as a reconnect.
    /// </summary>
    private int serialNum;
    static SUIMessagebox.OnClickOKDelegate ag;

    
    //NetClient
    

    public NetClient net { get; private set; }


    //重连时间间隔
    public const float RECONN_TIME_INTERVAL = 0.1f;
    /// <summary>
    /// Time.time value before which Update does nothing. Starting at float.MinValue means the first
    /// Update is never held back; after a retry it becomes now plus RECONN_TIME_INTERVAL, e.g. a
    /// retry at Time.time 12.0 blocks polling until Time.time reaches 12.1.
    /// </summary>
    private float delayTime = float.MinValue;

    //获得平台
    public Platform GetPlatform()
    {
        return platform;
    }

    // 用单实例模式
    public NetMsg()
    {
        
    }

    /// <summary>
    /// Built by the static initializer before first use; handlers such as ProcLoginReply call
    /// GetInstance() for the client and platform, so they read this object's fields even though the
    /// public constructor allows other instances.
    /// </summary>
    private static NetMsg _this = new NetMsg();

    /// <summary>
    /// Returns the single eagerly created instance; there is no lazy creation or locking, so the
    /// first call never returns null.
    /// </summary>
    public static NetMsg GetInstance()
    {
        return _this;
    }

    //从NetEvent反序列化数据，没有数据将返回null
    T Deserialize<T>(NetClient.NetEvent data, MsgType msgType)
    {
        //提取包内的消息数据
        if (data.type != NetClient.NetEventType.RECV)
        {
            // Anything other than a receive event yields default(T), which is null for the
            // generated message classes, so a handler given a connect or disconnect event gets
            // null.
            return default(T);
        }

        // The packet's short type code must match the type the caller expects; a handler fed a
        // packet of another type gets default(T) instead of a misread payload.
        if (data.packet.msgType != (short)msgType)
        {
            return default(T);
        }

        // protobuf-net reads the message from the packet stream starting at the stream's current
        // position.
        T msg = Serializer.Deserialize<T>(data.packet.dataStream);

        return msg;
    }

    // 连接服务器的消息
    // ip：服务器地址
    // port：服务器端口号
    // userName：进入服务器传递的username
    // sessionID：平台返回的sessionID
    public void Conn(string _ip, int _port, string _userName, string _sessionID, Platform platform_)
    {
        // The parameters are kept in fields because Update reconnects later through ConnImpl
        // without arguments and rebuilds the Login from them.
        ip = _ip;
        port = _port;
        userName = _userName;
        sessionID = _sessionID;
		platform = platform_;

        Debug.Log(string.Format("Connect to Server: {0}:{1}.", ip, port));

        // Connect only starts the attempt; the outcome is handled when Update polls the CONNECT
        // event, where success sends the Login and failure retries.
        ConnImpl();
    }
    /// <summary>
    /// Shared by the first connect and by every retry from Update: creates the client on demand,
    /// then connects to the stored ip and port, so a retry never changes the target or the
    /// credentials.
    /// </summary>
    private void ConnImpl()
    {
        if (net == null)
        {
            // After Fini net is null, so a retry or a new Conn builds and initializes a fresh
            // client here.
            Init();
        }

        net.Connect(ip, port);
    }
    /// <summary>
    /// Idempotent: once a client exists, further calls keep it, so the client is created and
    /// Initialize runs only once per lifetime between Fini calls.
    /// </summary>
    public void Init()
    {
        if (net != null)
        {
            return;
        }

        // The client is created and initialized before anything calls Connect on it; ConnImpl
        // relies on that order by calling Init first.
        net = new NetClient();
        net.Initialize();
    }
    /// <summary>
    /// Tears the connection down; with net null afterwards, Update returns immediately and the
    /// event loop stops even if Fini runs inside a handler.
    /// </summary>
    public void Fini()
    {
        if (net == null)
        {
            return;
        }

        // Disconnect runs before Finish and the field is cleared last, so nothing in this class
        // touches a finished client.
        net.Disconnect();
        net.Finish();
        net = null;
        // Resetting the counter makes the next login count as the first one, which sends a new
        // user to character creation in ProcLoginReply.
        serialNum = 0;
    }
    /// <summary>
    /// Called once per frame; it handles every event already queued in one call, not one event per
    /// frame.
    /// </summary>
    public void Update()
    {
        // No client before Init or Conn, or after Fini: nothing to poll.
        if(net == null)
        {
            return;
        }
        // Reconnect back-off: while delayTime is ahead of the current time, even queued events
        // wait, so a failing server is retried about every 0.1 seconds rather than every frame.
        if (delayTime > Time.time)
        {
            return;
        }

        // PollEvent returning null ends the loop; the loop body fetches the next event at the
        // bottom.
        NetClient.NetEvent data = net.PollEvent();
        while (data != null)
        {
            //屏蔽心跳的log日志
            bool logEnable = false;
            // Every event is logged with its type, and packets add their message type, e.g.
            // "RECEIVE_MSG: RECV, SERVER_TIME".
            string logMsg = "RECEIVE_MSG: " + data.type.ToString();
            MsgType msgType;
            if (data.packet != null)
            {
                msgType = (MsgType)data.packet.msgType;

                // Although named logEnable, a true value suppresses logging: only HEARTBEAT_ACK
                // sets it, so heartbeat replies stay out of the log while all other events are
                // written.
                logEnable = (msgType == MsgType.HEARTBEAT_ACK);

                logMsg = logMsg + ", " + msgType.ToString();
            }

            if (!logEnable)
            {
                Debug.Log(logMsg);
            }

            // A connect event with error false means the socket is up, so the Login is sent right
            // away; with error true the attempt failed and is retried.
            if (data.type == NetClient.NetEventType.CONNECT)
            {
                if (data.error == false)
                {
                    // Hides the waiting overlay that the disconnect branch shows while
                    // reconnecting.
                    SUIWaiting.GetInstance().HideSelf();
                    // 发送login
                    Login login = new Login();

                    // The current count goes to the server, e.g. after 42 counted messages a
                    // reconnect sends 42, while the first login after start or Fini sends 0.
                    login.serialNum = serialNum;
                    login.platform = platform;


                    login.uid = userName;
                    login.session = sessionID;

                    // accountName is set by ProcLoginReply on LOGIN_OK and cleared to null on any
                    // other result, so username is only sent after an earlier successful login.
                    if (Game.GetInstance().home.logicMainChar.accountName != null)
                    {
                        login.username = Game.GetInstance().home.logicMainChar.accountName;
                    }

                    // The device IMEI is optional; when the platform returns null the field stays
                    // unset in the message.
                    string imei = PlatformMngr.GetInstance().GetDeviceIMEI();
                    if (imei != null)
                    {
                        login.imei = imei;
                    }

                    // The login request goes out under CmdType.LOGIN; its answer comes back as
                    // LOGIN_REPLY and is handled in ProcLoginReply.
                    net.SendData<Login>(CmdType.LOGIN, login);

                    // Marked connected as soon as the Login is sent, before the server has
                    // replied.
                    RunParam.GetInstance().netClientconnted = true;

                    PlatformMngr.GetInstance().TmpStat_LoginBegin(platform, userName);
                }
                else
                {
                    // Retries immediately and then delays further polling; the delay does not
                    // postpone this attempt, only the handling of events after it.
                    ConnImpl();
                    delayTime = Time.time + RECONN_TIME_INTERVAL;
                }
            }
            else if (data.type == NetClient.NetEventType.DISCONNECT)
            {
                // Cleared on every disconnect, whether or not a reconnect follows.
                RunParam.GetInstance().netClientconnted = false;

                // 断开连接服务器
                if (RunParam.GetInstance().needReconnect)
                {
                    // Reconnecting only while needReconnect is set; ProcLoginReply sets it on
                    // LOGIN_OK and clears it on rejected logins, and ProcKitOut clears it, so
                    // those cases end with no retry.
                    SUIWaiting.GetInstance().ShowSelf();

                    ConnImpl();

                    delayTime = Time.time + RECONN_TIME_INTERVAL;
                }
                else
                {
                }
            }
            else if (data.type == NetClient.NetEventType.RECV)
            {
                // The handler runs before counting, and LOGIN_REPLY and KICK_OUT are not counted,
                // so when their handlers call Fini the serialNum reset to 0 stays at 0.
                Receive(data);
                addSerialNum(data.packet.msgType);
            }

            // A handler may have called Fini during this iteration, making net null; the loop must
            // stop instead of polling a dropped client.
            if (net != null)
            {
                data = net.PollEvent();
            }
            else
            {
                data = null;
            }
        }
    }

    /// <summary>
    /// Every received message type bumps serialNum except the three listed. For example
    /// SERVER_TIME, LOGIN_REPLY, ITEM_SYNC in a row raise it by 2.
    /// </summary>
    private void addSerialNum(int msgType)
    {
        // The int code is cast back to MsgType, so a code with no named member falls to default
        // and is counted.
        switch ((MsgType)msgType)
        {
            case MsgType.LOGIN_REPLY:
            case MsgType.KICK_OUT:
            case MsgType.SCROLL_MSG:
                break;
            default:
                serialNum++;
                break;
        }
    }

    // 处理接收到的消息
    private void Receive(NetClient.NetEvent netEvent)
    {
        // One case per handled type; a code with no case is ignored here but still counted by
        // addSerialNum afterwards.
        switch ((MsgType)netEvent.packet.msgType)
        {
            case MsgType.LOGIN_REPLY:
                ProcLoginReply(netEvent);
                break;
            case MsgType.LOAD_DATA_OVER:
                ProcLoadDataOver(netEvent);
                break;
            case MsgType.SERVER_TIME:
                ProcSyncServerTime(netEvent);
                break;
            case MsgType.MAIN_CHARACTER_INIT:
                ProcMainCharacterInit(netEvent);
                break;
            case MsgType.MAIN_CHARACTER_UPDATE:
                ProcMainCharacterUpdate(netEvent);
                break;
            case MsgType.MAIN_RESOURCE_CONSUME:
                ProcMainResourceConsume(netEvent);
                break;
            case MsgType.ORDER_STATE_SYNC:
                ProcOrderState(netEvent);
                break;
            case MsgType.FIRST_PAY_REWARD_RESULT:
                ProcFirstPayRewardResult(netEvent);
                break;
            case MsgType.CHARACTER_ADD:
                ProcCharacterAdd(netEvent);
                break;
            case MsgType.CHARACTER_REMOVE:
                ProcCharacterRemove(netEvent);
                break;
            case MsgType.CHARACTER_UPDATE:
                ProcCharacterUpdate(netEvent);
                break;
            case MsgType.CHARACTER_UPDATE_EXP:
                ProcCharacterUpdateExp(netEvent);
                break;
            case MsgType.MISSION_SYNC:
                ProcMissionSync(netEvent);
                break;
            case MsgType.MISSION_START_REPLY:
                ProcMissionStartReply(netEvent);
                break;
            case MsgType.MISSION_OVER:
                ProcMissionOver(netEvent);
                break;
            case MsgType.MISSION_SWEEP_REPLY:
                ProcMissionSweep(netEvent);
                break;
            case MsgType.BATTLE_START_REPLY:
                ProcBattleStartReply(netEvent);
                break;
            case MsgType.FORMATION_CURRENT:
                ProcFormationCurrent(netEvent);
                break;
            case MsgType.FORMATION_LEVEL_UP_REPLY:
                ProcFormationLevelUpReply(netEvent);
                break;
            case MsgType.FORMATION_RESET_REPLY:
                ProcFormationResetReply(netEvent);
                break;
            case MsgType.FORMATION_SYNC:
                ProcFormationSync(netEvent);
                break;
            case MsgType.FORMATION_SYNC_CHARS:
                ProcFormationSyncChars(netEvent);
                break;
            case MsgType.GACHA_SYNC:
                ProcGachaSync(netEvent);
                break;
            case MsgType.GACHA_REPLY:
                ProcGachaReply(netEvent);
                break;
            case MsgType.HERO_SOUL_SYNC:
                ProcHeroSoulSync(netEvent);
                break;
            case MsgType.HERO_SOUL_RECRUIT_REPLY:
                ProcHeroSoulRecruitReply(netEvent);
                break;
            case MsgType.HERO_SOUL_SPLIT_REPLY:
                ProcHeroSoulSplitReply(netEvent);
                break;
            case MsgType.PARAMS_SYNC:
                ProcParamsSync(netEvent);
                break;
            case MsgType.FEEDBACK:
                ProcFeedBack(netEvent);
                break;
            case MsgType.ITEM_SYNC:
                ProcItemSync(netEvent);
                break;
            case MsgType.ITEM_REMOVE:
                ProcItemRemove(netEvent);
                break;
            case MsgType.ITEM_USE_REPLY:
                ProcItemUseReply(netEvent);
                break;
            case MsgType.ITEM_MAKE_CHAR_LEVELUP:
                ProcItemMakeCharLevelUp(netEvent);
                break;
            case MsgType.ITEM_OPEN_REPLY:
                ProcItemOpenReply(netEvent);
                break;
            case MsgType.HERO_SOUL_GUARD_IMPROVE_REPLY:
                ProcHeroSoulLianHun(netEvent);
                break;
            case MsgType.HERO_SOUL_GUARD_REFRESH_REPLY:
                ProcHeroSoulRefresh(netEvent);
                break;
            case MsgType.EQUIP_SYNC:
                ProcEquipSync(netEvent);
                break;
            case MsgType.EQUIP_REMOVE:
                ProcEquipRemove(netEvent);
                break;
            case MsgType.EQUIP_BREAK_REPLY:
                ProcEquipBreakReply(netEvent);
                break;
            case MsgType.EQUIP_TO_CHAR_REPLY:
                ProcEquipToCharReply(netEvent);
                break;
            case MsgType.EQUIP_UNEQUIP_REPLY:
                ProcEquipUnequipReply(netEvent);
                break;
            case MsgType.EQUIP_LEVEL_UP_REPLY:
                ProcEquipImproveDuanZaoReply(netEvent);
                break;
            case MsgType.EQUIP_LEVEL_UP_ALL_REPLY:
                ProcEquipImproveFromCharReply(netEvent);
                break;
            case MsgType.EQUIP_QUERY_EVOLVE_INFO_REPLY:
                ProcEquipEvolutionDataReply(netEvent);
                break;
            case MsgType.EQUIP_EVOLVE_REPLY:
                ProcEquipEvolutionReply(netEvent);
                break;
            case MsgType.CHARACTER_EVOLVE_REPLY:
                ProCharacterEvolutionReply(netEvent);
                break;
            case MsgType.CHARACTER_QUERY_EVOLVE_REPLY:
                ProCharacterQueryEvolutionReply(netEvent);
                break;
            case MsgType.ARENA_SYNC:
                ProSyncArenaInfo(netEvent);
                break;
            case MsgType.ARENA_REQUEST_LOG_COUNT_REPLY:
                ProSyncArenaLogCount(netEvent);
                break;
            case MsgType.ARENA_SEARCH_REPLY:
                ProSyncArenaSearchReply(netEvent);
                break;
            case MsgType.ARENA_FIGHT_REPLY:
                ProSyncArenaFightReply(netEvent);
                break;
            case MsgType.MAIN_CHAR_CREATE_REPLY:
                ProMainCharCreateReply(netEvent);
                break;
            case MsgType.ARENA_VIEW_RANKLIST_REPLY:
                ProArenaRankListSearchReply(netEvent);
                break;
            case MsgType.VIEW_OTHER_DETAIL_REPLY:
                ViewOtherDetialsReply(netEvent);
                break;
            case MsgType.ARENA_VIEW_RANKLIST_DETAIL_REPLY:
                ViewRankListDetailsReply(netEvent);
                break;
            case MsgType.PIECE_SYNC:
                ProcSyncPiece(netEvent);
                break;
            case MsgType.PIECE_LOG_SYNC:
                ProcSyncPieceLog(netEvent);
                break;
            case MsgType.PIECE_ENEMY_SYNC:
                ProcSyncPieceEnemy(netEvent);
                break;
            case MsgType.PIECE_FIGHT_RESULT:
                ProcPieceFightResult(netEvent);
                break;
            case MsgType.PIECE_COMPOSE_RESULT:
                ProcPieceComposeResult(netEvent);
                break;
            case MsgType.PIECE_REMOVE:
                ProcPieceDelete(netEvent);
                break;
            case MsgType.PIECE_LOG_COUNT_SYNC:
                ProcPieceLogCountSync(netEvent);
                break;
            case MsgType.ARENA_REQUEST_LOG_LIST_REPLY:
                ProcRequestArenaLogReply(netEvent);
                break;
            case MsgType.REQUEST_REPLAY_REPLY:
                ProcRequestReplayReply(netEvent);
                break;
            case MsgType.LEV_UP_REWARD_NOTICE:
                ProcLevelUpReward(netEvent);
                break;
            case MsgType.DAY_REWARD_SYNC:
                ProcDayRewardSync(netEvent);
                break;
            case MsgType.SYNC_USER_GUIDE:
                ProcUserGuideSync(netEvent);
                break;
            case MsgType.SYNC_USER_UNREAD_TIP:
                ProcUserUnreadTip(netEvent);
                break;
            case MsgType.SHOP_RECORD_SYNC:
                ProcShopRecord(netEvent);
                break;
            case MsgType.SHOP_INFO_SYNC:
                ProcShopOnSaleInfo(netEvent);
                break;
            case MsgType.SHOP_BUY_RESULT:
                ProcShopBuyResult(netEvent);
                break;
            case MsgType.SHOP_MERCHANT_ITEM_SYNC:
                ProcShopMerchantItemSync(netEvent);
                break;
            case MsgType.SHOP_MERCHANT_REFRESH_RESULT:
                ProcShopMerchantRefreshResult(netEvent);
                break;
            case MsgType.DAILY_QUEST_UPDATE:
                ProcDailyQuestUpdate(netEvent);
                break;
            case MsgType.DAILY_QUEST_SYNC:
                ProcDailyQuestSync(netEvent);
                break;
            case MsgType.DAILY_QUEST_REWARD_RESULT:
                ProcDailyQuestReward(netEvent);
                break;
            case MsgType.ACHIEVEMENT_UPDATE:
                ProcAchievementUpdate(netEvent);
                break;
            case MsgType.ACHIEVEMENT_SYNC:
                ProcAchievementSync(netEvent);
                break;
            case MsgType.ACHIEVEMENT_REWARD_RESULT:
                ProcAchievementReward(netEvent);
                break;
            case MsgType.GIRL_PROTECT_SYNC:
                ProcGirlProtectSync(netEvent);
                break;
            case MsgType.GIRL_GIFT_SYNC:
                ProcGirlGiftSync(netEvent);
                break;
            case MsgType.GIRL_GIFT_COUNT_SYNC:
                ProcGirlGiftCountSync(netEvent);
                break;
            case MsgType.GIRL_PROTECT_RESULT:
                ProcGirlProtectResult(netEvent);
                break;
            case MsgType.GIRL_PROTECT_REWARD_RESULT:
                ProcProtectRewardResult(netEvent);
                break;
            case MsgType.GIRL_GIFT_GAIN_RESULT:
                ProcGirlGiftGainResult(netEvent);
                break;
            case MsgType.CHARGE_ORDER_PREPARE_REPLY:
                ProcChargeOrderPrepareResult(netEvent);
                break;
            case MsgType.MAIL_UPDATE_SYNC:
                ProcMailUpdate(netEvent);
                break;
            case MsgType.MAIL_DELETE_SYNC:
                ProcMailDelete(netEvent);
                break;
            case MsgType.MAIL_GET_ATTACHMENT_RESULT:
                ProcMailGetAttachment(netEvent);
                break;
            case MsgType.ACTIVITY_SYNC:
                ProcActivitySync(netEvent);
                break;
            case MsgType.ACTIVITY_RECORD_SYNC:
                ProcActivityRecordSync(netEvent);
                break;
            case MsgType.TALENT_POINT_SYNC:
                ProcTalentPointSync(netEvent);
                break;
            case MsgType.TALENT_BUY_POINT_REPLY:
                ProcTalentPointBuyReply(netEvent);
                break;
            case MsgType.TALENT_LEVEL_UP_REPLY:
                ProcTalentLevelUpReply(netEvent);
                break;
            case MsgType.SHAPE_SYNC:
                ProcShapeSync(netEvent);
                break;
            case MsgType.SHAPE_ACTIVE_REPLY:
                ProcShapeActive(netEvent);
                break;
            case MsgType.SHAPE_CHANGE_REPLY:
                ProcShapeChange(netEvent);
                break;
            case MsgType.DAILY_FOOD_EAT_REPLY:
                ProcDailyFoodEat(netEvent);
                break;
            case MsgType.LOGIN_NOTICE:
                ProcNoticeGet(netEvent);
                break;
            case MsgType.KICK_OUT:
                ProcKitOut(netEvent);
                break;
            case MsgType.ARENA_TAKE_REWARD_REPLY:
                ProcArenaTakeReward(netEvent);
                break;
            case MsgType.SCROLL_MSG:
                ProcScrollMsg(netEvent);
                break;
            case MsgType.BABEL_SYNC:
                ProcBabelSync(netEvent);
                break;
            case MsgType.BABEL_FIGHT_RESULT:
                ProcBabelFightResult(netEvent);
                break;
            case MsgType.BABEL_LEVEL_REWARD_RESULT:
                ProcBabelLevelRewardResult(netEvent);
                break;
            case MsgType.BABEL_SCORE_REWARD_RESULT:
                ProcBabelScoreRewardResult(netEvent);
                break;
            case MsgType.BABEL_RESET_RESULT:
                ProcBabelResetResult(netEvent);
                break;
            case MsgType.BABEL_LADDER_SYNC:
                ProcBabelLadderSync(netEvent);
                break;
            case MsgType.COLLECTION_SYNC:
                ProcCollectionSync(netEvent);
                break;
            case MsgType.COLLECTION_UPDATE:
                ProcCollectionUpdate(netEvent);
		break;
            case MsgType.SIGN_REWARD_SYNC:
                ProcSignRewardSync(netEvent);
                break;
            case MsgType.SIGN_REWARD_REPLY:
                ProcSignRewardReply(netEvent);
                break;
        }
    }
    /// <summary>
    /// Applies the server's verdict on the Login: configures heartbeats, records statistics, stores
    /// or clears the account name, then on success checks the client version and routes to
    /// character creation, a fresh start or a reconnect notice, and on a known failure shows a
    /// message, stops reconnecting and closes the link with Fini.
    /// </summary>
    private void ProcLoginReply(NetClient.NetEvent netEvent)
    {
        LoginReply loginReply = Deserialize<LoginReply>(netEvent, MsgType.LOGIN_REPLY);

        // Heartbeats are switched on or off as the server says, so the client only sends them when
        // the reply enables them.
        if (NetMsg.GetInstance().net != null)
        {
            NetMsg.GetInstance().net.SetEnableHeartbeat(loginReply.enableHeartbeat);
        }

        // Login statistics are recorded for every result, before the result is inspected.
        PlatformMngr.GetInstance().TmpStat_LoginEnd(GetInstance().GetPlatform(), loginReply.username
            , (int)loginReply.result, loginReply.newUser);

        // The stored account name is what the next Login's username field carries, so a failed
        // login sends no username next time.
        if (loginReply.result == LoginReply.ResultType.LOGIN_OK)
        {
            // 设置帐户名
            Game.GetInstance().home.logicMainChar.SetAccountName(loginReply.username);
        }
        else
        {
            // 设置帐户名
            Game.GetInstance().home.logicMainChar.SetAccountName(null);
        }

        if (loginReply.result == LoginReply.ResultType.LOGIN_OK)
        {
            // Auto-reconnect is armed only after a successful login, so drops before that point
            // are not retried.
            RunParam.GetInstance().needReconnect = true;
            // RunParam.skipVersionCheck bypasses the comparison; otherwise a version the client
            // rejects marks versionCheckPassed false, which makes ProcLoadDataOver ignore later
            // data-load replies, and the box's only action opens the game site and quits the
            // application.
            if ((!RunParam.GetInstance().skipVersionCheck) &&
                (!RunParam.DetectClientVersion(loginReply.clientVersion)))
            {      // 版本不一致

                Game.GetInstance().versionCheckPassed = false;

                SUIMessagebox.GetInstance().ShowWithJustAction(
                    ()=>
                    {
                        // 到官网下载
                        Application.OpenURL(RunParam.GetInstance().gameWebsiteURL);
                        // 退出游戏
                        Application.Quit();
                        return;
                    }
                    , DataMngr.GetText("UITXT_VERSION_UNMATCH")
                    , DataMngr.GetText("UITXT_VERSION_UPDATE")
                );
                // Returning here skips the first-login and reconnect routing below, so a client
                // with the wrong version goes no further.
                return;
            }

            // 是否为第一次
            if ( (serialNum == 0) )
            {
                // Reached with serialNum 0, i.e. nothing counted since start or the last Fini;
                // only a new user changes state here, to character creation, and an existing user
                // gets no state change from this handler.
                if( loginReply.newUser )
                {
                    Game.GetInstance().ChangeState((int)GameStateEnum.CHAR_CREATE);
                }
            }
            else
            {
                // After counted traffic, a login not flagged as a reconnect means the session
                // started over on the server, so the counter is reset and the UI goes back to the
                // version check state; a flagged reconnect just informs the UI.
                if( loginReply.isReconnect == false )
                {
                    serialNum = 0;
                    UILogic.GetInstance().ToVersionCheckState();
                }
                else
                {
                    UILogic.GetInstance().SendMsg( UIMsgEnum.NET_MSG_RECONNECT, null );
                }
            }
        }
        else
        {
            // For each of the five failure results matched below, needReconnect is cleared before
            // Fini so the link is not reopened; a result matched by none of them only clears the
            // account name.
            if (loginReply.result == LoginReply.ResultType.LOGIN_EXIST)
            {
				RunParam.GetInstance().needReconnect = false;
                SUIMessagebox.GetInstance().ShowWithJustMsg(DataMngr.GetText("UITXT_LOGIN_EXIST")
                    , DataMngr.GetText("UITXT_PIECE_QUE_DING"));
                Fini();
            }
            else if (loginReply.result == LoginReply.ResultType.LOGIN_INVALID_USER)
            {
                RunParam.GetInstance().needReconnect = false;
                SUIMessagebox.GetInstance().ShowWithJustMsg(DataMngr.GetText("UITXT_LOGIN_INVALID_USER")
                    , DataMngr.GetText("UITXT_PIECE_QUE_DING"));
                Fini();
            }
            else if (loginReply.result == LoginReply.ResultType.LOGIN_INVALID_PASSWORD)
            {
				RunParam.GetInstance().needReconnect = false;
                SUIMessagebox.GetInstance().ShowWithJustMsg(DataMngr.GetText("UITXT_LOGIN_INVALID_PASSWORD")
                    , DataMngr.GetText("UITXT_PIECE_QUE_DING"));
                // The invalid-password case alone also returns the UI to the version check state
                // before the link is closed.
                UILogic.GetInstance().ToVersionCheckState();
                Fini();
            }
            else if (loginReply.result == LoginReply.ResultType.LOGIN_DISABLE)
            {
				RunParam.GetInstance().needReconnect = false;
                SUIMessagebox.GetInstance().ShowWithJustMsg(DataMngr.GetText("UITXT_LOGIN_DISABLE")
                    , DataMngr.GetText("UITXT_PIECE_QUE_DING"));
                Fini();
            }
            else if (loginReply.result == LoginReply.ResultType.LOGIN_MAX_ONLINE)
            {
                RunParam.GetInstance().needReconnect = false;
                SUIMessagebox.GetInstance().ShowWithJustMsg(DataMngr.GetText("UITXT_LOGIN_SERVER_FULL")
                    , DataMngr.GetText("UITXT_PIECE_QUE_DING"));
                Fini();
            }
        }
    }

    /// <summary>
    /// LOAD_DATA_OVER carries no payload that is read; it only tells the UI that character data has
    /// loaded, and not at all after a failed version check.
    /// </summary>
    private void ProcLoadDataOver(NetClient.NetEvent netEvent)
    {
        if (!Game.GetInstance().versionCheckPassed)
        {
            return;
        }

        UILogic.GetInstance().SendMsg(UIMsgEnum.CHARACTER_DATA_LOAD_REPLY, null);
    }

    /// <summary>
    /// Hands the server clock ticks and zone to the game clock so later time calculations follow
    /// the server rather than the device.
    /// </summary>
    private void ProcSyncServerTime(NetClient.NetEvent netEvent)
    {
        Elvaro.Proto.ServerTime serverTime = Deserialize<Elvaro.Proto.ServerTime>(netEvent, MsgType.SERVER_TIME);

        Game.GetInstance().serverTime.InitServerTime(serverTime.serverTicks, serverTime.zone);
    }

    /// <summary>
    /// The main character's order state is updated first, so the UI message finds the new state.
    /// </summary>
    private void ProcOrderState(NetClient.NetEvent netEvent)
    {
        OrderStateSync osync = Deserialize<OrderStateSync>(netEvent, MsgType.ORDER_STATE_SYNC);

        Game.GetInstance().home.logicMainChar.myOrderState.SyncByServer(osync);

        UILogic.GetInstance().SendMsg(UIMsgEnum.ORDER_STATE_SYNC);
    }

    /// <summary>
    /// No payload is read; the UI is only told the result arrived.
    /// </summary>
    private void ProcFirstPayRewardResult(NetClient.NetEvent netEvent)
    {
        UILogic.GetInstance().SendMsg(UIMsgEnum.FIRST_PAY_RESULT);
    }

    /// <summary>
    /// Binds the main character to a LogicChar that must already be in logicCharDict, so the
    /// CHARACTER_ADD for it has to come first; an unknown instanceID logs an error and leaves every
    /// field unchanged. The rest copies base values from the message.
    /// </summary>
    private void ProcMainCharacterInit(NetClient.NetEvent netEvent)
    {
        MainCharacterInit msgMChar = Deserialize<MainCharacterInit>(netEvent, MsgType.MAIN_CHARACTER_INIT); 

        LogicChar characterInDict;

        if (!(Game.GetInstance().home.logicCharDict.TryGetValue(msgMChar.instanceID
            , out characterInDict)))
        {
            Debug.LogError("invalid instance id: " + msgMChar.instanceID);
            return;
        }

        LogicMainChar mchar = Game.GetInstance().home.logicMainChar; //生成主角

        mchar.character = characterInDict;

        mchar.SetCharName(msgMChar.charName); // 角色名

        // 基础数据
        mchar.money = msgMChar.money;
        // Gold uses -1 as "not sent": in that case the current gold value stays and all other
        // fields are still overwritten.
        if (msgMChar.gold != -1)
            mchar.gold = msgMChar.gold;
        mchar.maxStamina = msgMChar.maxStamina;
        mchar.stamina = msgMChar.stamina;
        mchar.maxSprite = msgMChar.maxSprite;
        mchar.sprite = msgMChar.sprite;
        mchar.sex = msgMChar.sex;
        mchar.dragonSoul = msgMChar.dragonSoul;

        mchar.maxSprite = msgMChar.maxSprite;
        mchar.sprite = msgMChar.sprite;

        mchar.VIPLevel = msgMChar.vipLev;
        mchar.vipExp = msgMChar.vipexp;
        mchar.skyStone = msgMChar.skyStone;

        mchar.formationMaxCharacterAmount = msgMChar.maxFightChar;

        mchar.dailyFood.UpdateAteFlag(msgMChar.dailyFoodAteFlag);

        // Remaining milliseconds become an absolute local time: staminalastTicks 90000 times 10000
        // ticks per millisecond is 900,000,000 ticks, so restore happens 90 seconds after
        // DateTime.Now.
        mchar.staminaRestoreTime = DateTime.Now.AddTicks(msgMChar.staminalastTicks * TimeSpan.TicksPerMillisecond);
        mchar.spriteRestoreTime = DateTime.Now.AddTicks(msgMChar.spritelastTicks * TimeSpan.TicksPerMillisecond);

        mchar.staminaRestoreCount = msgMChar.staminaRestoreCount;
        mchar.spriteRestoreCount = msgMChar.spriteRestoreCount;

        // Statistics and verification success are reported here, after the main character has its
        // data.
        PlatformMngr.GetInstance().LoginGameStatistic();
        PlatformMngr.GetInstance().LoginVerifactionSucceed();
    }
    
    /// <summary>
    /// Partial update: any field equal to -1 (or -1L for the tick fields) was not sent and keeps
    /// its value. For example money 500 and stamina -1 sets money to 500 and leaves stamina alone.
    /// All sent fields are applied before one SYNC_CHARACTER_UPDATE notice.
    /// </summary>
    private void ProcMainCharacterUpdate(NetClient.NetEvent netEvent)
    {
        MainCharacterUpdate updateMsg = Deserialize<MainCharacterUpdate>(netEvent, MsgType.MAIN_CHARACTER_UPDATE);

        LogicMainChar mchar = Game.GetInstance().home.logicMainChar;

        if (Game.GetInstance().home.logicMainChar == null)
        {
            Debug.LogError("invalid main character.");
            return;
        }

        if(updateMsg.dragonSoul != -1)
            mchar.dragonSoul = updateMsg.dragonSoul;
      
        if (updateMsg.money != -1)
            mchar.money = updateMsg.money;

        // 基础数据
        if (updateMsg.maxStamina != -1)
            mchar.maxStamina = updateMsg.maxStamina;

        if (updateMsg.stamina != -1)
            mchar.stamina = updateMsg.stamina;

        if (updateMsg.skyStone != -1)
            mchar.skyStone = updateMsg.skyStone;

        if (updateMsg.gold != -1)
            mchar.gold = updateMsg.gold;


        // vip等级
        if (updateMsg.vipLev != -1)
        {
            // A VIP level change also sends its own UI message and a statistics event, while a VIP
            // experience change alone sends neither.
            mchar.VIPLevel = updateMsg.vipLev;

            UILogic.GetInstance().SendMsg(UIMsgEnum.SYNC_MAIN_CHAR_VIP);

            // 统计vip提升
            PlatformMngr.GetInstance().VIPLevelUpStatistic();
        }

        // vip经验
        if(updateMsg.vipexp != -1)
        {
            mchar.vipExp = updateMsg.vipexp;
        }

        if (updateMsg.maxSprite != -1)
            mchar.maxSprite = updateMsg.maxSprite;

        if (updateMsg.sprite != -1)
            mchar.sprite = updateMsg.sprite;

        if (updateMsg.maxFightChar != -1)
            mchar.formationMaxCharacterAmount = updateMsg.maxFightChar;

        if (updateMsg.dailyFoodAteFlag != -1)
            mchar.dailyFood.UpdateAteFlag(updateMsg.dailyFoodAteFlag);

        // Same millisecond-to-time conversion as in ProcMainCharacterInit, measured from the
        // moment the update arrives.
        if (updateMsg.staminalastTicks != -1L)
            mchar.staminaRestoreTime = DateTime.Now.AddTicks(updateMsg.staminalastTicks * TimeSpan.TicksPerMillisecond);

        if (updateMsg.spritelastTicks != -1L)
            mchar.spriteRestoreTime = DateTime.Now.AddTicks(updateMsg.spritelastTicks * TimeSpan.TicksPerMillisecond);

        if (updateMsg.staminaRestoreCount != -1)
            mchar.staminaRestoreCount = updateMsg.staminaRestoreCount;

        if (updateMsg.spriteRestoreCount != -1)
            mchar.spriteRestoreCount = updateMsg.spriteRestoreCount;

        // One UI notice covers every field changed by this message.
        UILogic.GetInstance().SendMsg(UIMsgEnum.SYNC_CHARACTER_UPDATE);
    }

    /// <summary>
    /// Only resource type 1 is reported to platform statistics, as strings; other types are read
    /// and dropped.
    /// </summary>
    private void ProcMainResourceConsume(NetClient.NetEvent netEvent)
    {
        MainResourceConsume msgRes = Deserialize<MainResourceConsume>(netEvent, MsgType.MAIN_RESOURCE_CONSUME);

        if (msgRes.restype == 1)
        {
            PlatformMngr.GetInstance().UserConsumeStatistic(msgRes.consumeid.ToString(), msgRes.consumecount.ToString(), msgRes.consumetype.ToString());
        }
    }

    /// <summary>
    /// Builds a LogicChar for each entry from its template, attributes and level, then adds it by
    /// instance ID; an ID already present logs an error and the new object is dropped, so the first
    /// copy is kept.
    /// </summary>
    private void ProcCharacterAdd(NetClient.NetEvent netEvent)
    {
        Dictionary<long, LogicChar> charMap = Game.GetInstance().home.logicCharDict;
        CharacterAdd charAdd = Deserialize<CharacterAdd>(netEvent, MsgType.CHARACTER_ADD);

        foreach (CharDetailInfo character in charAdd.charInfos)
        {
            LogicChar newChar = new LogicChar();

            newChar.prototype = character.prototype;
            newChar.charTemplate = DataMngr.GetCharTemplate(newChar.prototype);

            newChar.instanceID = (character.instanceID);

            newChar.UpdateAttribute(character);
            newChar.SetLevel(character.level);

            // The duplicate check comes after the object is fully built, so a duplicate costs the
            // template lookup but never replaces the stored character.
            if (charMap.ContainsKey(newChar.instanceID))
            {
                Debug.LogError("exists same LogicChar[" + newChar + "]");
                continue;
            }

            charMap.Add(newChar.instanceID, newChar);
        }

        // The main character's owned-character list is rebuilt once after all additions, and only
        // if a main character exists.
        if (Game.GetInstance().home.logicMainChar != null)
        {
            //更新主角的拥有角色列表
            Game.GetInstance().home.logicMainChar.UpdateCharDataList();
        }
    }

    /// <summary>
    /// An instance ID not in the dictionary is ignored, yet the owned list is still rebuilt and the
    /// UI still told.
    /// </summary>
    private void ProcCharacterRemove(NetClient.NetEvent netEvent)
    {
        var charRemove = Deserialize<CharacterRemove>(netEvent, MsgType.CHARACTER_REMOVE);

        LogicChar deleteChar = null;

        if(Game.GetInstance().home.logicCharDict.TryGetValue(charRemove.charInstanceID, out deleteChar))
        {
            Game.GetInstance().home.logicCharDict.Remove(charRemove.charInstanceID);
        }

        if (Game.GetInstance().home.logicMainChar != null)
        {
            //更新主角的拥有角色列表
            Game.GetInstance().home.logicMainChar.UpdateCharDataList();
        }

        UILogic.GetInstance().SendMsg(UIMsgEnum.SYNC_CHARACTER_LIST);
    }

    /// <summary>
    /// Refreshes one existing character: changes its template, keeps the main character's name when
    /// the updated entry is the main character, raises a level-up on the main character if the
    /// level changed, then copies attributes. An unknown instance ID logs an error and changes
    /// nothing.
    /// </summary>
    private void ProcCharacterUpdate(NetClient.NetEvent netEvent)
    {
        Dictionary<long, LogicChar> charMap = Game.GetInstance().home.logicCharDict;
        CharacterUpdate charUpdate  = Deserialize<CharacterUpdate>(netEvent, MsgType.CHARACTER_UPDATE);

        int templateId = charUpdate.charInfo.prototype;
        LogicChar updateChar;

        if (!(Game.GetInstance().home.logicCharDict.TryGetValue(charUpdate.charInfo.instanceID, out updateChar)))
        {
            Debug.LogError("invalid instance id: " + charUpdate.charInfo.instanceID);
            return;
        }

        LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
        string name = null;
        // Reference comparison: only the exact LogicChar bound in ProcMainCharacterInit keeps its
        // name; for others name stays null.
        if (mainChar.character == updateChar)
        {
            name = mainChar.charName; //是主角则保持名字不变
        }

        updateChar.changeCharTemplate(templateId, name);

        // The level-up hook runs only on an actual change and before the new attributes are
        // copied.
        if(updateChar.level != charUpdate.charInfo.level)
        {
            updateChar.SetLevel(charUpdate.charInfo.level);
            mainChar.OnLevelUp();
        }

        updateChar.UpdateAttribute(charUpdate.charInfo);

        UILogic.GetInstance().SendMsg(UIMsgEnum.SYNC_CHARACTER_UPDATE);
    }

    private void ProcCharacterUpdateExp(NetClient.NetEvent netEvent)
    {
        CharacterUpdateExp exps = Deserialize<CharacterUpdateExp>(netEvent, MsgType.CHARACTER_UPDATE_EXP);

        foreach (var info in exps.charInfos)
        {
            LogicChar updateChar;
            if (!(Game.GetInstance().home.logicCharDict.TryGetValue(info.charInstanceID, out updateChar)))
            {
                // 可能不在线，也可能是为了计算才添加的临时数据
                continue;
            }

            // Experience is overwritten with the server's absolute value, not added to.
            updateChar.exp = info.exp;      
        }

        UILogic.GetInstance().SendMsg(UIMsgEnum.SYNC_CHARACTER_UPDATE);
    }
    /// <summary>
    /// Missions sync into the main character's mission data, then the UI is told; with no main
    /// character the message is dropped with an error.
    /// </summary>
    private void ProcMissionSync(NetClient.NetEvent netEvent)
    {
        MissionSync missionSync = Deserialize<MissionSync>(netEvent, MsgType.MISSION_SYNC);

        if (Game.GetInstance().home.logicMainChar == null)
        {
            Debug.LogError("invalid main character.");
            return;
        }

        Game.GetInstance().home.logicMainChar.myMission.OnSyncMission(missionSync);

        UILogic.GetInstance().SendMsg(UIMsgEnum.SYNC_MISSION);
    }

    /// <summary>
    /// A new mission starts at battle index 0 of the level the server confirmed.
    /// </summary>
    private void ProcMissionStartReply(NetClient.NetEvent netEvent)
    {
        MissionStartReply missionStart = Deserialize<MissionStartReply>(netEvent, MsgType.MISSION_START_REPLY);
        Game.GetInstance().battle.curLevelId = missionStart.missionID;
        Game.GetInstance().battle.curBattleIdx = 0;
        UILogic.GetInstance().SendMsg(UIMsgEnum.MISSION_START_REPLY);
    }

    private void ProcMissionOver(NetClient.NetEvent netEvent)
    {
        // A FAIL result clears any stored result and returns before OnMissionOver, so no
        // mission-end logic or battle-end UI runs for it.
        MissionOver missionOver = Deserialize<MissionOver>(netEvent, MsgType.MISSION_OVER);
        if (Game.GetInstance().home.logicMainChar == null)
        {
            Debug.LogError("invalid main character.");
            return;
        }
	if(missionOver.result == MissionOver.ResultType.FAIL)
	{
	    Game.GetInstance().home.logicMainChar.missionOver = null;
	    return;
	}

        // The result is stored on the main character before OnMissionOver runs, and it stays there
        // until the next MISSION_OVER replaces it.
        Game.GetInstance().home.logicMainChar.missionOver = missionOver;

        LogicMainChar mchar = Game.GetInstance().home.logicMainChar;

        // 调用管卡结束函数，处理主线或日常活动
        mchar.OnMissionOver(missionOver.missionID);
        // The flag is read after OnMissionOver, which decides whether the battle-end UI is wanted.
        bool showMissionOverUI =
            Game.GetInstance().home.logicMainChar.needShowMissionOverUI;
        // The battle-end UI is shown only for a COMPLETE result, and only if OnMissionOver asked for
        // it.
        if (showMissionOverUI 
            &&(missionOver.result == MissionOver.ResultType.COMPLETE)) { 

        Game.GetInstance().uiBattle.AtBattleEnd(true);
        }
    }

    private void ProcMissionSweep(NetClient.NetEvent netEvent)
    {
        MissionSweepReply sweepReply = Deserialize<MissionSweepReply>(netEvent, MsgType.MISSION_SWEEP_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.MISSION_SWEEP_REPLY, sweepReply);
    }

    /// <summary>
    /// The replay is decoded into the battle's replay object before the UI is told, so the UI
    /// handler finds it ready.
    /// </summary>
    private void ProcBattleStartReply(NetClient.NetEvent netEvent)
    {
        BattleStartReply batttleStart = Deserialize<BattleStartReply>(netEvent, MsgType.BATTLE_START_REPLY);

        ReplayDecoder.GetInstance().Decode(batttleStart.replay, Game.GetInstance().battle.replay);

        UILogic.GetInstance().SendMsg(UIMsgEnum.BATTLE_START_REPLY);
    }

    /// <summary>
    /// Selects the stored formation whose prototype matches; when none matches currentFormation
    /// stays as it was, and with duplicates the last match wins.
    /// </summary>
    private void ProcFormationCurrent(NetClient.NetEvent netEvent)
    {
        FormationCurrent formationCurrent = Deserialize<FormationCurrent>(netEvent, MsgType.FORMATION_CURRENT);

        LogicMainChar lmChar = Game.GetInstance().home.logicMainChar;

        foreach (var form in lmChar.formationList)
        {
            if(form.formation.prototypeID == formationCurrent.prototypeID)
            {
                lmChar.currentFormation = form;
            }
        }

        UILogic.GetInstance().SendMsg(UIMsgEnum.SYNC_CURRENT_FORMATION);
    }

    private void ProcFormationLevelUpReply(NetClient.NetEvent netEvent)
    {
        UILogic.GetInstance().SendMsg(UIMsgEnum.FORMATION_LEVEL_UP_REPLY);
    }

    private void ProcFormationResetReply(NetClient.NetEvent netEvent)
    {
        FormationResetReply formationRest = Deserialize<FormationResetReply>(netEvent, MsgType.FORMATION_RESET_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.FORMATION_RESET, formationRest);
    }

    /// <summary>
    /// Merges by prototype ID: an existing formation only gets its new level, a missing one is
    /// built from its template and appended. For example stored {A lv1} and message {A lv2, B lv1}
    /// gives {A lv2, B lv1}.
    /// </summary>
    private void ProcFormationSync(NetClient.NetEvent netEvent)
    {
        FormationSync formationSync = Deserialize<FormationSync>(netEvent, MsgType.FORMATION_SYNC);

        LogicMainChar lmChar = Game.GetInstance().home.logicMainChar;

        if(lmChar.formationList == null){
            // The list is created on the first sync, so later syncs always merge into an existing
            // list.
            lmChar.formationList = new List<Formation>();
        }
        foreach (var info in formationSync.infos)
        {
            bool isExist = false;

            Formation formationTemp = null;

            for (int i = 0; i < lmChar.formationList.Count;i++)
            {
                formationTemp = lmChar.formationList[i];
                if (info.prototypeID == formationTemp.formation.prototypeID)
                {
                    isExist = true;
                    formationTemp.level = info.level;
                    break;
                }
            }

            if(!isExist)
            {
                formationTemp = new Formation();

                formationTemp.level = info.level;
                formationTemp.formation = DataMngr.GetFormationTemplate(info.prototypeID);

                lmChar.formationList.Add(formationTemp);
            }

            // 更新当前选择的阵型
            if (lmChar.currentFormation != null &&
                formationTemp.formation.prototypeID == lmChar.currentFormation.formation.prototypeID)
            {
                lmChar.currentFormation = formationTemp;
            }
        }

        UILogic.GetInstance().SendMsg(UIMsgEnum.SYNC_FORMATION_LIST);
    }

    /// <summary>
    /// Replaces the whole formation roster with the server's cells; every charInstanceID must
    /// already be in logicCharDict, because the dictionary indexer throws for an unknown key.
    /// </summary>
    private void ProcFormationSyncChars(NetClient.NetEvent netEvent)
    {
        FormationSyncChars formationSyncChars = Deserialize<FormationSyncChars>(netEvent, MsgType.FORMATION_SYNC_CHARS);

        LogicMainChar lmChar = Game.GetInstance().home.logicMainChar;

        // The old list is emptied before the field gets a new list, so any other holder of the old
        // list sees it empty.
        if (lmChar.formationCharList != null)
            lmChar.formationCharList.Clear();
        lmChar.formationCharList = null;

        lmChar.formationCharList= new List<FormationChar>();

        foreach (var info in formationSyncChars.charInfos)
        {
            FormationChar formationChar = new FormationChar();
            formationChar.cell = info.cellIndex;
            formationChar.isLeader = info.isLeader;
            formationChar.character = Game.GetInstance().home.logicCharDict[info.charInstanceID];

            lmChar.formationCharList.Add(formationChar);
        }

        //更新主角的拥有角色列表
        Game.GetInstance().home.logicMainChar.UpdateCharDataList();
    }
    /// <summary>
    /// Gacha data is only stored; no UI message is sent for it.
    /// </summary>
    private void ProcGachaSync(NetClient.NetEvent netEvent)
    {
        GachaSync gachaSync = Deserialize<GachaSync>(netEvent, MsgType.GACHA_SYNC);

        if (Game.GetInstance().home.logicMainChar == null)
        {
            Debug.LogError("invalid main character.");
            return;
        }

        Game.GetInstance().home.logicMainChar.myGacha.OnSyncGacha(gachaSync);
    }

    private void ProcGachaReply(NetClient.NetEvent netEvent)
    {
        GachaReply gachaReply = Deserialize<GachaReply>(netEvent, MsgType.GACHA_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.GACHA_REPLY, gachaReply);
    }

    private void ProcHeroSoulSync(NetClient.NetEvent netEvent)
    {
        HeroSoulSync heroSoulSync = Deserialize<HeroSoulSync>(netEvent, MsgType.HERO_SOUL_SYNC);

        if (Game.GetInstance().home.logicMainChar == null)
        {
            Debug.LogError("invalid main character.");
            return;
        }

        Game.GetInstance().home.logicMainChar.myHeroSoul.OnSyncHeroSoul(heroSoulSync);

        // 排序英魂列表
        Game.GetInstance().home.logicMainChar.myHeroSoul.SortHeroSoul();

        UILogic.GetInstance().SendMsg(UIMsgEnum.SYNC_HERO_SOUL);
    }

    private void ProcHeroSoulRecruitReply(NetClient.NetEvent netEvent)
    {
        HeroSoulRecruitReply recruitReply = Deserialize<HeroSoulRecruitReply>(netEvent, MsgType.HERO_SOUL_RECRUIT_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.HERO_SOUL_RECRUIT_REPLY, recruitReply);
    }

    private void ProcHeroSoulSplitReply(NetClient.NetEvent netEvent)
    {
        HeroSoulSplitReply heroSoulSplitReply = Deserialize<HeroSoulSplitReply>(netEvent, MsgType.HERO_SOUL_SPLIT_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.HERO_SOUL_SPLIT_REPLY, heroSoulSplitReply);
    }

    void ProHeroSoulOverLevel( NetClient.NetEvent netEvent )
    {
        UILogic.GetInstance().SendMsg(UIMsgEnum.HERO_SOUL_OVER_LEVEL_REPLY);
    }

    /// <summary>
    /// Server parameters are stored on the main character; no UI message is sent.
    /// </summary>
    private void ProcParamsSync(NetClient.NetEvent netEvent)
    {
        ParamsSync ps = Deserialize<ParamsSync>(netEvent, MsgType.PARAMS_SYNC);

        if (Game.GetInstance().home.logicMainChar == null)
        {
            Debug.LogError("invalid main character.");
            return;
        }

        Game.GetInstance().home.logicMainChar.myParams.OnSyncParams(ps);
    }

    /// <summary>
    /// Turns a server feedback code into a tip. Code 105 gives the key "UITXT_ERROR_105"; with no
    /// text for it the key itself is shown, otherwise the text is shown, filled with strList when
    /// the list is non-empty.
    /// </summary>
    private void ProcFeedBack(NetClient.NetEvent netEvent)
    {
        // The waiting overlay is hidden first, so the feedback frees the UI whatever the code is.
        SUIWaiting.GetInstance().HideSelf();
        
        Feedback feedback = Deserialize<Feedback>(netEvent, MsgType.FEEDBACK);

        int feedbackCode = (int)feedback.code;
        string errCodeKey = string.Format("UITXT_ERROR_{0}", feedbackCode.ToString());

        string msg = DataMngr.GetText(errCodeKey);

        // The arguments are applied only when text was found, so a missing text never goes through
        // string.Format.
        if (msg == null || msg.Length == 0)
        {
            msg = errCodeKey;
        }
        else if (feedback.strList != null && 0 < feedback.strList.Count)
        {
            msg = string.Format(msg, feedback.strList.ToArray());
        }

        SUITips.GetInstance().ShowWithMsg(msg);
    }

    /// <summary>
    /// Item syncs and removals both end in SYNC_ITEM, so the UI refreshes the same way for either
    /// change.
    /// </summary>
    private void ProcItemSync(NetClient.NetEvent netEvent)
    {
        ItemSync itemSync = Deserialize<ItemSync>(netEvent, MsgType.ITEM_SYNC);

        if (Game.GetInstance().home.logicMainChar == null)
        {
            Debug.LogError("invalid main character.");
            return;
        }

        Game.GetInstance().home.logicMainChar.myItem.OnSyncItem(itemSync);

        UILogic.GetInstance().SendMsg(UIMsgEnum.SYNC_ITEM);
    }

    private void ProcItemRemove(NetClient.NetEvent netEvent)
    {
        ItemRemove itemRemove = Deserialize<ItemRemove>(netEvent, MsgType.ITEM_REMOVE);

        if (Game.GetInstance().home.logicMainChar == null)
        {
            Debug.LogError("invalid main character.");
            return;
        }

        Game.GetInstance().home.logicMainChar.myItem.OnRemoveItem(itemRemove);

        UILogic.GetInstance().SendMsg(UIMsgEnum.SYNC_ITEM);
    }

    private void ProcItemUseReply(NetClient.NetEvent netEvent)
    {
        ItemUseReply itemUseReply = Deserialize<ItemUseReply>(netEvent, MsgType.ITEM_USE_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.ITEM_USE_REPLY, itemUseReply);
    }

    /// <summary>
    /// This reply is read as an ItemUseReply under the ITEM_MAKE_CHAR_LEVELUP type and sent to its
    /// own UI message.
    /// </summary>
    private void ProcItemMakeCharLevelUp(NetClient.NetEvent netEvent)
    {
        ItemUseReply itemUseReply = Deserialize<ItemUseReply>(netEvent, MsgType.ITEM_MAKE_CHAR_LEVELUP);

        UILogic.GetInstance().SendMsg(UIMsgEnum.ITEM_MAKE_CHAR_LV_UP, itemUseReply);
    }

    private void ProcItemOpenReply(NetClient.NetEvent netEvent)
    {
        ItemOpenReply itemOpenReply = Deserialize<ItemOpenReply>(netEvent, MsgType.ITEM_OPEN_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.ITEM_OPEN_REPLY, itemOpenReply);
    }

    /// <summary>
    /// Reply forwarded to the UI as is; no local state changes.
    /// </summary>
    private void ProcHeroSoulLianHun(NetClient.NetEvent netEvent)
    {
        HeroSoulGuardImproveReply hslh = Deserialize<HeroSoulGuardImproveReply>(netEvent, MsgType.HERO_SOUL_GUARD_IMPROVE_REPLY);
        UILogic.GetInstance().SendMsg(UIMsgEnum.HERO_SOUL_GUARD_IMPROVE_REPLY, hslh);
    }

    private void ProcHeroSoulRefresh(NetClient.NetEvent netEvent)
    {
        HeroSoulGuardRefreshReply rs = Deserialize<HeroSoulGuardRefreshReply>(netEvent, MsgType.HERO_SOUL_GUARD_REFRESH_REPLY);
        UILogic.GetInstance().SendMsg(UIMsgEnum.HERO_SOUL_GUARD_REFRESH_REPLY, rs);
    }

    /// <summary>
    /// Equipment syncs and removals both end in SYNC_EQUIP; with no main character they are dropped
    /// with an error.
    /// </summary>
    private void ProcEquipSync(NetClient.NetEvent netEvent )
    {
        EquipSync equipSync = Deserialize<EquipSync>(netEvent, MsgType.EQUIP_SYNC );

        if( Game.GetInstance().home.logicMainChar == null )
        {
            Debug.LogError( "invalid main character." );
            return;
        }

        Game.GetInstance().home.logicMainChar.myEquip.OnSyncEquip( equipSync );

        UILogic.GetInstance().SendMsg( UIMsgEnum.SYNC_EQUIP );
    }

    private void ProcEquipRemove(NetClient.NetEvent netEvent)
    {
        EquipRemove equipRemove = Deserialize<EquipRemove>(netEvent, MsgType.EQUIP_REMOVE);

        if (Game.GetInstance().home.logicMainChar == null)
        {
            Debug.LogError("invalid main character.");
            return;
        }

        Game.GetInstance().home.logicMainChar.myEquip.OnRemoveEquip(equipRemove);

        UILogic.GetInstance().SendMsg(UIMsgEnum.SYNC_EQUIP);
    }

    private void ProcEquipBreakReply(NetClient.NetEvent netEvent)
    {
        EquipBreakReply equipBreakReply = Deserialize<EquipBreakReply>(netEvent, MsgType.EQUIP_BREAK_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.EQUIP_BREAK_REPLY, equipBreakReply);
    }

    private void ProcEquipToCharReply(NetClient.NetEvent netEvent)
    {
        EquipToCharReply equipToCharReply = Deserialize<EquipToCharReply>(netEvent, MsgType.EQUIP_TO_CHAR_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.EQUIP_TO_CHAR_REPLY, equipToCharReply);
    }

    /// <summary>
    /// The unequip reply uses the same EquipToCharReply message as equipping, under its own type
    /// code.
    /// </summary>
    private void ProcEquipUnequipReply(NetClient.NetEvent netEvent)
    {
        EquipToCharReply equipToCharReply = Deserialize<EquipToCharReply>(netEvent, MsgType.EQUIP_UNEQUIP_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.EQUIP_UNEQUIP_REPLY, equipToCharReply);
    }

    private void ProcEquipImproveDuanZaoReply(NetClient.NetEvent netEvent)
    {
        EquipLevelUpReply equipLevelUpReply = Deserialize<EquipLevelUpReply>(netEvent, MsgType.EQUIP_LEVEL_UP_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.EQUIP_IMPROVE_DUAN_ZAO_REPLY, equipLevelUpReply);
    }

    private void ProcEquipImproveFromCharReply(NetClient.NetEvent netEvent)
    {
        EquipLevelUpAllReply equipLevelUpReply = Deserialize<EquipLevelUpAllReply>(netEvent, MsgType.EQUIP_LEVEL_UP_ALL_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.EQUIP_LV_UP_FROM_CHAR_REPLY, equipLevelUpReply);
    }

    private void ProcEquipEvolutionDataReply(NetClient.NetEvent netEvent)
    {
        EquipQueryEvolveInfoReply equipQueryEvolveReply = Deserialize<EquipQueryEvolveInfoReply>(netEvent, MsgType.EQUIP_QUERY_EVOLVE_INFO_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.EQUIP_QUERY_EVOLUTION_DATA_REPLY, equipQueryEvolveReply);
    }

    private void ProcEquipEvolutionReply(NetClient.NetEvent netEvent)
    {
        EquipEvolveReply equipEvolveReply = Deserialize<EquipEvolveReply>(netEvent, MsgType.EQUIP_EVOLVE_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.EQUIP_EVOLUTION_REPLY, equipEvolveReply);
    }

    private void ProCharacterEvolutionReply(NetClient.NetEvent netEvent)
    {
        CharacterEvolveReply characterEvolveReply = Deserialize<CharacterEvolveReply>(netEvent, MsgType.CHARACTER_EVOLVE_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.CHAR_EVOLUTION_REPLY, characterEvolveReply);
    }

    private void ProCharacterQueryEvolutionReply(NetClient.NetEvent netEvent)
    {
        CharacterQueryEvolveReply characterQueryEvolveReply = Deserialize<CharacterQueryEvolveReply>(netEvent, MsgType.CHARACTER_QUERY_EVOLVE_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.CHAR_QUERY_EVOLUTION_DATA_REPLY, characterQueryEvolveReply);
    }

    /// <summary>
    /// Arena data is applied only when a main character exists and its arena is enabled; otherwise
    /// the sync is dropped and the UI gets no message.
    /// </summary>
    private void ProSyncArenaInfo(NetClient.NetEvent netEvent)
    {
        ArenaSync arenaSync = Deserialize<ArenaSync>(netEvent, MsgType.ARENA_SYNC);

        LogicMainChar mainchar = Game.GetInstance().home.logicMainChar;
        if (mainchar != null)
        {
            if (mainchar.IsArenaEnebled())
            {
                mainchar.myArena.Sync(arenaSync);

                UILogic.GetInstance().SendMsg(UIMsgEnum.ARENA_INFO_SYNC, null);
            }
        }

    }
    /// <summary>
    /// Only the stored log count changes; the UI is not told.
    /// </summary>
    private void ProSyncArenaLogCount(NetClient.NetEvent netEvent)
    {
        var logMsg = Deserialize<ArenaRequestLogCount>(netEvent, MsgType.ARENA_REQUEST_LOG_COUNT_REPLY);

        LogicMainChar mainchar = Game.GetInstance().home.logicMainChar;
        if (mainchar != null)
        {
            mainchar.myArena.logCount = logMsg.count;
        }
    }

    private void ProSyncArenaSearchReply(NetClient.NetEvent netEvent)
    {
        var searchMsg = Deserialize<ArenaSearchReply>(netEvent, MsgType.ARENA_SEARCH_REPLY);

        LogicMainChar mainchar = Game.GetInstance().home.logicMainChar;
        if (mainchar != null)
        {
            mainchar.myArena.SyncSearchReply(searchMsg);

            UILogic.GetInstance().SendMsg(UIMsgEnum.ARENA_SEARCH_REPLY, null);
        }
    }
    private void ProSyncArenaFightReply(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<ArenaFightReply>(netEvent, MsgType.ARENA_FIGHT_REPLY);

        LogicMainChar mainchar = Game.GetInstance().home.logicMainChar;
        if (mainchar != null)
        {
            mainchar.myArena.SyncFightReply(msg);
        }
    }


    /// <summary>
    /// Only the name-exists result acts here, showing a tip and hiding the waiting overlay;
    /// RESULT_OK and any other result do nothing in this handler.
    /// </summary>
    private void ProMainCharCreateReply(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<MainCharCreateReply>(netEvent, MsgType.MAIN_CHAR_CREATE_REPLY);

        if (msg.result == MainCharCreateReply.Result.RESULT_OK)
        {
        }
        else if (msg.result == MainCharCreateReply.Result.RESULT_ERROR_NAME_EXIST)
        {
            SUITips.GetInstance().ShowWithMsg(DataMngr.GetText("UITXT_MAIN_CHAR_CREATE_ERROR_NAME"));
            
            SUIWaiting.GetInstance().HideSelf();
        }


    }

    /// <summary>
    /// The rank list goes straight into the arena data with no UI message from this handler.
    /// </summary>
    private void ProArenaRankListSearchReply(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<ArenaViewRankListReply>(netEvent, MsgType.ARENA_VIEW_RANKLIST_REPLY);

        LogicMainChar mainchar = Game.GetInstance().home.logicMainChar;
        mainchar.myArena.ViewRankListReply(msg);

    }

    /// <summary>
    /// The detail reply is stored on the main character and the UI message carries no payload, so
    /// the UI has to read otherDetial.
    /// </summary>
    private void ViewOtherDetialsReply(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<ViewOtherDetailReply>(netEvent, MsgType.VIEW_OTHER_DETAIL_REPLY);
        LogicMainChar mainchar = Game.GetInstance().home.logicMainChar;
        mainchar.otherDetial = msg;
        UILogic.GetInstance().SendMsg(UIMsgEnum.VIEW_OTHER_DETAILS_REPLY);
    }

    private void ViewRankListDetailsReply(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<ArenaViewRankListDetailReply>(netEvent, MsgType.ARENA_VIEW_RANKLIST_DETAIL_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.ARENA_VIEW_RANK_DETAILS_REPLY, msg);
    }

    /// <summary>
    /// A sync of type REQUEST_CONTROL clears all pieces first, so it replaces the set; any other
    /// type merges, updating or adding the listed pieces.
    /// </summary>
    private void ProcSyncPiece(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<PieceSync>(netEvent, MsgType.PIECE_SYNC);
        LogicMainChar mainchar = Game.GetInstance().home.logicMainChar;

        if (msg.type == PieceSync.SYNCTYPE.PIECE_SYNCTYPE_REQUEST_CONTROL)
        {
            mainchar.myPiece.ClearPiece();
        }

        foreach (var info in msg.pieces)
        {
            mainchar.myPiece.UpdatePiece(info.prototypeID, info.composeNum, info.cdLasttime, info.parts);
        }

        UILogic.GetInstance().SendMsg(UIMsgEnum.PIECE_SYNC, msg);
    }

    /// <summary>
    /// Logs are added one by one and existing logs are not cleared.
    /// </summary>
    private void ProcSyncPieceLog(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<PieceLogSync>(netEvent, MsgType.PIECE_LOG_SYNC);
        LogicMainChar mainchar = Game.GetInstance().home.logicMainChar;

        foreach (var info in msg.logs)
        {
            mainchar.myPiece.AddPieceLog(info.logid, info.prototypeID, info.pos, info.attackerName,
                info.attackerLv, info.bfresult, info.dropresult, info.timestamp, info.replayID, info.isread);
        }

        UILogic.GetInstance().SendMsg(UIMsgEnum.PIECE_LOG_SYNC, msg);
    }

    /// <summary>
    /// The opponent list is cleared first, so each enemy sync replaces the full list.
    /// </summary>
    private void ProcSyncPieceEnemy(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<PieceEnemySync>(netEvent, MsgType.PIECE_ENEMY_SYNC);
        LogicMainChar mainchar = Game.GetInstance().home.logicMainChar;

        mainchar.myPiece.ClearPieceOpponent();
        foreach (var enemyInfo in msg.enemies)
        {
            mainchar.myPiece.AddPieceOpponent(enemyInfo);
        }

        UILogic.GetInstance().SendMsg(UIMsgEnum.PIECE_ENEMY_REPLY, msg);
    }

    /// <summary>
    /// The fight result is stored before the UI is told, so the UI can read it from myPiece or from
    /// the message.
    /// </summary>
    private void ProcPieceFightResult(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<PieceFightResult>(netEvent, MsgType.PIECE_FIGHT_RESULT);
        var mainchar = Game.GetInstance().home.logicMainChar;
        mainchar.myPiece.setPieceResult(msg);

        UILogic.GetInstance().SendMsg(UIMsgEnum.PIECE_FIGHT_REPLY, msg);
    }

    private void ProcPieceComposeResult(NetClient.NetEvent netEvent)
    {
        PieceComposeResult msg = Deserialize<PieceComposeResult>(netEvent, MsgType.PIECE_COMPOSE_RESULT);

        UILogic.GetInstance().SendMsg(UIMsgEnum.PIECE_COMPOSE_REPLY, msg);
    }

    private void ProcPieceDelete(NetClient.NetEvent netEvent)
    {
        PieceRemove msg = Deserialize<PieceRemove>(netEvent, MsgType.PIECE_REMOVE);

        var mainchar = Game.GetInstance().home.logicMainChar;
        mainchar.myPiece.RemovePiece(msg.prototypeID);

        UILogic.GetInstance().SendMsg(UIMsgEnum.PIECE_DELETE, msg);
    }

    /// <summary>
    /// Unread and total log counts are set, with no UI message.
    /// </summary>
    private void ProcPieceLogCountSync(NetClient.NetEvent netEvent)
    {
        PieceLogCountSync msg = Deserialize<PieceLogCountSync>(netEvent, MsgType.PIECE_LOG_COUNT_SYNC);
        var mainchar = Game.GetInstance().home.logicMainChar;
        mainchar.myPiece.SetPieceLogUnreadCount(msg.unreadCount);
        mainchar.myPiece.SetPieceLogCount(msg.totalCount);
    }

    private void ProcRequestArenaLogReply(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<ArenaRequestLogListReply>(netEvent, MsgType.ARENA_REQUEST_LOG_LIST_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.ARENA_REQUEST_LOG_REPLY, msg);
    }

    private void ProcRequestReplayReply(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<RequestReplayReply>(netEvent, MsgType.REQUEST_REPLAY_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.REQUEST_REPLAY_REPLY, msg);
    }

    /// <summary>
    /// The reward data is stored and the new level is reported to platform statistics.
    /// </summary>
    private void ProcLevelUpReward(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<LevUpRewardNotice>(netEvent, MsgType.LEV_UP_REWARD_NOTICE);
        var mainchar = Game.GetInstance().home.logicMainChar;

        mainchar.myLevelupReward.OnSyncLevelUpReward(msg);

        PlatformMngr.GetInstance().LevelUpStatistic(msg.level);
    }

    private void ProcDayRewardSync(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<DayRewardSync>(netEvent, MsgType.DAY_REWARD_SYNC);
        Game.GetInstance().home.logicMainChar.myLoginReward.OnSyncLoginReward(msg.prototypeID, msg.isTook);
        UILogic.GetInstance().SendMsg(UIMsgEnum.ACTIVITY_DAY_REWARD_SYNC, msg);
    }

    /// <summary>
    /// A FLUSH sync clears all guide progress before the listed group and guide pairs are set;
    /// other sync types only add or overwrite pairs.
    /// </summary>
    private void ProcUserGuideSync(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<SyncUserGuide>(netEvent, MsgType.SYNC_USER_GUIDE);

        var mainchar = Game.GetInstance().home.logicMainChar;
        if (msg.type == SyncUserGuide.SYNCTYPE.GUIDE_SYNCTYPE_FLUSH)
        {
            mainchar.myGuide.ClearGuide();
        }

        foreach (var info in msg.guides)
        {
            mainchar.myGuide.SetGuide(info.groupID, info.guideID);
        }
    }

    /// <summary>
    /// Each tip in the message is passed on in order.
    /// </summary>
    private void ProcUserUnreadTip(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<UpdateUnreadTip>(netEvent, MsgType.SYNC_USER_UNREAD_TIP);

        for (int i = 0; i < msg.unreadTip.Count; i++)
        {
            Game.GetInstance().home.logicMainChar.myUnreadTip.SyncServerTips(msg.unreadTip[i]);
        }
    }

    /// <summary>
    /// Purchase counts are replaced in full, and only then is the query for on-sale items
    /// triggered, so the counts are in place first.
    /// </summary>
    private void ProcShopRecord(NetClient.NetEvent netEvent) 
    {
        var msg = Deserialize<ShopRecordInfoSync>(netEvent, MsgType.SHOP_RECORD_SYNC);
        
        Game.GetInstance().home.logicMainChar.myShop.ClearPurchasedItem();
        foreach (var item in msg.items)
        {
            Game.GetInstance().home.logicMainChar.myShop.SetPurchasedItem(item.shopprotoid, item.purchasedcount);
        }

        UILogic.GetInstance().QueryOnSaleItem();
    }

    /// <summary>
    /// All on-sale entries are set before BuildOnSaleItem runs, and the UI is told only after the
    /// build.
    /// </summary>
    private void ProcShopOnSaleInfo(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<ShopInfoSync>(netEvent, MsgType.SHOP_INFO_SYNC);

        Game.GetInstance().home.logicMainChar.myShop.ClearOnSaleItem();
        foreach (var item in msg.items)
        {
            Game.GetInstance().home.logicMainChar.myShop.SetOnSaleItem(item.shopprotoid, item.price, item.tagtype);
        }
        Game.GetInstance().home.logicMainChar.myShop.BuildOnSaleItem();
        UILogic.GetInstance().SendMsg(UIMsgEnum.SHOP_ONSALE_RESULT);

    }
    /// <summary>
    /// The purchase count is updated before the two UI messages: the buy result first, then a shop
    /// refresh so the on-sale view shows the new count.
    /// </summary>
    private void ProcShopBuyResult(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<ShopBuyResult>(netEvent, MsgType.SHOP_BUY_RESULT);

        Game.GetInstance().home.logicMainChar.myShop.OnShopBuyReturn(msg.shopprotoid, msg.purchasedcount);

        UILogic.GetInstance().SendMsg(UIMsgEnum.SHOP_BUY_RESULT, msg);

        UILogic.GetInstance().SendMsg(UIMsgEnum.SHOP_ONSALE_RESULT);
    }

    private void ProcShopMerchantItemSync(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<ShopMerchantItemSync>(netEvent, MsgType.SHOP_MERCHANT_ITEM_SYNC);

        Game.GetInstance().home.logicMainChar.myShop.OnMerchantItemSync(msg);

        UILogic.GetInstance().SendMsg(UIMsgEnum.SHOP_MERCHANT_SYNC, msg);
    }

    private void ProcShopMerchantRefreshResult(NetClient.NetEvent netEvent)
    {
        UILogic.GetInstance().SendMsg(UIMsgEnum.SHOP_MERCHANT_REFRESH_RESULT);
    }

    /// <summary>
    /// One quest's count and reward flag are updated and the list is re-sorted; no UI message is
    /// sent.
    /// </summary>
    private void ProcDailyQuestUpdate(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<DailyQuestCell>(netEvent, MsgType.DAILY_QUEST_UPDATE);

        Game.GetInstance().home.logicMainChar.myDailyQuest.OnQuestUpdate(msg.questID, msg.count, msg.isgain);
        Game.GetInstance().home.logicMainChar.myDailyQuest.SortList();
    }
    /// <summary>
    /// The quest list is cleared and rebuilt before the server's entries are applied, so quests
    /// absent from the message keep their rebuilt initial state; one sort runs after all updates.
    /// </summary>
    private void ProcDailyQuestSync(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<DailyQuestSync>(netEvent, MsgType.DAILY_QUEST_SYNC);

        Game.GetInstance().home.logicMainChar.myDailyQuest.Clear();
        Game.GetInstance().home.logicMainChar.myDailyQuest.BuildQuestList();

        foreach (var msgQuest in msg.quests)
        {
            Game.GetInstance().home.logicMainChar.myDailyQuest.OnQuestUpdate(msgQuest.questID, msgQuest.count, msgQuest.isgain);
        }
        Game.GetInstance().home.logicMainChar.myDailyQuest.SortList();
    }
    private void ProcDailyQuestReward(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<DailyQuestRewardResult>(netEvent, MsgType.DAILY_QUEST_REWARD_RESULT);

        Game.GetInstance().home.logicMainChar.myDailyQuest.OnQuestGainReward(msg.questid);
        
        Game.GetInstance().home.logicMainChar.myDailyQuest.SortList();

        UILogic.GetInstance().SendMsg(UIMsgEnum.DAILY_TASK_REWARD_RECEIVE_REPLY, msg);
    }

    /// <summary>
    /// Same pattern as the daily quests: a single update then sort, or a full sync that clears,
    /// rebuilds, applies and sorts once.
    /// </summary>
    private void ProcAchievementUpdate(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<AchievementCell>(netEvent, MsgType.ACHIEVEMENT_UPDATE);

        Game.GetInstance().home.logicMainChar.myAchievement.OnAchievementUpdate(msg.achievetype, msg.count, msg.gaincount);

        Game.GetInstance().home.logicMainChar.myAchievement.SortList();
    }
    private void ProcAchievementSync(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<AchievementSync>(netEvent, MsgType.ACHIEVEMENT_SYNC);

        Game.GetInstance().home.logicMainChar.myAchievement.Clear();
        Game.GetInstance().home.logicMainChar.myAchievement.BuildAchievementList();

        foreach (var t in msg.achievements)
        {
            Game.GetInstance().home.logicMainChar.myAchievement.OnAchievementUpdate(t.achievetype, t.count, t.gaincount);
        }

        Game.GetInstance().home.logicMainChar.myAchievement.SortList();
    }
    /// <summary>
    /// The reward is recorded and the list sorted before the UI is told; a reward of type
    /// QUEST_USER_LEVEL also sends the level-rush activity message with the same payload.
    /// </summary>
    private void ProcAchievementReward(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<AchievementRewardResult>(netEvent, MsgType.ACHIEVEMENT_REWARD_RESULT);

        Game.GetInstance().home.logicMainChar.myAchievement.OnAchievementGainReward(msg.type, msg.count);

        Game.GetInstance().home.logicMainChar.myAchievement.SortList();

        UILogic.GetInstance().SendMsg(UIMsgEnum.ACHIEVEMENT_REWARD_RECEIVE_REPLY, msg);

        if (msg.type == LogicDef.QUEST_USER_LEVEL)
        {
            UILogic.GetInstance().SendMsg(UIMsgEnum.ACTIVITY_LEVEL_RUSH_REWARD_REPLY, msg);
        }
    }

    /// <summary>
    /// Rescue count, reward ID and next-rescue value are stored with no UI message.
    /// </summary>
    private void ProcGirlProtectSync(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<GirlProtectSync>(netEvent, MsgType.GIRL_PROTECT_SYNC);

        Game.GetInstance().home.logicMainChar.myGirl.UpdateRescueInfo(msg.rescuecount, msg.rewardID, msg.rescuenext);
    }

    /// <summary>
    /// Gifts are cleared before the listed ones are added, so each sync replaces the gift list.
    /// </summary>
    private void ProcGirlGiftSync(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<GirlGiftSync>(netEvent, MsgType.GIRL_GIFT_SYNC);

        Game.GetInstance().home.logicMainChar.myGirl.ClearGirlGift();

        foreach(var info in msg.girls)
        {
            Game.GetInstance().home.logicMainChar.myGirl.AddGirlGift(info.giftID, info.girlID, info.rewarddate);
        }

        UILogic.GetInstance().SendMsg(UIMsgEnum.GIRL_GIFT_SYNC_REPLY);
    }

    private void ProcGirlGiftCountSync(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<GirlGiftCountSync>(netEvent, MsgType.GIRL_GIFT_COUNT_SYNC);

        Game.GetInstance().home.logicMainChar.myGirl.SetGiftCount(msg.count);
    }

    private void ProcGirlProtectResult(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<GirlProtectResult>(netEvent, MsgType.GIRL_PROTECT_RESULT);
        Game.GetInstance().home.logicMainChar.myGirl.SetFightResult(msg);
        UILogic.GetInstance().SendMsg(UIMsgEnum.GIRL_RESCUE_FIGHT_REPLY, msg);
    }

    private void ProcProtectRewardResult(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<GirlProtectRewardResult>(netEvent, MsgType.GIRL_PROTECT_REWARD_RESULT);
        UILogic.GetInstance().SendMsg(UIMsgEnum.GIRL_RESCUE_GAIN_REPLY, msg);
    }

    /// <summary>
    /// The server's result is handed to RemoveGift and then overwritten with the index it returns,
    /// so the UI receives that index in msg.result rather than the server's value.
    /// </summary>
    private void ProcGirlGiftGainResult(NetClient.NetEvent netEvent)
    {
        var msg = Deserialize<GirGiftGainResult>(netEvent, MsgType.GIRL_GIFT_GAIN_RESULT);

        int giftindex = Game.GetInstance().home.logicMainChar.myGirl.RemoveGift(msg.result);

        msg.result = giftindex;

        UILogic.GetInstance().SendMsg(UIMsgEnum.GIRL_GIFT_GAIN_REPLY, msg);
    }

    private void ProcChargeOrderPrepareResult(NetClient.NetEvent netEvent)
    {
        ChargeOrderPrepareReply msg = Deserialize<ChargeOrderPrepareReply>(netEvent, MsgType.CHARGE_ORDER_PREPARE_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.CHARGE_ORDER_PREPARE_REPLY, msg);
    }

    /// <summary>
    /// Mail sync: when the server's lastMailID differs from the stored one, stored mail is cleared
    /// and the new ID kept; every mail in the message is inserted, the list sorted, and the UI told
    /// only if the highest mailID in the message equals lastMailID.
    /// </summary>
    private void ProcMailUpdate(NetClient.NetEvent netEvent)
    {
        MailUpdateSync msg = Deserialize<MailUpdateSync>(netEvent, MsgType.MAIL_UPDATE_SYNC);

        MyMail myMail = Game.GetInstance().home.logicMainChar.myMail;

        if (msg.lastMailID != myMail.GetLastMailID())
        {
            myMail.ClearMail();
            myMail.SetLastMailID(msg.lastMailID);
        }

        // The largest ID starts at -1, so a message with no mail notifies the UI only if
        // lastMailID is also -1.
        int mailidCountInMsg = -1;
        for (int i = 0; i < msg.mails.Count; ++i )
        {
            myMail.InsertMail(msg.mails[i]);
            if (msg.mails[i].mailID > mailidCountInMsg)
            {
                mailidCountInMsg = msg.mails[i].mailID;
            }
        }

        myMail.SortMail();



        // For example lastMailID 20 with mails 18, 19, 20 notifies the UI, while mails 5 to 10 in
        // the same message do not.
        if (mailidCountInMsg == msg.lastMailID)
        {
            // 标记邮件界面提示
            UILogic.GetInstance().SendMsg(UIMsgEnum.MAIL_UPDATE, msg);
        }
    }

    private void ProcMailDelete(NetClient.NetEvent netEvent)
    {
        MailDeleteSync msg = Deserialize<MailDeleteSync>(netEvent, MsgType.MAIL_DELETE_SYNC);

        // The mail is deleted locally before the UI is told.
        Game.GetInstance().home.logicMainChar.myMail.DeleteMail(msg.mailID);
        UILogic.GetInstance().SendMsg(UIMsgEnum.MAIL_DELETE, msg);
    }

    private void ProcMailGetAttachment(NetClient.NetEvent netEvent)
    {
        MailGetAttachmentResult msg = Deserialize<MailGetAttachmentResult>(netEvent, MsgType.MAIL_GET_ATTACHMENT_RESULT);

        UILogic.GetInstance().SendMsg(UIMsgEnum.MAIL_GAIN_ATTACHMENT, msg);
    }

    /// <summary>
    /// Activity data and activity records are passed to the activity data with no UI message.
    /// </summary>
    private void ProcActivitySync(NetClient.NetEvent netEvent)
    {
        ActivitySync activities = Deserialize<ActivitySync>(netEvent, MsgType.ACTIVITY_SYNC);
        Game.GetInstance().home.logicMainChar.myActivity.OnServerActivitySync(activities);
    }
    private void ProcActivityRecordSync(NetClient.NetEvent netEvent)
    {
        ActivityRecordGroup msg = Deserialize<ActivityRecordGroup>(netEvent, MsgType.ACTIVITY_RECORD_SYNC);
        Game.GetInstance().home.logicMainChar.myActivity.OnActivityRecordSync(msg);
    }

    /// <summary>
    /// Talent points and shapes are stored with no UI message; buy, level-up, activate and change
    /// replies go only to the UI.
    /// </summary>
    private void ProcTalentPointSync(NetClient.NetEvent netEvent)
    {
        TalentPointSync sv = Deserialize<TalentPointSync>(netEvent, MsgType.TALENT_POINT_SYNC);

        Game.GetInstance().home.logicMainChar.myTalent.OnMsgSyncTalentPoint(sv);
    }

    private void ProcTalentPointBuyReply(NetClient.NetEvent netEvent)
    {
        TalentBuyPointReply sv = Deserialize<TalentBuyPointReply>(netEvent, MsgType.TALENT_BUY_POINT_REPLY);
        UILogic.GetInstance().SendMsg(UIMsgEnum.TALENT_BUY_REPLY, sv);
    }

    private void ProcTalentLevelUpReply(NetClient.NetEvent netEvent)
    {
        TalentLevelUpReply sv = Deserialize<TalentLevelUpReply>(netEvent, MsgType.TALENT_LEVEL_UP_REPLY);
        UILogic.GetInstance().SendMsg(UIMsgEnum.TALENT_LEVEL_UP_REPLY, sv);
    }

    private void ProcShapeSync(NetClient.NetEvent netEvent)
    {
        ShapeSync sv = Deserialize<ShapeSync>(netEvent, MsgType.SHAPE_SYNC);

        Game.GetInstance().home.logicMainChar.myTalent.OnMsgSyncShape(sv);
    }

    private void ProcShapeActive(NetClient.NetEvent netEvent)
    {
        UILogic.GetInstance().SendMsg(UIMsgEnum.SHAPE_ACTIVE_REPLY);
    }

    private void ProcShapeChange(NetClient.NetEvent netEvent)
    {
        UILogic.GetInstance().SendMsg(UIMsgEnum.SHAPE_CHANGE_REPLY);
    }
    private void ProcDailyFoodEat(NetClient.NetEvent netEvent)
    {
        DailyFoodEatReply msg = Deserialize<DailyFoodEatReply>(netEvent, MsgType.DAILY_FOOD_EAT_REPLY);

        UILogic.GetInstance().SendMsg(UIMsgEnum.EAT_FOOD_REPLY, msg);
    }

    /// <summary>
    /// The login notice is stored with no UI message.
    /// </summary>
    private void ProcNoticeGet(NetClient.NetEvent netEvent)
    {
        LoginNotice notice = Deserialize<LoginNotice>(netEvent, MsgType.LOGIN_NOTICE);

        Game.GetInstance().home.logicMainChar.myNotice.OnSycnNotice(notice);
    }
    private void ProcKitOut(NetClient.NetEvent netEvent)
    {
        KickOut reason = Deserialize<KickOut>(netEvent, MsgType.KICK_OUT);

        //被服务器踢下线了，此时会断开
        RunParam.GetInstance().needReconnect = false;
        // The kick message is set up before it is shown, and needReconnect was cleared before
        // Fini, so any later DISCONNECT event is not followed by a reconnect; Fini also ends the
        // running Update loop.
        SUIKickOutMsg.GetInstance().SetMsgType(reason.cause);
        SUIKickOutMsg.GetInstance().ShowSelf();


        Fini();

    }

    private void ProcArenaTakeReward(NetClient.NetEvent netEvent)
    {
        ArenaTakeRewardReply sv = Deserialize<ArenaTakeRewardReply>(netEvent, MsgType.ARENA_TAKE_REWARD_REPLY);
        UILogic.GetInstance().SendMsg(UIMsgEnum.ARENA_TAKE_REWARD_REPLY, sv);
    }

    /// <summary>
    /// The marquee data is updated and then the marquee is asked to check whether to show.
    /// </summary>
    private void ProcScrollMsg(NetClient.NetEvent netEvent)
    {
        ScrollMsg sv = Deserialize<ScrollMsg>(netEvent, MsgType.SCROLL_MSG);

        Game.GetInstance().home.logicMainChar.myMarquee.OnSycnMarquee(sv);

        SUIMarquee.GetInstance().checkShow();
    }

    /// <summary>
    /// Each Babel message first updates the Babel data and then sends the UI message, so the UI
    /// sees the new state.
    /// </summary>
    private void ProcBabelSync(NetClient.NetEvent netEvent)
    {
        var sv = Deserialize<BabelSync>(netEvent, MsgType.BABEL_SYNC);
        Game.GetInstance().home.logicMainChar.myBabel.OnServerSync(sv);
        UILogic.GetInstance().SendMsg(UIMsgEnum.BABEL_UI_SYNC, sv);
    }

    private void ProcBabelFightResult(NetClient.NetEvent netEvent)
    {
        var sv = Deserialize<BabelFightResult>(netEvent, MsgType.BABEL_FIGHT_RESULT);
        Game.GetInstance().home.logicMainChar.myBabel.OnBabelFightReturn(sv);
        UILogic.GetInstance().SendMsg(UIMsgEnum.BABEL_UI_FIGHT_RESULT, sv);
    }

    private void ProcBabelLevelRewardResult(NetClient.NetEvent netEvent)
    {
        var sv = Deserialize<BabelLevelRewardResult>(netEvent, MsgType.BABEL_LEVEL_REWARD_RESULT);

        Game.GetInstance().home.logicMainChar.myBabel.OnBabelLevelRewardReturn(sv);

        UILogic.GetInstance().SendMsg(UIMsgEnum.BABEL_UI_LEVEL_REWARD_RESULT,sv);
    }

    private void ProcBabelScoreRewardResult(NetClient.NetEvent netEvent)
    {
        var sv = Deserialize<BabelScoreRewardResult>(netEvent, MsgType.BABEL_SCORE_REWARD_RESULT);
        

        Game.GetInstance().home.logicMainChar.myBabel.OnBabelScoreRewardReturn( sv );
        UILogic.GetInstance().SendMsg(UIMsgEnum.BABEL_UI_SCORE_REWARD_RESULT, sv);
    }

    /// <summary>
    /// No payload is read for the reset result; only the UI is told.
    /// </summary>
    private void ProcBabelResetResult(NetClient.NetEvent netEvent)
    {
        UILogic.GetInstance().SendMsg(UIMsgEnum.BABEL_UI_RESET_RESULT);
    }

    private void ProcBabelLadderSync(NetClient.NetEvent netEvent)
    {
        var sv = Deserialize<BabelLadderSync>(netEvent, MsgType.BABEL_LADDER_SYNC);

        Game.GetInstance().home.logicMainChar.myBabel.OnBabelLadderSync(sv);
        UILogic.GetInstance().SendMsg(UIMsgEnum.BABEL_UI_LADDER_SYNC);
    }

    /// <summary>
    /// Collections are synced in full here and single entries changed by COLLECTION_UPDATE; neither
    /// sends a UI message.
    /// </summary>
    private void ProcCollectionSync(NetClient.NetEvent netEvent) {
        var sv = Deserialize<CollectionSync>(netEvent, MsgType.COLLECTION_SYNC);

        Game.GetInstance().home.logicMainChar.myCollection.SyncCollections(sv);
    }
    
    private void ProcCollectionUpdate(NetClient.NetEvent netEvent) {
        var sv = Deserialize<CollectionUpdate>(netEvent, MsgType.COLLECTION_UPDATE);
        
        Game.GetInstance().home.logicMainChar.myCollection.UpdateCollect(sv.type, sv.prototypeID);
    }

    /// <summary>
    /// Month, take count and last sign time are stored before the UI message, and the take reply
    /// updates the same data before its own UI message.
    /// </summary>
    private void ProcSignRewardSync(NetClient.NetEvent netEvent) {
        var sv = Deserialize<SignRewardSync>(netEvent, MsgType.SIGN_REWARD_SYNC);
        
        Game.GetInstance().home.logicMainChar.mySignReward.OnSyncSignReward(sv.month, sv.takeTimes, sv.lastSignTime);
        UILogic.GetInstance().SendMsg(UIMsgEnum.SIGN_SYNC);
    }
    
    private void ProcSignRewardReply(NetClient.NetEvent netEvent) {
        var sv = Deserialize<SignRewardReply>(netEvent, MsgType.SIGN_REWARD_REPLY);

        Game.GetInstance().home.logicMainChar.mySignReward.OnReplySignReward(sv.takeTimes, sv.lastSignTime);
        UILogic.GetInstance().SendMsg(UIMsgEnum.SIGN_TAKE_REPLY, sv);
    }

}
