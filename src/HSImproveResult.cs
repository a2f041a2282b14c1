/*
 * Builds a preview of feeding hero souls into one soul-guard slot of a character before anything
 * is sent. The constructor stores the character and 1-based slot and calls ResetSoul, which picks
 * the guard in that slot and seeds the preview from it. Each AddSoul call queues one soul, adds
 * its exp to a running total and recomputes level, exp, max-level and char-limit flags through the
 * guard's PreviewGainExp. SendMsgToServer hands the queued souls to UILogic.
 */
using System.Collections.Generic;

internal class HSImproveResult
{
	public HSImproveResult(LogicChar targetChar_, int soulPos)
	{
		m_TargetChar = targetChar_;
		m_pos = soulPos;
		m_DictSoul = new Dictionary<int, HeroSoulInfo>();
		ResetSoul();
	}

	/// <summary>
	/// While this is null, AddSoul does nothing and the preview stays at zero.
	/// </summary>
	public LogicChar.HSGuardInfo m_GuardInfo { get; private set; }

	public Dictionary<int, HeroSoulInfo> m_DictSoul { get; private set; }

	/// <summary>
	/// Sum of expSoul over every queued soul; two souls worth 30 plus one worth 50 give 110.
	/// </summary>
	public int m_expTotal { get; private set; }

	public int m_previewAttr { get; private set; }

	public int m_previewLevel { get; private set; }

	public int m_previewExp { get; private set; }

	public bool m_isLevelMax { get; private set; }

	public bool m_isCharLevelLimited { get; private set; }

	private LogicChar m_TargetChar;

	private int m_pos;


	public void AddSoul(int soulPID)
	{
		if (m_GuardInfo == null)
		{
			return;
		}

		HeroSoulInfo heroSoulInfo = null;
		if (!m_DictSoul.TryGetValue(soulPID, out heroSoulInfo))
		{
			HeroSoulTable.Template template = DataMngr.GetHeroSoulTemplate(soulPID);
			if (template == null)
			{
				UnityEngine.Debug.Log(string.Format("HSImproveReslut:addSoul error, Can not found hero soul:{0}", soulPID.ToString()));
				return;
			}

			heroSoulInfo = new HeroSoulInfo();
			heroSoulInfo.template = template;
			m_DictSoul.Add(soulPID, heroSoulInfo);
		}

		heroSoulInfo.count++;
		m_expTotal += heroSoulInfo.template.expSoul;

		int out_targetLv = 0;
		int out_targetExp = 0;
		bool out_isCharLevelLimited = false;
		// The whole total is passed rather than this soul's exp, so the preview is always measured
		// from the guard's current state.
		m_isLevelMax = m_GuardInfo.PreviewGainExp(m_expTotal, out out_targetLv, out out_targetExp, out out_isCharLevelLimited);
		m_previewLevel = out_targetLv;
		m_previewExp = out_targetExp;
		m_isCharLevelLimited = out_isCharLevelLimited;

		m_previewAttr = m_GuardInfo.PreviewAttrValue(m_previewLevel);
	}

	public void ResetSoul()
	{
		m_DictSoul.Clear();
		m_expTotal = 0;
		m_previewAttr = 0;
		m_previewLevel = 0;
		m_previewExp = 0;
		m_isLevelMax = false;
		m_isCharLevelLimited = false;

		// m_pos is 1-based, so position 1 reads index 0; zero, a negative value or a position past
		// the list leaves m_GuardInfo as it was.
		if (m_TargetChar.soulGuardList.Count >= m_pos && m_pos > 0)
			m_GuardInfo = m_TargetChar.soulGuardList[m_pos - 1];

		if (m_GuardInfo != null)
		{
			m_previewLevel = m_GuardInfo.Level;
			m_previewExp = m_GuardInfo.Exp;
			m_isLevelMax = m_GuardInfo.IsMAXLevel;
			m_previewAttr = m_GuardInfo.PreviewAttrValue(m_GuardInfo.Level);
		}

		// Recomputes the preview from a zero exp total through PreviewGainExp, replacing the
		// values just copied from the guard.
		CheckCurrentSoul();
	}

	private void CheckCurrentSoul()
	{
		if (m_GuardInfo == null)
		{
			return;
		}

		int out_targetLv = 0;
		int out_targetExp = 0;
		bool out_isCharLevelLimited = false;
		m_isLevelMax = m_GuardInfo.PreviewGainExp(m_expTotal, out out_targetLv, out out_targetExp, out out_isCharLevelLimited);
		m_previewLevel = out_targetLv;
		m_previewExp = out_targetExp;
		m_isCharLevelLimited = out_isCharLevelLimited;

		m_previewAttr = m_GuardInfo.PreviewAttrValue(m_previewLevel);
	}

	public void SendMsgToServer()
	{
		UILogic.GetInstance().ImproveHeroSoulGuard(m_DictSoul, m_TargetChar, m_pos);
	}
}
