/*
 * Drives one item slot in the UI. It finds the icon, frame, count label and plus marker under the
 * slot's layer_item child and shows how many of an item the main character holds against a
 * required count. When the slot is touched, it opens item tips or a drop guide. UpdateItemData is
 * the entry point: it feeds SetNum and caches the template that OnPress and OnClick later read.
 * SetTweenType picks the corner the tips open from, and SetDropsGuideStatus switches between
 * press-and-hold tips and a click-to-open drop guide.
 */
using UnityEngine;

public class SUIItemWidget
{
	public GameObject widgetObj;			// 这个物品按钮的根结点
	private GameObject layerItem;			// 每一个物品的容器
	private GameObject spAdd;				// "+"号图标
	private UISprite spIcon;				// 图标  
	private UISprite spFrame;				// 边框  
	private UILabel labelNum;				// 数量  
	private ItemTable.Template templateData;// 物品的数据  
	private DetailTipsTweenType tweenType;	// 显示就更详细信息tips类
	private bool isDropsGuideEnabled = true;// 是否开启掉落提示功能
	/// <summary>
	/// Duration in seconds of one fade of the plus marker, which ping-pongs between alpha 1.0 and
	/// 0.6.
	/// </summary>
	private float mAddShineTime = 0.6f;		// "加"的闪烁频率

	/// Constructor
	public SUIItemWidget(GameObject _widgetObj)
	{
		widgetObj = _widgetObj;
		tweenType = DetailTipsTweenType.Auto;
		isDropsGuideEnabled = true;
		if (null != _widgetObj.transform.FindChild("layer_item"))
		{
			layerItem = _widgetObj.transform.FindChild("layer_item").gameObject;
			// Both touch handlers hang on layer_item, not on the root object passed in.
			UIEventListener.Get(layerItem).onClick = OnClick;
			UIEventListener.Get(layerItem).onPress = OnPress;
		}

		if (null != layerItem.transform.FindChild("sp_icon"))
		{
			spIcon = layerItem.transform.FindChild("sp_icon").GetComponent<UISprite>();
		}

		if (null != layerItem.transform.FindChild("sp_frame"))
		{
			spFrame = layerItem.transform.FindChild("sp_frame").GetComponent<UISprite>();
		}

		if (null != layerItem.transform.FindChild("label_num"))
		{
			labelNum = layerItem.transform.FindChild("label_num").GetComponent<UILabel>();
		}

		if (null != layerItem.transform.FindChild("sp_flag_add"))
		{
			spAdd = layerItem.transform.FindChild("sp_flag_add").gameObject;
		}
	}

	// 更新物品的数据
	public void UpdateItemData(ItemTable.Template itemTemplate_, int needCount_)
	{
		// A null template hides the whole slot and clears the cache, so the next non-null template
		// always redraws icon and frame.
		if (null == itemTemplate_)
		{
			templateData = itemTemplate_;
			widgetObj.SetActive(false);
			return;
		}
		else
		{
			widgetObj.SetActive(true);
		}

		// 更新数量
		int tmpHaveCount = 0;
		ItemInfo itemInfo = Game.GetInstance().home.logicMainChar.myItem.GetItem(itemTemplate_.prototypeID);
		if (null != itemInfo)
		{
			tmpHaveCount = itemInfo.count;
		}
		// The count is refreshed before the cache check, so a repeat call with the same item still
		// updates the have/need numbers; an item not in the bag counts as 0.
		SetNum(tmpHaveCount, needCount_);

		// 更新物品数据
		if (null != templateData && templateData.prototypeID == itemTemplate_.prototypeID)
		{
			templateData = itemTemplate_;
			return;
		}

		// NGUI序列帧图片调整  
		templateData = itemTemplate_;
		spIcon.spriteName = templateData.iconName;
		// The frame sprite is picked by quality, e.g. quality 3 gives frame_3.
		spFrame.spriteName = string.Format("frame_{0}", templateData.quality);
	}

	public void SetIcon(string _spriteName)
	{
		if (spIcon == null) return;
		spIcon.spriteName = _spriteName;
	}

	public void SetFrame(string _spriteName)
	{
		if (spFrame == null) return;
		spFrame.spriteName = _spriteName;
	}

