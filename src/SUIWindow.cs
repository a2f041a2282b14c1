/*
 * Abstract base for full-screen windows that routes the SUIWidget lifecycle hooks to subclass
 * hooks and adds shared behaviour. Init runs the subclass setup first, then builds a common
 * background mask and a top bar of resource counters from fixed child names, centres the window
 * and leaves it inactive. Showing pushes the window on the SUIMngr stack and deactivates the
 * previous top window. Hiding pops it and reactivates the new top; _ShowSelf and _HideSelf toggle
 * those neighbours without touching the stack. While a window is shown, each top-bar label it has
 * is refreshed on character and arena sync messages.
 */
using System.Linq;
using UnityEngine;

abstract internal class SUIWindow : SUIWidget
{
	// 一些关于UI界面的动画时间等东西，可以在子类大量重写
	private const int mMaxLabelWidthAdd = 96;				// 名称长度改多之后加宽
	private const int mMaxLabelWidth = 130;					// 基础顶部栏中文本宽度
	private const int mLabelFontSize = 28;					// 基础顶部栏中文本字体大小
	private const float mLabelFontScale = 1.14f;			// 基础顶部栏中文本缩放比例
	/// <summary>
	/// With these values, PlayShowBg fades the mask from alpha 0.1 to 0.8 in 0.25 seconds.
	/// </summary>
	protected const float mBaseShowTime = 0.25f;			// 动画效果出现时间(成比例)
	protected const float mBgFrom = 0.1f;					// 界面遮罩开始的透明度
	protected const float mBgTo = 0.8f;						// 界面打开时最终的遮罩透明度

	// 任何界面公用的一些成员变量
	public UISprite spWinBg = null;
	public SUIImageButton btnWinBack = null;			// 波纹图片按钮
	public SUIImageButton btnWinClose = null;			// 波纹图片按钮
	public SUIImageButton btnWinRecharge = null;		// 金币右侧的充值按钮
	protected UILabel labelWinHonour = null;
	protected UILabel labelWinStamina = null;
	protected UILabel labelWinStone = null;
	protected UILabel labelWinSkyStone = null;
	protected UILabel labelWinMoney = null;
	protected UILabel labelWinGold = null;
	protected UILabel labelWinStar = null;
	protected GameObject layerWinHonour = null;
	protected GameObject layerWinStamina = null;
	protected GameObject layerWinStone = null;
	protected GameObject layerWinSkyStone = null;
	protected GameObject layerWinMoney = null;
	protected GameObject layerWinGold = null;
	protected GameObject layerWinStar = null;

	// 一些关于窗体界面的状态
	protected static int UI_WIN_OPEN_TYPE_NONE = -1;	// 默认关闭后
	protected static int UI_WIN_OPEN_TYPE_HOME = 1;		// 主城界面打开
	protected static int UI_WIN_OPEN_TYPE_BATTLE = 2;	// 战斗页面中
	protected static int UI_WIN_OPEN_TYPE_OTHER = 3;	// 其他界面中
	protected static int UI_WIN_OPEN_TYPE_BACK = 0;	// 是否点击了"left_back"

	// UIFramework SUIWindow内部成员变量
	protected bool isPopFromFirst = false;
	protected bool isContentAlphaShow = true;
	protected int openType = UI_WIN_OPEN_TYPE_NONE;

	// 一些需要被子类实现的方法
	abstract protected bool OnWinBaseInit(GameObject parent);			// 窗体初始化
	abstract protected void OnWinBaseFinish();							// 窗体关闭
	abstract protected bool OnWinBaseRefresh();							// 窗体刷新

	//
	// 这两个外部调用的窗体显示、隐藏的方法，在UIFramework内部被管理，不暴露给外面
	//
	public void _ShowSelf()
	{
		// These two only toggle activity and call the subclass show/hide hooks; they never push or
		// pop the stack, which is why OnShowSelf and OnHideSelf use them to hide or reveal the
		// neighbouring window.
		NGUITools.SetActive(wgInstance, true);
		OnWinBaseShowSelf();
		MoveToCenter();
	}

