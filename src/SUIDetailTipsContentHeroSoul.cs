/*
 * Shows a hero-soul tooltip. The SetData setter stores a HeroSoulTable template and flags whether
 * its prototypeID changed. SetInfo reads the owned count from the main character's hero-soul data
 * and picks one of two description texts by allowRecruit. It redraws title, frame and icon from
 * the recruit character only when the flag is set, then sizes the background from the description
 * label.
 */
using System;
using UnityEngine;

public class SUIDetailTipsContentHeroSoul : SUIDetailTipsContentBase
{
	private HeroSoulTable.Template itemTemplate;

	private UILabel itemTitle;

	private UILabel itemDesc;

	private UILabel itemOwnNum;

	private UISprite itemIcon;

	private UISprite itemFrame;

	private bool isReresh;

	public SUIDetailTipsContentHeroSoul(GameObject _contentObj, DetailTipsType _type)
	{
		this.mContentObj = _contentObj;
		this.mDetailTipsType = _type;
		this.widgetBg = this.mContentObj.transform.FindChild("sp_item_bg").GetComponent<UISprite>();
		this.widgetBg.alpha = bgAlphaValue;
		this.itemTitle = this.mContentObj.transform.FindChild("label_item_title").GetComponent<UILabel>();
		this.itemDesc = this.mContentObj.transform.FindChild("label_item_desc").GetComponent<UILabel>();
		this.itemOwnNum = this.mContentObj.transform.FindChild("label_ownnum").GetComponent<UILabel>();
		this.itemIcon = this.mContentObj.transform.FindChild("sp_item_icon").GetComponent<UISprite>();
		this.itemFrame = this.mContentObj.transform.FindChild("sp_item_frame").GetComponent<UISprite>();
	}

	public HeroSoulTable.Template SetData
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
		this.widgetBg.height = (int)Mathf.Abs(this.itemDesc.transform.localPosition.y) + this.itemDesc.height + this.labelborder;
	}

	public override void SetInfo()
	{
		// Count and description are written on every call, not only when isReresh is set, so a new
		// count shows even for the same template. If there is no entry for this prototypeID, 0 is
		// shown.
		HeroSoulInfo heroSoul = Game.GetInstance().home.logicMainChar.myHeroSoul.GetHeroSoul(this.itemTemplate.prototypeID);
		int num = 0;
		if (heroSoul != null)
		{
			num = heroSoul.count;
		}
		// The localized format's {0} receives the count, for example 3.
		this.itemOwnNum.text = string.Format(DataMngr.GetText("UITXT_COMMON_HAVE_NUM"), num);
		if (this.itemTemplate.allowRecruit)
		{
			this.itemDesc.text = DataMngr.GetText("UITXT_CHARACTER_SOUL_TEXT1").Replace("\\n", "\n");
		}
		else
		{
			this.itemDesc.text = DataMngr.GetText("UITXT_CHARACTER_SOUL_TEXT2").Replace("\\n", "\n");
		}
		if (this.isReresh)
		{
			// Title, frame and icon all read recruitChar, so the template must have one.
			this.itemTitle.text = string.Format(DataMngr.GetText("UITXT_TIPS_HERO_SOUL_FORMAT"), this.itemTemplate.recruitChar.name);
			SUITools.SetCharFrame(this.itemFrame, this.itemTemplate.recruitChar, true);
			this.itemIcon.spriteName = this.itemTemplate.recruitChar.headID;
		}
		this.CalculateBgHeight();
	}
}
