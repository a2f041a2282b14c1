/*
 * Provides a full-screen loading panel through a lazily created singleton. On each show it
 * displays a random localized tip and runs an optional callback. On each refresh it redraws a
 * progress line formatted from currentDataNum and maxDataNum.
 */
using UnityEngine;
using System;

class SUILoading : SUIWidget
{
    private static SUILoading mInstance = null;

	private UISprite spBg = null;
	private SUILoading.OnLoading onLoading = null;

	private UILabel labelText;
	private UILabel labelTips;

	public int currentDataNum { get; set; }
	public int maxDataNum { get; set; }

	string strTextFormat = string.Empty;

	public static SUILoading GetInstance()
	{
		if ( mInstance == null )
			mInstance = SUIMngr.GetInstance().CreateWidget<SUILoading>();
		
		return mInstance;
	}

	public SUILoading()
	{

	}

	public void ShowWithDelegate(SUILoading.OnLoading loadingDelegate)
	{
		// Stored before ShowSelf because OnShowSelf invokes it.
		onLoading = loadingDelegate;
		ShowSelf();
	}

    void InitComponents()
    {
        Transform trans = wgInstance.GetComponent<Transform>();

        //设置背景大小铺满
        spBg = trans.FindChild("sp_bg").gameObject.GetComponent<UISprite>();
        // Two pixels beyond the full screen size, so the background leaves no gap at the edges.
        spBg.width = (int)(SUIMngr.GetInstance().GetFullWidth() + 2);
        spBg.height = (int)(SUIMngr.GetInstance().GetFullHeight() + 2);

        labelText = trans.FindChild("content_progress/label_text").gameObject.GetComponent<UILabel>();
        labelTips = trans.FindChild("label_tips").gameObject.GetComponent<UILabel>();
       
        strTextFormat = DataMngr.GetText("UITXT_LOADING_JIAZAI");
    }

	protected override bool OnInit(GameObject parent)
	{
		if ( !CreateByRes("UI/widgets/ui_loading/ui_loading",parent) )
		{
			return false;
		}
		
		if ( null == wgInstance )
		{
			Debug.LogError("not found widget profeb [ui_loading]");
			return false;
		}

		SetDepth(UI_LAYER_LOADING); 
		DontDestroyOnLoad(wgInstance);

        InitComponents();
        MoveToCenter();
        InitAnchor();

		SUIMngr.GetInstance().PushPopWidget( this );

        NGUITools.SetActive(wgInstance, false);

		return true;
	}

	protected override void OnFinish()
	{
        mInstance = null;

        spBg = null;
        onLoading = null;
        labelText = null;
        labelTips = null;
	}

	protected override bool OnRefresh()
	{
		// The localized format receives the current count and the max count as format arguments 0
		// and 1.
		labelText.text = string.Format(strTextFormat,currentDataNum,maxDataNum);

		return true;
	}

	protected override void OnShowSelf()
	{
		SUITips.GetInstance().HideSelf();

		int tipsCount=0;
		// If the count text fails to parse, tipsCount stays 0 and Range(0, 0) returns 0, so tip 0
		// is used; otherwise the index falls in 0..count-1 because the integer upper bound is
		// exclusive.
		int.TryParse(DataMngr.GetText("UITXT_LOADINGTIPS_COUNT"),out tipsCount);
		int randomIndex= UnityEngine.Random.Range(0,tipsCount);
		string tipStr= DataMngr.GetText("UITXT_LOADINGTIPS_" + randomIndex);

		labelTips.text= tipStr;
		
		if(onLoading != null)
		{
			onLoading.Invoke();
		}
	}

	protected override void OnHideSelf()
	{
		// Cleared on hide, so a callback runs only for the show it was passed with.
		onLoading = null;
	}

	public delegate void OnLoading();
}
