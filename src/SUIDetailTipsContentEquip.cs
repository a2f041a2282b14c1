/*
 * Shows an equipment tooltip for an id set through SetData. SetInfo looks the template up with
 * DataMngr.GetEquipTemplate. Only when the prototypeID differs from the one already shown does it
 * write title, icon and quality frame, fill the property labels through InitProperty, and resize
 * the background. InitProperty turns non-zero main and secondary stats into colored "name + value"
 * lines and spreads them over two fixed labels per group. It also toggles the bound-character row
 * from yfChar, and that choice decides which label CalculateBgHeight measures, so InitProperty
 * must run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SUIDetailTipsContentEquip : SUIDetailTipsContentBase
{
	private EquipTable.Template equipTemplate;

	private UILabel equipTitle;

	private UISprite equipIcon;

	private UISprite equipFrame;

	private UILabel bindcharTitle;

	private UILabel bindcharName;

	private UILabel deputypropertyTitle;

	/// <summary>
	/// Written by InitProperty and read by CalculateBgHeight.
	/// </summary>
	private bool isBindCharVisible;

	/// <summary>
	/// Each list gets exactly two labels in the constructor, so at most two stat lines per group
	/// are displayed.
	/// </summary>
	private List<UILabel> labelMainPropertyList;

	private List<UILabel> labelDeputyPropertyList;

	public int _id;

	public SUIDetailTipsContentEquip(GameObject _contentObj, DetailTipsType _type)
	{
		this.mContentObj = _contentObj;
		this.mDetailTipsType = _type;
		this.widgetBg = this.mContentObj.transform.FindChild("sp_equip_bg").GetComponent<UISprite>();
		this.widgetBg.alpha = bgAlphaValue;
		this.equipTitle = this.mContentObj.transform.FindChild("label_equip_title").GetComponent<UILabel>();
		this.equipIcon = this.mContentObj.transform.FindChild("sp_equip_icon").GetComponent<UISprite>();
		this.equipFrame = this.mContentObj.transform.FindChild("sp_equip_frame").GetComponent<UISprite>();
		this.bindcharTitle = this.mContentObj.transform.FindChild("label_bindchar_title").GetComponent<UILabel>();
		this.bindcharName = this.mContentObj.transform.FindChild("label_bindchar_name").GetComponent<UILabel>();
		this.deputypropertyTitle = this.mContentObj.transform.FindChild("label_deputyproperty_title").GetComponent<UILabel>();
		this.labelMainPropertyList = new List<UILabel>();
		this.labelDeputyPropertyList = new List<UILabel>();
		UILabel mainValueLabel1 = this.mContentObj.transform.FindChild("label_mainproperty_value01").GetComponent<UILabel>();
		UILabel mainValueLabel2 = this.mContentObj.transform.FindChild("label_mainproperty_value02").GetComponent<UILabel>();
		this.labelMainPropertyList.Add(mainValueLabel1);
		this.labelMainPropertyList.Add(mainValueLabel2);
		UILabel deputyValueLabel1 = this.mContentObj.transform.FindChild("label_deputyproperty_value01").GetComponent<UILabel>();
		UILabel deputyValueLabel2 = this.mContentObj.transform.FindChild("label_deputyproperty_value02").GetComponent<UILabel>();
		this.labelDeputyPropertyList.Add(deputyValueLabel1);
		this.labelDeputyPropertyList.Add(deputyValueLabel2);
	}

	public int SetData
	{
		set
		{
			this._id = value;
		}
	}

	/// <summary>
	/// Main stats are keyed by their localized text, while secondary stats are keyed by text id and
	/// localized when formatted. Dictionary.Add throws if two main-stat names localize to the same
	/// string.
	/// </summary>
	private void InitProperty()
	{
		Dictionary<string, int> mainStats = new Dictionary<string, int>();
		int physAtk = this.equipTemplate.physAtk;
		int physDef = this.equipTemplate.physDef;
		int magicAtk = this.equipTemplate.magicAtk;
		int magicDef = this.equipTemplate.magicDef;
		int healPower = this.equipTemplate.healPower;
		int maxHp = this.equipTemplate.maxHp;
		mainStats.Add(DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_ATK"), physAtk);
		mainStats.Add(DataMngr.GetText("UITXT_ATTRIBUTE_PHYS_DEF"), physDef);
		mainStats.Add(DataMngr.GetText("UITXT_ATTRIBUTE_MAGIC_ATK"), magicAtk);
		mainStats.Add(DataMngr.GetText("UITXT_ATTRIBUTE_MAGIC_DEF"), magicDef);
		mainStats.Add(DataMngr.GetText("UITXT_ATTRIBUTE_HEAL_POWER"), healPower);
		mainStats.Add(DataMngr.GetText("UITXT_ATTRIBUTE_MAX_HP"), maxHp);
		List<string> mainLines = new List<string>();
		// Zero values are dropped and negative values are kept.
		foreach (KeyValuePair<string, int> mainStat in mainStats)
		{
			if (mainStat.Value != 0)
			{
				string mainLine = this.BindPropertyString(mainStat.Key, mainStat.Value.ToString());
				mainLines.Add(mainLine);
			}
		}
		// With no lines, the first label gets the none text and the second is blanked. One line
		// fills the first label and blanks the second. Three or more lines show only the first
		// two. For example, physAtk 120 and maxHp 800, with every other stat zero, fill both
		// labels.
		for (int i = 0; i < this.labelMainPropertyList.Count; i++)
		{
			UILabel mainLabel = this.labelMainPropertyList[i];
			if (mainLines.Count == 0 && i == 0)
			{
				mainLabel.text = DataMngr.GetText("UITXT_NONE_STR");
			}
			else if (i < mainLines.Count)
			{
				mainLabel.text = mainLines[i];
			}
			else
			{
				mainLabel.text = string.Empty;
			}
		}
		Dictionary<string, int> deputyStats = new Dictionary<string, int>();
		int hitLev = this.equipTemplate.hitLev;
		int evasionLev = this.equipTemplate.evasionLev;
		int critHitLev = this.equipTemplate.critHitLev;
		int ignoreCritHitLev = this.equipTemplate.ignoreCritHitLev;
		int critHitFactorLev = this.equipTemplate.critHitFactorLev;
		int blockingLev = this.equipTemplate.blockingLev;
		int ignoreBlockingLev = this.equipTemplate.ignoreBlockingLev;
		int blockingFactorLev = this.equipTemplate.blockingFactorLev;
		deputyStats.Add("UITXT_ATTRIBUTE_HIT", hitLev);
		deputyStats.Add("UITXT_ATTRIBUTE_EVASION", evasionLev);
		deputyStats.Add("UITXT_ATTRIBUTE_CRIT_HIT", critHitLev);
		deputyStats.Add("UITXT_ATTRIBUTE_IGNORE_CRIT_HIT", ignoreCritHitLev);
		deputyStats.Add("UITXT_ATTRIBUTE_HUIXIN", critHitFactorLev);
		deputyStats.Add("UITXT_ATTRIBUTE_BLOCK", blockingLev);
		deputyStats.Add("UITXT_ATTRIBUTE_IGNORE_BLOCK", ignoreBlockingLev);
		deputyStats.Add("UITXT_ATTRIBUTE_HUAJIE", blockingFactorLev);
		List<string> deputyLines = new List<string>();
		// Same filtering as the main group, except the text id is localized only here.
		foreach (KeyValuePair<string, int> deputyStat in deputyStats)
		{
			if (deputyStat.Value != 0)
			{
				string deputyLine = this.BindPropertyString(DataMngr.GetText(deputyStat.Key), deputyStat.Value.ToString());
				deputyLines.Add(deputyLine);
			}
		}
		for (int j = 0; j < this.labelDeputyPropertyList.Count; j++)
		{
			UILabel deputyLabel = this.labelDeputyPropertyList[j];
			if (deputyLines.Count == 0 && j == 0)
			{
				deputyLabel.text = DataMngr.GetText("UITXT_NONE_STR");
			}
			else if (j < deputyLines.Count)
			{
				deputyLabel.text = deputyLines[j];
			}
			else
			{
				deputyLabel.text = string.Empty;
			}
		}
		// Both bind-character labels are shown or hidden together, and the name is read only when
		// yfChar is non-null.
		this.isBindCharVisible = (this.equipTemplate.yfChar != null);
		NGUITools.SetActive(this.bindcharTitle.gameObject, this.isBindCharVisible);
		NGUITools.SetActive(this.bindcharName.gameObject, this.isBindCharVisible);
		if (this.isBindCharVisible)
		{
			this.bindcharName.text = this.equipTemplate.yfChar.name;
		}
	}

	private string BindPropertyString(string _propertyTitle, string _propertyValue)
	{
		// The bracketed hex is an NGUI color tag applied to the text after it. For example, title
		// "Atk" and value "120" give "Atk[37ea55] + 120".
		return string.Format("{0}[37ea55] + {1}", _propertyTitle, _propertyValue);
	}

	/// <summary>
	/// Measures down to whichever label is lowest and visible: the bind-character title when it is
	/// shown, otherwise the secondary property title, plus labelborder. For example, y -150 with a
	/// border of 5 gives 155.
	/// </summary>
	private void CalculateBgHeight()
	{
		int height;
		if (this.isBindCharVisible)
		{
			height = (int)Mathf.Abs(this.bindcharTitle.transform.localPosition.y) + this.labelborder;
		}
		else
		{
			height = (int)Mathf.Abs(this.deputypropertyTitle.transform.localPosition.y) + this.labelborder;
		}
		this.widgetBg.height = height;
	}

	public override void SetInfo()
	{
		EquipTable.Template equipTemplate = DataMngr.GetEquipTemplate(this._id);
		// A failed lookup stores null and leaves the labels as they were, so the next valid id
		// always redraws. The same prototypeID only replaces the reference.
		if (equipTemplate == null)
		{
			this.equipTemplate = equipTemplate;
		}
		else if (this.equipTemplate != null && this.equipTemplate.prototypeID == equipTemplate.prototypeID)
		{
			this.equipTemplate = equipTemplate;
		}
		else
		{
			// The template is stored before drawing because InitProperty reads it from the field.
			// A quality of 3 selects the frame_3 sprite.
			this.equipTemplate = equipTemplate;
			this.equipTitle.text = this.equipTemplate.name;
			this.equipIcon.spriteName = this.equipTemplate.iconName;
			this.equipFrame.spriteName = string.Format("frame_{0}", this.equipTemplate.quality);
			this.InitProperty();
			this.CalculateBgHeight();
		}
	}
}
