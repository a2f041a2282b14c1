/*
 * Shows one shared, lazily created tooltip popup whose body is one of ten content panels (message,
 * item, skill, equipment, talent, hero soul, character, piece, master, buff). Each public Show
 * method hands its data to one panel, records it as the current panel, and calls ShowDetailTips,
 * which turns the caller's position into screen coordinates and stores it with the requested
 * direction and panel type. The base ShowSelf then leads to StartShow, which reads that stored
 * state in order: it fills the panel, resolves an Auto direction from the screen quadrant, sets
 * the pivot and panel offset, clamps the popup inside the screen, and plays a scale-in tween.
 * StartHide plays a scale-out tween and deactivates the widget when that tween ends.
 */
using System.Collections.Generic;

using UnityEngine;

class SUIDetailTips : SUIWidget{
	private static SUIDetailTips instanceTips = null;
	
	public static SUIDetailTips GetInstance()
	{
		if (instanceTips == null)
		{
			// Created on first use; OnFinish nulls the static again, so the next call builds a
			// fresh widget.
			instanceTips = SUIMngr.GetInstance().CreateWidget<SUIDetailTips>();
		}
		return instanceTips;
	}
	
	/*	外部调用方法	*/
	//显示消息框提示
	public void ShowMsgDetailTips (GameObject targetObj_, Vector3 _localPos, string _msg, DetailTipsTweenType _tweenType)
	{
		detailTipsContentMsg.SetData = _msg;
		// currentContentBase must point at the panel being shown, because DetectionLeft and
		// DetectionBottom read its background size when clamping.
		currentContentBase = detailTipsContentMsg;
		ShowDetailTips(targetObj_, _localPos, _tweenType, DetailTipsType.MsgTips);
	}

	//显示技能框提示
	public void ShowSkillDetailTips (GameObject targetObj_, Vector3 _localPos, int _id, DetailTipsTweenType _tweenType)
	{
		detailTipsContentSkill.SetData = _id;
		currentContentBase = detailTipsContentSkill;
		ShowDetailTips(targetObj_, _localPos, _tweenType, DetailTipsType.SkillTips);
	}

	//显示道具框提示
	public void ShowItemDetailTips (GameObject targetObj_, Vector3 _localPos, int _id, DetailTipsTweenType _tweenType)
	{
		detailTipsContentItem.SetData = _id;
		currentContentBase = detailTipsContentItem;
		ShowDetailTips(targetObj_, _localPos, _tweenType, DetailTipsType.ItemTips);
	}

	//显示装备框提示
	public void ShowEquipDetailTips (GameObject targetObj_, Vector3 _localPos, int _id, DetailTipsTweenType _tweenType)
	{
		detailTipsContentEquip.SetData = _id;
		currentContentBase = detailTipsContentEquip;
		ShowDetailTips(targetObj_, _localPos, _tweenType, DetailTipsType.EquipTips);
	}

	//显示天赋框提示
	public void ShowTalentDetailTips (GameObject targetObj_, Vector3 _localPos, MyTalent.TalentSubitem _talentSubitem, DetailTipsTweenType _tweenType)
	{
		detailTipsContentTalent.SetData = _talentSubitem;
		currentContentBase = detailTipsContentTalent;
		ShowDetailTips(targetObj_, _localPos, _tweenType, DetailTipsType.TalentTips);
	}

	//显示魂灵框提示
	public void ShowHeroSoulDetailTips (GameObject targetObj_, Vector3 _localPos, HeroSoulTable.Template _heroSoulTemplate, DetailTipsTweenType _tweenType)
	{
		detailTipsContentHeroSoul.SetData = _heroSoulTemplate;
		currentContentBase = detailTipsContentHeroSoul;
		ShowDetailTips(targetObj_, _localPos, _tweenType, DetailTipsType.HeroSoulTips);
	}
	
	//显示英雄信息框提示
	public void ShowCharDetailTips (GameObject targetObj_, Vector3 _localPos, CharTable.Template _charTemplate, int _level, DetailTipsTweenType _tweenType)
	{
		detailTipsContentChar.SetData = _charTemplate;
		// level is set next to the template so the panel has both before StartShow calls its
		// SetInfo.
		detailTipsContentChar.level = _level;
		currentContentBase = detailTipsContentChar;
		ShowDetailTips(targetObj_, _localPos, _tweenType, DetailTipsType.CharTips);
	}
	
