/*
 * Drives a widget that shows one hero soul's icon, frame and owned/needed count. UpdateData reads
 * the owned count from the player's hero soul data and hides the widget when given null. SetNum
 * styles the count and pulses an add marker when the player has too few. Input on the layer_item
 * child depends on isDropsGuideEnabled: when it is true, clicks open the drops guide dialog; when
 * it is false, pressing shows a detail tip placed by ClassifyAnimType and releasing hides it.
 */
using UnityEngine;

public class SUISoulConsumeWidget
{
	
	public GameObject widgetObj;					//界面
	
	private GameObject  layerItem;					//灵魂icon
	private GameObject  spAdd;
	
	private UISprite spIcon;
	private UISprite spFrame;
	private UILabel  labelNum;
	
	private HeroSoulTable.Template soulData;
	
	private DetailTipsTweenType tweenType;
	/// <summary>
	/// When true, clicks open the drops guide; when false, presses show detail tips instead.
	/// </summary>
	private bool isDropsGuideEnabled = true;
	
	/// <summary>
	/// Duration of one leg of the add marker's alpha pulse.
	/// </summary>
	private float mAddShineTime = 0.6f;
	public SUISoulConsumeWidget( GameObject _widgetObj )
	{
		widgetObj = _widgetObj;
		this.tweenType = DetailTipsTweenType.Auto;
		this.isDropsGuideEnabled = true;
		
		//控件
		if ( _widgetObj.transform.FindChild("layer_item") != null )
		{
			layerItem  = 	_widgetObj.transform.FindChild("layer_item").gameObject;
			
			
			UIEventListener.Get(layerItem).onClick = OnClick;
			UIEventListener.Get(layerItem).onPress = OnPress;
		}
		
		if ( layerItem.transform.FindChild("sp_icon")  != null )
		{
			spIcon	= 	layerItem.transform.FindChild("sp_icon").GetComponent<UISprite>();
		}
		
		if ( layerItem.transform.FindChild("sp_frame")  != null )
		{
			spFrame	= 	layerItem.transform.FindChild("sp_frame").GetComponent<UISprite>();
		}
		
		if ( layerItem.transform.FindChild("label_num")  != null )
		{
			labelNum = 	layerItem.transform.FindChild("label_num").GetComponent<UILabel>();
		}
		
		if ( layerItem.transform.FindChild("sp_flag_add")  != null )
		{
			spAdd = 	layerItem.transform.FindChild("sp_flag_add").gameObject;
		}
		
	}
	
	/// <summary>
	/// soulData_ , 英雄碎片数据
	/// needCount_ , 英雄碎片需要的数量
	/// 空 则隐藏!
	/// </summary>
	public void UpdateData(HeroSoulTable.Template soulData_, int needCount_)
	{
		if ( soulData_ == null )
		{
			this.soulData = soulData_;
			widgetObj.SetActive(false);
			return ;
		}
		
		widgetObj.SetActive(true);
		
		int haveCount = 0 ;
		// The owned count stays 0 when the player has no entry for this prototype.
		HeroSoulInfo soul = Game.GetInstance().home.logicMainChar.myHeroSoul.GetHeroSoul( soulData_.prototypeID ) ;
		
		if ( soul != null )
		{
			haveCount = soul.count;
		}
		
		SetNum(haveCount, needCount_);
		
		// Same prototype as before: only the count changes, so the icon and frame are left as they
		// are.
		if ( this.soulData != null && this.soulData.prototypeID == soulData_.prototypeID )
		{
			this.soulData = soulData_;
			
			return ;
		}
		
		this.soulData = soulData_;
		spIcon.spriteName 	= soulData.recruitChar.headID;
		
		SUITools.SetCharFrame(spFrame, soulData.recruitChar , true );
	}
	
