/*
 * Drives one reward or character slot: an icon, frame, count and name drawn from one of several
 * table template types, plus a detail popup on press. The Show methods record a template and draw
 * it. ShowWithDropTemplate sorts a drop entry by object type and hands it to
 * ShowWithCommonTemplate or ShowWithPieceTemplate. The small setters each do nothing when their
 * child object is absent. OnPress later reads the recorded template, the optional tip text, the
 * tween direction and the drops-guide flag to decide which popup opens, and ClassifyAnimType
 * places that popup by screen quadrant.
 */
using UnityEngine;

public class SUITooltipItemWidget
{
	
	public GameObject widgetObj;
	
	/// <summary>
	/// Auto until SetTweenType changes it; in Auto, ClassifyAnimType picks the direction from the
	/// slot's screen position.
	/// </summary>
	private DetailTipsTweenType	tweenType;
	
	private UISprite spIcon;
	private UISprite spFrame;
	private UILabel labelNum;
	private UILabel labelName;
	private SUIImageButton btnDetail;
	
	
	/// <summary>
	/// 检测到细节tips时用此字符串显示文字内容
	/// 为空时则按照具体类型显示
	/// </summary>
	string tipsMsg;
	
	/// <summary>
	/// 具体类型的数据
	/// ItemTable.Template
	/// EquipTable.Template
	/// HeroSoulTable.Template
	/// PieceTable.Template
	/// CharTable.Template
	/// </summary>
	private object templateData;
	
	/// <summary>
	/// 是否显示掉落来源检查
	/// </summary>
	bool isShowDropsGuide;
	
	/// <summary>
	/// Every child is optional: a missing one leaves its field null and the matching setter returns
	/// early, and the press handler is wired only when btn_detail exists. ShowWithCommonTemplate
	/// and ShowWithPieceTemplate assign spIcon.atlas directly, so they expect an sp_icon child.
	/// </summary>
	public SUITooltipItemWidget(GameObject _widgetObj)
	{
		this.widgetObj = _widgetObj;
		this.tipsMsg = null;
		this.tweenType = DetailTipsTweenType.Auto;
		
		if (_widgetObj.transform.FindChild("sp_icon") != null)
			this.spIcon = _widgetObj.transform.FindChild("sp_icon").GetComponent<UISprite>();
	    
		if (_widgetObj.transform.FindChild("sp_frame") != null)
			this.spFrame = _widgetObj.transform.FindChild("sp_frame").GetComponent<UISprite>();
	    
		if (_widgetObj.transform.FindChild("label_num") != null)
			this.labelNum = _widgetObj.transform.FindChild("label_num").GetComponent<UILabel>();
	    
		if (_widgetObj.transform.FindChild("label_name") != null)
			this.labelName = _widgetObj.transform.FindChild("label_name").GetComponent<UILabel>();
	    
		if (_widgetObj.transform.FindChild("btn_detail") != null)
			this.btnDetail = _widgetObj.transform.FindChild("btn_detail").GetComponent<SUIImageButton>();
	    
		if (this.btnDetail != null) {
			this.btnDetail.setSoundIndex(null);
			this.btnDetail.onBtnPress = OnPress;
		}
	}
	
	#region 公共方法
	