	//显示装备信息框提示
	public void ShowPieceDetailTips(GameObject targetObj_, Vector3 _localPos, PieceTable.Template _template, DetailTipsTweenType _tweenType)
	{
		// Only the template's prototypeID reaches the piece panel, not the whole template.
		detailTipsContentPiece.SetData = _template.prototypeID;
		currentContentBase = detailTipsContentPiece;
		ShowDetailTips(targetObj_, _localPos, _tweenType, DetailTipsType.PieceTips);
	}
	
	// 显示技能首关信息框提示
	public void ShowMasterDetailTips(GameObject targetObj_, Vector3 _localPos, MasterTable.MasterAttrInfo _masterInfo, bool _isStarVisible, DetailTipsTweenType _tweenType)
	{
		detailTipsContentMaster.SetData = _masterInfo;
		detailTipsContentMaster.isStarVisible = _isStarVisible;
		currentContentBase = detailTipsContentMaster;
		ShowDetailTips(targetObj_, _localPos, _tweenType, DetailTipsType.MasterTips);
	}
	
	// 显示buff信息框提示
	public void ShowBuffDetailTips(GameObject targetObj_, Vector3 _localPos, string _name, List<BuffTable.Template> _buffList, List<BuffTable.Template> _debuffList, List<BuffTable.Template> _controlledList, DetailTipsTweenType _tweenType)
	{
		detailTipsContentBuff.SetData(_name, _buffList, _debuffList, _controlledList);
		currentContentBase = detailTipsContentBuff;
		ShowDetailTips(targetObj_, _localPos, _tweenType, DetailTipsType.BuffTips);
	}

	protected override bool OnInit(GameObject parent)
	{
		if (CreateByRes("UI/widgets/ui_pop/ui_detail_tips", parent) == false)
			return false;

		if (null == this.wgInstance)
		{
			Debug.LogError("not found widget profeb [ui_detail_tips]");
			return false;
		}

		//设置层级
		isTweenHide = true;//不用计时器处理
		SetDepth(SUIWidget.UI_LAYER_TIPS);
		// The popup object survives scene loads, matching the static instance that outlives them.
		GameObject.DontDestroyOnLoad(this.wgInstance);
		
		//外部组件的获取
		InitComponent();
		SUIMngr.GetInstance().PushPopWidget(this);
		SUITools.SetLabelLocalization(wgInstance.transform);
		// Starts hidden; the first Show call makes it visible.
		NGUITools.SetActive(this.wgInstance, false);
		return true;
	}

	protected override void OnFinish()
	{
		// The list is nulled here as well, so this object cannot be reused after finishing;
		// GetInstance makes a new one instead.
		contentBaseList.Clear();
		contentBaseList = null;
		instanceTips = null;
	}

	protected override bool OnRefresh()
	{
		return true;
	}

	protected override void OnShowSelf()
	{
		StartShow();
	}

	protected override void OnHideSelf()
	{
		StartHide();
	}
	
	//结束提示框显示动画后进行初始化
	void OnHideTweenFinished ()
	{
		NGUITools.SetActive(this.wgInstance, false);
	}

	//显示提示框
	void ShowDetailTips (GameObject targetObj_, Vector3 _pos, DetailTipsTweenType _tweenType, DetailTipsType _type)
	{
		// _localPos is read in the space of the target's parent. The point goes to world space,
		// then to screen pixels through the UI camera, so the target needs a parent and a current
		// UI camera must exist.
		Vector3 pos = targetObj_.transform.parent.TransformPoint(_pos);
		Vector3 objScreenPos = UICamera.currentCamera.WorldToScreenPoint(pos);
		
		this.incomingPosition = objScreenPos;
		this.incomingDetailTipsTweenType = _tweenType;
		this.incomingDetailTipsType = _type;
		// Panels are switched before ShowSelf so that only the panel for this type is visible when
		// the tween starts.
		OnlyShowCurrentTypeTips(_type);

		ShowSelf();
	}

	//显示当前类型的面板
	void OnlyShowCurrentTypeTips (DetailTipsType _type)
	{
		foreach (SUIDetailTipsContentBase _base in contentBaseList)
		{
			// Only the matching panel stays active; if no panel has this type, all of them are
			// hidden.
			if (_base.mDetailTipsType == _type)
			{
				_base.mContentObj.SetActive(true);
			}
			else
			{
				_base.mContentObj.SetActive(false);
			}
		}
	}
	
