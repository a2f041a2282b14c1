/*
 * Shows a talent tooltip. The SetData setter stores a talent subitem and flags a refresh when its
 * template prototypeID changes. SetInfo rebuilds the effect description on every call from the
 * template's format string and the current effect value, but rewrites the title only on refresh.
 * Layout and background size are recomputed on every call.
 */
using System;
using UnityEngine;

public class SUIDetailTipsContentTalent : SUIDetailTipsContentBase
{
	private const int mlabelborder = 10;

	private MyTalent.TalentSubitem talentSubitem;

	private UILabel talentTitle;

	private UILabel talentDesc;

	private bool isReresh;

	public SUIDetailTipsContentTalent(GameObject _contentObj, DetailTipsType _type)
	{
		this.labelborder = 10;
		this.mContentObj = _contentObj;
		this.mDetailTipsType = _type;
		this.widgetBg = this.mContentObj.transform.FindChild("sp_talent_bg").GetComponent<UISprite>();
		this.widgetBg.alpha = bgAlphaValue;
		this.talentTitle = this.mContentObj.transform.FindChild("label_talent_title").GetComponent<UILabel>();
		this.talentDesc = this.mContentObj.transform.FindChild("label_talent_desc").GetComponent<UILabel>();
	}

	public MyTalent.TalentSubitem SetData
	{
		set
		{
			if (this.talentSubitem != null && this.talentSubitem.template.prototypeID == value.template.prototypeID)
			{
				this.isReresh = false;
			}
			else
			{
				this.isReresh = true;
			}
			this.talentSubitem = value;
		}
	}

	/// <summary>
	/// Same layout as the skill tooltip: title at y -(title height + 10), description 12 lower, and
	/// background title + description + 22. For example, heights 24 and 48 give 94.
	/// </summary>
	private void CalculateBgHeight()
	{
		int num = this.talentTitle.height + this.talentDesc.height + 12;
		this.widgetBg.height = num + this.labelborder;
		Vector2 vector = new Vector2(12f, (float)(-(float)(this.talentTitle.height + this.labelborder)));
		this.talentTitle.transform.localPosition = new Vector3(vector.x, vector.y, this.talentTitle.transform.localPosition.z);
		this.talentDesc.transform.localPosition = new Vector3(vector.x, vector.y - 12f, this.talentDesc.transform.localPosition.z);
	}

	public override void SetInfo()
	{
		// effactDesc is a format string whose {0} takes GetEffactValue(), so a changed value on
		// the same talent still updates the text.
		string text = string.Format(this.talentSubitem.template.effactDesc, this.talentSubitem.GetEffactValue());
		this.talentDesc.text = text.Replace("\\n", "\n");
		if (this.isReresh)
		{
			this.talentTitle.text = this.talentSubitem.template.name;
		}
		this.CalculateBgHeight();
	}
}