	/// <summary>
	/// Sets the number.
	/// </summary>
	/// <param name='_haveCount'>
	/// _haveCount, 拥有数量
	/// </param>
	/// <param name='needCount_'>
	/// needCount_, 需要的数量
	/// </param>
	public void SetNum(int _haveCount, int needCount_)
	{
		
		// Owning exactly the needed amount counts as enough, e.g. 5/5.
		bool isEnough = _haveCount >= needCount_ ;
		
		SUITools.SetToEnable(spIcon.gameObject , isEnough  );
		
		if(labelNum != null)
		{
			SUI_LABEL_TYPE type = SUI_LABEL_TYPE.DISABLE;		
			if (isEnough) 
			{
				type = SUI_LABEL_TYPE.GREEN;
			}
			SUITools.SetLabelType(type,labelNum);		
			labelNum.text = string.Format("{0}/{1}", _haveCount, needCount_ );    
		}
		
		if(spAdd != null)
		{
			if (isEnough)
			{
				spAdd.SetActive(false);
			}else
			{
				// The marker restarts at full alpha on each call and then fades ping-pong between
				// 1 and 0.6.
				spAdd.SetActive( true);
				spAdd.GetComponent<UISprite>().alpha = 1;
				UITweener tw = TweenAlpha.Begin(spAdd, mAddShineTime,0.6f);
				tw.style = UITweener.Style.PingPong;
				tw.method = UITweener.Method.EaseInOut;
			}		
		}		
	}
	
	/// <summary>
	/// 设置详情动画类型
	/// </summary>
	public void SetTweenType( DetailTipsTweenType _type )
	{
		this.tweenType = _type;
	}
	
	/// <summary>
	/// Sets the drops guide status.
	/// </summary>
	/// <param name='_enabled'>
	/// _enabled, 是否可以弹出来自:知道更多
	/// </param>
	public void SetDropsGuideStatus(bool _enabled)
	{
		this.isDropsGuideEnabled = _enabled;
	}
	
	/// <summary>
	/// 动画类型分配
	/// </summary>
	private DetailTipsTweenType ClassifyAnimType(GameObject _obj , Vector3 _pos ,DetailTipsTweenType _type)
	{
		// _pos is taken as local to the object's parent and projected with the current UI camera,
		// where screen y grows upwards.
		Vector3 posWorld = _obj.transform.parent.TransformPoint(_pos);
		Vector3 posScreen = UICamera.currentCamera.WorldToScreenPoint( posWorld );
		
		if ( _type == DetailTipsTweenType.Auto )
		{
			// Picks the corner by screen half, e.g. on a 1280x720 screen a point at (300, 500) has
			// x <= 640 and y > 360, which gives TopLeft.
			if ( posScreen.x <= Screen.width / 2f && posScreen.y <= Screen.height / 2f )
			{
				return DetailTipsTweenType.BottomLeft ;
			}
			else if ( posScreen.x > Screen.width / 2f && posScreen.y <= Screen.height / 2f )
			{
				return DetailTipsTweenType.BottomRight ;
			}
			else if (posScreen.x <= Screen.width / 2f && posScreen.y > Screen.height / 2f )
			{
				return DetailTipsTweenType.TopLeft ;
			}
			else if ( posScreen.x > Screen.width / 2f && posScreen.y > Screen.height / 2f )
			{
				return DetailTipsTweenType.TopRight ;
			}
		}
		else
		{
			return _type ;
		}
		
		// Reached only for Auto when none of the four tests matched.
		return DetailTipsTweenType.TopLeft;
	}
	
	private void OnPress(GameObject eventObj , bool isPress)
	{
		if (isPress) 
		{
			if ( this.isDropsGuideEnabled==false )
			{
				Vector3 pos = widgetObj.transform.localPosition;
				Vector3 aimPos = Vector3.zero;
				
				//动画类型分配
				this.tweenType = this.ClassifyAnimType(widgetObj , pos , this.tweenType);
				
				// Top corners anchor the tip half a frame height below the widget's position, and
				// bottom corners half a frame height above it.
				if ( tweenType == DetailTipsTweenType.TopLeft || tweenType == DetailTipsTweenType.TopRight )
				{
					aimPos = new Vector3( pos.x , pos.y - spFrame.height/2 , pos.z );
				}
				else if ( tweenType == DetailTipsTweenType.BottomLeft || tweenType == DetailTipsTweenType.BottomRight )
				{
					aimPos = new Vector3( pos.x , pos.y + spFrame.height/2 , pos.z );
				}
				
				SUIDetailTips.GetInstance().ShowItemDetailTips(widgetObj, aimPos, soulData.prototypeID , tweenType );					
			}
			
			
		} else {
			// Releasing hides any open tip, whichever widget opened it.
			if(SUIDetailTips.GetInstance().IsOpen())
			{
				SUIDetailTips.GetInstance().HideSelf();
			}
		}
	}
	
	private void OnClick(GameObject eventObj)
	{
		if ( this.isDropsGuideEnabled )
		{
			SUIDropsGuideDialog.GetInstance().ShowWithSoulTemp( soulData );
		}
	}
}