	//分类动画类型
	DetailTipsTweenType ClassifyAnimType (Vector3 _pos, DetailTipsTweenType _type)
	{
		// Screen positions have their origin at the bottom-left, so a small y means the lower half
		// of the screen. On a 1280x720 screen, (300, 500) has x <= 640 and y > 360, which gives
		// TopLeft. A point near the bottom-left corner gives BottomLeft, so the box opens upward
		// and to the right, toward the screen centre.
		if (_type == DetailTipsTweenType.Auto) 			//如果为自动判断
		{
			if (_pos.x <= Screen.width / 2f && _pos.y <= Screen.height / 2f)
			{
				return DetailTipsTweenType.BottomLeft;
			}
			else if (_pos.x > Screen.width / 2f && _pos.y <= Screen.height / 2f)
			{
				return DetailTipsTweenType.BottomRight;
			}
			else if (_pos.x <= Screen.width / 2f && _pos.y > Screen.height / 2f)
			{
				return DetailTipsTweenType.TopLeft;
			}
			else if (_pos.x > Screen.width / 2f && _pos.y > Screen.height / 2f)
			{
				return DetailTipsTweenType.TopRight;
			}
		}
		else
		{
			// An explicit direction is returned as given; no quadrant test is done.
			return _type;
		}
		return DetailTipsTweenType.TopLeft;
	}
	
	//计算提示框的位置
	void CalculateTipsPanelPosition (Vector3 _pos)
	{
		// The stored screen point goes back to world space, then into the local space of the
		// widget's parent, the same space the clamping limits use.
		Vector3 SetPos = UICamera.currentCamera.ScreenToWorldPoint(_pos);
		Vector3 SetLocalPos = wgInstance.transform.parent.InverseTransformPoint(SetPos);

		switch(incomingDetailTipsTweenType)
		{
		// The pivot names the corner placed at the point. A TopLeft box spans rightward and
		// downward, so its right edge and bottom edge are the ones to clamp. The other cases check
		// the opposite edges in the same way.
		case DetailTipsTweenType.TopLeft:
			SetLocalPos = new Vector3(DetectionRight(SetLocalPos.x), DetectionBottom(SetLocalPos.y), SetLocalPos.z);
			break;
		case DetailTipsTweenType.TopRight:
			SetLocalPos = new Vector3(DetectionLeft(SetLocalPos.x), DetectionBottom(SetLocalPos.y), SetLocalPos.z);
			break;
		case DetailTipsTweenType.BottomLeft:
			SetLocalPos = new Vector3(DetectionRight(SetLocalPos.x), DetectionTop(SetLocalPos.y), SetLocalPos.z);
			break;
		case DetailTipsTweenType.BottomRight:
			SetLocalPos = new Vector3(DetectionLeft(SetLocalPos.x), DetectionTop(SetLocalPos.y), SetLocalPos.z);
			break;
		// Auto never reaches here after ClassifyAnimType, but if it did the position would be set
		// without clamping.
		default:break;
		}
			
		wgInstance.transform.localPosition = SetLocalPos;
	}
	
	//动画类型计算具体对应的显示方向
	void CalculateCurrentTipsPosition (DetailTipsTweenType _animType)
	{
		if (_animType == DetailTipsTweenType.Auto) 
			return;
		
		UIWidget widget = wgInstance.GetComponent<UIWidget>();
		
		if (widget == null)
			return;
		
		// With a bg of 300x200, TopRight shifts the panel to (-300, 0), BottomLeft to (0, 200) and
		// BottomRight to (-300, 200). The chosen corner of the background then sits on the widget
		// origin.
		SUIDetailTipsContentBase content = GetCurrentTipsContent(incomingDetailTipsType);
		
		switch (_animType)
		{
		case DetailTipsTweenType.TopLeft:
			widget.pivot = UIWidget.Pivot.TopLeft;
			content.mContentObj.transform.localPosition = new Vector3(0f, 0f, 0f);
			break;
		case DetailTipsTweenType.TopRight:
			widget.pivot = UIWidget.Pivot.TopRight;
			content.mContentObj.transform.localPosition = new Vector3(content.widgetBg.width * (-1), 0f, 0f);
			break;
		case DetailTipsTweenType.BottomLeft:
			widget.pivot = UIWidget.Pivot.BottomLeft;
			content.mContentObj.transform.localPosition = new Vector3(0f, content.widgetBg.height, 0f);
			break;
		case DetailTipsTweenType.BottomRight:
			widget.pivot = UIWidget.Pivot.BottomRight;
			content.mContentObj.transform.localPosition = new Vector3(content.widgetBg.width * (-1), content.widgetBg.height, 0f);
			break;
		default:break;
		}
	}
	
