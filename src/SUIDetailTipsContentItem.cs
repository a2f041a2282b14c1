/*
 * Shows an item tooltip for an id given through SetData. SetInfo looks up the ItemTable template,
 * then redraws title, description, price, icon and quality frame and resizes the background, but
 * only when the prototypeID differs from the stored one.
 */
using System;
using UnityEngine;

public class SUIDetailTipsContentItem : SUIDetailTipsContentBase
{
	private ItemTable.Template itemTemplate;

	private UILabel itemTitle;

	private UILabel itemDesc;

	private UILabel itemPrice;

	private UISprite itemIcon;

	private UISprite itemFrame;

	private int _id;

	public SUIDetailTipsContentItem(GameObject _contentObj, DetailTipsType _type)
	{
		this.mContentObj = _contentObj;
		this.mDetailTipsType = _type;
		this.widgetBg = this.mContentObj.transform.FindChild("sp_item_bg").GetComponent<UISprite>();
		this.widgetBg.alpha = bgAlphaValue;
		this.itemTitle = this.mContentObj.transform.FindChild("label_item_title").GetComponent<UILabel>();
		this.itemDesc = this.mContentObj.transform.FindChild("label_item_desc").GetComponent<UILabel>();
		this.itemPrice = this.mContentObj.transform.FindChild("label_price_value").GetComponent<UILabel>();
		this.itemIcon = this.mContentObj.transform.FindChild("sp_item_icon").GetComponent<UISprite>();
		this.itemFrame = this.mContentObj.transform.FindChild("sp_item_frame").GetComponent<UISprite>();
	}

	public int SetData
	{
		set
		{
			this._id = value;
		}
	}

	/// <summary>
	/// The description's y offset taken as a positive distance, plus its height, plus labelborder.
	/// </summary>
	private void CalculateBgHeight()
	{
		this.widgetBg.height = (int)Mathf.Abs(this.itemDesc.transform.localPosition.y) + this.itemDesc.height + this.labelborder;
	}

	public override void SetInfo()
	{
		// Three cases. A missing template clears the stored one and leaves the labels untouched,
		// so the next valid id redraws. The same prototypeID only replaces the reference. Anything
		// else redraws.
		ItemTable.Template itemTemplate = DataMngr.GetItemTemplate(this._id);
		if (itemTemplate == null)
		{
			this.itemTemplate = itemTemplate;
		}
		else if (this.itemTemplate != null && this.itemTemplate.prototypeID == itemTemplate.prototypeID)
		{
			this.itemTemplate = itemTemplate;
		}
		else
		{
			this.itemTemplate = itemTemplate;
			this.itemTitle.text = this.itemTemplate.name;
			this.itemDesc.text = this.itemTemplate.describeText.Replace("\\n", "\n");
			this.itemPrice.text = this.itemTemplate.itemValue.ToString();
			this.itemIcon.spriteName = this.itemTemplate.iconName;
			// The frame sprite is picked by quality; for example, quality 4 gives frame_4.
			this.itemFrame.spriteName = string.Format("frame_{0}", this.itemTemplate.quality);
			this.CalculateBgHeight();
		}
	}
}
