/*
 * Shows a master-attribute tooltip. The SetData setter stores a MasterAttrInfo and flags a refresh
 * when the attribute's prototypeStr differs from the previous one. SetInfo writes the star line,
 * then, only when refreshing, writes title and description and sizes the background. The public
 * isStarVisible flag is set from outside. When it is false, the star label is shown with the
 * enableStar text, placed under the description and counted in the height. When it is true, the
 * star label is hidden and left out.
 */
using System;
using UnityEngine;

public class SUIDetailTipsContentMaster : SUIDetailTipsContentBase
{
	private const int mLabelborder = 10;

	private MasterTable.MasterAttrInfo masterInfo;

	private UILabel masterTitle;

	private UILabel masterDesc;

	private UILabel masterStar;

	public bool isStarVisible;

	private bool isRefresh;

	public SUIDetailTipsContentMaster(GameObject _contentObj, DetailTipsType _type)
	{
		this.labelborder = 10;
		this.mContentObj = _contentObj;
		this.mDetailTipsType = _type;
		this.widgetBg = this.mContentObj.transform.FindChild("sp_master_bg").GetComponent<UISprite>();
		this.widgetBg.alpha = bgAlphaValue;
		this.masterTitle = this.mContentObj.transform.FindChild("label_master_title").GetComponent<UILabel>();
		this.masterDesc = this.mContentObj.transform.FindChild("label_master_desc").GetComponent<UILabel>();
		this.masterStar = this.mContentObj.transform.FindChild("label_master_star").GetComponent<UILabel>();
	}

	public MasterTable.MasterAttrInfo SetData
	{
		set
		{
			// Templates are compared by their prototypeStr string, and the first assignment always
			// refreshes.
			if (this.masterInfo != null && this.masterInfo.attrTemplate.prototypeStr == value.attrTemplate.prototypeStr)
			{
				this.isRefresh = false;
			}
			else
			{
				this.isRefresh = true;
			}
			this.masterInfo = value;
		}
	}

	private void CalculateBgHeight()
	{
		int num = 0;
		if (this.isStarVisible)
		{
			// Both branches add 12 between labels. For example, with the star line shown, title
			// 20, description 60 and star 20 give 112, plus labelborder 10 makes 122.
			num = this.masterTitle.height + this.masterDesc.height + 12;
		}
		else
		{
			num = this.masterTitle.height + this.masterDesc.height + this.masterStar.height + 12;
			// Moves the star label to x 12, directly below the description's bottom edge.
			Vector2 vector = new Vector2(12f, this.masterDesc.transform.localPosition.y - (float)this.masterDesc.height);
			this.masterStar.transform.localPosition = new Vector3(vector.x, vector.y, this.masterStar.transform.localPosition.z);
		}
		this.widgetBg.height = num + this.labelborder;
	}

	public override void SetInfo()
	{
		MasterAttrTable.Template attrTemplate = this.masterInfo.attrTemplate;
		if (attrTemplate == null)
		{
			return;
		}
		// Star visibility is updated on every call, but layout happens only on refresh. Flipping
		// isStarVisible alone for the same attribute does not resize the background.
		if (!this.isStarVisible)
		{
			this.masterStar.gameObject.SetActive(true);
			this.masterStar.text = string.Format(DataMngr.GetText("UITXT_MASTER_OPEN_LV"), this.masterInfo.enableStar.ToString());
		}
		else
		{
			this.masterStar.gameObject.SetActive(false);
		}
		if (!this.isRefresh)
		{
			return;
		}
		this.masterTitle.text = attrTemplate.name;
		this.masterDesc.text = attrTemplate.description.Replace("\\n", "\n");
		this.CalculateBgHeight();
	}
}
