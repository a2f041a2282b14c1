/*
 * Shows a singleton full-screen tutorial overlay that highlights one target (a UI object, a
 * building, a described zone, or nothing), shows the guide's text, and records the guide as
 * complete when tapped. Every ShowWith* entry calls Reset, fills the shared zone fields and calls
 * MyShow. MyShow either opens the widget, whose OnShowSelf runs PlayBg, or reruns PlayBg if the
 * widget is already open. PlayBg sizes and places the highlight, PlayCenter starts the hand tween
 * and render-texture effect, and PlayText scales the text in. Taps are ignored until mEnableTouch
 * is set, and home touch stays disabled while the overlay is shown.
 */
using System;
using UnityEngine;


internal class SUIGuide : SUIWidget
{
	//private
	private const int GUIDE_TYPE_TEXT = 0;
	private const int GUIDE_TYPE_TOUCH_UI = 1;
	private const int GUIDE_TYPE_TOUCH_BUILDING = 2;
	private const int GUIDE_TYPE_DES_UI = 3;
	
	/// <summary>
	/// Only LEFT versus RIGHT changes the horizontal position; TOP versus BOTTOM only swaps the
	/// active text sub-layer, since SetTextPos uses the same vertical offset for all four.
	/// </summary>
	public enum GUIDE_TEXT_POS
	{
		TOP_LEFT = 0,
		TOP_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_RIGHT,
	}
	GUIDE_TEXT_POS mTextPosType = GUIDE_TEXT_POS.BOTTOM_LEFT;



	//public
	public delegate void GuideTouchBuilding(string buildingName);


	//UI
	private GameObject layerTouch;
	private UISprite spCenterHand;
	private UISprite spCenter;
	private UISprite spCenterLight;
	private UITexture txTouchLight;
	//DES
	private GameObject layerDes;
	private UISprite spDesLight;
	private UITexture txDesLight;
	//Text
	private GameObject layerText;
	private GameObject layerTextBottom;
	private GameObject layerTextTop;
	private UILabel labelTextBottom;
	private UILabel labelTextTop;
	private UILabel labelTextBottomRight;
	private UILabel labelTextTopRight;
	private UIEventListener btnCenter;
	
	//self
	private string mGuideIndex;
	private int mGuideType;
	/// <summary>
	/// mZoneScreenPos is the world position passed to the layer; mZonePos is the resulting local
	/// position after clamping to the screen bounds.
	/// </summary>
	private Vector3 mZonePos = Vector3.zero;
	private Vector3 mZoneScreenPos = Vector3.zero;
	private float mZoneW;
	private float mZoneH;
	/// <summary>
	/// Fallback size used whenever a caller or the building lookup supplies a width or height of
	/// exactly 0.
	/// </summary>
	private float mZoneDefaultW = 250;
	private float mZoneDefaultH = 250;
	private float mScreenW;
	private float mScreenH;
	/// <summary>
	/// Clamp range for the square light behind a touch target, derived in PlayBg from the zone
	/// size.
	/// </summary>
	private float mZoneLightMax = 300;
	private float mZoneLightMin = 100;
	
	private GameObject mTouchUI;
	private UIEventListener mTouchUIEventListener;
	private SUIImageButton mTouchUIImageBtn;
	/// <summary>
	/// Gate for every tap handler; cleared at the start of each show and set when the text tween
	/// ends or at once when there is no text.
	/// </summary>
	private bool mEnableTouch;
	private string mBuildingName;
	
	/// <summary>
	/// Two render-texture effects created in InitComponents; effType picks which one PlayCenter
	/// plays (0 selects mEffectObject, any other value mEffectObject_0).
	/// </summary>
	private SUIRenderEffect mEffectObject;
	private SUIRenderEffect mEffectObject_0;
	
	private Vector3 mTextShowFrom = Vector3.one * 0.5f;
	private Vector3 mTextShowTo = Vector3.one;
	
	
	private const float mTextShowTime = 0.2f;
	
	private const float mBgShowTime = 0.2f;
	private const float mBgShowFrom = 0.1f;
	private const float mBgShowTo = 1f;
	
	private const float mCenterShineTime = 0.6f;
	private const float mCenterLightShowFrom = 1f;
	private const float mCenterLightShowTo = 0.9f;
	private const float mCenterLightSclaeFrom = 1f;
	private const float mCenterLightSclaeTo = 1.2f;

