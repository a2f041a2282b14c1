/*
 * Shows a skill tooltip for an id set through SetData. SetInfo looks up the SkillTable template
 * and, when its prototypeID differs from the one shown, writes name and description and lays out
 * both labels. A failed lookup stores null, so the next valid id redraws.
 */
using System;
using UnityEngine;

public class SUIDetailTipsContentSkill : SUIDetailTipsContentBase
{
	private const int mlabelborder = 10;

	private SkillTable.Template skillTemplate;

	private UILabel talentTitle;

	private UILabel skillDesc;

	private int _id;

	public SUIDetailTipsContentSkill(GameObject _contentObj, DetailTipsType _type)
	{
		this.labelborder = 10;
		this.mContentObj = _contentObj;
		this.mDetailTipsType = _type;
		this.widgetBg = this.mContentObj.transform.FindChild("sp_skill_bg").GetComponent<UISprite>();
		this.widgetBg.alpha = bgAlphaValue;
		this.talentTitle = this.mContentObj.transform.FindChild("label_skill_title").GetComponent<UILabel>();
		this.skillDesc = this.mContentObj.transform.FindChild("label_skill_desc").GetComponent<UILabel>();
	}

	public int SetData
	{
		set
		{
			this._id = value;
		}
	}

	/// <summary>
	/// Lays out from the label heights. The title goes at y -(title height + 10), the description
	/// 12 lower, and the background is title + description + 12 + 10. For example, title 20 and
	/// description 60 put the title at -30, the description at -42, and give a height of 102.
	/// </summary>
	private void CalculateBgHeight()
	{
		int num = this.talentTitle.height + this.skillDesc.height + 12;
		this.widgetBg.height = num + this.labelborder;
		Vector2 vector = new Vector2(12f, (float)(-(float)(this.talentTitle.height + this.labelborder)));
		this.talentTitle.transform.localPosition = new Vector3(vector.x, vector.y, this.talentTitle.transform.localPosition.z);
		this.skillDesc.transform.localPosition = new Vector3(vector.x, vector.y - 12f, this.skillDesc.transform.localPosition.z);
	}

	public override void SetInfo()
	{
		SkillTable.Template skillTemplate = DataMngr.GetSkillTemplate(this._id);
		if (skillTemplate == null)
		{
			this.skillTemplate = skillTemplate;
		}
		else if (this.skillTemplate != null && this.skillTemplate.prototypeID == skillTemplate.prototypeID)
		{
			this.skillTemplate = skillTemplate;
		}
		else
		{
			this.skillTemplate = skillTemplate;
			this.talentTitle.text = this.skillTemplate.name;
			this.skillDesc.text = this.skillTemplate.skillDesc.Replace("\\n", "\n");
			this.CalculateBgHeight();
		}
	}
}
