/*
 * Battle commands take exactly three string parameters and reject a wrong count or a non-integer
 * number by returning false, while ToString writes the type name and the parsed values.
 */
using UnityEngine;

class BattleCmdPlayDmgBubble : BattleCmd {
	public int type = 0;
	public int value = 0;
	public BattleCmdChar _char = BattleCmdChar.nullValue;

	public BattleCmdPlayDmgBubble()
	{
	}

	public override bool Parse(string[] paramList)
	{
		if (paramList.Length != 3)
			return false;
		int _type;
		if (!int.TryParse(paramList[1], out _type))
			return false;
		int _value;
		if (!int.TryParse(paramList[2], out _value))
			return false;
		// The tag and numbers are stored only after both numbers parse, so a rejected list leaves
		// this command unchanged.
		_char.tag = paramList[0];
		type = _type;
		value = _value;
		return true;
	}

	public override string ToString()
	{
		return GetType().Name + "  " + _char + "," + type + "," + value;
	}
}

class BattleCmdAddChar : BattleCmd {
	public int protoId = 0;
	public int gridIdx = 0;
	public string tag = "main_char";

	public BattleCmdAddChar()
	{
	}

	public override bool Parse(string[] paramList)
	{
		if (paramList.Length != 3)
			return false;
		// Unlike the numbers, tag is overwritten before parsing, so a rejected list can still
		// change it.
		tag = paramList[0];
		int _protoId;
		if (!int.TryParse(paramList[1], out _protoId))
			return false;
		int _gridIdx;
		if (!int.TryParse(paramList[2], out _gridIdx))
			return false;
		protoId = _protoId;
		gridIdx = _gridIdx;
		return true;
	}

	public override string ToString()
	{
		return GetType().Name + "  " + tag + "," + protoId + "," + gridIdx;
	}
}
