/*
 * Manages collectible pieces that are composed from parts, the battle log of fights over them and
 * the list of opponents. UpdatePiece creates a Piece from the piece table the first time an ID
 * appears and adds it to both a prototype-ID map and a list kept sorted by PieceComparer; later
 * calls update that Piece in place. FightForPiece records the target as the last opponent before
 * passing the request to UILogic, and GetPieceLast resolves that record back to a Piece. Log
 * entries are appended in arrival order and read newest-first by position.
 */
using System;
using System.Collections.Generic;
using Elvaro.Proto;

internal class Piece
{
	private PieceTable.Template m_template;
	private List<int> m_collectStatus;
	private int m_compose_num;
	/// <summary>
	/// Moment the countdown ends; DecreaseSeconds counts down to it.
	/// </summary>
	private DateTime m_clearStartTime = DateTime.Now;

	/// <summary>
	/// ticks is a duration in milliseconds from now, so 5000 sets the end five seconds ahead; zero
	/// or less sets it to now.
	/// </summary>
	public Piece(PieceTable.Template tpl, int composeNum, long ticks, List<int> collect)
	{
		m_template = tpl;
		m_compose_num = composeNum;
		// The caller's list is kept without copying, so later changes to it show here.
		m_collectStatus = collect;
		if (ticks > 0)
		{
			m_clearStartTime = DateTime.Now.AddTicks(ticks * TimeSpan.TicksPerMillisecond);
		}
		else
		{
			m_clearStartTime = DateTime.Now;
		}
	}

	public void Update(int composeNum, long ticks, List<int> collect)
	{
		m_compose_num = composeNum;
		m_collectStatus = collect;
		if (ticks > 0)
		{
			m_clearStartTime = DateTime.Now.AddTicks(ticks * TimeSpan.TicksPerMillisecond);
		}
		else
		{
			m_clearStartTime = DateTime.Now;
		}
	}

	public PieceTable.Template Template
	{
		get { return m_template; }
	}

	public List<int> CollectStatus
	{
		get { return m_collectStatus; }
	}

	public int ComposeNum
	{
		get { return m_compose_num; }
	}

	/// <summary>
	/// Returns -1 while any parts are held (the sum of collect statuses is above zero); otherwise
	/// it returns the whole seconds until m_clearStartTime, never below zero.
	/// </summary>
	public int DecreaseSeconds
	{
		get
		{
			if (GetPartNum() > 0)
			{
				return -1;
			}

			int seconds = (int)((m_clearStartTime.Ticks - DateTime.Now.Ticks) / TimeSpan.TicksPerSecond);
			return seconds < 0 ? 0 : seconds;
		}
	}

	/// <summary>
	/// True only when every collect slot is above zero; an empty status list counts as composeable.
	/// </summary>
	public bool IsComposeable()
	{
		for (int i = 0; i < m_collectStatus.Count; i++)
		{
			if (m_collectStatus[i] <= 0)
			{
				return false;
			}
		}
		return true;
	}

	private int GetPartNum()
	{
		int total = 0;
		foreach (int status in m_collectStatus)
		{
			total += status;
		}
		return total;
	}
}

public class PieceLog
{
	public int m_id;
	public int m_protoID;
	public int m_pos;
	public string m_attackerName = string.Empty;
	public int m_attackerLv;
	public bool m_bfresult;
	public bool m_dropresult;
	public long m_tickDiffer;
	public bool m_isread;
	public int m_replayid = -1;
}

public class PieceOpponentLast
{
	public int pieceID = -1;
	public int pos = -1;
	public int mcID = -1;
}

internal class MyPiece
{
	public class PieceComparer : IComparer<Piece>
	{
		public PieceComparer()
		{ }

		// IComparer...
		public int Compare(Piece x, Piece y)
		{
			// Larger requireNum comes first, so 5 sorts before 3; at equal requireNum the lower
			// prototypeID comes first, so 10 sorts before 12.
			if (x.Template.requireNum == y.Template.requireNum)
				return x.Template.prototypeID - y.Template.prototypeID;

			return y.Template.requireNum - x.Template.requireNum;
		}
	}