	/// <summary>
	/// 展示一个掉落物数据模板
	/// </summary>
	/// <param name="dropItemData"></param>
	/// <param name="amountModify">修改掉落物表现的数量</param>
	public void ShowWithDropTemplate(DropsObjectTable.Template _dropItemData, int amountModify)
	{
		// A null drop clears the stored template and hides the slot, which is how SUIDailyMission
		// blanks its unused slots.
		if(_dropItemData == null){
			//显示空
			this.templateData = null;
			
			this.widgetObj.SetActive(false);
			return;
		}
		
		//设为可见
		this.widgetObj.SetActive(true);
		
		// A positive amountModify overrides the table count. With objNum 5, amountModify 0 shows 5
		// and amountModify 2 shows 2.
		int num = amountModify > 0 ? amountModify : _dropItemData.objNum;
		this.SetNum(num);
		// Clears any custom tip text so that a press shows the drop's own details;
		// ShowWithCommonTemplate does not clear it.
		this.tipsMsg = null;
		
		//根据掉落物类型取得具体的道具，如道具，装备。。。
		if (	_dropItemData.objType == (int)DropsObjectTable.OBJ_TYPE.OBJ_TYPE_ITEM 			// 道具
			||		_dropItemData.objType == (int)DropsObjectTable.OBJ_TYPE.OBJ_TYPE_CURRENCY		// 货币类型——钻石和银币
			||		_dropItemData.objType == (int)DropsObjectTable.OBJ_TYPE.OBJ_TYPE_BUILD				// 建筑
			||		_dropItemData.objType == (int)DropsObjectTable.OBJ_TYPE.OBJ_TYPE_ROLE_PREFAB			// 角色预制
			||		_dropItemData.objType == (int)DropsObjectTable.OBJ_TYPE.OBJ_TYPE_EFFECT_PREFAB		// 效果预制  
			||		_dropItemData.objType == (int)DropsObjectTable.OBJ_TYPE.OBJ_TYPE_SPLENDOUR
			)
		{
			this.ShowWithCommonTemplate(_dropItemData.itemTemplate);
		}
		// Equipment, and the hero and girl types below, go through branches of
		// ShowWithCommonTemplate that call SetNum(1), which blanks the count set above.
		if (_dropItemData.objType == (int)DropsObjectTable.OBJ_TYPE.OBJ_TYPE_EQUIP)
		{
			this.ShowWithCommonTemplate(_dropItemData.equipTemplate);
		}
		if (_dropItemData.objType == (int)DropsObjectTable.OBJ_TYPE.OBJ_TYPE_HERO_SOUL)
		{
			this.ShowWithCommonTemplate(_dropItemData.heroSoulTemplate);
		}
		if (_dropItemData.objType == (int)DropsObjectTable.OBJ_TYPE.OBJ_TYPE_HERO)
		{
			this.ShowWithCommonTemplate(_dropItemData.charTemplate);
		}
		
		if (_dropItemData.objType == (int)DropsObjectTable.OBJ_TYPE.OBJ_TYPE_GIRL)
		{
			this.ShowWithCommonTemplate(_dropItemData.girlTemplate);
		}
		if (_dropItemData.objType == (int)DropsObjectTable.OBJ_TYPE.OBJ_TYPE_PIECE)
		{
			// Pieces get the count passed on, because ShowWithPieceTemplate also blanks the count
			// label and moves the number into the name.
			this.ShowWithPieceTemplate(_dropItemData.pieceTemplate, num);
		}
	}
	
	/// <summary>
	/// 零散模式的显示，如其他界面的需求等
	/// </summary>
	/// <param name="_data"></param>
	public void ShowWithCommonTemplate(object _data)
	{
		// Stores the template for OnPress before drawing. A type matching no branch is still
		// stored and made visible, but nothing is redrawn.
		this.templateData = _data;
		
		//设为可见
		this.widgetObj.SetActive(true);
	    
		if(_data is ItemTable.Template)
		{
			//道具
		    spIcon.atlas = SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_item/ui_atlas_icon_item");
		    ItemTable.Template itemTemplate = (_data as ItemTable.Template);
			this.SetIcon(itemTemplate.iconName);
			// The frame sprite name comes from quality; for example, quality 3 gives frame_3.
			this.SetFrame("frame_" + itemTemplate.quality);
			this.SetName(itemTemplate.name);
		}
		else if (_data is EquipTable.Template)
		{
			//装备
		    spIcon.atlas = SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_equip/ui_atlas_icon_equip");
			EquipTable.Template equipTemplate = (_data as EquipTable.Template);
			this.SetIcon(equipTemplate.iconName);
			this.SetFrame("frame_" + equipTemplate.quality);
			this.SetName(equipTemplate.name);
			this.SetNum(1);
		} 
		else if (_data is HeroSoulTable.Template)
		{
			//英雄精魂
			spIcon.atlas = SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_char/ui_atlas_icon_char");
		    HeroSoulTable.Template heroSoulTemplate = (_data as HeroSoulTable.Template);
			// A hero soul is drawn with the head, frame and name of the character it recruits.
			CharTable.Template recruitCharTemplate = heroSoulTemplate.recruitChar;
			
			this.SetIcon(recruitCharTemplate.headID);
			SUITools.SetCharFrame(spFrame, recruitCharTemplate, true);
			this.SetName(recruitCharTemplate.name);
		} else if (_data is CharTable.Template)
		{
			//英雄图标展示方式一
			spIcon.atlas = SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_char/ui_atlas_icon_char");
			CharTable.Template charTemplate = (_data as CharTable.Template);
			this.SetIcon(charTemplate.headID);
			SUITools.SetCharFrame(spFrame, charTemplate, false);
			this.SetName(charTemplate.name);
			if(this.labelNum != null) this.labelNum.text = string.Empty;
			this.SetNum(1);
		}
		else if (_data is GirlsTable.Template)
		{
			spIcon.atlas = SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_char/ui_atlas_icon_char");
			GirlsTable.Template giftTemplate = (_data as GirlsTable.Template);
			this.SetIcon(giftTemplate.giftIcon);
			this.SetFrame("frame_5");
			this.SetName(giftTemplate.giftName);
			if (this.labelNum != null) this.labelNum.text = string.Empty;
			this.SetNum(1);
		}
	}
	