	/// <summary>
	/// Counts UIPanel.SetDirty calls made by OnRefresh; Reset sets it back to 0 so each new guide
	/// gets the full set of rebuilds.
	/// </summary>
	private int mRebuidCount;
	
	/// <summary>
	/// Set only by ShowWithDesUIDetial; every other entry leaves it at the 0 written by Reset.
	/// </summary>
	private int effType;


	public SUIGuide()
	{
	}
	
	
	//interface
	private static SUIGuide instance = null;
	/// <summary>
	/// Creates the widget lazily through SUIMngr; OnFinish clears the field, so the next call after
	/// teardown builds a new one.
	/// </summary>
	public static SUIGuide GetInstance()
	{
		if(instance == null)
		{
			instance = SUIMngr.GetInstance().CreateWidget<SUIGuide>();
		}
		return instance;
	}

	/// <summary>
	/// Opens the overlay with no guide index, so OnShowSelf blocks home touch and returns before
	/// PlayBg; with all layers hidden and mEnableTouch false, the result is an input-blocking
	/// screen with nothing highlighted.
	/// </summary>
	public void ReadyToShow()
	{
		Reset();
		ShowSelf();
	}
	
	/// <summary>
	/// Text-only guide; no layer is activated in PlayBg, and a tap on the background completes it.
	/// </summary>
	public void ShowWithOnlyText(string guideIndex_ , GUIDE_TEXT_POS textPos)
	{
		Reset();
		
		mGuideIndex = guideIndex_;
		
		mGuideType = GUIDE_TYPE_TEXT;
		mTextPosType = textPos;
		mZonePos = Vector3.zero;
		mZoneH = 0;
		mZoneW = 0;
		
		MyShow();
	}

	public void ShowWithDesUIDetial(string guideIndex_ , Vector3 pos_ , float zoneW_ , float zoneH_ , GUIDE_TEXT_POS textPos , int effType_ )
	{
		Reset();
		
		effType = effType_;
		
		mGuideIndex = guideIndex_;
		
		mGuideType = GUIDE_TYPE_DES_UI;
		mTextPosType = textPos;
		mZoneScreenPos = pos_;
		// A zero size means unknown and becomes the 250 default.
		mZoneW = zoneW_ == 0 ? mZoneDefaultW : zoneW_;
		mZoneH = zoneH_ == 0 ? mZoneDefaultH : zoneH_;
		
		MyShow();
	}

	/// <summary>
	/// A widget size is padded by 5%, e.g. 200x100 becomes 210x105; without a UIWidget both stay 0
	/// and turn into the 250 default downstream.
	/// </summary>
	public void ShowWithDesUI(string guideIndex_ , GameObject touchObject_ , GUIDE_TEXT_POS textPos )
	{
		if(null == touchObject_)
		{
			HideSelf();
			return;
		}
		
		Vector3 _pos = touchObject_.transform.position;
		UIWidget _widget = touchObject_.transform.GetComponent<UIWidget>();
		float _w = 0;
		float _h = 0;
		if(null != _widget)
		{
			_w = _widget.width * 1.05f;
			_h = _widget.height * 1.05f;
		}
		
		ShowWithDesUIDetial(guideIndex_ , _pos , _w , _h , textPos , 0);
	}

	public void ShowWithTouchUIDetial(string guideIndex_  , GameObject touchObject_ , Vector3 pos_ , float zoneW_ , float zoneH_ , GUIDE_TEXT_POS textPos )
	{
		if(null == touchObject_)
		{
			HideSelf();
			return;
		}
		
		Reset();
		
		mGuideIndex = guideIndex_;
		
		mGuideType = GUIDE_TYPE_TOUCH_UI;
		mTextPosType = textPos;
		mZoneScreenPos = pos_;
		mTouchUI = touchObject_;
		mZoneW = zoneW_ == 0 ? mZoneDefaultW : zoneW_;
		mZoneH = zoneH_ == 0 ? mZoneDefaultH : zoneH_;
		
		MyShow();
	}

	public void ShowWithTouchUI(string guideIndex_  , GameObject touchObject_ , GUIDE_TEXT_POS textPos )
	{
		if(null == touchObject_)
		{
			HideSelf();
			return;
		}
		
		// The target is activated before its position is read.
		touchObject_.SetActive(true);
		
		Vector3 _pos = touchObject_.transform.position;
		UIWidget _widget = touchObject_.transform.GetComponent<UIWidget>();
		float _w = 0;
		float _h = 0;
		if(null != _widget)
		{
			_w = _widget.width * 1.05f;
			_h = _widget.height * 1.05f;
		}
		
		ShowWithTouchUIDetial(guideIndex_ , touchObject_ , _pos , _w , _h , textPos);
	}

