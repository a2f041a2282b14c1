/*
 * Shows one floating battle number: ShowWithInfo maps a world position onto the UI plane, picks a
 * bubble type and calls ShowSelf, whose OnShowSelf sets text, colours and scale from static tables
 * indexed by that type. A bounce-in scale tween runs alongside an upward drift, and when the pop
 * ends OnBubbleShow grows and fades the bubble, then calls HideSelf. OnInit must run first, since
 * it loads the prefab and finds the label; the tables are shared by every instance.
 */
using UnityEngine;

/// <summary>
/// 
/// 单场战斗中的跳字部分
/// 如果SUIBattleBubble用UpdateData来创建跳字的话，当出现数值相近的跳字时，会出现覆盖的现象，这个要特别注意
/// </summary>
class SUIBattleBubble : SUIWidget
{
    /// <summary>
    /// Shared by all instances, so the keys in bubbleString are localized only once; afterwards the
    /// array holds the localized text, not keys.
    /// </summary>
    private static bool isInit = false;

    private int mBubbleType;
    private int mBubbleNum;

    private UILabel labelBubble;

    private Vector3 mPos = Vector3.zero;

    private float mPopTime = 0.2f;  //气泡弹出时间
    private float mHideTime = 1.0f; //气泡消失时间

    private Vector3 mHideToScale = new Vector3(1.3f, 1.3f, 1.0f); //气泡放大时的目标

    private float mOffset = 60; //向上飘动的位置

    //气泡渐变效果，默认从1.0开始，渐变到0.3
    private float mToAlpha = 0.3f;

    /// <summary>
    /// Indexed by mBubbleType, which must be 0 to 5 for this and the colour and scale tables below;
    /// each entry is used as a string.Format pattern with the number as argument 0.
    /// </summary>
    private static string[] bubbleString = {
        "UITXT_FIGHT_SHANG_HAI",     //伤害
        "UITXT_FIGHT_GE_DANG",       //格挡
        "UITXT_FIGHT_HUI_FU",        //治疗
        "UITXT_FIGHT_BAO_JI",        //暴击
        "UITXT_FIGHT_SHAN_BI",       //闪避
        "UITXT_FIGHT_XI_SHOU"        //吸收
    };

    //显示的颜色
    private static Color[] bubbleColor = 
	{
		Color.red,                          //伤害
        new Color(66.0f/255, 109.0f/255, 236.0f/255, 255.0f/255),//格挡
		Color.green,			            //治疗
		Color.yellow,			            //暴击
		Color.gray,			                //闪避
        new Color(66.0f/255, 109.0f/255, 236.0f/255, 255.0f/255),//吸收
	};

    //顶部颜色(渐变)
    private static Color[] bubbleColorTop =
    {
        new Color(255.0f/255, 0.5f, 0.5f, 255.0f/255),
        new Color(163.0f/255, 234.0f/255, 244.0f/255, 255.0f/255),
        new Color(91.0f/255, 248.0f/255, 150.0f/255, 255.0f/255),
        Color.white, Color.white,
        new Color(163.0f/255, 234.0f/255, 244.0f/255, 255.0f/255),
    };

    private static Color[] bubbleColorEffect =
    {
        Color.black, Color.black,
        new Color(119.0f/255, 43.0f/255, 28.0f/255, 255.0f/255),
        Color.black, Color.black, Color.black
    };


    /// <summary>
    /// Target size of the pop tween; type 3 ends 1.2 times larger.
    /// </summary>
    private static Vector3[] bubbleScale =
    {
		new Vector3(1f, 1f, 1f),	    //伤害
		new Vector3(1f, 1f, 1f),	    //格挡
		new Vector3(1f, 1f, 1f),	    //治疗
		new Vector3(1.2f, 1.2f, 1f),	//暴击
        new Vector3(1.2f, 1f, 1f),		//闪避
        new Vector3(1f, 1f, 1f),		//吸收
    };

