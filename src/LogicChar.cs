/*
 * Holds the client-side view of one hero character. UpdateAttribute copies in a server
 * CharDetailInfo snapshot: combat stats, soul guards, equipment slots and yuanfen ids.
 * charTemplate, loaded by changeCharTemplate, supplies the static table data that name, SetLevel,
 * CompareTo and the upgrade checks read. Many members reach into the global player state through
 * Game.GetInstance().home.logicMainChar to compare ids, count owned items and equipment, and test
 * formation membership. changeCharTemplate must run before SetLevel, CompareTo or IsCanEvolution,
 * because they dereference charTemplate without a null check. IsEnableUp combines four of the
 * checks into one "has an upgrade available" flag.
 */
using System;
using System.Collections.Generic;
using Elvaro.Proto;

public class LogicChar : IComparable<LogicChar>
{
	/// <summary>
	/// Static table row for prototype. It is null until changeCharTemplate loads it.
	/// </summary>
	public CharTable.Template charTemplate;
	/// <summary>
	/// Created lazily by UpdateAttribute, and only when the template carries talent data. It stays
	/// null otherwise, which makes IsTalentAdd return false.
	/// </summary>
	public MyTalent.Talent talent;

	/// <summary>
	/// The value -1 marks instanceID, prototype and level as unset. Because prototype starts at -1,
	/// the first changeCharTemplate call with a real id gets past its early-return check.
	/// </summary>
	public LogicChar()
	{
		instanceID = -1;
		prototype = -1;
		level = -1;
	}


	/// <summary>
	/// Server identity of this character. It is compared with the player's own character and with
	/// formation entries to pick the name source and to test formation membership.
	/// </summary>
	public long instanceID { set; get; }
	public int prototype { set; get; }

	// 角色数据
	public string name
	{
		get
		{
			// The player's own character shows the main character's chosen name. Every other
			// character shows the template name.
			LogicMainChar mainChar = Game.GetInstance().home.logicMainChar;
			if (mainChar.character.instanceID == instanceID) return mainChar.charName;
			else return charTemplate.name;
		}
	}
	/// <summary>
	/// Changed only through SetLevel, which keeps levelUpExp in step with it.
	/// </summary>
	public int level { get; private set; }
	public int exp { set; get; }
	public int levelUpExp { get; private set; }

	public int strength { set; get; }       // 力量
	public int intell { set; get; }         // 智力
	public int strong { set; get; }         // 强力

	public int physAtk { set; get; }        // 物理攻击
	public int physDef { set; get; }        // 物理防御
	public int magicAtk { set; get; }       // 法术攻击
	public int magicDef { set; get; }       // 法术防御

	public int healPower { set; get; }      // 治疗强度
	public int maxHp { set; get; }		    // 最大血量

	public int hitLev { set; get; }         // 命中等级
	public int evasionLev { set; get; }     // 闪避等级
	public int critHitLev { set; get; }     // 暴击等级
	public int ignoreCritHitLev { set; get; }   // 韧性等级
	public int blockingLev { set; get; }        // 格挡等级
	public int ignoreBlockingLev { set; get; }  // 游击等级

	public float hitRate { set; get; }      // 命中概率
	public float evasionRate { set; get; }  // 闪避概率
	public float critHitRate { set; get; }  // 暴击概率
	public float ignoreCritHitRate { set; get; }    // 韧性概率
	public float blockingRate { set; get; } // 格挡概率
	public float ignoreBlockingRate { set; get; }   // 游击概率

	public int critHitFactorLev { set; get; }   // 暴击伤害等级
	public float critHitFactor { set; get; }    // 暴击伤害系数
	public int blockingFactorLev { set; get; }  // 格挡抵消等级
	public float blockingFactor { set; get; }   // 格挡抵消系数

