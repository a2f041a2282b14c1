/*
 * Singleton that sets up the home's main character locally and keeps a list of LocalReplay
 * objects; each replay's list index becomes the cell index its characters get when added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class LocalTest
{
    public static LocalTest _this = new LocalTest();
    public static LocalTest GetInstance()
    {
        return _this;
    }

    public List<LocalReplay> replayList {get; private set;}

    public LocalTest()
    {
        replayList = new List<LocalReplay>(8);
    }
    
    /// <summary>
    /// Skips the guide, builds main character instance 1 with prototype and template 1 and a fixed
    /// name, then rebuilds logicCharDict so it holds only that character under key 1.
    /// </summary>
    public void LogicSync()
    {
        RunParam.GetInstance().skipGuide = true;
        
        Game.GetInstance().home.logicMainChar.character = new LogicChar();
        Game.GetInstance().home.logicMainChar.character.instanceID = 1;
        Game.GetInstance().home.logicMainChar.character.prototype = 1;
        Game.GetInstance().home.logicMainChar.character.charTemplate = DataMngr.GetCharTemplate(1);
        Game.GetInstance().home.logicMainChar.SetCharName("神秘的黑衣人");
        
        Game.GetInstance().home.logicCharDict.Clear();
        Game.GetInstance().home.logicCharDict.Add(
            Game.GetInstance().home.logicMainChar.character.instanceID, 
            Game.GetInstance().home.logicMainChar.character);
    }

    public void AddReplay(string path, bool isWin)
    {
        replayList.Add(new LocalReplay(path, isWin));
    }

    public void ClearReplay()
    {
        replayList.Clear();
    }

    /// <summary>
    /// Replays added later get higher cell indices, so the order of AddReplay calls decides each
    /// replay's cell.
    /// </summary>
    public void ApplyAddReplayChar()
    {
        for (int i = 0; i < replayList.Count; i++)
        {
            replayList[i].ApplyAddChar(i);
        }
    }

    /// <summary>
    /// An index outside the list is ignored and the battle replay is left as it was.
    /// </summary>
    public void ApplyReplay(int idx)
    {
        if (idx < 0 || idx >= replayList.Count)
        {
            return;
        }
        replayList[idx].ApplyReplay();
    }
}