	/// <summary>
	/// 专用于昆仑令的显示
	/// </summary>
	/// <param name="pieceTpl">Piece tpl.</param>
	public void ShowWithPieceTemplate(PieceTable.Template pieceTpl, int objNum)
	{
		// Used for piece drops. The count label is always blanked, and a positive amount is
		// appended to the name.
		this.templateData = pieceTpl;
		
		//设为可见
		this.widgetObj.SetActive(true);
		this.SetNum(1);
		// The item template is checked first. When both are null, the slot is shown with only its
		// count cleared and its icon untouched.
		if (pieceTpl.itemTemplate != null) {
			//昆仑令
			this.SetFrame("pice_frame_" + pieceTpl.itemTemplate.quality);
			spIcon.atlas = SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_item/ui_atlas_icon_item");
			this.SetIcon(pieceTpl.itemTemplate.iconName);
			if (objNum > 0) {
				// The count text comes from a per-number text key; for example, objNum 3 reads
				// UITXT_COMMON_NUM_3.
				string coinStr = string.Format("UITXT_COMMON_NUM_{0}", objNum);
				string name = string.Format("{0}{1}{2}", pieceTpl.itemTemplate.name, DataMngr.GetText("UITXT_PIECE_CAN_PIAN"), DataMngr.GetText(coinStr));
				this.SetName(name);
			}
			else {
				string name = string.Format("{0}{1}", pieceTpl.itemTemplate.name, DataMngr.GetText("UITXT_PIECE_CAN_PIAN"));
				this.SetName(name);
			}
			
		} else if (pieceTpl.equipTemplate != null) {
			//探宝令
			this.SetFrame("pice_frame_" + pieceTpl.equipTemplate.quality);
			spIcon.atlas = SUITools.GetUIAtlasWithPath("UI/images/ui_normal_image/ui_icon_equip/ui_atlas_icon_equip");
			this.SetIcon(pieceTpl.equipTemplate.iconName);
			if (objNum > 0) {
				string coinStr = string.Format("UITXT_COMMON_NUM_{0}", objNum);
				string name = string.Format("{0}{1}{2}", pieceTpl.equipTemplate.name, DataMngr.GetText("UITXT_PIECE_CAN_PIAN"), DataMngr.GetText(coinStr));
				this.SetName(name);
			}
			else {
				string name = string.Format("{0}{1}", pieceTpl.equipTemplate.name, DataMngr.GetText("UITXT_PIECE_CAN_PIAN"));
				this.SetName(name);
			}
		}
	}
	
	/// <summary>
	/// 更改icon atlas
	/// </summary>
	/// <param name="_atlas">_atlas.</param>
	public void SetIconAtlas(UIAtlas  _atlas)
	{
		if (this.spIcon == null) return;
		this.spIcon.atlas = _atlas;
	}
	
