/*
 * Lists eleven detail tip kinds; None is 0, the default value of an unset field.
 */
using UnityEngine;
using ProtoBuf;
using Elvaro.Proto;

public enum DetailTipsType{
	None,
	MsgTips,
	ItemTips,
	SkillTips,
	EquipTips,
	TalentTips,
	HeroSoulTips,
	CharTips,	
	PieceTips,
	MasterTips,
	BuffTips
}
