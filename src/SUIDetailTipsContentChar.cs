/*
 * Fills a character tooltip from a CharTable template. The SetData setter stores the template and
 * flags whether it differs from the previous one. SetInfo always writes the level, but rewrites
 * name, description, frame, icon and stars only when that flag is set. The background is then
 * sized from the description label, so SetData must be assigned before SetInfo.
 */
using System;
using UnityEngine;

public class SUIDetailTipsContentChar : SUIDetailTipsContentBase
{
	private CharTable.Template itemTemplate;

	private GameObject layerStar;

	private UILabel itemTitle;

	private UILabel itemDesc;

	private UILabel itemLevel;

	private UISprite itemIcon;

	private UISprite itemFrame;

	/// <summary>
	/// True on the first assignment, or when the new template's prototypeID differs from the
	/// previous one.
	/// </summary>
	private bool isReresh;

	/// <summary>
	/// When left at 0, SetInfo shows the template's levelNpc instead.
	/// </summary>
	public int level;

	public SUIDetailTipsContentChar(GameObject _contentObj, DetailTipsType _type)
	{
		this.mContentObj = _contentObj;
		this.mDetailTipsType = _type;
		this.widgetBg = this.mContentObj.transform.FindChild("sp_item_bg").GetComponent<UISprite>();
		this.widgetBg.alpha = bgAlphaValue;
		this.layerStar = this.mContentObj.transform.FindChild("layer_star").gameObject;
		this.itemTitle = this.mContentObj.transform.FindChild("label_item_title").GetComponent<UILabel>();
		this.itemDesc = this.mContentObj.transform.FindChild("label_item_desc").GetComponent<UILabel>();
		this.itemLevel = this.mContentObj.transform.FindChild("label_item_level").GetComponent<UILabel>();
		this.itemIcon = this.mContentObj.transform.FindChild("sp_item_icon").GetComponent<UISprite>();
		this.itemFrame = this.mContentObj.transform.FindChild("sp_item_frame").GetComponent<UISprite>();
	}

	public CharTable.Template SetData
	{
		set
		{
			if (this.itemTemplate != null && this.itemTemplate.prototypeID == value.prototypeID)
			{
				this.isReresh = false;
			}
			else
			{
				this.isReresh = true;
			}
			this.itemTemplate = value;
		}
	}

	private void CalculateBgHeight()
	{
		// The description's distance below the origin, plus its height, plus labelborder. For
		// example, y -80, height 40 and a border of 5 give 125.
		this.widgetBg.height = (int)Mathf.Abs(this.itemDesc.transform.localPosition.y) + this.itemDesc.height + this.labelborder;
	}

	public override void SetInfo()
	{
		if (this.level == 0)
		{
			this.itemLevel.text = this.itemTemplate.levelNpc.ToString();
		}
		else
		{
			this.itemLevel.text = this.level.ToString();
		}
		if (this.isReresh)
		{
			// Table text stores line breaks as a backslash followed by n, and these are turned
			// into real newlines here.
			this.itemDesc.text = this.itemTemplate.shortDesc.Replace("\\n", "\n");
			this.itemTitle.text = this.itemTemplate.name;
			SUITools.SetCharFrame(this.itemFrame, this.itemTemplate, false);
			this.itemIcon.spriteName = this.itemTemplate.headID;
			SUITools.SetCharStar(this.layerStar, this.itemTemplate, false);
		}
		this.CalculateBgHeight();
	}
}