    public void ShowWithInfo(Vector3 pos, int buType, int num)
    {
        // Going through screen space moves the point from the main camera's view into the UI
        // camera's world, and zeroing z keeps it on the UI plane.
        Vector3 pos1 = Camera.main.WorldToScreenPoint(pos);
        mPos = SUIMngr.GetInstance().uiCamera.ScreenToWorldPoint(pos1);
        mPos.z = 0;

        mBubbleType = buType;
        // The sign is dropped, so for example -35 is shown as 35.
        mBubbleNum = System.Math.Abs(num);

        // A zero value of type 0, 1 or 3 is shown with type 5's text and colours instead, e.g.
        // type 0 with num 0 becomes type 5.
        if (mBubbleNum == 0)
        {
            if (mBubbleType == 0 || mBubbleType == 1 || mBubbleType == 3)
            {
                mBubbleType = 5;
            }
        }

        ShowSelf();
    }

    protected override bool OnInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_battle/ui_battle_bubble", parent))
            return false;

        InitComponents();

        // Stays hidden until OnShowSelf positions and tweens it.
        wgInstance.SetActive(false);

        return true;
    }

    protected override void OnFinish()
    {

    }

    protected override bool OnRefresh()
    {
        return true;
    }

    protected override void OnShowSelf()
    {
        wgInstance.transform.position = mPos;
        // Relies on InitComponents having replaced the key with its localized text.
        labelBubble.text = string.Format(bubbleString[mBubbleType], mBubbleNum);

        labelBubble.gradientBottom = bubbleColor[mBubbleType];
        labelBubble.gradientTop = bubbleColorTop[mBubbleType];
        labelBubble.effectColor = bubbleColorEffect[mBubbleType]; 
        Vector3 toScale = bubbleScale[mBubbleType];

        Vector3 fromScale = SUIWidget.UI_SCALE_MIN_SIZE;
        // Starting from the minimum size lets the pop tween grow it to toScale in mPopTime (0.2
        // s).
        wgInstance.transform.localScale = fromScale;

        //气泡的弹出效果
        UITweener ts = TweenScale.Begin(wgInstance, mPopTime, toScale);
        ts.animationCurve = SUITools.GetSUICurve(SUI_CURVE_TYPE.SUI_CURVE_BOUNCE_IN);

        //弹起后等待隐藏
        EventDelegate.Add(ts.onFinished, OnBubbleShow, true);

        //气泡的上升效果
        Vector3 targetPos = new Vector3(wgInstance.transform.localPosition.x, wgInstance.transform.localPosition.y + mOffset, wgInstance.transform.localPosition.z);
        // The rise lasts 0.2 + 1.0 = 1.2 s, the whole life of the bubble, moving 60 units up in
        // local y.
        ts = TweenPosition.Begin(wgInstance, mPopTime + mHideTime, targetPos);
        ts.method = UITweener.Method.EaseIn;
        // Drops any listeners on the position tweener, so its end triggers nothing.
        ts.onFinished.Clear();
    }

    protected override void OnHideSelf()
    {

    }

    private void InitComponents()
    {
        Transform rootTransform = wgInstance.GetComponent<Transform>();

        GameObject temp = rootTransform.FindChild("label_bubble").gameObject;
        labelBubble = temp.GetComponent<UILabel>();

        //提前获取一下字符经过本地化后的值，这样的话可以提高效率
        if (!isInit)
        {
            // Keys are overwritten in place, which is why isInit must stop this from running
            // again.
            bubbleString[0] = DataMngr.GetText(bubbleString[0]);
            bubbleString[1] = DataMngr.GetText(bubbleString[1]);
            bubbleString[2] = DataMngr.GetText(bubbleString[2]);
            bubbleString[3] = DataMngr.GetText(bubbleString[3]);
            bubbleString[4] = DataMngr.GetText(bubbleString[4]);
            bubbleString[5] = DataMngr.GetText(bubbleString[5]);
            isInit = true;
        }
    }

    //气泡已经弹出
    private void OnBubbleShow()
    {
        //放大
        UITweener ts = TweenScale.Begin(wgInstance, mHideTime, mHideToScale);
        ts.method = UITweener.Method.Linear;
        // Cleared before HideSelf is added, so HideSelf is the only listener left when the grow
        // ends.
        ts.onFinished.Clear();

        //放大后开始删除
        EventDelegate.Add(ts.onFinished, HideSelf, true);

        //气泡淡出
        ts = TweenAlpha.Begin(wgInstance, mHideTime, mToAlpha);
        ((TweenAlpha)ts).from = 1.0f;
        ts.method = UITweener.Method.Linear;
        ts.onFinished.Clear();
    }
}
