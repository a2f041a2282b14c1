/*
 * UILogic is the single entry point the UI calls to turn a player action into either a server
 * request or a change of the shared battle and game state. Most methods fill one protocol message
 * from their arguments and pass it to NetMsg's net.SendData with the matching CmdType, without
 * waiting for a reply. The battle and replay starters write battle type, level id, battle index,
 * character roster and replay settings onto Game's battle object, and the replay starters then
 * switch to LEVEL_LOAD. A few fight requests take a CharLevInfo snapshot before sending. SendMsg
 * passes UI messages to the Subject base's Notify, and Update runs ApplyNotify.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Elvaro.Proto;

class UILogic : Subject {
    public UILogic() {}
    /// <summary>
    /// Static initialisation builds the one instance that GetInstance hands out. The public
    /// constructor can still make other instances, but only this one is reached through
    /// GetInstance.
    /// </summary>
    private static UILogic _this = new UILogic();

    /// <summary>
    /// Reports the current level, battle index and the characters placed on the current battle's
    /// grid to the server. Only grids that are placeable and hold a character become CellInfo
    /// entries, so an empty formation sends a message with no cells.
    /// </summary>
    public void StartBattle() {
        var msg = new BattleStart();
        msg.missionID = Game.GetInstance().battle.curLevelId;
        msg.BattleIndex = Game.GetInstance().battle.curBattleIdx;

        List<BattlefieldGrid> gridCells = Game.GetInstance().battle.battlefield.GetCellGrid(Game.GetInstance().battle.curBattleIdx);
        // Walks the cell grid of the current battle. The grid's own idx is used to find the
        // character, while the loop position gi is what gets sent.
        for (int gi = 0; gi < gridCells.Count; gi++) {
            BattlefieldGrid grid = gridCells[gi];
            if (!grid.placeable) continue;
            Character c = Game.GetInstance().battle.GetCharByCellAndGridIdx(Game.GetInstance().battle.curBattleIdx, grid.idx);
            if (c == null) continue;
            BattleStart.CellInfo cInfo = new BattleStart.CellInfo();
            // The sent index is the list position, not grid.idx. For example, if the list is [idx
            // 3 non-placeable, idx 5 placeable with a character], the character is found with idx
            // 5 and sent with index 1.
            cInfo.index = gi;
            cInfo.instanceID = c.instId;
            msg.cells.Add(cInfo);
        }

        NetMsg.GetInstance().net.SendData<BattleStart>(CmdType.BATTLE_START, msg);
    }

    /// <summary>
    /// Tells the server the current mission is cancelled and goes straight to the home scene
    /// without waiting for a reply. ToHomeScene clears missionOver, switches to HOME and unloads
    /// the battle.
    /// </summary>
    public void GiveUpBattle() {
        var msg = new MissionCancel();
        msg.missionID = Game.GetInstance().battle.curLevelId;

        NetMsg.GetInstance().net.SendData<MissionCancel>(CmdType.MISSION_CANCEL, msg);

        // Calls through the singleton rather than this, so the home transition always runs on the
        // shared instance.
        GetInstance().ToHomeScene();
    }

    /// <summary>
    /// Plays the skip animation of either the intro or the outro of the current battle, chosen by
    /// isIntroAnim. It reads the names from the mission's battlefield template at curBattleIdx and
    /// the music names from battleInfo.
    /// </summary>
    public void SkipStory(bool isIntroAnim) {
        MissionTable.Template mTemplate = DataMngr.GetMissionTemplate(Game.GetInstance().battle.curLevelId);
        // The guard stops a missing battlefield list or an index at or past the list's end from
        // throwing on the lookup below. It logs level.index and plays nothing. For example, with 2
        // battlefields and curBattleIdx 2, the error log shows "invalid battle idx: <level>.2".
        if (mTemplate.bfList == null || Game.GetInstance().battle.curBattleIdx >= mTemplate.bfList.Count) {
            UnityEngine.Debug.LogError("invalid battle idx: " + Game.GetInstance().battle.curLevelId + "." + Game.GetInstance().battle.curBattleIdx);
            return;
        }
        BattleFieldTable.Template bfTemplate = mTemplate.bfList[Game.GetInstance().battle.curBattleIdx];
        if (isIntroAnim) {
            // A non-empty skip animation is played in place of the running cutscene. Music starts
            // only when its name is also non-empty, and it is played at movieBG priority. An empty
            // animation name just stops the cutscene animation and leaves the music as it is.
            if (bfTemplate.introSkipAnim != string.Empty) {
                Game.GetInstance().battle.cutscene.anim.Play(bfTemplate.introSkipAnim);
                if (!string.IsNullOrEmpty(Game.GetInstance().battle.battleInfo.introSkipMusicName)) {
                    Game.GetInstance().battle.musicPlayer.Play(Game.GetInstance().battle.battleInfo.introSkipMusicName, MusicPlayer.MusicPriority.movieBG);
                }
            } else {
                Game.GetInstance().battle.cutscene.anim.Stop();
            }
        } else {
            // Mirrors the intro branch, using the outro animation and outro music fields.
            if (bfTemplate.outroSkipAnim != string.Empty) {
                Game.GetInstance().battle.cutscene.anim.Play(bfTemplate.outroSkipAnim);
                if (!string.IsNullOrEmpty(Game.GetInstance().battle.battleInfo.outroSkipMusicName)) {
                    Game.GetInstance().battle.musicPlayer.Play(Game.GetInstance().battle.battleInfo.outroSkipMusicName, MusicPlayer.MusicPriority.movieBG);
                }
            } else {
                Game.GetInstance().battle.cutscene.anim.Stop();
            }
        }
    }

    public void SkipBattleReplay() {
        Game.GetInstance().battle.replay.Stop();
    }

    /// <summary>
    /// Shows or hides every character's name board, then always disables the boards of characters
    /// in the "death" group. Because this runs after ShowCharNameBoard, dead characters end with
    /// their boards off even when isShow is true. A null group is skipped.
    /// </summary>
    public void NameBoardControl( bool isShow ) {
        Game.GetInstance().battle.ShowCharNameBoard(isShow);
        LinkedList<Character> charGrop = Game.GetInstance().battle.GetCharGroupByTag("death");
        if (charGrop != null) {
            foreach (var c in charGrop){
                c.uiNameBoard.Enable(false);
            }
        }
    }

    /// <summary>
    /// Maps the UI speed to a base time scale: VERY_FAST gives 2.0, FAST gives 1.5, and any other
    /// value, including normal, gives 1. Each branch sets timeScaleBase before calling ScaleTime,
    /// so ScaleTime works from the new base.
    /// </summary>
    public void ReplaySpeedControl( UI_BATTLE_SPEED speed_ ) {
        if (speed_ == UI_BATTLE_SPEED.VERY_FAST) {
            Game.GetInstance().battle.scene.timeScaleBase = 2.0f;
            Game.GetInstance().battle.scene.ScaleTime();
        }else if( speed_ == UI_BATTLE_SPEED.FAST) {
            Game.GetInstance().battle.scene.timeScaleBase = 1.5f;
            Game.GetInstance().battle.scene.ScaleTime();
        }else {
            Game.GetInstance().battle.scene.timeScaleBase = 1;
            Game.GetInstance().battle.scene.ScaleTime();
        }
    }

    public void QuitGame() {
        Game.GetInstance().Quit();
    }

    /// <summary>
    /// Applies the run parameters and then either connects to the server or, outside normal run
    /// mode, syncs local test data and goes directly to HOME. In that local path ip_, port_,
    /// userName_, sessionID_ and platform_ are not used.
    /// </summary>
    public void Login(string runMode_, string ip_, string port_, string userName_, string sessionID_, string rep_, Platform platform_) {
        int run_mode;
        // A runMode_ that does not parse leaves the existing runMode in place. This runs before
        // the IsInRunMode check below, so the parsed value picks the branch.
        if (int.TryParse(runMode_, out run_mode )) { Game.GetInstance().runMode = run_mode; }

        // An empty rep_ leaves RunParam.rep unchanged.
        if (rep_ != string.Empty) RunParam.GetInstance().rep = rep_;

        // The port falls back to 5000 when port_ is not a valid int. For example, "7001" gives
        // 7001, while "" or "abc" gives 5000.
        int port = 5000;
        int port_temp;
        if (int.TryParse(port_, out port_temp)) {
            port = port_temp;
        }

        if (Game.GetInstance().IsInRunMode(Game.RUN_MODE_NORMAL)) {
            NetMsg.GetInstance().Conn(ip_, port, userName_, sessionID_, platform_);
        } else {
            LocalTest.GetInstance().LogicSync();
            Game.GetInstance().ChangeState((int)GameStateEnum.HOME);
        }
    }

    /// <summary>
    /// Prepares a story level battle on the client and then asks the server to start the mission.
    /// The formation's characters become own-side battle characters, all with cellIdx 0 and with
    /// their formation cell as gridIdx. The state is not changed here; EnterLevel does that
    /// separately.
    /// </summary>
    public void StartLevel(int levelId) {
        Game.GetInstance().battle.type = BattleTypeEnum.LEVEL;
        Game.GetInstance().battle.curLevelId = levelId;
        Game.GetInstance().battle.curBattleIdx = 0;

        // Clearing first means characters from any earlier battle or replay do not stay in the
        // roster.
        Game.GetInstance().battle.ClearChar();

        List<FormationChar> list = Game.GetInstance().home.logicMainChar.formationCharList;

        foreach (var fc in list) {
            var c = Game.GetInstance().battle.AddChar(fc.character.prototype);
            c.side = CharSideEnum.OWN_SIDE;
            c.instId = fc.character.instanceID;
            c.cellIdx = 0;
            c.gridIdx = fc.cell;
        }

        // The character level snapshot is taken before MissionStart is sent, the same order used
        // by FightForPiece, DoProtectGirl and DoBabelFightOpponent.
        CharLevInfo.GetInstance().buildSnapshot();

        var msgToSend = new MissionStart();
        msgToSend.missionID = levelId;

        NetMsg.GetInstance().net.SendData<MissionStart>(CmdType.MISSION_START, msgToSend);

        Game.GetInstance().battle.replay.showResult = true;
    }

    /// <summary>
    /// Only switches to LEVEL_LOAD. It is the separate loading step after StartLevel, whereas the
    /// replay starters switch state themselves.
    /// </summary>
    public void EnterLevel () {
        Game.GetInstance().ChangeState((int)GameStateEnum.LEVEL_LOAD);
    }

    /// <summary>
    /// Loads a server-sent arena replay. It hides the waiting indicator, marks the battle as ARENA
    /// with a fixed level id and battle 0, rebuilds the roster from the replay cells, decodes the
    /// replay and switches to LEVEL_LOAD.
    /// </summary>
    public void StartArenaReplay(BattleReplay replay, bool showResult) {
        SUIWaiting.GetInstance().HideSelf();

        Game.GetInstance().battle.type = BattleTypeEnum.ARENA;
        Game.GetInstance().battle.curLevelId = 100000;
        Game.GetInstance().battle.curBattleIdx = 0;

        Game.GetInstance().battle.ClearChar();
        
        foreach (var cellInfo in replay.cells) {
            var c = Game.GetInstance().battle.AddChar(cellInfo.charInfo.prototypeID);
            // The side comes from the cell index alone. Indices 0 to 8 are own side and 9 or more
            // are opponent side, so index 4 gives OWN_SIDE and 9 or 12 give OPPONENT_SIDE.
            c.side = cellInfo.index < 9 ? CharSideEnum.OWN_SIDE : CharSideEnum.OPPONENT_SIDE;
            c.instId = cellInfo.charInfo.instanceID;
            c.cellIdx = 0;
            c.gridIdx = cellInfo.index;

            // An empty name leaves the name board's default text.
            if (cellInfo.charInfo.name != string.Empty) {
                c.uiNameBoard.SetCharName(cellInfo.charInfo.name);
            }
        }

        // Decoding happens after the roster is built and before showResult is set and the state
        // changes, so LEVEL_LOAD starts with both the characters and the decoded replay in place.
        ReplayDecoder.GetInstance().Decode(replay, Game.GetInstance().battle.replay);
        Game.GetInstance().battle.replay.showResult = showResult;

        Game.GetInstance().ChangeState((int)GameStateEnum.LEVEL_LOAD);
    }

    /// <summary>
    /// Same flow as StartArenaReplay with the PIECE type and its own fixed level id. It first
    /// closes the piece formation dialog and the piece duel window if they are present and open,
    /// and hides the piece log. It does not hide the waiting indicator.
    /// </summary>
    public void StartPieceReplay(BattleReplay replay, bool showResult) {
        var buildPieceDialog = Game.GetInstance().uiPiece.GetPieceFormation();
        var pieceDual = Game.GetInstance().uiPiece.GetPieceDual();
        if (buildPieceDialog != null) buildPieceDialog.CloseDialog();
        if (pieceDual != null && pieceDual.IsOpen()) pieceDual.CloseWindow();
        
        var uiPiece = Game.GetInstance().uiPiece;
        if (uiPiece != null) uiPiece.HidePieceLog();

        Game.GetInstance().battle.type = BattleTypeEnum.PIECE;
        Game.GetInstance().battle.curLevelId = 200000;
        Game.GetInstance().battle.curBattleIdx = 0;

        Game.GetInstance().battle.ClearChar();

        foreach (var cellInfo in replay.cells) {
            var c = Game.GetInstance().battle.AddChar(cellInfo.charInfo.prototypeID);
            c.side = cellInfo.index < 9 ? CharSideEnum.OWN_SIDE : CharSideEnum.OPPONENT_SIDE;
            c.instId = cellInfo.charInfo.instanceID;
            c.cellIdx = 0;
            c.gridIdx = cellInfo.index;

            if (cellInfo.charInfo.name != string.Empty) {
                c.uiNameBoard.SetCharName(cellInfo.charInfo.name);
            }
        }

        ReplayDecoder.GetInstance().Decode(replay, Game.GetInstance().battle.replay);
        Game.GetInstance().battle.replay.showResult = showResult;

        Game.GetInstance().ChangeState((int)GameStateEnum.LEVEL_LOAD);
    }
    /// <summary>
    /// Same roster, decode and LEVEL_LOAD flow as StartArenaReplay, with the GIRL type and its own
    /// fixed level id. It closes no windows and does not hide the waiting indicator.
    /// </summary>
    public void StartGirlReplay(BattleReplay replay, bool showResult) {
        Game.GetInstance().battle.type = BattleTypeEnum.GIRL;
        Game.GetInstance().battle.curLevelId = 400000;
        Game.GetInstance().battle.curBattleIdx = 0;

        Game.GetInstance().battle.ClearChar();

        foreach (var cellInfo in replay.cells) {
            var c = Game.GetInstance().battle.AddChar(cellInfo.charInfo.prototypeID);
            c.side = cellInfo.index < 9 ? CharSideEnum.OWN_SIDE : CharSideEnum.OPPONENT_SIDE;
            c.instId = cellInfo.charInfo.instanceID;
            c.cellIdx = 0;
            c.gridIdx = cellInfo.index;

            if (cellInfo.charInfo.name != string.Empty) {
                c.uiNameBoard.SetCharName(cellInfo.charInfo.name);
            }
        }

        ReplayDecoder.GetInstance().Decode(replay, Game.GetInstance().battle.replay);
        Game.GetInstance().battle.replay.showResult = showResult;

        Game.GetInstance().ChangeState((int)GameStateEnum.LEVEL_LOAD);
    }

    /// <summary>
    /// Same flow as StartGirlReplay with the BABEL type and its own fixed level id.
    /// </summary>
    public void StartBabelReplay(BattleReplay replay, bool showResult) {
        Game.GetInstance().battle.type = BattleTypeEnum.BABEL;
        Game.GetInstance().battle.curLevelId = 600000;
        Game.GetInstance().battle.curBattleIdx = 0;

        Game.GetInstance().battle.ClearChar();

        foreach (var cellInfo in replay.cells) {
            var c = Game.GetInstance().battle.AddChar(cellInfo.charInfo.prototypeID);
            c.side = cellInfo.index < 9 ? CharSideEnum.OWN_SIDE : CharSideEnum.OPPONENT_SIDE;
            c.instId = cellInfo.charInfo.instanceID;
            c.cellIdx = 0;
            c.gridIdx = cellInfo.index;

            if (cellInfo.charInfo.name != string.Empty) {
                c.uiNameBoard.SetCharName(cellInfo.charInfo.name);
            }
        }

        ReplayDecoder.GetInstance().Decode(replay, Game.GetInstance().battle.replay);
        Game.GetInstance().battle.replay.showResult = showResult;

        Game.GetInstance().ChangeState((int)GameStateEnum.LEVEL_LOAD);

    }

    /// <summary>
    /// Starts a LOCAL battle whose characters are added by LocalTest.ApplyAddReplayChar rather than
    /// by a BattleReplay. Nothing is decoded here and showResult is false. It uses the same level
    /// id as StartPieceReplay but a different battle type.
    /// </summary>
    public void StartAnimPreviewReplay() {
        Game.GetInstance().battle.type = BattleTypeEnum.LOCAL;
        Game.GetInstance().battle.curLevelId = 200000;
        Game.GetInstance().battle.curBattleIdx = 0;
        
        Game.GetInstance().battle.ClearChar();

        LocalTest.GetInstance().ApplyAddReplayChar();

        Game.GetInstance().battle.replay.showResult = false;

        Game.GetInstance().ChangeState((int)GameStateEnum.LEVEL_LOAD);
    }

    /// <summary>
    /// Same as StartAnimPreviewReplay except for the level id.
    /// </summary>
    public void StartDreamReplay() {
        Game.GetInstance().battle.type = BattleTypeEnum.LOCAL;
        Game.GetInstance().battle.curLevelId = 300000;
        Game.GetInstance().battle.curBattleIdx = 0;

        Game.GetInstance().battle.ClearChar();

        LocalTest.GetInstance().ApplyAddReplayChar();

        Game.GetInstance().battle.replay.showResult = false;

        Game.GetInstance().ChangeState((int)GameStateEnum.LEVEL_LOAD);
    }

    /// <summary>
    /// Asks the server to switch to the given formation. The three formation requests below only
    /// send ids and leave local formation data unchanged.
    /// </summary>
    public void UseFormation (int formationID) {
        var commandChange = new Elvaro.Proto.FormationChange();
        commandChange.prototypeID = formationID;

        NetMsg.GetInstance().net.SendData<Elvaro.Proto.FormationChange>(CmdType.FORMATION_CHANGE, commandChange);
    }

    /// <summary>
    /// upCount is passed through as is, so the number of levels per request is up to the caller.
    /// </summary>
    public void UpgradeFormation(int formationID, int upCount) {
        var commandChange = new Elvaro.Proto.FormationLevelUp();
        commandChange.prototypeID = formationID;
        commandChange.upCount = upCount;

        NetMsg.GetInstance().net.SendData<Elvaro.Proto.FormationLevelUp>(CmdType.FORMATION_LEVEL_UP, commandChange);
    }

    public void ResetFormation(int formationID) {
        var commandChange = new Elvaro.Proto.FormationReset();
        commandChange.prototypeID = formationID;

        NetMsg.GetInstance().net.SendData<Elvaro.Proto.FormationReset>(CmdType.FORMATION_RESET, commandChange);
    }

    /// <summary>
    /// Sends the main character's current formation to the server, one CharInfo per formation entry
    /// with its cell, instance id and leader flag.
    /// </summary>
    public void SetFormationChangeCharcters() {
        var logcMainChar = Game.GetInstance().home.logicMainChar;

        var charsToSend = new Elvaro.Proto.FormationChangeChars();
        
        foreach (var item in logcMainChar.formationCharList) {
            var info = new Elvaro.Proto.FormationChangeChars.CharInfo();
            info.cellIndex = item.cell;
            info.charInstanceID = item.character.instanceID;
            info.isLeader = item.isLeader;

            // The entry whose instance id matches the main character is moved to the front, and
            // the rest keep their order. For example, [A, Main, B] is sent as [Main, A, B].
            if (info.charInstanceID == logcMainChar.character.instanceID){
                charsToSend.charInfos.Insert(0, info);
            } else {
                charsToSend.charInfos.Add(info);
            }
        }

        NetMsg.GetInstance().net.SendData<Elvaro.Proto.FormationChangeChars>(CmdType.FORMATION_CHANGE_CHARACTERS, charsToSend);
    }

    /// <summary>
    /// Leaves a battle for the home scene. missionOver is cleared before the state change, and the
    /// battle is unloaded after it.
    /// </summary>
    public void ToHomeScene() {
        Game.GetInstance().home.logicMainChar.missionOver = null;
        Game.GetInstance().ChangeState((int)GameStateEnum.HOME);
        Game.GetInstance().battle.Unload();
    }

    /// <summary>
    /// The network is shut down first, then the game returns to VERSION_CHECK and unloads its data.
    /// </summary>
    public void ToVersionCheckState() {
        NetMsg.GetInstance().Fini();
        Game.GetInstance().ChangeState((int)GameStateEnum.VERSION_CHECK);
        // Game.Unload covers the whole game's data, while ToHomeScene unloads only the battle.
        Game.GetInstance().Unload();
    }

    /// <summary>
    /// The gacha, hero soul and item requests below only send their ids. Results and local state
    /// changes come later from elsewhere.
    /// </summary>
    public void GachaRequest(int gachaType) {
        var requestMsg = new GachaRequest();
        requestMsg.gachaType = gachaType;

        NetMsg.GetInstance().net.SendData<GachaRequest>(CmdType.GACHA_REQUEST, requestMsg);
    }

    public void HeroSoulRecruitRequest(int soulPID) {
        var requestMsg = new HeroSoulRecruitRequest();
        requestMsg.prototypeID = soulPID;
        NetMsg.GetInstance().net.SendData<HeroSoulRecruitRequest>(CmdType.HERO_SOUL_RECRUIT_REQUEST, requestMsg);
    }

    public void HeroSoulSplitRequest(long charInstanceID) {
        var requestMsg = new HeroSoulSplitRequest();
        requestMsg.charInstanceID = charInstanceID;
        NetMsg.GetInstance().net.SendData<HeroSoulSplitRequest>(CmdType.HERO_SOUL_SPLIT_REQUEST, requestMsg);
    }

    public void HeroSoulBreak(long charInstanceID) {
    }

    /// <summary>
    /// Builds one SoulInfo per dictionary entry from the value's count and template prototype id.
    /// The dictionary keys are not sent, and an empty dictionary sends a request with no souls.
    /// </summary>
    public void ImproveHeroSoulGuard(Dictionary<int, HeroSoulInfo> dictSoul, LogicChar selectedCharacter, int soulPos) {
        var improveHeroSoul = new HeroSoulImprove();
        improveHeroSoul.charInstanceID = selectedCharacter.instanceID;
        improveHeroSoul.soulGuardPos = soulPos;

        foreach (var item in dictSoul) {
            var val = item.Value;

            var heroSoulInfo = new HeroSoulImprove.SoulInfo();
            heroSoulInfo.count = val.count;
            heroSoulInfo.prototypeID = val.template.prototypeID;
            improveHeroSoul.soulInfos.Add(heroSoulInfo);   
        }

        NetMsg.GetInstance().net.SendData<HeroSoulImprove>(CmdType.HERO_SOUL_IMPROVE, improveHeroSoul);
    }

    public void RefreshHeroSoulGuard(int pos, LogicChar selectedCharacter) {
        var refreshHeroSoulGuard = new HeroSoulRefreshGuard();
        refreshHeroSoulGuard.charInstanceID = selectedCharacter.instanceID;
        refreshHeroSoulGuard.soulGuardPos = pos;

        NetMsg.GetInstance().net.SendData<HeroSoulRefreshGuard>(CmdType.HERO_SOUL_REFRESH_GUARD, refreshHeroSoulGuard);
    }

    /// <summary>
    /// ItemUse and ItemExpUse send the same message and command. The second one also names the
    /// character the item is used on.
    /// </summary>
    public void ItemUse(int itemPID) {
        var msg = new ItemUse();
        msg.prototypeID = itemPID;

        NetMsg.GetInstance().net.SendData<ItemUse>(CmdType.ITEM_USE, msg);
    }

    public void ItemExpUse(int itemPID, long charID) {
        var msg = new ItemUse();
        msg.prototypeID = itemPID;
        msg.charInstanceID = charID;

        NetMsg.GetInstance().net.SendData<ItemUse>(CmdType.ITEM_USE, msg);
    }

    /// <summary>
    /// Copies the ids in list order. Duplicates are kept, so the same id listed twice is sent
    /// twice.
    /// </summary>
    public void ItemExpUseAll(List<int> itemList, long charID) {
        var msg = new ItemBatchUse();

        for (int i = 0; i < itemList.Count ; i ++) {
            msg.prototypeIDs.Add(itemList[i]);
        }

        msg.charInstanceID = charID;

        NetMsg.GetInstance().net.SendData<ItemBatchUse>(CmdType.ITEM_BATCH_USE, msg);
    }

    /// <summary>
    /// Only the dictionary keys are sent as equipment instance ids. The EquipInfo values are not
    /// read.
    /// </summary>
    public void EquipBreak(Dictionary<int, EquipInfo> equipInfoDic) {
        var msg = new EquipBreak();
        foreach (var item in equipInfoDic) {
            msg.equipInstanceIDs.Add(item.Key);
        }

        NetMsg.GetInstance().net.SendData<EquipBreak>(CmdType.EQUIP_BREAK, msg);
    }

    public void EquipToChar(int equipInstanceID, long charInstanceID) {
        var msg = new EquipToChar();
        msg.equipInstanceID = equipInstanceID;
        msg.charInstanceID = charInstanceID;
        NetMsg.GetInstance().net.SendData<EquipToChar>(CmdType.EQUIP_TO_CHAR, msg);
    }

    public void EquipUnequip(int equipInstanceID) {
        var msg = new EquipUnequip();
        msg.equipInstanceID = equipInstanceID;

        NetMsg.GetInstance().net.SendData<EquipUnequip>(CmdType.EQUIP_UNEQUIP, msg);
    }

    /// <summary>
    /// count becomes upCount on the level-up request.
    /// </summary>
    public void EquipImproveDuanZao(int equipInstanceID, int count) {
        var msg = new EquipLevelUp();
        msg.instanceID = equipInstanceID;
        msg.upCount = count;

        NetMsg.GetInstance().net.SendData<EquipLevelUp>(CmdType.EQUIP_LEVEL_UP, msg);
    }

    /// <summary>
    /// Sends a level-up-all request for one character's equipment, identified only by the
    /// character's instance id.
    /// </summary>
    public void EquipImproveFromChar(long charInstanceID_) {
        var msg = new EquipLevelUpAll();
        msg.charInstanceID = charInstanceID_;

        NetMsg.GetInstance().net.SendData<EquipLevelUpAll>(CmdType.EQUIP_LEVEL_UP_ALL, msg);
    }

    /// <summary>
    /// Queries evolution info for one item. EquipEvolutionRequest below sends the actual evolve
    /// command for the same kind of id.
    /// </summary>
    public void RequiredEvolutionData(int equipInstanceID) {
        var msg = new EquipQueryEvolveInfo();
        msg.instanceID = equipInstanceID;
        NetMsg.GetInstance().net.SendData<EquipQueryEvolveInfo>(CmdType.EQUIP_QUERY_EVOLVE_INFO, msg);
    }

    public void EquipEvolutionRequest(int equipInstanceID) {
        var msg = new EquipEvolve();
        msg.instanceID = equipInstanceID;
        NetMsg.GetInstance().net.SendData<EquipEvolve>(CmdType.EQUIP_EVOLVE, msg);
    }

    /// <summary>
    /// The query and evolve pair for characters mirrors the equipment pair above, keyed by
    /// character instance id.
    /// </summary>
    public void QueryCharacterEvolutionPreResult(long _characterInstanceID) {
        var msg = new CharacterQueryEvolve();
        msg.charInstanceID = _characterInstanceID;
        NetMsg.GetInstance().net.SendData<CharacterQueryEvolve>(CmdType.CHARACTER_QUERY_EVOLVE, msg);
    }

    public void CharacterEvolution(long _characterInstanceID) {
        var msg = new CharacterEvolve();
        msg.charInstanceID = _characterInstanceID;
        NetMsg.GetInstance().net.SendData<CharacterEvolve>(CmdType.CHARACTER_EVOLVE, msg);
    }

    /// <summary>
    /// The arena requests send at most an mcID, a page index or a reward type and id.
    /// </summary>
    public void ArenaSearchEnemy() {
        var msg = new ArenaSearch();
        NetMsg.GetInstance().net.SendData<ArenaSearch>(CmdType.ARENA_SEARCH, msg);
    }

    public void RequestMissionSweep(int _id, int _count) {
        var msg = new MissionSweep();
        msg.missionID = _id;
        msg.count = _count;
        NetMsg.GetInstance().net.SendData<MissionSweep>(CmdType.MISSION_SWEEP, msg);
    }

    public void ArenaStartFight(int mcID) {
        var msg = new ArenaFight();
        msg.mcID = mcID;
        NetMsg.GetInstance().net.SendData<ArenaFight>(CmdType.ARENA_FIGHT, msg);
    }

    /// <summary>
    /// isSystemName is sent as isRecommendName.
    /// </summary>
    public void CreateUser(string userName, int sex, bool isSystemName) {
        var msg = new MainCharCreate();
        msg.playerName = userName;
        msg.sex = sex;
        msg.isRecommendName = isSystemName;
        NetMsg.GetInstance().net.SendData<MainCharCreate>(CmdType.MAIN_CHAR_CREATE, msg);
    }

    public void ViewPlayerDetailsInfo(int mcID, int characterProtoID) {
        var msg = new ViewOtherDetail();
        msg.mcID = mcID;
        msg.charProtoID = characterProtoID;

        NetMsg.GetInstance().net.SendData<ViewOtherDetail>(CmdType.VIEW_OTHER_DETAIL, msg);

    }

    public void ViewArenaRankListPage( int page ) {
        var msg = new ArenaViewRankList();
        msg.pageIndex = page;
        NetMsg.GetInstance().net.SendData<ArenaViewRankList>(CmdType.ARENA_VIEW_RANKLIST, msg);
    }

    public void ViewArenaRankDetailsList( int mcID ) {
        var msg = new ArenaViewRankListDetail();
        msg.mcID = mcID;
        NetMsg.GetInstance().net.SendData<ArenaViewRankListDetail>(CmdType.ARENA_VIEW_RANKLIST_DETAIL, msg);
    }

    public void RequiredArenaInformation () {
        var msg = new ArenaRequestInfo();
        NetMsg.GetInstance().net.SendData<ArenaRequestInfo>(CmdType.ARENA_REQUEST_INFO, msg);
    }

    public void ReceiveArenaRewards(ArenaRewardType rewardType, int prototypeID) {
        var msg = new ArenaTakeReward();
        msg.rewardType = rewardType;
        msg.rewardProtoytpeID = prototypeID;
        NetMsg.GetInstance().net.SendData<ArenaTakeReward>(CmdType.ARENA_TAKE_REWARD, msg);
    }

    public void QueryPieceEnemy(int prototypeID, int pos) {
        var msg = new QueryPieceEnemy();
        msg.pieceprotoID = prototypeID;
        msg.pos = pos;
        NetMsg.GetInstance().net.SendData<QueryPieceEnemy>(CmdType.PIECE_QUERY_ENEMY, msg);
    }

    /// <summary>
    /// Same snapshot-then-send order as StartLevel, so level data from before the fight is kept.
    /// </summary>
    public void FightForPiece(int prototypeID, int pos, int mcID) {
        //record char level info
        CharLevInfo.GetInstance().buildSnapshot();

        var msg = new FightForPiece();
        msg.pieceprotoID = prototypeID;
        msg.pos = pos;
        msg.mcID = mcID;

        NetMsg.GetInstance().net.SendData<FightForPiece>(CmdType.PIECE_FIGHT_APPLY, msg);
    }

    public void ComposePiece(int prototypeID) {
        var msg = new PieceCompose();
        msg.pieceprotoID = prototypeID;
        NetMsg.GetInstance().net.SendData<PieceCompose>(CmdType.PIECE_COMPOSE, msg);
    }

    /// <summary>
    /// Sends the last piece log id known locally, taken from myPiece.LastPieceLogID.
    /// </summary>
    public void QueryPieceLog() {
        var msg = new PieceQueryLog();
        msg.logid = Game.GetInstance().home.logicMainChar.myPiece.LastPieceLogID();
        NetMsg.GetInstance().net.SendData<PieceQueryLog>(CmdType.PIECE_QUERY_LOG, msg);
    }

    public void RequestArenaLog() {
        var msg = new ArenaRequestLogListReply();
        NetMsg.GetInstance().net.SendData<ArenaRequestLogListReply>(CmdType.ARENA_REQUEST_LOG_LIST, msg);
    }

    /// <summary>
    /// saveID is sent as replaySaveID. The replay starters above take a BattleReplay object.
    /// </summary>
    public void RequestReplay(int saveID) {
        var msg = new RequestReplay();
        msg.replaySaveID = saveID;
        NetMsg.GetInstance().net.SendData<RequestReplay>(CmdType.REQUEST_REPLAY, msg);
    }

    public void ReceiveDayRewardGold() {
        var msg = new DayRewardTake();
        NetMsg.GetInstance().net.SendData<DayRewardTake>(CmdType.DAY_REWARD_TAKE, msg);
    }

    /// <summary>
    /// The guide step is saved on the server and then also reported through PlatformMngr's
    /// GuideStepStatistic.
    /// </summary>
    public void SaveGuide(int groupid, int guideid) {
        var msg = new SetGuide();
        msg.guideGroupID = groupid;
        msg.guideID = guideid;
        NetMsg.GetInstance().net.SendData<SetGuide>(CmdType.SET_GUIDE, msg);

        PlatformMngr.GetInstance().GuideStepStatistic(groupid, guideid);
    }

    public void ReadTip(int tipType) {
        var msg = new ReadTip();
        msg.tip = tipType;
        NetMsg.GetInstance().net.SendData<ReadTip>(CmdType.READ_TIP, msg);
    }

    public void TookMissionReward(int mapPID_, int difID_) {
        var msg = new MissionTakeReward();
        msg.mapID = mapPID_;
        msg.dfID = difID_;
        NetMsg.GetInstance().net.SendData<MissionTakeReward>(CmdType.MISSION_TAKE_REWARD, msg);
    }

    /// <summary>
    /// The stamp is always 0 here. QueryGirlGiftGroup, by contrast, passes a caller-given id as its
    /// stamp.
    /// </summary>
    public void QueryOnSaleItem() {
        var msg = new QueryShopItem();
        msg.stamp = 0;
        NetMsg.GetInstance().net.SendData<QueryShopItem>(CmdType.QUERY_SHOP_ITEM, msg);
    }

    /// <summary>
    /// Sends nothing itself. It delegates to myShop.BuyItem and reacts to the ErrorCode it returns.
    /// </summary>
    public void BuyItemFromShop(int protoid, int amount) {
        var errorCode = Game.GetInstance().home.logicMainChar.myShop.BuyItem(protoid, amount);

        // On OK the waiting indicator is shown.
        if (errorCode == ErrorCode.OK) {
            SUIWaiting.GetInstance().ShowSelf();
        } else {
            // Any other code becomes a text key looked up through DataMngr.GetText and shown as a
            // tip. For example, code 12 gives the key "UITXT_ERROR_12".
            int errorid = (int)errorCode;
            string key = string.Format("UITXT_ERROR_{0}", errorid);
            string txtErrorCode = DataMngr.GetText(key);

            SUITips.GetInstance().ShowWithMsg(txtErrorCode);
        }
    }

    public void ResetMission(int missionPID) {
        var msg = new MissionResetDailyCount();
        msg.missionID = missionPID;
        NetMsg.GetInstance().net.SendData<MissionResetDailyCount>(CmdType.MISSION_RESET_DAILY_COUNT, msg);
    }

    public void QueryDailyQuestReward(int questID) {
        var msg = new DailyQuestQueryReward();
        msg.questid = questID;
        NetMsg.GetInstance().net.SendData<DailyQuestQueryReward>(CmdType.DAILY_QUEST_QUERY_REWARD, msg);
    }

    public void QuertAchievementReward(int type) {
        var msg = new AchievementQueryReward();
        msg.achievetype = type;
        NetMsg.GetInstance().net.SendData<AchievementQueryReward>(CmdType.ACHIEVEMENT_QUERY_REWARD, msg);
    }

    /// <summary>
    /// lastID is sent as the stamp field.
    /// </summary>
    public void QueryGirlGiftGroup(int lastID) {
        var msg = new QueryGirlGiftList();
        msg.stamp = lastID;
        NetMsg.GetInstance().net.SendData<QueryGirlGiftList>(CmdType.GIRL_QUERY_GIFT_LIST, msg);
    }

    public void ApplyGirlGift(int giftID, int gaintype) {
        var msg = new GainGirlGift();
        msg.giftid = giftID;
        msg.gaintype = gaintype;
        NetMsg.GetInstance().net.SendData<GainGirlGift>(CmdType.GIRL_GAIN_GIFT, msg);
    }

    /// <summary>
    /// Takes the same snapshot before sending as FightForPiece, and sends the stamp as 0.
    /// </summary>
    public void DoProtectGirl() {
        //record char level info
        CharLevInfo.GetInstance().buildSnapshot();

        var msg = new ProtectGirl();
        msg.stamp = 0;
        NetMsg.GetInstance().net.SendData<ProtectGirl>(CmdType.GIRL_PROTECT_FIGHT, msg);
    }

    public void ApplyGirlProtectReward() {
        var msg = new GainGirlProtectReward();
        msg.stamp = 0;
        NetMsg.GetInstance().net.SendData<GainGirlProtectReward>(CmdType.GIRL_GAIN_PROTECT_REWARD, msg);
    }

    public void EatDailyFood() {
        var msg = new DailyFoodEat();
        NetMsg.GetInstance().net.SendData<DailyFoodEat>(CmdType.DAILY_FOOD_EAT, msg);
    }

    /// <summary>
    /// Payment flow requests. The validation data string is forwarded unchanged.
    /// </summary>
    public void ChargeOrderPrepare(int buyID_) {
        var msg = new ChargeOrderPrepare();
        msg.ceID = buyID_;
        NetMsg.GetInstance().net.SendData<ChargeOrderPrepare>(CmdType.CHARGE_ORDER_PREPARE, msg);
    }
    public void ChargeValidationData(string validataionData) {
        var msg = new ChargeValidationData();
        msg.validationData = validataionData;
        NetMsg.GetInstance().net.SendData<ChargeValidationData>(CmdType.CHARGE_VALIDATION_DATA, msg);
    
    }

    public void TalentBuy() {
        var msg = new TalentBuyPoint();
        NetMsg.GetInstance().net.SendData<TalentBuyPoint>(CmdType.TALENT_BUY_POINT, msg);
    }

    /// <summary>
    /// Sends the character and the talent sub-item index to level up.
    /// </summary>
    public void TalentLevelUp(long charId_, int subIndex_) {
        var msg = new TalentLevelUp();
        msg.charInstanceID = charId_;
        msg.talentSubitemIndex = subIndex_;
        NetMsg.GetInstance().net.SendData<TalentLevelUp>(CmdType.TALENT_LEVEL_UP, msg);
    }

    /// <summary>
    /// ShapeActive and ShapeChange each send only an index.
    /// </summary>
    public void ShapeActive(int index_) {
        var msg = new ShapeActive();
        msg.index = index_;
        NetMsg.GetInstance().net.SendData<ShapeActive>(CmdType.SHAPE_ACTIVE, msg);
    }

    public void ShapeChange(int index_) {
        var msg = new ShapeChange();
        msg.index = index_;
        NetMsg.GetInstance().net.SendData<ShapeChange>(CmdType.SHAPE_CHANGE, msg);
    }

    public void DoBabelMatchOpponent() {
        var msg = new BabelMatchOpponent();
        NetMsg.GetInstance().net.SendData<BabelMatchOpponent>(CmdType.BABEL_MATCH_OPPONENT, msg);
    }
    /// <summary>
    /// Snapshot first, as in the other fight requests, then an empty fight request.
    /// </summary>
    public void DoBabelFightOpponent() {
        //record char level info
        CharLevInfo.GetInstance().buildSnapshot();

        var msg = new BabelFightOpponent();
        NetMsg.GetInstance().net.SendData<BabelFightOpponent>(CmdType.BABEL_FIGHT_OPPONENT, msg);

    }
    public void DoBabelQueryLevelReward() {
        var msg = new BabelQueryLevelReward();
        NetMsg.GetInstance().net.SendData<BabelQueryLevelReward>(CmdType.BABEL_QUERY_LEVEL_REWARD, msg);
    }

    /// <summary>
    /// The target score is sent as the score to query rewards for.
    /// </summary>
    public void DoBabelQueryScoreReward(int targetScore) {
        var msg = new BabelQueryScoreReward();
        msg.score = targetScore;
        NetMsg.GetInstance().net.SendData<BabelQueryScoreReward>(CmdType.BABEL_QUERY_SCORE_REWARD, msg);
    }

    public void DoBabelReset () {
        var msg = new BabelReset();
        NetMsg.GetInstance().net.SendData<BabelReset>(CmdType.BABEL_RESET, msg);
    }

    public void QueryBabelLadder () {
        var msg = new BabelQueryLadder();
        NetMsg.GetInstance().net.SendData<BabelQueryLadder>(CmdType.BABEL_QUERY_LADDER, msg);
    }

    /// <summary>
    /// Query and refresh both send only the merchant id.
    /// </summary>
    public void QueryShopMerchantItem(int merchantID) {
        var msg = new QueryShopMerchant();
        msg.merchantID = merchantID;
        NetMsg.GetInstance().net.SendData<QueryShopMerchant>(CmdType.QUERY_SHOP_MERCHANT, msg);
    }

    public void RefreshShopMerchantItem(int merchantID) {
        var msg = new RefreshShopMerchant();
        msg.merchantID = merchantID;
        NetMsg.GetInstance().net.SendData<RefreshShopMerchant>(CmdType.REFRESH_SHOP_MERCHANT, msg);
    }

    public void SignRewardTake() {
        var msg = new SignRewardTake();
        NetMsg.GetInstance().net.SendData<SignRewardTake>(CmdType.SIGN_REWARD_TAKE, msg);
    }

    public void QueryFirstPayReward() {
        var msg = new QueryFirstPayReward();
        NetMsg.GetInstance().net.SendData<QueryFirstPayReward>(CmdType.QUERY_FIRST_PAY_REWARD, msg);
    }

    public void GiftCardGet(string cardID) {
        var msg = new GiftCardGet();
        msg.cardID = cardID;
        NetMsg.GetInstance().net.SendData<GiftCardGet>(CmdType.GIFT_CARD_GET, msg);
    }

    /// <summary>
    /// Opens the screen that matches a task's go-to action. param is lower-cased first, so matching
    /// ignores case. A null param throws on ToLower, and unknown values do nothing.
    /// </summary>
    public void OnClickGoTask(string param) {
        LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;

        switch (param.ToLower()) {
            case "q_open_mission_ui":
                Game.GetInstance().uiMap.ShowFromHome();
                break;
            case "q_open_piece_ui":
                Game.GetInstance().uiJobList.ShowWithDefaultContent();
                break;
            case "q_open_arena_ui":
                // The arena opens only when the main character has it enabled. Otherwise a tip
                // shows the arena opening level from myParams.
                if (mainChar.IsArenaEnebled()) {
                    Game.GetInstance().uiPvp.ShowFromHome();
                }else {
                    SUITips.GetInstance().ShowWithOpenLevel(Game.GetInstance().home.logicMainChar.myParams.arenaOpenLev);
                }
                break;
            case "q_open_gacha_ui":
                Game.GetInstance().uiGacha.ShowWithDefaultContent();
                break;
            case "q_open_equipment_ui":
                Game.GetInstance().uiEquipment.ShowFromHome();
                break;
            case "q_open_character_ui":
                LogicChar mainCharacter = Game.GetInstance().home.logicMainChar.character;
                Game.GetInstance().uiCharacter.ShowWithChar(mainCharacter);
                break;
            // The girl and food activity actions both open the activity screen with its default
            // content.
            case "q_open_activity_girl_ui":
            case "q_open_activity_food_ui":
                Game.GetInstance().uiActivity.ShowWithDefaultContent();
                break;
            case "q_open_recharge_ui":
                Game.GetInstance().uiRecharge.ShowWithRechargeContent();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Always returns the instance created at type initialisation, never null.
    /// </summary>
    public static UILogic GetInstance(){
        return _this;
    }

    /// <summary>
    /// The enum is cast to int for Notify, so observers get the numeric UIMsgEnum value together
    /// with param.
    /// </summary>
    public void SendMsg(UIMsgEnum msg, System.Object param){
        this.Notify((int)msg, param);
    }

    /// <summary>
    /// Sends the message with a null param.
    /// </summary>
    public void SendMsg(UIMsgEnum msg){
        SendMsg(msg, null);
    }

    /// <summary>
    /// Runs the Subject base's ApplyNotify. Nothing in this class calls Update, so it runs only
    /// when code outside the class invokes it.
    /// </summary>
    public void Update() {
        ApplyNotify();
    }

}