	public void SetNum(int _haveCount, int needCount_)
	{
		// Example: have 3, need 5 gives false, so the icon is disabled, the label reads 3/5 in the
		// disabled style and the plus marker flashes; have 5, need 5 already counts as enough.
		bool tmpIsMeetNeedNum = (_haveCount >= needCount_);

		// 更新图标样式
		SUITools.SetToEnable(spIcon.gameObject, tmpIsMeetNeedNum);

		// 更新数量文本及其样式  
		if (null != labelNum)
		{
			SUI_LABEL_TYPE labelType = SUI_LABEL_TYPE.DISABLE;
			if (tmpIsMeetNeedNum)
			{
				labelType = SUI_LABEL_TYPE.GREEN;
			}
			SUITools.SetLabelType(labelType, labelNum);
			labelNum.text = string.Format("{0}/{1}", _haveCount, needCount_);
		}

		// 更新"加"图标的显示
		if (null != spAdd)
		{
			if (tmpIsMeetNeedNum)
			{
				spAdd.SetActive(false);
			}
			else
			{
				spAdd.SetActive(true);
				// Alpha is reset to 1 first because TweenAlpha.Begin starts from the current
				// alpha, so the ping-pong always runs between 1.0 and 0.6.
				spAdd.GetComponent<UISprite>().alpha = 1.0f;
				UITweener tmpTwwn = TweenAlpha.Begin(spAdd, mAddShineTime, 0.6f);
				tmpTwwn.style = UITweener.Style.PingPong;
				tmpTwwn.method = UITweener.Method.EaseInOut;
			}
		}
	}

	public void SetTweenType(DetailTipsTweenType _type)
	{
		tweenType = _type;
	}

	public void SetDropsGuideStatus(bool _enabled)
	{
		isDropsGuideEnabled = _enabled;
	}

	// 自动判断tips出现的动画类型  
	private DetailTipsTweenType ClassifyAnimType(GameObject _obj, Vector3 _pos, DetailTipsTweenType _type)
	{
		// The position is in the parent's local space, so it is taken to world space and then to
		// screen pixels before being compared with the screen centre.
		Vector3 a = _obj.transform.parent.TransformPoint(_pos);
		Vector3 b = UICamera.currentCamera.WorldToScreenPoint(a);
		// 自动分类方向  
		if (_type == DetailTipsTweenType.Auto)
		{
			// Points on the centre lines count as left or bottom; on a 1280x720 screen, (640, 360)
			// gives BottomLeft.
			if (b.x <= Screen.width / 2f && b.y <= Screen.height / 2f)
			{
				// 左下屏幕的，往右上  
				return DetailTipsTweenType.BottomLeft;
			}
			else if (b.x > Screen.width / 2f && b.y <= Screen.height / 2f)
			{
				// 右下屏幕的，往左上  
				return DetailTipsTweenType.BottomRight;
			}
			else if (b.x <= Screen.width / 2f && b.y > Screen.height / 2f)
			{
				// 左上  
				return DetailTipsTweenType.TopLeft;
			}
			else if (b.x > Screen.width / 2f && b.y > Screen.height / 2f)
			{
				// 右上  
				return DetailTipsTweenType.TopRight;
			}
		}
		else
		{
			return _type;
		}
		// Reached only when Auto was requested and none of the four quadrant tests matched.
		return DetailTipsTweenType.TopLeft;
	}

	// 按下事件  
	//
	// 掉落指示关闭时，按下弹出物品详细tips，松开隐藏
	//
	private void OnPress(GameObject eventObj, bool isPress)
	{
		if (isPress)
		{
			if (!isDropsGuideEnabled)
			{
				Vector3 pos = widgetObj.transform.localPosition;
				Vector3 posOfset = Vector3.zero;
				// The result is written back into tweenType, so once an Auto press resolves to a
				// corner, later presses keep that corner until SetTweenType sets Auto again.
				tweenType = ClassifyAnimType(widgetObj, pos, tweenType);
				if (tweenType == DetailTipsTweenType.TopLeft || tweenType == DetailTipsTweenType.TopRight)
				{
					// Top types anchor the tips half the frame height below the slot position and
					// Bottom types half above; the halving is integer division, so height 101
					// shifts by 50.
					posOfset = new Vector3(pos.x, pos.y - spFrame.height / 2, pos.z);
				}
				else if (tweenType == DetailTipsTweenType.BottomLeft || tweenType == DetailTipsTweenType.BottomRight)
				{
					posOfset = new Vector3(pos.x, pos.y + spFrame.height / 2, pos.z);
				}
				SUIDetailTips.GetInstance().ShowItemDetailTips(widgetObj, posOfset, templateData.prototypeID, tweenType);
			}
		}
		else
		{
			// Release closes the tips whenever they are open, whichever slot opened them.
			if (SUIDetailTips.GetInstance().IsOpen())
			{
				SUIDetailTips.GetInstance().HideSelf();
			}
		}
	}

	// 点击事件  
	private void OnClick(GameObject eventObj)
	{
		// 开启掉落提示功能时，显示物品掉落指示界面
		if (isDropsGuideEnabled)
		{
			// The drop guide receives the template cached by the last UpdateItemData call.
			SUIDropsGuideDialog.GetInstance().ShowWithItemTemp(templateData);
		}
	}
}