	/// <summary>
	/// 改变icon图集路径
	/// </summary>
	/// <param name="_spriteName">_sprite name.</param>
	public void SetIcon(string _spriteName)
	{
		if (this.spIcon == null) return;
		this.spIcon.spriteName = _spriteName;
	}
	
	/// <summary>
	/// 启用图标
	/// </summary>
	/// <param name="_value">If set to <c>true</c> _value.</param>
	public void SetIconStatus(bool _value)
	{
		if (this.spIcon == null) return;
		SUITools.SetToEnable(spIcon.gameObject, _value);
	}
	
	/// <summary>
	/// 改变frame图集路径
	/// </summary>
	/// <param name="_spriteName">_sprite name.</param>
	public void SetFrame(string _spriteName)
	{
		if (this.spFrame == null) return;
		this.spFrame.spriteName = _spriteName;
	}
	
	/// <summary>
	/// 设置显示数量, 如果数量为1，就会自动隐藏数量框。如为-1，则为强制隐藏
	/// </summary>
	/// <param name="_num">_num.</param>
	public void SetNum(int _num)
	{
		if (this.labelNum == null) return;
		if (_num == -1) {
			this.labelNum.gameObject.SetActive(false);
			
		}
		
		// A count of 1 leaves the label empty; 12 shows 12.
		this.labelNum.text = (_num == 1) ? string.Empty : _num.ToString();
	}
	
	/// <summary>
	/// 设置名称
	/// </summary>
	/// <param name="_name">_name.</param>
	public void SetName(string _name)
	{
		if (this.labelName == null) return;
		this.labelName.text = _name;
	}
	
	/// <summary>
	/// 检测到细节tips时用此字符串显示文字内容
	/// 为空时则按照具体类型显示
	/// </summary>
	/// <param name="_msg">_msg.</param>
	public void SetTipsMsg(string _msg)
	{
		// Non-null text takes priority over the template in OnPress until the next
		// ShowWithDropTemplate clears it.
		tipsMsg = _msg;
	}
	
	/// <summary>
	/// 设置tips的弹出框方向	
	/// </summary>
	/// <param name="_type">_type.</param>
	public void SetTweenType(DetailTipsTweenType _type)
	{
		this.tweenType = _type;
	}
	
	
	/// <summary>
	/// 设置是否通过检测掉落表找到具体来源
	/// </summary>
	/// <param name="_enabled">If set to <c>true</c> _enabled.</param>
	public void SetDropsGuideStatus(bool _enabled)
	{
		// Affects only item templates: OnPress then opens the drops guide dialog instead of a
		// detail tip.
		this.isShowDropsGuide = _enabled;
	}
	
	#endregion
	
	#region 私有方法
	