	public void _HideSelf()
	{
		OnWinBaseHideSelf();
		NGUITools.SetActive(wgInstance, false);
	}

	/********************************************************************////**
	// * SUIWindow的父类UIFramework的调用的方法，类似C#的虚函数，不需要显示调用
	// */
	//********************************************************************/
	protected override bool OnInit(GameObject parent)
	{
		// The subclass builds its content first; if it reports failure, the shared background and
		// top bar are not built and false is passed up.
		bool baseRes = OnWinBaseInit(parent);
		if (!baseRes) return baseRes;

		// 公共基础窗体的初始化
		InitWinBase();
		// 每次新创建一个窗体，都会调用这个，保证移到屏幕,隐藏的界面重新显示时，也会调用
		MoveToCenter();

		// The window is kept across scene loads, its texts are localized once, and it is left
		// inactive so it stays hidden until shown.
		GameObject.DontDestroyOnLoad(wgInstance);
		SUITools.SetLabelLocalization(wgInstance.transform);
		NGUITools.SetActive(wgInstance, false);
		return baseRes;
	}

	protected override void OnFinish()
	{
		OnWinBaseFinish();
	}

	protected override bool OnRefresh()
	{
		return OnWinBaseRefresh();
	}

	protected override void OnShowSelf()
	{
		// 有顶部栏时，监听角色数据同步并刷新顶部栏
		if (null != labelWinMoney || null != labelWinGold || null != labelWinStone ||
			null != labelWinSkyStone || null != labelWinStamina || null != labelWinHonour ||
			null != labelWinStar)
		{
			RegisterMsg(UIMsgEnum.SYNC_CHARACTER_UPDATE, OnSyncTopBar);
			RegisterMsg(UIMsgEnum.ARENA_INFO_SYNC, OnSyncTopBar);
			// Refreshed at once so the counters are current before any sync message arrives.
			UpdateTopBar();
		}
		OnWinBaseShowSelf();

		// 每次显示的时候也会调用，强制偏移
		MoveToCenter();

		// 顶层入栈时，隐藏下层；
		SUIWindow _topWindow = SUIMngr.GetInstance().PeekLayer();	// 获取当前栈顶层
		if (_topWindow != null)
		{
			// If this window is already on top it returns before pushing or replaying the
			// background, so it is never pushed twice in a row.
			if (_topWindow == this)				// 请求入栈的是自己
			{
				return;							// 直接返回
			}
			// The previous top is only deactivated, so it stays on the stack and is reactivated
			// when this window hides.
			_topWindow._HideSelf();
		}
		SUIMngr.GetInstance().PushLayer(this);	// 将自己入栈

		// 背景动画
		if (isTweenShow)
		{
			// The tweened path fades the mask in; the else branch sets the final alpha at once.
			PlayShowBg();
		}
		else if (null != spWinBg)
		{
			// If the prefab has no sp_bg, spWinBg stays null and this is skipped, as in
			// PlayShowBg.
			spWinBg.color = new Color(1.0f, 1.0f, 1.0f, mBgTo);
		}
	}

	protected override void OnHideSelf()
	{
		// 有顶部栏时，取消监听角色数据同步
		if (null != labelWinMoney || null != labelWinGold || null != labelWinStone ||
			null != labelWinSkyStone || null != labelWinStamina || null != labelWinHonour ||
			null != labelWinStar)
		{
			UnregisterMsg(UIMsgEnum.SYNC_CHARACTER_UPDATE, OnSyncTopBar);
			UnregisterMsg(UIMsgEnum.ARENA_INFO_SYNC, OnSyncTopBar);
		}

		// Popping and revealing happen only while this window is still on the stack; otherwise
		// only the hide hooks run.
		if (SUIMngr.GetInstance().IsLayerValid(this))
		{
			if (isPopFromFirst) SUIMngr.GetInstance().PopLayerFromFirst(this);
			else SUIMngr.GetInstance().PopLayer(this);

			SUIWindow _topWindow = SUIMngr.GetInstance().PeekLayer();
			if (_topWindow != null)
			{
				// The window below is reactivated with _ShowSelf rather than pushed again, since
				// it never left the stack.
				_topWindow._ShowSelf();
			}
		}

		OnWinBaseHideSelf();
		// Any open item tips are closed together with the window.
		SUIDetailTips.GetInstance().HideSelf();
	}