	//获取当前类型的提示框内容脚本
	SUIDetailTipsContentBase GetCurrentTipsContent (DetailTipsType _type)
	{
		// Returns the first panel with the given type, or null when none has it.
		foreach (SUIDetailTipsContentBase _base in contentBaseList)
		{
			if (_base.mDetailTipsType == _type)
			{
				return _base;
			}
		}
		return null;
	}

	//获取内部组件
	void InitComponent()
	{
		Transform _widgetTransform = this.wgInstance.GetComponent<Transform>();

		// Each panel wraps a named child of the popup prefab. If that child is missing, FindChild
		// returns null and this line throws.
		detailTipsContentMsg = new SUIDetailTipsContentMsg(_widgetTransform.FindChild("content_msg_tips").gameObject, DetailTipsType.MsgTips);
		contentBaseList.Add(detailTipsContentMsg);
		
		detailTipsContentItem = new SUIDetailTipsContentItem(_widgetTransform.FindChild("content_item_tips").gameObject, DetailTipsType.ItemTips);
		contentBaseList.Add(detailTipsContentItem);

		detailTipsContentSkill = new SUIDetailTipsContentSkill(_widgetTransform.FindChild("content_skill_tips").gameObject, DetailTipsType.SkillTips);
		contentBaseList.Add(detailTipsContentSkill);
		
		detailTipsContentEquip = new SUIDetailTipsContentEquip(_widgetTransform.FindChild("content_equip_tips").gameObject, DetailTipsType.EquipTips);
		contentBaseList.Add(detailTipsContentEquip);

		detailTipsContentTalent = new SUIDetailTipsContentTalent(_widgetTransform.FindChild("content_talent_tips").gameObject, DetailTipsType.TalentTips);
		contentBaseList.Add(detailTipsContentTalent);

		detailTipsContentHeroSoul = new SUIDetailTipsContentHeroSoul(_widgetTransform.FindChild("content_herosoul_tips").gameObject, DetailTipsType.HeroSoulTips);
		contentBaseList.Add(detailTipsContentHeroSoul);
		
		detailTipsContentChar = new SUIDetailTipsContentChar(_widgetTransform.FindChild("content_char_tips").gameObject, DetailTipsType.CharTips);
		contentBaseList.Add(detailTipsContentChar);
		
		detailTipsContentPiece = new SUIDetailTipsContentPiece(_widgetTransform.FindChild("content_piece_tips").gameObject, DetailTipsType.PieceTips);
		contentBaseList.Add(detailTipsContentPiece);
		
		detailTipsContentMaster = new SUIDetailTipsContentMaster(_widgetTransform.FindChild("content_master_tips").gameObject, DetailTipsType.MasterTips);
		contentBaseList.Add(detailTipsContentMaster);
		
		detailTipsContentBuff = new SUIDetailTipsContentBuff(_widgetTransform.FindChild("content_buff_tips").gameObject, DetailTipsType.BuffTips);
		contentBaseList.Add(detailTipsContentBuff);
	}

	void StartShow()
	{
		// The panel is filled before the positioning steps, which read its widgetBg width and
		// height.
		GetCurrentTipsContent(incomingDetailTipsType).SetInfo();
		
		//分类动画的显示方向
		incomingDetailTipsTweenType = ClassifyAnimType(incomingPosition, incomingDetailTipsTweenType);
		
		//根据显示方向不同设置动画样式与主面板本地坐标
		CalculateCurrentTipsPosition (incomingDetailTipsTweenType);
		
		//计算主面板的缩放以及动画显示位置
		CalculateTipsPanelPosition (incomingPosition);

		// The popup grows from UI_SCALE_MIN_SIZE to full size.
		wgInstance.transform.localScale = UI_SCALE_MIN_SIZE;
		mTweener = TweenScale.Begin (wgInstance, mTweenShowTime, UnityEngine.Vector3.one);
		mTweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
		mTweener.delay = 0;
		// Clearing onFinished drops any one-shot OnHideTweenFinished still attached by StartHide.
		// Without this, a show started during a hide would deactivate the widget when its tween
		// finished.
		mTweener.onFinished.Clear();
	}

