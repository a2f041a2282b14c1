/*
 * Provides full-screen masks that block input below popups, one lazily created static instance per
 * supported UI layer. The layered GetInstance builds each mask 10 depth below its layer; any layer
 * not listed shares the special mask. Showing binds a target object and an optional touch
 * callback, and hide only acts for that same target. While a mask is shown in the HOME game state,
 * home touch input is turned off. It comes back on when the mask hides, if the home UI is open.
 */
using UnityEngine;

class SUIMask : SUIWidget
{
	private UISprite spDark;
	private UIWidget objBox;
	private GameObject bindTarget;
	private SUIImageButton maskBtn;
	
	private static SUIMask specialMask = null;
	private static SUIMask dialogMask = null;
	private static SUIMask rewardMask = null;
	private static SUIMask levelupMask = null;
	private static SUIMask tickOutMask = null;
	private static SUIMask quitMask = null;
	//需要额外添加遮罩
	//声明静态对象
	private static SUIMask belowDialogMask = null;
	
	/*	public method	*/
	
	//点击时回调
	private OnMaskTouch mOnMaskTouch;
	/// <summary>
	/// This records which static slot the instance fills, so OnFinish can clear the right one.
	/// </summary>
	private int mLayer;
	
	
	public static SUIMask GetInstance()
	{
		if (specialMask == null)
		{
			specialMask = SUIMngr.GetInstance().CreateWidget<SUIMask>();
			// Unlike the layered overload, this one puts the special mask at UI_LAYER_SPECIAL
			// itself, not 10 below it.
			specialMask.SetDepth(SUIWidget.UI_LAYER_SPECIAL);
			specialMask.mLayer = SUIWidget.UI_LAYER_SPECIAL;
		}
		return specialMask;
	}
	
	public static SUIMask GetInstance(int layer)
	{
		if(layer == SUIWidget.UI_LAYER_DIALOG)
		{
			if (dialogMask == null)
			{
				dialogMask = SUIMngr.GetInstance().CreateWidget<SUIMask>();
				dialogMask.SetDepth(layer - 10);//下降10层级是为了保证弹出窗在其他窗口之上
				dialogMask.mLayer = layer;
			}
			return dialogMask;
		}
		else if(layer == SUIWidget.UI_LAYER_REWARD)
		{
			if (rewardMask == null)
			{
				rewardMask = SUIMngr.GetInstance().CreateWidget<SUIMask>();
				rewardMask.SetDepth(layer - 10);//下降10层级是为了保证弹出窗在其他窗口之上
				rewardMask.mLayer = layer;
			}
			return rewardMask;
		}
		else if(layer == SUIWidget.UI_LAYER_LEVELUP)
		{
			if (levelupMask == null)
			{
				levelupMask = SUIMngr.GetInstance().CreateWidget<SUIMask>();
				levelupMask.SetDepth(layer - 10);//下降10层级是为了保证弹出窗在其他窗口之上
				levelupMask.mLayer = layer;
			}
			return levelupMask;
		}
		else if(layer == SUIWidget.UI_LAYER_QUIT)
		{
			if (quitMask == null)
			{
				quitMask = SUIMngr.GetInstance().CreateWidget<SUIMask>();
				quitMask.SetDepth(layer - 10);//下降10层级是为了保证弹出窗在其他窗口之上
				quitMask.mLayer = layer;
			}
			return quitMask;
		}
		else if(layer == SUIWidget.UI_LAYER_TICK_OUT)
		{
			if (tickOutMask == null)
			{
				tickOutMask = SUIMngr.GetInstance().CreateWidget<SUIMask>();
				tickOutMask.SetDepth(layer - 10);//下降10层级是为了保证弹出窗在其他窗口之上
				tickOutMask.mLayer = layer;
			}
			return tickOutMask;
		}
		//在此处添加自己遮罩
		//使用调用get方法new出新实例，设置在自己ui的下面
		else if (layer == SUIWidget.UI_LAYER_BELOW_DIALOG)
		{
			if (belowDialogMask == null)
			{
				belowDialogMask = SUIMngr.GetInstance().CreateWidget<SUIMask>();
				belowDialogMask.SetDepth(layer - 10);
				belowDialogMask.mLayer = layer;
			}
			
			return belowDialogMask;
		}

		// An unlisted layer shares the special mask. It is only created at layer - 10 if missing;
		// an existing one comes back with its current depth.
		if (specialMask == null)
		{
			specialMask = SUIMngr.GetInstance().CreateWidget<SUIMask>();
			specialMask.SetDepth(layer - 10);
			specialMask.mLayer = layer;
		}
		
		return specialMask;
	}
	
