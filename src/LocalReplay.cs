/*
 * Reads an animation-trigger script from under "Replay/" and uses its commands two ways:
 * ApplyAddChar spawns a battle character for each add-character command, and ApplyReplay copies
 * every command, with the stored win flag, into the battle's replay.
 */
using System.Collections.Generic;
using UnityEngine;

class LocalReplay
{
    private List<AnimTriggerData> triggerList;
    private bool isWin;

    public LocalReplay(string _path, bool _isWin)
    {
        string path = "Replay/" + _path;
        triggerList = AnimMngr.GetInstance().ImportScript(path, false);
        isWin = _isWin;
    }

    public void ApplyAddChar(int cellIdx)
    {
        foreach (AnimTriggerData atd in triggerList)
        {
            // The exact type must match, so subclasses of BattleCmdAddChar are skipped.
            if (atd.cmd.GetType() != typeof(BattleCmdAddChar))
            {
                continue;
            }

            BattleCmdAddChar cmd = (BattleCmdAddChar)atd.cmd;
            
            int protoId = cmd.protoId;
            // Proto ids -100 to -104 are swapped for the main character's wildcard lookups, for
            // example -101 for "WILDCARD_GUANG_DAO"; other ids pass through unchanged.
            if (cmd.protoId == -100)
            {
                protoId = Game.GetInstance().home.logicMainChar.GetProtoIdByWildcard("WILDCARD_CURRENT");
            }
            else if (cmd.protoId == -101)
            {
                protoId = Game.GetInstance().home.logicMainChar.GetProtoIdByWildcard("WILDCARD_GUANG_DAO");
            }
            else if (cmd.protoId == -102)
            {
                protoId = Game.GetInstance().home.logicMainChar.GetProtoIdByWildcard("WILDCARD_GUANG_GONG");
            }
            else if (cmd.protoId == -103)
            {
                protoId = Game.GetInstance().home.logicMainChar.GetProtoIdByWildcard("WILDCARD_AN_QIANG");
            }
            else if (cmd.protoId == -104)
            {
                protoId = Game.GetInstance().home.logicMainChar.GetProtoIdByWildcard("WILDCARD_AN_SHI");
            }
            
            Character character = Game.GetInstance().battle.AddChar(protoId);
            // Grid indices below 9 go to SELF and 9 and above to AI; the grid index also becomes
            // the instance id, while cellIdx comes from the caller.
            character.side = (cmd.gridIdx < 9 ? CharSideEnum.SELF : CharSideEnum.AI);
            character.instId = cmd.gridIdx;
            character.cellIdx = cellIdx;
            character.gridIdx = cmd.gridIdx;
        }       
    }

    public void ApplyReplay()
    {
        Replay replay = Game.GetInstance().battle.replay;
        replay.isWin = isWin;
        // Clearing first keeps commands from earlier replays out, and commands keep their script
        // order.
        replay.cmdList.Clear();
        foreach (AnimTriggerData atd in triggerList)
        {
            replay.cmdList.Add(atd.cmd);
        }
    }
}