	/********************************************************************
	 * SUIWindow的父类UIFramework的调用的方法，类似C#的虚函数，不需要显式调用
	 */
	/********************************************************************/
	virtual protected void OnWinBaseHideSelf()
	{
	
	}

	virtual protected void OnWinBaseShowSelf()
	{

	}

	// 返回按钮按下
	private void OnBack(GameObject obj)
	{
		HideSelf();
	}

	// 关闭按钮按下
	private void OnClose(GameObject obj)
	{
		// Close calls ClearLayer on the window stack and then shows the home UI, while Back only
		// hides this window.
		SUIMngr.GetInstance().ClearLayer();
		Game.GetInstance().uiHome.ShowSelf();
	}

	// 点击了商店直接跳充值界面
	protected void OnRecharge(GameObject obj)
	{
		Game.GetInstance().uiRecharge.ShowWithRechargeContent();
	}

	/********************************************************************
	 * 窗体初始化、显示、隐藏时，以来关系
	 */
	/********************************************************************/
	// (1) 窗体的基础内容的初始化，包括窗体背景、顶部栏按钮及资源显示
	private void InitWinBase()
	{
		// Without wgInstance no shared parts are built and every top-bar label stays null, which
		// also turns off the sync subscription in show and hide.
		if (null == wgInstance) return;

		// 常规所有需要的结点都初始化
		Transform tmpTransform = wgInstance.GetComponent<Transform>();

		// 窗体背景精灵初始化
		float tmpSpWidth = 0;
		Transform spTransform = tmpTransform.FindChild("sp_bg");
		if (null != spTransform)
		{
			spWinBg = spTransform.gameObject.GetComponent<UISprite>();
			// The mask is made 20 units larger than the full UI size in each direction, e.g.
			// 1280x720 becomes 1300x740.
			spWinBg.width = (int)(SUIMngr.GetInstance().GetFullWidth() + 20.0f);
			spWinBg.height = (int)(SUIMngr.GetInstance().GetFullHeight() + 20.0f);
			spWinBg.color = new Color(1.0f, 1.0f, 1.0f, mBgTo);
		}

		// 顶部栏背景初始化
		Transform topTransform = tmpTransform.FindChild("content_top");
		if (null != topTransform)
		{
			// 顶部栏“left_back”按钮初始化
			Transform backTransform = tmpTransform.FindChild("content_top/button_back");
			// Back and close are looked up by path from the window root, but only when content_top
			// exists.
			if (null != backTransform)
			{
				btnWinBack = backTransform.gameObject.GetComponent<SUIImageButton>();
				btnWinBack.setSoundIndex("ui/ui_base_close");
				btnWinBack.onBtnClick = OnBack;
				tmpSpWidth = btnWinBack.gameObject.GetComponent<UISprite>().width;
				// The back button is placed its own half-width plus 10 from x = 0; width 80 puts
				// it at x = 50.
				btnWinBack.transform.localPosition = new Vector3((tmpSpWidth / 2.0f + 10.0f), btnWinBack.transform.localPosition.y, btnWinBack.transform.localPosition.z);
			}

			// 顶部栏关闭按钮初始化
			Transform closeTransform = tmpTransform.FindChild("content_top/button_close");
			if (null != closeTransform)
			{
				btnWinClose = closeTransform.gameObject.GetComponent<SUIImageButton>();
				btnWinClose.setSoundIndex("ui/ui_base_close");
				btnWinClose.onBtnClick = OnClose;
				tmpSpWidth = btnWinClose.gameObject.GetComponent<UISprite>().width;
				// The close button mirrors this from the right edge: full width 1280 and button
				// width 80 put it at 1280 - 40 - 10 = 1230.
				btnWinClose.transform.localPosition = new Vector3((SUIMngr.GetInstance().GetFullWidth() - tmpSpWidth / 2.0f - 10.0f), btnWinClose.transform.localPosition.y, btnWinClose.transform.localPosition.z);
			}

			// 显示顶部栏荣誉
			Transform tmpChildTransform = topTransform.FindChild("layer_honour");
			if (null != tmpChildTransform)
			{
				layerWinHonour = tmpChildTransform.gameObject;
				// Each layer node found is expected to hold a label_num child; the label gets a
				// fixed box 28 high with shrink-to-fit for long numbers, then is scaled by 1.14.
				labelWinHonour = tmpChildTransform.FindChild("label_num").gameObject.GetComponent<UILabel>();
				labelWinHonour.overflowMethod = UILabel.Overflow.ShrinkContent;
				labelWinHonour.width = mMaxLabelWidth;
				labelWinHonour.height = mLabelFontSize;
				labelWinHonour.fontSize = mLabelFontSize;
				labelWinHonour.gameObject.transform.localScale = Vector3.one * mLabelFontScale;
			}

			// 显示顶部栏银两
			tmpChildTransform = topTransform.FindChild("layer_money");
			if (null != tmpChildTransform)
			{
				layerWinMoney = tmpChildTransform.gameObject;
				labelWinMoney = tmpChildTransform.FindChild("label_num").gameObject.GetComponent<UILabel>();
				labelWinMoney.overflowMethod = UILabel.Overflow.ShrinkContent;
				labelWinMoney.width = mMaxLabelWidth;
				labelWinMoney.height = mLabelFontSize;
				labelWinMoney.fontSize = mLabelFontSize;
				labelWinMoney.gameObject.transform.localScale = Vector3.one * mLabelFontScale;
			}

			// 显示顶部栏金币
			tmpChildTransform = topTransform.FindChild("layer_gold");
			if (null != tmpChildTransform)
			{
				layerWinGold = tmpChildTransform.gameObject;
				labelWinGold = tmpChildTransform.FindChild("label_num").gameObject.GetComponent<UILabel>();
				labelWinGold.overflowMethod = UILabel.Overflow.ShrinkContent;
				// Gold gets the narrower 96 width instead of 130.
				labelWinGold.width = mMaxLabelWidthAdd;
				labelWinGold.height = mLabelFontSize;
				labelWinGold.fontSize = mLabelFontSize;
				labelWinGold.gameObject.transform.localScale = Vector3.one * mLabelFontScale;

				// The recharge button is looked up and wired only when the gold counter exists.
				btnWinRecharge = tmpChildTransform.FindChild("btn_add").gameObject.GetComponent<SUIImageButton>();
				btnWinRecharge.onBtnClick = OnRecharge;
			}

			// 显示顶部栏体力
			tmpChildTransform = topTransform.FindChild("layer_stamina");
			if (null != tmpChildTransform)
			{
				layerWinStamina = tmpChildTransform.gameObject;
				labelWinStamina = tmpChildTransform.FindChild("label_num").gameObject.GetComponent<UILabel>();
				labelWinStamina.overflowMethod = UILabel.Overflow.ShrinkContent;
				labelWinStamina.width = mMaxLabelWidth;
				labelWinStamina.height = mLabelFontSize;
				labelWinStamina.fontSize = mLabelFontSize;
				labelWinStamina.gameObject.transform.localScale = Vector3.one * mLabelFontScale;
			}

			// 显示顶部栏强化石
			tmpChildTransform = topTransform.FindChild("layer_stone");
			if (null != tmpChildTransform)
			{
				layerWinStone = tmpChildTransform.gameObject;
				labelWinStone = tmpChildTransform.FindChild("label_num").gameObject.GetComponent<UILabel>();
				labelWinStone.overflowMethod = UILabel.Overflow.ShrinkContent;
				labelWinStone.width = mMaxLabelWidth;
				labelWinStone.height = mLabelFontSize;
				labelWinStone.fontSize = mLabelFontSize;
				labelWinStone.gameObject.transform.localScale = Vector3.one * mLabelFontScale;
			}

			// 显示顶部栏天命石
			tmpChildTransform = topTransform.FindChild("layer_sky_stone");
			if (null != tmpChildTransform)
			{
				layerWinSkyStone = tmpChildTransform.gameObject;
				labelWinSkyStone = tmpChildTransform.FindChild("label_num").gameObject.GetComponent<UILabel>();
				labelWinSkyStone.overflowMethod = UILabel.Overflow.ShrinkContent;
				labelWinSkyStone.width = mMaxLabelWidth;
				labelWinSkyStone.height = mLabelFontSize;
				labelWinSkyStone.fontSize = mLabelFontSize;
				labelWinSkyStone.gameObject.transform.localScale = Vector3.one * mLabelFontScale;
			}



			// 显示顶部栏星
			tmpChildTransform = topTransform.FindChild("layer_star");
			if (null != tmpChildTransform)
			{
				layerWinStar = tmpChildTransform.gameObject;
				labelWinStar = tmpChildTransform.FindChild("label_num").gameObject.GetComponent<UILabel>();
				labelWinStar.overflowMethod = UILabel.Overflow.ShrinkContent;
				labelWinStar.width = mMaxLabelWidth;
				labelWinStar.height = mLabelFontSize;
				labelWinStar.fontSize = mLabelFontSize;
				labelWinStar.gameObject.transform.localScale = Vector3.one * mLabelFontScale;
			}
		}
	}