	public void ShowWithTouchBuilding(string guideIndex_  , string buildingName_ , GUIDE_TEXT_POS textPos )
	{
		Reset();
		
		mGuideIndex = guideIndex_;
		
		mGuideType = GUIDE_TYPE_TOUCH_BUILDING;
		mBuildingName = buildingName_;
		mTextPosType = textPos;
		
		Vector3 _pos;
		Vector2 _zoneSize;
		// The home supplies both the screen position and the zone size for the named building.
		Game.GetInstance().home.GetFuncBuildingUISpaceInfo(mBuildingName , out _pos , out _zoneSize);
		mZoneScreenPos = _pos;
		mZoneW = _zoneSize.x == 0 ? mZoneDefaultW : _zoneSize.x;
		mZoneH = _zoneSize.y == 0 ? mZoneDefaultH : _zoneSize.y;
		
		MyShow();
	}
	
	
	//callbacks
	protected override bool OnInit(GameObject parent)
	{
		// Builds the prefab, keeps it across scene loads, wires the children, registers it as a
		// pop widget, and leaves it inactive until ShowSelf.
		if(false == CreateByRes("UI/widgets/ui_guide/ui_guide" , parent))
		{
			return false;
		}
		
		if(null == wgInstance)
		{
			Debug.LogError("not found widget profeb [ui_guide]");
			return false;
		}

		SetDepth(UI_LAYER_GUIDE);
		GameObject.DontDestroyOnLoad(wgInstance);

		InitComponents();
		MoveToCenter();
		
		SUIMngr.GetInstance().PushPopWidget(this);

		NGUITools.SetActive(wgInstance, false);

		return true;
	}
	
	protected override void OnFinish()
	{
		// Clearing the singleton lets GetInstance create a new widget; the render units are
		// returned to their manager as well.
		instance = null;
		
		if(mEffectObject!=null)
		{
			SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectObject);
			mEffectObject = null;
		}
		