	private Dictionary<int, Piece> m_pieceMap;
	private List<Piece> m_pieceList;
	private List<PieceLog> m_logList;
	private List<PlayerSnapshot> m_poList; // piece opponent
	private PieceFightResult m_result;
	private PieceOpponentLast m_opponent;
	/// <summary>
	/// Both counts are set by the server through their setters rather than taken from m_logList.
	/// </summary>
	private int m_unreadLogCount;
	private int m_logCount;

	public MyPiece()
	{
		m_pieceMap = new Dictionary<int, Piece>();
		m_pieceList = new List<Piece>();
		m_logList = new List<PieceLog>();
		m_poList = new List<PlayerSnapshot>();
		m_opponent = null;
	}

	public Piece getPiece(int prototypeID)
	{
		if (m_pieceMap.ContainsKey(prototypeID))
		{
			return m_pieceMap[prototypeID];
		}
		return null;
	}

	public List<PlayerSnapshot> getEnemyList()
	{
		return m_poList;
	}

	public PieceFightResult getPieceResult()
	{
		return m_result;
	}

	public void setPieceResult(PieceFightResult result)
	{
		m_result = result;
	}

	public void ClearFightOpponent()
	{
		m_opponent = null;
	}

	public PieceOpponentLast GetFightOpponentLast()
	{
		return m_opponent;
	}

	public Piece GetPieceLast()
	{
		if (m_opponent == null)
		{
			return null;
		}
		else
		{
			return getPiece(m_opponent.pieceID);
		}
	}

	public List<PieceLog> GetLogList()
	{
		return m_logList;
	}

	public PieceLog GetLogByPos(int index)
	{
		if (index < 0 || index >= m_logList.Count)
		{
			return null;
		}

		// Position 0 is the newest entry: with 5 logs, index 0 reads element 4.
		return m_logList[m_logList.Count - index - 1];
	}

	public List<Piece> GetPieceList()
	{
		return m_pieceList;
	}

	public int GetPieceCount()
	{
		return m_pieceList.Count;
	}

	public Piece GetPieceByPos(int pos)
	{
		if (pos < 0 || pos >= m_pieceList.Count)
		{
			return null;
		}

		return m_pieceList[pos];
	}

	/// <summary>
	/// Returns null for a new ID with no table entry; a new piece re-sorts the list, while an
	/// update leaves the order alone.
	/// </summary>
	public Piece UpdatePiece(int prototypeID, int composeNum, long ticks, List<int> collect)
	{
		Piece piece = null;
		if (m_pieceMap.TryGetValue(prototypeID, out piece))
		{
			piece.Update(composeNum, ticks, collect);
		}
		else
		{
			PieceTable.Template tpl = DataMngr.GetPieceTemplate(prototypeID);
			if (tpl != null)
			{
				piece = new Piece(tpl, composeNum, ticks, collect);
				m_pieceMap.Add(prototypeID, piece);
				m_pieceList.Add(piece);
				m_pieceList.Sort(new PieceComparer());
			}
		}

		return piece;
	}

	public bool RemovePiece(int prototypeID)
	{
		Piece piece = null;
		if (m_pieceMap.TryGetValue(prototypeID, out piece) && piece != null)
		{
			m_pieceMap.Remove(prototypeID);
			for (int i = 0; i < m_pieceList.Count; i++)
			{
				if (m_pieceList[i].Template.prototypeID == prototypeID)
				{
					m_pieceList.RemoveAt(i);
				}
			}
			return true;
		}

		return false;
	}

	public void ClearPiece()
	{
		m_pieceMap.Clear();
		m_pieceList.Clear();
	}