	void StartHide ()
	{
		// Hiding a popup that is not open does nothing, so no tween and no deactivation callback
		// are started.
		if (!IsOpen())
		{
			return;
		}

		mTweener = TweenScale.Begin (wgInstance, mTweenHideTime, UnityEngine.Vector3.one * 0.01f);
		mTweener.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_OUT);
		mTweener.delay = 0;
		mTweener.onFinished.Clear();
		//最后回调hidewiget赋值
		EventDelegate.Add(mTweener.onFinished,  OnHideTweenFinished, true);
	}


	//各种位置判断计算函数
	float DetectionLeft (float _x)
	{
		// Keeps a box that opens leftward from crossing the left edge. With a width of 300, x =
		// 120 is less than 300, so it becomes 300 + 10 = 310; x = 500 is kept.
		float a = 0f;
		if (_x >= currentContentBase.widgetBg.width)
		{
			a = _x;
		}
		else
		{
			a = currentContentBase.widgetBg.width + offsetValue;
		}
		return a;
	}
	
	float DetectionRight (float _x)
	{
		float a = 0f;
		// Keeps a box that opens rightward within the full width. With a full width of 1280 and a
		// width of 300, the limit is 980; x = 1100 becomes 1280 - 300 - 10 = 970.
		if (_x <= SUIMngr.GetInstance().GetFullWidth() - GetCurrentTipsContent(incomingDetailTipsType).widgetBg.width)
		{
			a = _x;
		}
		else
		{
			a = SUIMngr.GetInstance().GetFullWidth() - GetCurrentTipsContent(incomingDetailTipsType).widgetBg.width - offsetValue;
		}
		return a;
	}
	
	float DetectionTop (float _y)
	{
		float a = 0f;
		// The vertical form of DetectionRight: y above full height minus the background height
		// becomes that limit minus offsetValue.
		if (_y <= SUIMngr.GetInstance().GetFullHeight() - GetCurrentTipsContent(incomingDetailTipsType).widgetBg.height)
		{
			a = _y;
		}
		else
		{
			a = SUIMngr.GetInstance().GetFullHeight() - GetCurrentTipsContent(incomingDetailTipsType).widgetBg.height - offsetValue;
		}
		return a;
	}
	
	float DetectionBottom (float _y)
	{
		float a = 0f;
		// The vertical form of DetectionLeft: y below the background height becomes height +
		// offsetValue.
		if (_y >= currentContentBase.widgetBg.height)
		{
			a = _y;
		}
		else
		{
			a = currentContentBase.widgetBg.height + offsetValue;
		}
		return a;
	}


	/// <summary>
	/// This is the margin added whenever clamping moves the popup away from an edge.
	/// </summary>
	private const int offsetValue = 10;			//偏移值
	/// <summary>
	/// This is in screen pixels, as set by ShowDetailTips.
	/// </summary>
	private Vector3 incomingPosition;			//传入的位置
	/// <summary>
	/// This starts as the caller's value, which may be Auto, and StartShow replaces it with a
	/// concrete corner.
	/// </summary>
	private DetailTipsTweenType incomingDetailTipsTweenType;		//传入的类型
	private DetailTipsType incomingDetailTipsType;	//当前标签类型

	UITweener mTweener;
	

	/// <summary>
	/// The list holds every panel, so switching and lookup by type can loop over it.
	/// </summary>
	List<SUIDetailTipsContentBase> contentBaseList = new List<SUIDetailTipsContentBase>();
	
	//各种类型的面板
	SUIDetailTipsContentMsg detailTipsContentMsg;
	SUIDetailTipsContentItem detailTipsContentItem;
	SUIDetailTipsContentSkill detailTipsContentSkill;
	SUIDetailTipsContentEquip detailTipsContentEquip;
	SUIDetailTipsContentTalent detailTipsContentTalent;
	SUIDetailTipsContentHeroSoul detailTipsContentHeroSoul;
	SUIDetailTipsContentChar detailTipsContentChar;
	SUIDetailTipsContentPiece detailTipsContentPiece;
	SUIDetailTipsContentMaster detailTipsContentMaster;
	SUIDetailTipsContentBuff detailTipsContentBuff;

   	SUIDetailTipsContentBase currentContentBase;

	//动画变量
	float mTweenShowTime = SUIWidget.UI_TWEEN_TIME_SCALE_SHOW;
	float mTweenHideTime = SUIWidget.UI_TWEEN_TIME_SCALE_HIDE;
}
