/*
 * Shows a plain message tooltip: SetData stores a string, and SetInfo writes it into the single
 * description label with escaped newlines converted, then fits the background around it.
 */
using System;
using UnityEngine;

public class SUIDetailTipsContentMsg : SUIDetailTipsContentBase
{
	private const int mlabelborder = 10;

	private string content;

	private UILabel skillDesc;

	public SUIDetailTipsContentMsg(GameObject _contentObj, DetailTipsType _type)
	{
		this.labelborder = 10;
		this.mContentObj = _contentObj;
		this.mDetailTipsType = _type;
		this.widgetBg = this.mContentObj.transform.FindChild("sp_skill_bg").GetComponent<UISprite>();
		this.widgetBg.alpha = bgAlphaValue;
		this.skillDesc = this.mContentObj.transform.FindChild("label_skill_desc").GetComponent<UILabel>();
	}

	public string SetData
	{
		set
		{
			this.content = value;
		}
	}

	/// <summary>
	/// The background is the label height plus 10, and the label is pinned at x 12, y -10. For
	/// example, a label 50 high gives 60.
	/// </summary>
	private void CalculateBgHeight()
	{
		this.widgetBg.height = this.skillDesc.height + this.labelborder;
		Vector2 vector = new Vector2(12f, (float)(-(float)this.labelborder));
		this.skillDesc.transform.localPosition = new Vector3(vector.x, vector.y, this.skillDesc.transform.localPosition.z);
	}

	public override void SetInfo()
	{
		// A null content throws here, so SetData must be assigned first.
		this.skillDesc.text = this.content.Replace("\\n", "\n");
		this.CalculateBgHeight();
	}
}
