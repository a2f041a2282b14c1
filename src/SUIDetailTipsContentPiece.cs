/*
 * Shows a fragment tooltip for an id set through SetData. SetInfo loads the PieceTable template
 * and draws it from its item template, or from its equipment template if there is no item
 * template. Each branch switches the icon to the matching icon atlas, adds a suffix to the name,
 * appends a colored hint line to the description, and uses the pice_frame_ prefix for the frame.
 * It redraws on every call, with no same-template check.
 */
using System;
using UnityEngine;

public class SUIDetailTipsContentPiece : SUIDetailTipsContentBase
{
	private UILabel itemTitle;

	private UILabel itemDesc;

	private UISprite itemIcon;

	private UISprite itemFrame;

	private int _id;

	public SUIDetailTipsContentPiece(GameObject _contentObj, DetailTipsType _type)
	{
		this.mContentObj = _contentObj;
		this.mDetailTipsType = _type;
		this.widgetBg = this.mContentObj.transform.FindChild("sp_item_bg").GetComponent<UISprite>();
		this.widgetBg.alpha = bgAlphaValue;
		this.itemTitle = this.mContentObj.transform.FindChild("label_item_title").GetComponent<UILabel>();
		this.itemDesc = this.mContentObj.transform.FindChild("label_item_desc").GetComponent<UILabel>();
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

	private void CalculateBgHeight()
	{
		this.widgetBg.height = (int)Mathf.Abs(this.itemDesc.transform.localPosition.y) + this.itemDesc.height + this.labelborder;
	}

	public override void SetInfo()
	{
		PieceTable.Template pieceTemplate = DataMngr.GetPieceTemplate(this._id);
		// An unknown id returns before resizing. A piece with neither template still resizes,
		// using whatever the labels already held.
		if (pieceTemplate == null)
		{
			return;
		}
		if (pieceTemplate.itemTemplate != null)
		{
			this.itemTitle.text = string.Format("{0}{1}", pieceTemplate.itemTemplate.name, DataMngr.GetText("UITXT_PIECE_CAN_PIAN"));
			// The escaped-newline replacement runs after formatting, so it covers both the base
			// text and the hint.
			this.itemDesc.text = string.Format("{0}\n[2e6c9c]{1}", pieceTemplate.itemTemplate.describeText, DataMngr.GetText("UITXT_PIECE_TIPS_ITEM")).Replace("\\n", "\n");
			// Item and equipment icons are loaded from different atlases, so the atlas is set on
			// every draw, before the sprite name.
			this.itemIcon.atlas = SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_item/ui_atlas_icon_item");
			this.itemIcon.spriteName = pieceTemplate.itemTemplate.iconName;
			// For example, quality 2 gives pice_frame_2.
			this.itemFrame.spriteName = string.Format("pice_frame_{0}", pieceTemplate.itemTemplate.quality);
		}
		else if (pieceTemplate.equipTemplate != null)
		{
			this.itemTitle.text = string.Format("{0}{1}", pieceTemplate.equipTemplate.name, DataMngr.GetText("UITXT_PIECE_CAN_PIAN"));
			this.itemDesc.text = string.Format("{0}\n[2e6c9c]{1}", pieceTemplate.equipTemplate.describeText, DataMngr.GetText("UITXT_PIECE_TIPS_EQUIPMENT")).Replace("\\n", "\n");
			this.itemIcon.atlas = SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_equip/ui_atlas_icon_equip");
			this.itemIcon.spriteName = pieceTemplate.equipTemplate.iconName;
			this.itemFrame.spriteName = string.Format("pice_frame_{0}", pieceTemplate.equipTemplate.quality);
		}
		this.CalculateBgHeight();
	}
}