	public PieceLog AddPieceLog(int logid, int prototypeID, int pos, string attackerName, int attackerLv, bool bfResult, bool dropResult, long ticks, int replayid, bool isread)
	{
		PieceLog pieceLog = new PieceLog();
		pieceLog.m_id = logid;
		pieceLog.m_protoID = prototypeID;
		pieceLog.m_pos = pos;
		pieceLog.m_attackerName = attackerName;
		pieceLog.m_attackerLv = attackerLv;
		pieceLog.m_bfresult = bfResult;
		pieceLog.m_dropresult = dropResult;
		pieceLog.m_replayid = replayid;
		pieceLog.m_isread = isread;
		// Stored as whole minutes of the server's TicksDiffer result for the given ticks.
		pieceLog.m_tickDiffer = Game.GetInstance().serverTime.TicksDiffer(ticks) / TimeSpan.TicksPerMinute;
		m_logList.Add(pieceLog);
		return pieceLog;
	}

	public void ClearPieceLog()
	{
		m_logList.Clear();
	}

	public PieceLog GetPieceLog(int logID)
	{
		foreach (PieceLog log in m_logList)
		{
			if (log.m_id == logID)
			{
				return log;
			}
		}
		return null;
	}

	public void SetPieceLogUnreadCount(int count)
	{
		m_unreadLogCount = count;
	}

	public int GetUnreadPieceLogCount()
	{
		return m_unreadLogCount;
	}

	public void SetPieceLogCount(int count)
	{
		m_logCount = count;
	}

	/// <summary>
	/// Reports the larger of the server count and the entries held, so a server count of 20 with 8
	/// loaded gives 20.
	/// </summary>
	public int GetPieceLogCount()
	{
		return m_logCount > m_logList.Count ? m_logCount : m_logList.Count;
	}

	public void TagPieceLogRead()
	{
		if (m_logList.Count > 0)
		{
			foreach (PieceLog log in m_logList)
			{
				log.m_isread = true;
			}
		}

		SetPieceLogUnreadCount(0);
	}

	/// <summary>
	/// ID of the most recently appended log, or 0 when there are none.
	/// </summary>
	public int LastPieceLogID()
	{
		int logid = 0;
		if (m_logList.Count > 0)
		{
			PieceLog log = m_logList[m_logList.Count - 1];
			logid = log.m_id;
		}

		return logid;
	}

	public void AddPieceOpponent(PlayerSnapshot pss)
	{
		m_poList.Add(pss);
	}

	public void ClearPieceOpponent()
	{
		m_poList.Clear();
	}

	/// <summary>
	/// Appends matches to the caller's list, then sorts the whole list, including any entries it
	/// already held.
	/// </summary>
	public void QueryPieceByType(int type, List<Piece> pieceList)
	{
		foreach (KeyValuePair<int, Piece> kvp in m_pieceMap)
		{
			Piece piece = kvp.Value;
			if (piece.Template.composeType == type)
			{
				pieceList.Add(piece);
			}
		}
		pieceList.Sort(new PieceComparer());
	}

	public int QueryPieceCountByType(int type)
	{
		int count = 0;
		foreach (KeyValuePair<int, Piece> kvp in m_pieceMap)
		{
			Piece piece = kvp.Value;
			if (piece.Template.composeType == type)
			{
				count++;
			}
		}
		return count;
	}

	public bool IsPieceComposeable(int prototypeID)
	{
		Piece piece = getPiece(prototypeID);
		if (piece == null)
		{
			return false;
		}

		return piece.IsComposeable();
	}

	/// <summary>
	/// The record stays in place for GetFightOpponentLast and GetPieceLast until ClearFightOpponent
	/// or the next call replaces it.
	/// </summary>
	public void FightForPiece(int prototypeID, int pos, int mcID)
	{
		m_opponent = new PieceOpponentLast();
		m_opponent.mcID = mcID;
		m_opponent.pieceID = prototypeID;
		m_opponent.pos = pos;
		UILogic.GetInstance().FightForPiece(prototypeID, pos, mcID);
	}
}