		if(mEffectObject_0!=null)
		{
			SUIRenderTextureMngr.GetInstance().RemoveUnit(mEffectObject_0);
			mEffectObject_0 = null;
		}
	}
	
	protected override bool OnRefresh()
	{
		// Marks the panel dirty on at most mMaxRebuidCount refreshes per show, forcing NGUI to
		// rebuild its geometry.
		if(mRebuidCount < mMaxRebuidCount)
		{
			wgInstance.GetComponent<UIPanel>().SetDirty();
			mRebuidCount ++;
		}
		
		return true;
	}
	
	protected override void OnShowSelf()
	{
		// Home touch is turned off on every show; OnHideSelf turns it back on only when uiHome is
		// open.
		Game.GetInstance().home.touchEnable = false;
		
		mEnableTouch = false;

		// A null index comes from ReadyToShow, which needs no highlight or text.
		if(null == mGuideIndex)
		{
			return;
		}
		
		PlayBg();
	}
	
	protected override void OnHideSelf()
	{
		if(null != Game.GetInstance().uiHome && Game.GetInstance().uiHome.IsOpen())
		{
			Game.GetInstance().home.touchEnable = true;
		}
		
		if(mEffectObject != null){mEffectObject.Disable();}
		if(mEffectObject_0 != null){mEffectObject_0.Disable();}
	}
	

	void InitComponents()
	{
		Transform _transform = wgInstance.GetComponent<Transform>();
		
		//screen info
		mScreenW = SUIMngr.GetInstance().GetFullWidth();
		mScreenH = SUIMngr.GetInstance().GetFullHeight();
		
		//bg
		UIWidget _wdgBg = _transform.FindChild("btnBg").gameObject.GetComponent<UIWidget>();
		_wdgBg.width = (int)mScreenW;
		_wdgBg.height = (int)mScreenH;
		// The full-screen background receives taps outside the highlighted target.
		_wdgBg.gameObject.GetComponent<UIEventListener>().onClick = OnTouchBg;

		//des
		layerDes = _transform.FindChild("layer_des").gameObject;
		spDesLight = _transform.FindChild("layer_des/bg_light").gameObject.GetComponent<UISprite>();
		txDesLight = _transform.FindChild("layer_des/tx_light").gameObject.GetComponent<UITexture>();
		//touch
		layerTouch = _transform.FindChild("layer_touch").gameObject;
		spCenter = _transform.FindChild("layer_touch/bg_center").gameObject.GetComponent<UISprite>();
		btnCenter = spCenter.gameObject.GetComponent<UIEventListener>();
		// Taps on the center sprite are forwarded to the real target in the handlers below.
		btnCenter.onClick = OnCenterClick;
		btnCenter.onPress = OnCenterPress;
		btnCenter.onHover = OnCenterHover;
		spCenterLight = _transform.FindChild("layer_touch/bg_center_light").gameObject.GetComponent<UISprite>();
		spCenterHand = _transform.FindChild("layer_touch/bg_center_hand").gameObject.GetComponent<UISprite>();
		txTouchLight = _transform.FindChild("layer_touch/tx_light").gameObject.GetComponent<UITexture>();
		//layer
		layerText = _transform.FindChild("layer_text").gameObject;
		layerTextBottom = _transform.FindChild("layer_text/layer_text_bottom").gameObject;
		labelTextBottom = _transform.FindChild("layer_text/layer_text_bottom/label_text_left").gameObject.GetComponent<UILabel>();
		labelTextBottomRight = _transform.FindChild("layer_text/layer_text_bottom/label_text_right").gameObject.GetComponent<UILabel>();
		layerTextTop = _transform.FindChild("layer_text/layer_text_top").gameObject;
		labelTextTop = _transform.FindChild("layer_text/layer_text_top/label_text_left").gameObject.GetComponent<UILabel>();
		labelTextTopRight = _transform.FindChild("layer_text/layer_text_top/label_text_right").gameObject.GetComponent<UILabel>();
		
		// The two effect units are created here and freed in OnFinish.
		mEffectObject = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_guide");
		mEffectObject_0 = SUIRenderTextureMngr.GetInstance().AddUnit<SUIRenderEffect>("ui_guide_0");
	}
	
	
	//internal
	void Reset()
	{
		mTextPosType = GUIDE_TEXT_POS.BOTTOM_LEFT;
		mGuideIndex = null;
		mTouchUI = null;
		mBuildingName = null;
		mTouchUIEventListener = null;
		mTouchUIImageBtn = null;
		layerTouch.SetActive(false);
		layerDes.SetActive(false);
		layerText.SetActive(false);
		if(mEffectObject != null){mEffectObject.Disable();}
		if(mEffectObject_0 != null){mEffectObject_0.Disable();}
		effType = 0;
		
		mRebuidCount = 0;
	}
	
	/// <summary>
	/// An open widget does not get OnShowSelf again, so PlayBg is called directly to replay the new
	/// guide.
	/// </summary>
	void MyShow()
	{
		if(IsOpen())
		{
			PlayBg();
		}
		else
		{
			ShowSelf();
		}
	}

	string GetText()
	{
		GuideTable.Template _temp = DataMngr.GetGuideTemplate(mGuideIndex);
		if(null != _temp)
		{
			// Turns the literal two-character sequence backslash-n in the table text into real
			// line breaks.
			return _temp.txt.Replace("\\n", "\n");
		}
		return null;
	}

	void PlayBg()
	{
		mEnableTouch = false;
		// Truncating here keeps the int casts of the sprite sizes below consistent with the stored
		// size.
		mZoneW = (int)mZoneW;
		mZoneH = (int)mZoneH;
		
		if(mGuideType == GUIDE_TYPE_TOUCH_UI || mGuideType == GUIDE_TYPE_TOUCH_BUILDING)
		{
			layerTouch.SetActive(true);
			// The world position is set first, and the local position read back is clamped into
			// half the screen size on each side, e.g. local x 700 on a 1280-wide screen becomes
			// 640.
			layerTouch.transform.position = mZoneScreenPos;
			mZonePos = layerTouch.transform.localPosition;
			//adjust
			float _posX = mZonePos.x > mScreenW / 2 ? mScreenW/2 : mZonePos.x;
			_posX = _posX < -mScreenW / 2 ? -mScreenW/2 : _posX;
			float _posY = mZonePos.y > mScreenH / 2 ? mScreenH/2 : mZonePos.y;
			_posY = _posY < -mScreenH / 2 ? -mScreenH/2 : _posY;
			mZonePos = new Vector3(_posX , _posY , 0);
			layerTouch.transform.localPosition = mZonePos;
			spCenter.width = (int)mZoneW;
			spCenter.height = (int)mZoneH;
			// The cast applies to the sum before integer division, e.g. 210x105 gives 315/2+5 =
			// 162; 400x400 gives 405, clamped to 300.
			int _size = (int)(mZoneW + mZoneH)/2+5;
			_size = (int)(mZoneLightMax < _size ? mZoneLightMax : _size);
			_size = (int)(mZoneLightMin > _size ? mZoneLightMin : _size);
			spCenterLight.width = _size;
			spCenterLight.height = _size;
			txTouchLight.width = _size;
			txTouchLight.height = _size;
		}
		else if(mGuideType == GUIDE_TYPE_DES_UI)
		{
			layerDes.SetActive(true);
			layerDes.transform.position = mZoneScreenPos;
			mZonePos = layerDes.transform.localPosition;
			//adjust
			float _posX = mZonePos.x > mScreenW / 2 ? mScreenW/2 : mZonePos.x;
			_posX = _posX < -mScreenW / 2 ? -mScreenW/2 : _posX;
			float _posY = mZonePos.y > mScreenH / 2 ? mScreenH/2 : mZonePos.y;
			_posY = _posY < -mScreenH / 2 ? -mScreenH/2 : _posY;
			mZonePos = new Vector3(_posX , _posY , 0);
			layerDes.transform.localPosition = mZonePos;
			spDesLight.width = (int)mZoneW;
			spDesLight.height = (int)mZoneH;
			txDesLight.width = (int)mZoneW;
			txDesLight.height = (int)mZoneH;
		}
		
		// For text-only guides neither branch runs, and the layers hidden by Reset stay hidden.
		PlayCenter();
	}
	
	void PlayCenter()
	{
		if(mGuideType == GUIDE_TYPE_TOUCH_UI || mGuideType == GUIDE_TYPE_TOUCH_BUILDING)
		{
			// Only a UI target has listeners to forward to; for buildings these stay null from
			// Reset.
			if(null != mTouchUI)
			{
				mTouchUIEventListener = mTouchUI.GetComponent<UIEventListener>();
				mTouchUIImageBtn = mTouchUI.GetComponent<SUIImageButton>();
			}
			
			spCenterHand.gameObject.SetActive(true);
			// The hand pulses between scale 1 and 1.2 every 0.6 seconds for as long as the guide
			// is shown.
			spCenterHand.gameObject.transform.localScale = Vector3.one*mCenterLightSclaeFrom;
			UITweener _curTW = TweenScale.Begin(spCenterHand.gameObject, mCenterShineTime , Vector3.one*mCenterLightSclaeTo );
			_curTW.style = UITweener.Style.PingPong;
			_curTW.method = UITweener.Method.Linear;
			spCenterLight.gameObject.SetActive(false);
			
			SUIRenderEffect _effect = null;
			if(0 == effType)
			{
				_effect = mEffectObject;
			}
			else
			{
				_effect = mEffectObject_0;
			}
			if(_effect != null)
			{
				_effect.Enable();
				// Stop before Play restarts the effect from the beginning on each show.
				_effect.Stop();
				txTouchLight.gameObject.SetActive(true);
				txTouchLight.mainTexture = _effect.texture;
				_effect.Play();
			}
		}
		else if(mGuideType == GUIDE_TYPE_DES_UI)
		{
			spDesLight.gameObject.SetActive(false);
			
			SUIRenderEffect _effect = null;
			if(0 == effType)
			{
				_effect = mEffectObject;
			}
			else
			{
				_effect = mEffectObject_0;
			}
			if(_effect != null)
			{
				_effect.Enable();
				_effect.Stop();
				txDesLight.gameObject.SetActive(true);
				txDesLight.mainTexture = _effect.texture;
				_effect.Play();
			}
		}
		
		PlayText();
	}
	
	void PlayText()
	{
		layerText.SetActive(true);
		// With no text, the guide becomes tappable at once; otherwise touch waits for the scale
		// tween.
		if(string.IsNullOrEmpty(GetText()))
		{
			layerText.SetActive(false);
			mEnableTouch = true;
			return;
		}
		
		SetTextPos();
		
		layerText.transform.localScale = mTextShowFrom;
		UITweener _tweenText = TweenScale.Begin(layerText.gameObject, mTextShowTime , mTextShowTo);
		_tweenText.style = UITweener.Style.Once;
		_tweenText.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);
		// The last argument makes the callback one-shot, so replays do not stack handlers on the
		// tween.
		EventDelegate.Add(_tweenText.onFinished , OnTextTweenFinishe, true);
	}
	
	void SetTextPos()
	{
		UIWidget _widget = layerText.GetComponent<UIWidget>();
		
		float _x = 0;
		// Places the layer's bottom edge on the screen's bottom edge, e.g. screen height 720 and
		// layer height 200 give y = -260.
		float _y = (-mScreenH + _widget.height)/2;
		float _xl = (-mScreenW + _widget.width)/2;
		float _xr = (mScreenW - _widget.width)/2;
		
		if(mTextPosType == GUIDE_TEXT_POS.TOP_LEFT || mTextPosType == GUIDE_TEXT_POS.TOP_RIGHT)
		{
			layerTextTop.SetActive(true);
			layerTextBottom.SetActive(false);
		}
		else
		{
			layerTextTop.SetActive(false);
			layerTextBottom.SetActive(true);
		}
		if(mTextPosType == GUIDE_TEXT_POS.BOTTOM_RIGHT || mTextPosType == GUIDE_TEXT_POS.TOP_RIGHT)
		{
			_x = _xr;
			// The right-side positions mirror the whole layer around Y and switch to the
			// right-hand labels.
			layerText.transform.localRotation = Quaternion.Euler(new Vector3(0,180,0));
			labelTextTop.gameObject.SetActive(false);
			labelTextTopRight.gameObject.SetActive(true);
			labelTextBottom.gameObject.SetActive(false);
			labelTextBottomRight.gameObject.SetActive(true);
			labelTextBottomRight.text = GetText();
			labelTextTopRight.text = GetText();
		}
		else
		{
			_x = _xl;
			layerText.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
			labelTextTop.gameObject.SetActive(true);
			labelTextTopRight.gameObject.SetActive(false);
			labelTextBottom.gameObject.SetActive(true);
			labelTextBottomRight.gameObject.SetActive(false);
			labelTextBottom.text = GetText();
			labelTextTop.text = GetText();
		}
		
		layerText.gameObject.transform.localPosition = new Vector3(_x , _y , 0);
	}
	
	void FinisheGuide()
	{
		// Hides the overlay before recording completion; OnHideSelf does not clear mGuideIndex, so
		// the index is still available to SetGuideComplete.
		HideSelf();
		Game.GetInstance().home.logicMainChar.myGuide.SetGuideComplete(mGuideIndex);
	}
	
	//callbacks
	void OnTextTweenFinishe()
	{
		mEnableTouch = true;
	}
	
	void OnTouchBg(GameObject btn)
	{
		if(!mEnableTouch)
		{
			return;
		}
		
		// Touch guides ignore the background and can be completed only through the center sprite.
		if(mGuideType == GUIDE_TYPE_TOUCH_UI ||  mGuideType == GUIDE_TYPE_TOUCH_BUILDING)
		{
			return;
		}
		
		FinisheGuide();
	}
	
	void OnCenterClick(GameObject btn)
	{
		if(!mEnableTouch)
		{
			return;
		}
		
		// The guide completes before the click is forwarded, so the target's handler runs with the
		// overlay already hidden.
		FinisheGuide();
		
		if(mGuideType == GUIDE_TYPE_TOUCH_UI)
		{
			if(null != mTouchUIEventListener && null != mTouchUIEventListener.onClick)
			{
				mTouchUIEventListener.onClick(mTouchUI);
			}
			if(null != mTouchUIImageBtn)
			{
				mTouchUIImageBtn.OnClick();
			}
		}
		else if(mGuideType == GUIDE_TYPE_TOUCH_BUILDING)
		{
			Game.GetInstance().home.TriggerFuncBuilding(mBuildingName);
		}
	}
	
	void OnCenterPress(GameObject btn, bool isPress)
	{
		if(!mEnableTouch)
		{
			return;
		}
		// Press is forwarded for any guide type, but the listener and button are set only for a UI
		// target.
		if(null != mTouchUIEventListener && null != mTouchUIEventListener.onPress)
		{
			mTouchUIEventListener.onPress(mTouchUI , isPress);
		}
		if(null != mTouchUIImageBtn)
		{
			mTouchUIImageBtn.OnPress(isPress);
		}
	}
	
	void OnCenterHover(GameObject btn, bool isHover)
	{
		if(!mEnableTouch)
		{
			return;
		}
		if(null != mTouchUIImageBtn)
		{
			mTouchUIImageBtn.OnHover(isHover);
		}
	}
}
