/*
 * Client-side state for a challenge mode and its ladder, filled from server messages. OnServerSync
 * replaces the level records, claimed score rewards, challenge count, total score and opponent
 * wholesale. The fight and reward handlers then patch the newest level record, which is the last
 * list entry, in place. OnBabelLadderSync rebuilds the ranked player list and the player's own
 * rank. Ladder rows and GetSelfNextGold derive gold from the same rank gift table by the same
 * rule. Getters return the held collections themselves, so callers see later changes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Elvaro.Proto;

internal class MyBabel
{
    public class LevelInfo
    {
        public int curLevel = 1;
        /// <summary>
        /// Status starts at BABEL_LEVEL_NULL and is moved to GAIN, FAILED or COMPLETE by the
        /// handlers below.
        /// </summary>
        public int status = LogicDef.BABEL_LEVEL_NULL;
    }
    
    public class LadderPlayer
    {
        public string playerName = System.String.Empty;
        public int playerID = -1;
        public int rank;
        public int level;
        public int score;
        public int gold;
    }
    
    /// <summary>
    /// Incremented on a lost fight and when a level's rewards are fully taken; a server sync
    /// overwrites it.
    /// </summary>
    private int m_challengeCount;
    private int m_scoreTotal;
    private System.Collections.Generic.List<LevelInfo> m_challengeRecordList = new System.Collections.Generic.List<LevelInfo>();
    private System.Collections.Generic.HashSet<int> m_scoreRewardSet = new System.Collections.Generic.HashSet<int>();
    private PlayerSnapshot m_opponent = null;
    private BabelFightResult m_fightResult = null;
    private System.Collections.Generic.List<LadderPlayer> m_ladderList = new System.Collections.Generic.List<LadderPlayer>();
    private int m_SelfRank = 0;

    public MyBabel()
    {

    }

    public int GetChallengeCount()
    {
        return m_challengeCount;
    }

    public int GetTotalScore()
    {
        return m_scoreTotal;
    }

    public System.Collections.Generic.List<LevelInfo> GetLevelGroup()
    {
        return m_challengeRecordList;
    }

    public LevelInfo GetCurLevelInfo()
    {
        // The last entry is treated as the current level; returns null before any sync or fight
        // has added one.
        if (m_challengeRecordList.Count > 0)
            return m_challengeRecordList[m_challengeRecordList.Count - 1];

        return null;
    }

    public System.Collections.Generic.HashSet<int> GetScoreRewardSet()
    {
        return m_scoreRewardSet;
    }

    public PlayerSnapshot GetFightOpponent()
    {
        return m_opponent;
    }

    public BabelFightResult GetFightResult()
    {
        return m_fightResult;
    }

    public System.Collections.Generic.List<LadderPlayer> GetLadderList()
    {
        return m_ladderList;
    }

    public int GetSelfRank()
    {
        return m_SelfRank;
    }
    public int GetSelfNextGold()
    {
        int iGold = 0;
        // Gold comes from the first drop modifier when it is positive, otherwise from the first
        // drop object's count; e.g. a modifier of 0 with an object count of 200 gives 200. A
        // missing template or an empty modifier list leaves 0.
        BabelRankGiftTable.Template temp = DataMngr.GetBabelRankGiftTemplate(m_SelfRank);
        if (temp != null && temp.dropModifyList.Count > 0)
        {
            if (temp.dropModifyList[0] > 0)
                iGold = temp.dropModifyList[0];
            else
                iGold = temp.dropObjectTemplateList[0].objNum;
        }
        return iGold;
    }
    public void OnServerSync(BabelSync syncMsg)
    {
        // Clearing first makes the sync a full replacement; the fight result and ladder data are
        // not touched here.
        m_challengeRecordList.Clear();
        m_scoreRewardSet.Clear();

        m_challengeCount = syncMsg.challengeCount;
        m_scoreTotal = syncMsg.totalScore;
        m_opponent = syncMsg.opponent;

        // Levels are copied in server order, so the server's last level becomes the current one.
        for (int i = 0; i < syncMsg.levelGroup.Count; i++)
        {
            BabelLevel level = syncMsg.levelGroup[i];
            LevelInfo info = new LevelInfo();
            info.curLevel = level.curLevel;
            info.status = level.status;
            m_challengeRecordList.Add(info);
        }

        for (int i = 0; i < syncMsg.scoreReward.Count; i++)
        {
            m_scoreRewardSet.Add(syncMsg.scoreReward[i]);
        }
    }

    public void OnBabelFightReturn(BabelFightResult fightMsg)
    {
        m_fightResult = fightMsg;

        LevelInfo info = null;
        
        // If no level exists yet, a fresh record (curLevel 1) is created and becomes the current
        // level.
        if (m_challengeRecordList.Count > 0)
        {
            info = m_challengeRecordList[m_challengeRecordList.Count - 1];
        }
        else
        {
            info = new LevelInfo();
            m_challengeRecordList.Add(info);
        }
        
        // A win marks the level GAIN, clears the opponent and adds the score; a loss marks it
        // FAILED and increments the challenge count.
        if (fightMsg.result)
        {//胜利了
            info.status = LogicDef.BABEL_LEVEL_GAIN;
            m_opponent = null;
            m_scoreTotal += fightMsg.score;
        }
        else
        {//失败
            info.status = LogicDef.BABEL_LEVEL_FAILED;
            m_challengeCount++;
        }
    }

    public void OnBabelLevelRewardReturn(BabelLevelRewardResult rewardMsg)
    {
        if (rewardMsg.iscomplete)
        {//层全部取出来了
            // Requires a current level record, since GetCurLevelInfo returns null when the list is
            // empty.
            LevelInfo curInfo = GetCurLevelInfo();
            curInfo.status = LogicDef.BABEL_LEVEL_COMPLETE;
            m_challengeCount++;
        }
    }

    public void OnBabelScoreRewardReturn(BabelScoreRewardResult rewardMsg)
    {
        // The set ignores duplicates, so a repeated reward message leaves it unchanged.
        m_scoreRewardSet.Add(rewardMsg.score);
    }

    public void OnBabelLadderSync(BabelLadderSync ladderMsg)
    {
        m_ladderList.Clear();
        for (int i = 0; i < ladderMsg.briefs.Count; i++)
        {
            BabelLadderSync.Brief value = ladderMsg.briefs[i];
            
            LadderPlayer player = new LadderPlayer();
            player.playerName = value.playerName;
            player.playerID = value.playerID;
            // Rank is the 1-based position in the server's list, not a field of the brief; the
            // first brief is rank 1.
            player.rank = i + 1;
            player.score = value.score;
            player.level = value.level;
            // Same gold rule as GetSelfNextGold; rows without a gift template keep gold 0.
            BabelRankGiftTable.Template giftTemp = DataMngr.GetBabelRankGiftTemplate(player.rank);
            if(giftTemp != null && giftTemp.dropModifyList.Count > 0)
            {
                if (giftTemp.dropModifyList[0] > 0)
                    player.gold = giftTemp.dropModifyList[0];
                else
                    player.gold = giftTemp.dropObjectTemplateList[0].objNum;
            }
            m_ladderList.Add(player);
        }
        m_SelfRank = ladderMsg.selfRank;
    }
}