	/// <summary>
	/// UpdateAttribute does not fill these four factors. They keep whatever other code assigns, and
	/// 0 by default.
	/// </summary>
	public float physAtkAdjust { set; get; }    // 物理攻击缓冲系数
	public float physDefAdjest { set; get; }    // 物理防御缓冲系数
	public float magicAtkAdjust { set; get; }   // 法术攻击缓冲系数
	public float magicDefAdjust { set; get; }   // 法术防御缓冲系数

	public int xpSkillPrototypeID { set; get; }
	public int fightScore { set; get; }

	/// <summary>
	/// Overwrites this snapshot from server data. Level is not read from the message; SetLevel
	/// handles it. The guard, equip and yuanfen lists are cleared and rebuilt, so no earlier entry
	/// survives an update.
	/// </summary>
	public void UpdateAttribute(CharDetailInfo c)
	{
		exp = c.exp;

		strength = c.strength;
		intell = c.intell;
		strong = c.strong;

		physAtk = c.physAtk;
		physDef = c.physDef;
		magicAtk = c.magicAtk;
		magicDef = c.magicDef;

		healPower = c.healPower;
		maxHp = c.maxHp;

		hitLev = c.hitLev;
		evasionLev = c.evasionLev;
		critHitLev = c.critHitLev;
		ignoreCritHitLev = c.ignoreCritHitLev;
		blockingLev = c.blockingLev;
		ignoreBlockingLev = c.ignoreBlockingLev;

		hitRate = c.hitRate;
		evasionRate = c.evasionRate;
		critHitRate = c.critHitRate;
		ignoreCritHitRate = c.ignoreCritHitRate;
		blockingRate = c.blockingRate;
		ignoreBlockingRate = c.ignoreBlockingRate;

		critHitFactorLev = c.critHitFactorLev;
		critHitFactor = c.critHitFactor;
		blockingFactorLev = c.blockingFactorLev;
		blockingFactor = c.blockingFactor;
		
		// A guard id with no table template is logged and skipped, so soulGuardList can end up
		// shorter than c.hsGuards.
		soulGuardList.Clear();
		for(int i=0; i<c.hsGuards.Count; i++)
		{
			SoulGuardTable.Template tpl = DataMngr.GetSoulGuardTemplate(c.hsGuards[i].guardId);
			if(tpl != null)
			{
				HSGuardInfo guard = new HSGuardInfo(tpl,this, c.hsGuards[i].level, c.hsGuards[i].exp);
				soulGuardList.Add(guard);
			}
			else
			{
				UnityEngine.Debug.LogError(string.Format( "SoulGuardTable.Template is Null where HSGuard id = {0}", c.hsGuards[i].guardId));
			}
		}

		// Each slot becomes a fresh EquipSnapshot in server order. IsHaveEnableEquip treats the
		// list index as the part index and prototypeID -1 as an empty slot.
		equipList.Clear();
		for(int i = 0; i < c.equips.Count; i ++)
		{
			EquipSnapshot es = new EquipSnapshot();
			es.prototypeID = c.equips[i].prototypeID;
			es.level = c.equips[i].level;
			es.instanceID = c.equips[i].instanceID;
			equipList.Add(es);
		}
		yuanfens.Clear();
		foreach (int yuanfen in c.yuanfens) 
		{
			yuanfens.Add(yuanfen);
		}
		fightScore = c.fightscore;

		// 天赋系统
		if (charTemplate != null && charTemplate.talentTemplate != null)
		{
			// The talent object is kept across updates and only resynced. If the template lacks
			// talent data, an existing talent is left untouched.
			if (talent == null)
				talent = new MyTalent.Talent(this);
			talent.SyncFromServer(c);
		}
	}