	public void showIsDark (bool boolvalue, GameObject bindTarget_)
	{
		// The callback is cleared, so a click on a mask shown this way does nothing.
		mOnMaskTouch = null;
		spDark.gameObject.SetActive(boolvalue);
		this.bindTarget = bindTarget_;
		ShowSelf ();
	}
	
	public void ShowOnMaskTouch(bool boolvalue, GameObject bindTarget_, OnMaskTouch _onMaskTouch)
	{
		mOnMaskTouch = _onMaskTouch;
		spDark.gameObject.SetActive(boolvalue);
		this.bindTarget = bindTarget_;
		ShowSelf ();
	}
	
	public void hide (GameObject bindTarget_)
	{
		// If two callers share a mask, the later show rebinds it, and the earlier caller's hide is
		// then ignored instead of closing the mask.
		if (this.bindTarget != bindTarget_)
		{
			return;
		}
		
		if (mOnMaskTouch != null)
		{
			mOnMaskTouch = null;
		}
		
		HideSelf ();
	}
	
	void InitComponents ()
	{
		Transform _widgetTransform = this.wgInstance.GetComponent<Transform>();
		
		spDark = _widgetTransform.FindChild("sp_mask").gameObject.GetComponent<UISprite>();
		// The sprite and the click box are made 2 units wider and taller than the full UI size, so
		// they span the whole screen.
		spDark.width = (int)(SUIMngr.GetInstance().GetFullWidth() + 2);
		spDark.height = (int)(SUIMngr.GetInstance().GetFullHeight() + 2);
		
		objBox = _widgetTransform.FindChild("objBox").gameObject.GetComponent<UIWidget>();
		objBox.width = (int)(SUIMngr.GetInstance().GetFullWidth() + 2);
		objBox.height = (int)(SUIMngr.GetInstance().GetFullHeight() + 2);
		
		maskBtn = objBox.GetComponent<SUIImageButton>();

		maskBtn.setSoundIndex(null);
		// Clicks on the box go to MaskClickFun, which forwards them only if a callback is set.
		maskBtn.onBtnClick = MaskClickFun;
	}

	protected override bool OnInit(GameObject parent)
	{
		if (CreateByRes("UI/widgets/ui_pop/ui_mask", parent) == false)
			return false;

		if (null == this.wgInstance)
		{
			Debug.LogError("not found widget profeb [ui_mask]");
			return false;
		}

		GameObject.DontDestroyOnLoad(this.wgInstance);

		// find components
		this.InitComponents();

		// move to center
		this.MoveToCenter();

		SUIMngr.GetInstance().PushPopWidget(this);

		return true;
	}

	protected override void OnFinish()
	{
		//对各自的static属性赋值空
		if (this.mLayer == SUIWidget.UI_LAYER_DIALOG)
		{
			// Each layer clears only its own static slot, so the next GetInstance for that layer
			// creates a new mask.
			dialogMask = null;
		}else if (this.mLayer == SUIWidget.UI_LAYER_QUIT)
		{
			quitMask = null;
		}else if(this.mLayer == SUIWidget.UI_LAYER_TICK_OUT)
		{
			tickOutMask = null;
		}else if (this.mLayer == SUIWidget.UI_LAYER_SPECIAL)
		{
			specialMask = null;
		}
		else if (this.mLayer == SUIWidget.UI_LAYER_BELOW_DIALOG)
		{
			belowDialogMask = null;
		}
		else if (this.mLayer == SUIWidget.UI_LAYER_REWARD)
		{
			rewardMask = null;
		}
		else if (this.mLayer == SUIWidget.UI_LAYER_LEVELUP)
		{
			levelupMask = null;
		}

	}

	protected override bool OnRefresh()
	{
		return true;
	}

	protected override void OnShowSelf()
	{
		// Home touch input is only changed while the game is in the HOME state.
		if (Game.GetInstance().curStateType != GameStateEnum.HOME)
		{
			return;
		}
		Game.GetInstance().home.touchEnable = false;
	}

	protected override void OnHideSelf()
	{
		bindTarget = null;
		// The bind target and the dark sprite are reset, so the next show starts from the default
		// darkened state.
		spDark.gameObject.SetActive(true);
		
		if (Game.GetInstance().curStateType != GameStateEnum.HOME)
		{
			return;
		}
		
		// Home touch comes back only if the home UI is open.
		if (Game.GetInstance().uiHome != null && Game.GetInstance().uiHome.IsOpen())
		{
			Game.GetInstance().home.touchEnable = true;
		}
	}
	
	public void MaskClickFun(GameObject _obj)
	{
		if (mOnMaskTouch != null)
		{
			mOnMaskTouch();
		}
	}
	public delegate void OnMaskTouch();
};