	/// <summary>
	/// 按压响应
	/// </summary>
	/// <param name="evenObj">Event object.</param>
	/// <param name="isPress">If set to <c>true</c> is press.</param>
	private void OnPress(GameObject evenObj, bool isPress)
	{
		// Pressing opens a popup; releasing hides the detail tip if it is open.
		if (isPress) {
			Vector3 _pos = this.widgetObj.transform.localPosition;
			Vector3 disPos = Vector3.zero;
			// In Auto mode the direction is picked again on every press, from where the slot is now.
			DetailTipsTweenType tweenType = this.ClassifyAnimType(this.widgetObj, _pos, this.tweenType);
			// Shifts the anchor by half the frame height, so this path needs sp_frame. For a Top
			// direction at local y 0 with a frame 100 high, the anchor moves to y -50; Bottom
			// directions move it up. Any other direction keeps disPos at zero.
			if (tweenType == DetailTipsTweenType.TopLeft ||tweenType == DetailTipsTweenType.TopRight) {
				disPos= new Vector3(_pos.x, _pos.y - (this.spFrame.height / 2), _pos.z);
			} else if (tweenType == DetailTipsTweenType.BottomLeft || tweenType == DetailTipsTweenType.BottomRight) {
				disPos = new Vector3(_pos.x, _pos.y + (this.spFrame.height / 2), _pos.z);
			}
			
			// Custom tip text wins over the template. Otherwise the stored template's runtime type
			// chooses the popup, and a null or unmatched template opens nothing.
			if (this.tipsMsg != null) {
				SUIDetailTips.GetInstance().ShowMsgDetailTips(this.widgetObj, disPos, this.tipsMsg, tweenType);
			} 
			
			else if (this.templateData is ItemTable.Template) {
				ItemTable.Template data = this.templateData as ItemTable.Template;
				if (this.isShowDropsGuide) {
					SUIDropsGuideDialog.GetInstance().ShowWithItemTemp(data);
				} else {
					//不显示来源的提示
					SUIDetailTips.GetInstance().ShowItemDetailTips(this.widgetObj, disPos, data.prototypeID, tweenType);
				}
			}
			else if (this.templateData is EquipTable.Template) {
				EquipTable.Template data = this.templateData as EquipTable.Template;
				SUIDetailTips.GetInstance().ShowEquipDetailTips(this.widgetObj, disPos, data.prototypeID, tweenType);
			} else if (this.templateData is HeroSoulTable.Template) {
				
				HeroSoulTable.Template data = this.templateData as HeroSoulTable.Template;
				SUIDetailTips.GetInstance().ShowHeroSoulDetailTips(this.widgetObj, disPos, data, tweenType);
			} else if (this.templateData is PieceTable.Template) {
				
				PieceTable.Template data = this.templateData as PieceTable.Template;
				SUIDetailTips.GetInstance().ShowPieceDetailTips(this.widgetObj, disPos, data, tweenType);
			} else if (this.templateData is CharTable.Template) {
				CharTable.Template data = this.templateData as CharTable.Template;
				SUIDetailTips.GetInstance().ShowCharDetailTips(this.widgetObj, disPos, data, 0, tweenType);
			} else if (this.templateData is GirlsTable.Template) {
				GirlsTable.Template data = this.templateData as GirlsTable.Template;
				// Girl entries open a plain message tip holding the gift name.
				SUIDetailTips.GetInstance().ShowMsgDetailTips(this.widgetObj, disPos, data.giftName, tweenType);
			}
		} else {
			//检测是否是弹出框，弹出框就收敛，否则就关掉。
			if (SUIDetailTips.GetInstance().IsOpen()) {
				// Release hides the shared tip no matter which slot opened it; the drops guide
				// dialog is not closed here.
				SUIDetailTips.GetInstance().HideSelf();
			}
		}
	}
	
	private DetailTipsTweenType ClassifyAnimType(GameObject _obj, Vector3 _pos, DetailTipsTweenType _type) {
		// The local position is taken relative to the parent, converted to world space, then
		// converted to screen pixels with the UI camera, whose screen origin is the bottom-left
		// corner.
		Vector3 _originalPos = _obj.transform.parent.TransformPoint(_pos);
		Vector3 _screenPos= UICamera.currentCamera.WorldToScreenPoint(_originalPos);
		//只处理TopLeft,TopRight,BottomLeft,BottomRight四个情况
		if (_type == DetailTipsTweenType.Auto) {
			
			// The screen halves choose the quadrant, and points exactly on a midline count as left
			// or bottom. On a 1280 by 720 screen, (300, 200) gives BottomLeft and (900, 500) gives
			// TopRight.
			if (_screenPos.x <= Screen.width / 2f && _screenPos.y <= Screen.height / 2f) {
				return DetailTipsTweenType.BottomLeft;
				
			} else if (_screenPos.x > Screen.width / 2f && _screenPos.y <= Screen.height / 2f) {
				return DetailTipsTweenType.BottomRight;
				
			} else if (_screenPos.x <=  Screen.width / 2f && _screenPos.y > Screen.height / 2f) {
				return DetailTipsTweenType.TopLeft;
				
			} else if (_screenPos.x > Screen.width / 2f && _screenPos.y > Screen.height / 2f) {
				return DetailTipsTweenType.TopRight;
				
			}
		} else {
			// A fixed direction set by SetTweenType is returned as is.
			return _type;
		}
		
		// Reached only in Auto mode when no comparison above holds, as with a NaN coordinate.
		return DetailTipsTweenType.TopLeft;
	}
	
	#endregion
}