	// (2) 窗体打开时的一系列动画
	private void PlayShowBg()
	{
		if (null == spWinBg) return;
		// The start alpha is set on the sprite and on the tween's from value so the fade starts at
		// 0.1 at once and runs linearly to 0.8.
		spWinBg.color = new Color(1.0f, 1.0f, 1.0f, mBgFrom);
		TweenAlpha tmpAlpha = TweenAlpha.Begin(spWinBg.gameObject, mBaseShowTime, mBgTo);
		tmpAlpha.@from = mBgFrom;
		tmpAlpha.method = UITweener.Method.Linear;
	}

	private void OnSyncTopBar(object eventParam, Subject subject)
	{
		// The message arguments are ignored; every sync redraws all labels present.
		UpdateTopBar();
	}

	protected void UpdateTopBar()
	{
		if (null != labelWinHonour)
		{
			labelWinHonour.text = string.Format("{0}", Game.GetInstance().home.logicMainChar.myArena.honor);
		}

		if (null != labelWinStamina)
		{
			// Stamina shows current over maximum, e.g. 45/120.
			labelWinStamina.text = string.Format("{0}/{1}", Game.GetInstance().home.logicMainChar.stamina, Game.GetInstance().home.logicMainChar.maxStamina);
		}

		if (null != labelWinMoney)
		{
			labelWinMoney.text = string.Format("{0}", Game.GetInstance().home.logicMainChar.money);
		}

		if (null != labelWinGold)
		{
			labelWinGold.text = string.Format("{0}", Game.GetInstance().home.logicMainChar.gold);
		}

		if (null != labelWinSkyStone)
		{
			labelWinSkyStone.text = string.Format("{0}", Game.GetInstance().home.logicMainChar.skyStone);
		}

		if (null != labelWinStone)
		{
			// Stone and star counters show bag counts of fixed item templates; an item not in the
			// bag shows 0.
			ItemTable.Template tmpTemplate = DataMngr.GetItemTemplate("材料_强化石_01");
			ItemInfo tmpItemInfo = Game.GetInstance().home.logicMainChar.myItem.GetItem(tmpTemplate.prototypeID);
			int tmpItemCount = 0;
			if (null != tmpItemInfo)
			{
				tmpItemCount = tmpItemInfo.count;
			}

			labelWinStone.text = string.Format("{0}", tmpItemCount);
		}

		if (null != labelWinStar)
		{
			ItemTable.Template tmpTemplate = DataMngr.GetItemTemplate("材料_星宿重置");
			ItemInfo tmpItemInfo = Game.GetInstance().home.logicMainChar.myItem.GetItem(tmpTemplate.prototypeID);
			int tmpItemCount = 0;
			if (null != tmpItemInfo)
			{
				tmpItemCount = tmpItemInfo.count;
			}

			labelWinStar.text = string.Format("{0}", tmpItemCount);
		}
	}
}