	/// <summary>
	/// Scans the main character's formation list by instanceID. A null or empty list gives false.
	/// </summary>
	public bool IsFormationChar()
	{
		if (Game.GetInstance().home.logicMainChar.formationCharList == null || Game.GetInstance().home.logicMainChar.formationCharList.Count == 0)
			return false;

		foreach (FormationChar item in Game.GetInstance().home.logicMainChar.formationCharList)
		{
			if (item.character.instanceID == this.instanceID)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Example: SetLevel(10) stores 10 and asks DataMngr for the exp value of level 10 under
	/// charTemplate.expType.
	/// </summary>
	public void SetLevel(int newLev)
	{
		level = newLev;
		levelUpExp = DataMngr.GetExpByLevel(charTemplate.expType, newLev);
	}

	/// <summary>
	/// When the prototype is unchanged, the method returns early and also skips the name override.
	/// A non-null charName is written into the name field of the template object that DataMngr
	/// returned.
	/// </summary>
	public void changeCharTemplate(int prototypeID, string charName)
	{
		if (prototype == prototypeID)
			return;
		prototype = prototypeID;
		charTemplate = DataMngr.GetCharTemplate(prototype);
		if (charName != null)
			charTemplate.name = charName;
	}

	/// <summary>
	/// Debug dump only; critHitFactorLev, blockingFactorLev, xpSkillPrototypeID and fightScore are
	/// not printed.
	/// </summary>
	public override string ToString()
	{
		return string.Format("[LogicChar: instanceID={0}, prototype={1}, level={2}, exp={3}, levelUpExp={4}, strength={5}, intell={6}, strong={7}, physAtk={8}, physDef={9}, magicAtk={10}, magicDef={11}, healPower={12}, maxHp={13}, hitLev={14}, evasionLev={15}, critHitLev={16}, ignoreCritHitLev={17}, blockingLev={18}, ignoreBlockingLev={19}, hitRate={20}, evasionRate={21}, critHitRate={22}, ignoreCritHitRate={23}, blockingRate={24}, ignoreBlockingRate={25}, critHitFactor={26}, blckingFactor={27}, physAtkAdjust={28}, physDefAdjest={29}, magicAtkAdjust={30}, magicDefAdjust={31}]", 
							 instanceID, prototype, level, exp, levelUpExp, strength, intell, strong, physAtk, physDef, magicAtk, magicDef, healPower, maxHp, hitLev, evasionLev, critHitLev, ignoreCritHitLev, blockingLev, ignoreBlockingLev, hitRate, evasionRate, critHitRate, ignoreCritHitRate, blockingRate, ignoreBlockingRate, critHitFactor, blockingFactor, physAtkAdjust, physDefAdjest, magicAtkAdjust, magicDefAdjust);
	}

	/// <summary>
	/// Characters outside the formation sort before formation characters. Within the same group,
	/// lower star sorts first, then lower level. Example: two non-formation heroes at star 3,
	/// levels 20 and 25, give 20 - 25 = -5, so the level-20 hero comes first. Each call scans the
	/// formation list twice.
	/// </summary>
	public int CompareTo(LogicChar obj)
	{
		// 获取阵形中点位
		bool isFC = this.IsFormationChar();
		bool isOthFC = obj.IsFormationChar();

		if (isFC == isOthFC)
		{
			if (charTemplate.star == obj.charTemplate.star)
			{
				return level - obj.level;
			}
			else
			{
				return charTemplate.star - obj.charTemplate.star;
			}
		}
		else
		{
			if (isFC)
				return 1;
			else
				return -1;
		}
	}

	/// <summary>
	/// Soul guard owned by one character. It caches the exp limit and the required character level
	/// for its next level-up, and an exp limit of 0 means it is at max level.
	/// </summary>
	public class HSGuardInfo
	{
		private SoulGuardTable.Template m_template;
		private int m_exp;
		private int m_expLimit;
		private int m_levelupCharLv;

		private LogicChar m_character;
		private int m_level = 1;
		public HSGuardInfo(SoulGuardTable.Template tpl,LogicChar character, int _level, int exp)
		{
			m_template = tpl;
			m_character = character;
			m_level = _level;
			m_exp = exp;
			// Both limits describe the current level and are computed only here. UpdateAttribute
			// rebuilds guards rather than changing them.
			m_expLimit = DataMngr.GetSoulGuardExpLimit(m_level, m_template.quality);
			m_levelupCharLv = DataMngr.GetSoulGuardLevelUpCharLevelLimit(m_level);
		}
		public int Level
		{
			get{return m_level;}
		}
		public int Exp
		{
			get{return m_exp;}
		}
		public SoulGuardTable.Template SGTemplate
		{
			get{return m_template;}
		}
		public int ExpLimit
		{
			get{return m_expLimit;}
		}
		public bool IsMAXLevel
		{
			get{return m_expLimit == 0;}
		}
		public int LevelupCharLv
		{
			get{return m_levelupCharLv;}
		}
		/// <summary>
		/// Simulates gaining expValue without changing the guard. While the running exp reaches the
		/// current limit, it levels up, subtracts the limit and loads the next level's limits. It
		/// returns true only when the preview reaches max level, where leftover exp is zeroed.
		/// </summary>
		public bool PreviewGainExp(int expValue, out int levelPre, out int expPre,out bool isCharLevelLimited)
		{
			expPre = m_exp + expValue;
			levelPre = m_level;
			int expLimitPre = m_expLimit;
			int levelUpcharLv = m_levelupCharLv;
			isCharLevelLimited = false;

			// Example: exp 80, limit 100, gain 50 gives 130. If the character level meets the
			// requirement, the level rises by one and exp becomes 30, then the next level's limit
			// is checked.
			while(expLimitPre > 0 && expPre >= expLimitPre)
			{
				if(m_character.level < levelUpcharLv)
				{
					isCharLevelLimited = true;
					// Inside the loop expLimitPre is positive, so this returns false, and expPre
					// keeps the unspent total.
					return  expLimitPre == 0;
				}

				levelPre ++;
				expPre -= expLimitPre;
				expLimitPre = DataMngr.GetSoulGuardExpLimit (levelPre, m_template.quality);
				levelUpcharLv = DataMngr.GetSoulGuardLevelUpCharLevelLimit(levelPre);
			}

			// After the loop, the character-level block is flagged for the next level even when
			// exp has not reached it yet.
			if(m_character.level < levelUpcharLv)
			{
				isCharLevelLimited = true;
			}
			if(expLimitPre == 0)
				expPre = 0;
			return expLimitPre == 0;
		}
		public int PreviewAttrValue(int level)
		{
			// Linear growth: level 1 gives valuebase, and each further level adds valuemod, cast
			// to int. Example: base 10, mod 3, level 3 gives 10 + 6 = 16.
			return m_template.valuebase + (int) ((level - 1) * m_template.valuemod); 
		}
	}

	/// <summary>
	/// Both ids at -1 mean nothing is equipped in that slot.
	/// </summary>
	public class EquipSnapshot
	{
		public int prototypeID = -1;
		public int instanceID = -1;
		public int level = 0;
	}

	public List<HSGuardInfo> soulGuardList = new List<HSGuardInfo>();
	public List<EquipSnapshot> equipList = new List<EquipSnapshot>();
	public List<int> yuanfens = new List<int>();

	/// <summary>
	/// Stops at the first true check, in this order: evolution, talent, equipment evolution, free
	/// equipment. IsUseExpItem is not part of this result.
	/// </summary>
	public bool IsEnableUp()
	{
		if (IsCanEvolution())
			return true;
		if (IsTalentAdd())
			return true;
		if (IsEquipEvolution())
			return true;	
		if (IsHaveEnableEquip())
			return true;
	
		return false;
	}

	/// <summary>
	/// Returns false when there is no evolution data. Otherwise every consumable must be owned in
	/// at least its required count, with a missing item counting as 0, and hero soul stock must
	/// reach consumeSoulAmount.
	/// </summary>
	public bool IsCanEvolution()
	{
		if (charTemplate.characterEvolution == null)
			return false;

		for (int i = 0; i < charTemplate.characterEvolution.consumeItemList.Count; i++ )
		{
			CharacterEvolutionTable.ItemInfo item = charTemplate.characterEvolution.consumeItemList[i];
			int itemCount = 0;
			ItemInfo itemInfo = Game.GetInstance().home.logicMainChar.myItem.GetItem(item.itemTemplate.prototypeID);
			if (itemInfo != null)
				itemCount = itemInfo.count;

			if (itemCount < item.count) return false;
		}

		int heroSoulCount = 0;
		HeroSoulTable.Template template = charTemplate.characterEvolution.consumeSoul;
		HeroSoulInfo info = Game.GetInstance().home.logicMainChar.myHeroSoul.GetHeroSoul(template.prototypeID);
		if (info != null)
			heroSoulCount = info.count;

		if (heroSoulCount < charTemplate.characterEvolution.consumeSoulAmount) return false;

		return true;
	}

	public bool IsUseExpItem()
	{
		// Returns true only below the main character's level when at least one listed exp item is
		// owned. Counts over all listed items are summed before the check.
		bool is_lowBy_mainChar = level < Game.GetInstance().home.logicMainChar.character.level;
		if (!is_lowBy_mainChar)
			return false;

		int itemCount = 0;
		for (int i = 0; i < LogicDef.EXP_ITEM_INDEX.Length; i++)
		{
			ItemTable.Template template = DataMngr.GetItemTemplate(LogicDef.EXP_ITEM_INDEX[i]);
			ItemInfo itemInfo = Game.GetInstance().home.logicMainChar.myItem.GetItem(template.prototypeID);
			if (itemInfo != null)
				itemCount += itemInfo.count;
		}

		return 0 < itemCount;
	}

	public bool IsTalentAdd()
	{
		// The check continues only when IsTalentNumFull is true and this character has a talent
		// object.
		bool isFull = Game.GetInstance().home.logicMainChar.myTalent.IsTalentNumFull();
		if (!isFull || talent == null)
			return false;

		for (int i = 0; i < talent.subitems.Count; i++) 
		{
			MyTalent.TalentSubitem item = talent.subitems[i];

			// Subitem i is paired by index with talentParams[i], so talentParams needs at least as
			// many entries as there are subitems.
			int openLevel = Game.GetInstance().home.logicMainChar.myParams.talentParams[i].openLev;
			bool is_canUp_by_level = level >= openLevel;
			if (is_canUp_by_level)
			{
                bool isMax = item.level >= item.GetMaxLev();
				if (!isMax)
					return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Each worn piece is looked up by instanceID in the player's equipment, and the first one that
	/// can evolve gives true. Slots with a -1 id are skipped.
	/// </summary>
	public bool IsEquipEvolution()
	{
		for (int i = 0; i < equipList.Count; i++)
		{
			EquipSnapshot equipSnapShot = equipList[i];

			if (equipSnapShot.prototypeID != -1 && equipSnapShot.instanceID != -1)
			{
				EquipInfo equipInfo = Game.GetInstance().home.logicMainChar.myEquip.GetEquip(equipSnapShot.instanceID);
				bool isEquipCanEvolution = equipInfo.IsCanEvolution();
				if (isEquipCanEvolution)
					return true;
			}
		}

		return false;
	}

	public bool IsHaveEnableEquip()
	{
		for (int i = 0; i < equipList.Count; i++) 
		{
			EquipSnapshot equipSnapShot = equipList[i];

			if (equipSnapShot.prototypeID == -1)
			{
				// The main character asks with soulType -1; every other character passes its
				// template's soldierType. Any unequipped item for an empty slot gives true.
				int soulType = -1;
				if (instanceID != Game.GetInstance().home.logicMainChar.character.instanceID)
				{
					soulType = charTemplate.soldierType;
				}

				int count = Game.GetInstance().home.logicMainChar.myEquip.GetUnequipedCount(i, soulType);
				if (0 < count)
				{
					return true;
				}
			}
		}

		return false;
	}
}
