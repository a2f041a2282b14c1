/*
 * Drives a battle story panel: a top and a bottom background bar whose heights tween between
 * hidden, half and full states, plus labels that show either a speaker name with dialogue or plain
 * narration. ShowToState records the target state. From the hidden state it goes through ShowSelf,
 * and OnShowSelf calls StartShowToState; from any other state it calls StartShowToState directly.
 * StartShowToState commits mCurrState right away, and the bottom bar's tween-finish callback fires
 * the one-shot mOnShowFinished, then hides the widget when the target was hidden. OnHideSelf
 * resets texts, both states and the callback, so the next show starts again from hidden.
 */
using System;
using UnityEngine;

internal class SUIBattleStory : SUIWidget
{
    /// <summary>
    /// Receives the state the bars were sent to; a stored callback is invoked at most once and then
    /// cleared.
    /// </summary>
    public delegate void OnShowFinished(STORY_BG_STATE currentState);

    /// <summary>
    /// Fractions of screen height used for the bottom bar's target height. At a 720 px screen, half
    /// gives 144 and full gives 432.
    /// </summary>
    private const float myScaleHide = 0.0f;
    private const float myScaleHalf = 0.2f;
    private const float myScaleFull = 0.6f;

    /// <summary>
    /// Tween durations in seconds, picked by GetTweenTime from the distance between the current and
    /// target states.
    /// </summary>
    private const float myTimeHideToHalf = 0.01f;
    private const float myTimeHideToFull = 1.5f;
    private const float myTimeHalfToFull = 1.0f;

    private SUIImageButton btnFull;
    private SUIImageButton btnHalf;
    private SUIImageButton btnHide;
    private UISprite bgTop;
    private UISprite bgBottom;
    private SUIImageButton btnSkip = null;
    private UILabel labelName;
    private UILabel labelCharText;
    private UILabel labelStoryText;
    private UILabel labelBgStoryText;

    private UITweener myTopTweener;
    private UITweener myBottomTweener;

    /// <summary>
    /// mCurrState is set as soon as a tween starts, not when it ends; mDisState is the target being
    /// moved to.
    /// </summary>
    private STORY_BG_STATE mCurrState = STORY_BG_STATE.STORY_BG_HIDE;
    private STORY_BG_STATE mDisState = STORY_BG_STATE.STORY_BG_HIDE;

    private OnShowFinished mOnShowFinished = null;

    /// <summary>
    /// Set by every ShowToState and applied to the skip button's visibility when the widget is
    /// shown.
    /// </summary>
    private bool mIsSkip = false;

    public bool isShow { get; private set; }
    public bool isIntroAnim { set; get; }
    /// <summary>
    /// When false, StartShowToState uses a 0.001 s tween instead of GetTweenTime.
    /// </summary>
    private bool mIsTween = false;

    public void Hide()
    {
        // Passes no tweening, so the bars collapse almost at once and the widget then hides
        // itself.
        ShowToState(STORY_BG_STATE.STORY_BG_HIDE, null, false);
    }

    public void Show()
    {
        ShowToState(STORY_BG_STATE.STORY_BG_HALF, null, true);
    }

    public void ShowToState(STORY_BG_STATE disState_, OnShowFinished onShowFinished_, bool isTween_)
    {
        mIsTween = isTween_;

        mIsSkip = true;

        // Stored before the equality check so the caller is still answered when no transition is
        // needed.
        mOnShowFinished = onShowFinished_; // isShow 的情况下 也需要此回调函数

        // Already at the target: the callback runs synchronously, no tween starts and mDisState is
        // left untouched.
        if(mCurrState == disState_)
        {
            if(mOnShowFinished != null)
            {
                mOnShowFinished(mCurrState);
                mOnShowFinished = null;
            }
            return;
        }
        mDisState = disState_;

        // From hidden, the widget must first be activated; OnShowSelf then starts the tween toward
        // mDisState.
        if(STORY_BG_STATE.STORY_BG_HIDE == mCurrState)
        {
            ShowSelf();
        }
        else
        {
            StartShowToState();
        }
    }

    /// <summary>
    /// "#name#text" input fills the name and dialogue labels; input without a name pair goes to the
    /// story label; a null index clears all three.
    /// </summary>
    public void SetTextIndex(string textIndex)
    {
		// Cleared first so the narration label never shows together with the dialogue labels.
		labelBgStoryText.text = string.Empty;

        if (null != textIndex)
        {
            string strname = null;
            string strcontent = null;
            String serTemp = DataMngr.GetText(textIndex);
            SplitStoryText(serTemp, out strname, out strcontent);
            if (strname != null)
            {
                labelName.text = strname;
                labelCharText.text = strcontent;
                labelStoryText.text = string.Empty;
            }
            else
            {
                labelName.text = string.Empty;
                labelCharText.text = string.Empty;
                labelStoryText.text = strcontent;
            }
        }
        else
        {
            labelName.text = string.Empty;
            labelCharText.text = string.Empty;
            labelStoryText.text = string.Empty;
        }
    }

	/// <summary>
	/// Shows only the content part in the narration label; any parsed speaker name is dropped and
	/// the dialogue labels are cleared.
	/// </summary>
	public void SetBgTextIndex(string textIndex)
    {
		labelName.text = string.Empty;
		labelCharText.text = string.Empty;
		labelStoryText.text = string.Empty;

		if (null != textIndex)
        {
            string strname = null;
            string strcontent = null;
            String serTemp = DataMngr.GetText(textIndex);
			SplitStoryText(serTemp, out strname, out strcontent);
			labelBgStoryText.text = strcontent;
        }
        else
        {
			labelBgStoryText.text = string.Empty;
        }
    }

    protected override bool OnInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_battle/ui_battle_story", parent))
        {
            return false;
        }

        SUIMngr mngr = SUIMngr.GetInstance();
        float defaultWidth = mngr.GetFullWidth();

        Transform myTransform = wgInstance.transform;
        bgTop = myTransform.FindChild("bg_top").gameObject.GetComponent<UISprite>();
        // Both bars are made 10 px wider than the full screen width.
        bgTop.width = ( int )(defaultWidth + 10);
        bgBottom = myTransform.FindChild("bg_bottom").gameObject.GetComponent<UISprite>();
        bgBottom.width = ( int )(defaultWidth + 10);

        btnSkip = myTransform.FindChild("btn_skip").gameObject.GetComponent<SUIImageButton>();
        btnSkip.onBtnClick = OnSkipButton;

        btnFull = myTransform.FindChild("layerTest/btn_full").gameObject.GetComponent<SUIImageButton>();
        btnFull.onBtnClick = OnTestShow;

        btnHalf = myTransform.FindChild("layerTest/btn_half").gameObject.GetComponent<SUIImageButton>();
        btnHalf.onBtnClick = OnTestShow;

        btnHide = myTransform.FindChild("layerTest/btn_hide").gameObject.GetComponent<SUIImageButton>();
        btnHide.onBtnClick = OnTestShow;

        labelName = myTransform.FindChild("char_name").gameObject.GetComponent<UILabel>();
        labelName.width = (int)(bgBottom.width * 0.8f);

        labelCharText = myTransform.FindChild("char_text").gameObject.GetComponent<UILabel>();
        GameObject charTextObj = labelCharText.gameObject;
        // Width is (1 − label anchor x offset + skip anchor x offset) × full width − half the skip
        // sprite width. Example: width 1280, offsets 0.1 and −0.1, sprite 80 gives 0.8 × 1280 − 40
        // = 984.
        float defaultCharTextWidth = ((1.0f - charTextObj.GetComponent<UIAnchor>().relativeOffset.x + btnSkip.gameObject.GetComponent<UIAnchor>().relativeOffset.x) * defaultWidth - btnSkip.GetComponent<UISprite>().width / 2);
        labelCharText.width = (int)defaultCharTextWidth;

        labelStoryText = myTransform.FindChild("story_text").gameObject.GetComponent<UILabel>();
        GameObject storyTextObj = labelStoryText.gameObject;
        float defaultStoryTextWidth = ((1.0f - storyTextObj.GetComponent<UIAnchor>().relativeOffset.x + btnSkip.gameObject.GetComponent<UIAnchor>().relativeOffset.x) * defaultWidth - btnSkip.GetComponent<UISprite>().width / 2);
        labelStoryText.width = (int)defaultStoryTextWidth;

        labelBgStoryText = myTransform.FindChild("bg_story_text").gameObject.GetComponent<UILabel>();
        // The narration label reuses the story label width.
        labelBgStoryText.width = (int)defaultStoryTextWidth;

        InitAnchor();
        MoveToCenter();
        // Starts inactive with isShow false, so the first ShowToState always goes through
        // ShowSelf.
        isShow = false;
        wgInstance.SetActive(false);

        return true;
    }

    protected override void OnFinish()
    {
        bgTop = null;
        bgBottom = null;
        labelCharText = null;
        labelName = null;
        labelStoryText = null;
        btnSkip = null;

        ClearTweener();
    }

    protected override bool OnRefresh()
    {
        return true;
    }

    protected override void OnShowSelf()
    {
        isShow = true;
        StartShowToState();

        // mIsSkip is set after every ShowToState, so the skip button is shown whenever the widget
        // is shown by that path.
        btnSkip.gameObject.SetActive(mIsSkip);
    }

    protected override void OnHideSelf()
    {
        isShow = false;
        labelName.text = string.Empty;
        labelCharText.text = string.Empty;
        labelStoryText.text = string.Empty;
        labelBgStoryText.text = string.Empty;

        // Resetting to hidden makes the next ShowToState activate the widget again; any pending
        // callback is dropped.
        mCurrState = STORY_BG_STATE.STORY_BG_HIDE;
        mDisState = STORY_BG_STATE.STORY_BG_HIDE;
        mOnShowFinished = null;
        ClearTweener();
    }

    /// <summary>
    /// Converts literal "\n" sequences to newlines. Text between the first two '#' becomes the
    /// name; text after the second '#' becomes the content, and anything before the first '#' is
    /// discarded. "@@" is replaced by the main character's name. Example: "#Guard#Halt" gives name
    /// "Guard" and content "Halt". With fewer than two '#', the name stays null and the content is
    /// the whole string.
    /// </summary>
    private void SplitStoryText(string s, out string charName, out string content)
    {
        charName = null;
        s = s.Replace("\\n", "\n");
        content = s;
        string flag = "#";
        int first = -1, second = -1;

        first = s.IndexOf(flag);
        if (first != -1)
        {
            // When '#' is the last character, the search restarts at it and finds it again. Both
            // the name and the content then come out as empty strings, and the name is empty
            // rather than null.
            second = s.IndexOf(flag, (first + 1) >= s.Length ? first : (first + 1));

            if (second != -1)
            {
                // The substring keeps the leading '#', which the next line strips.
                charName = s.Substring(first, second - first);
                charName = charName.Replace(flag, string.Empty);
                charName = charName.Replace("@@", Game.GetInstance().home.logicMainChar.charName);

                content = s.Substring(second + 1, s.Length - (second + 1));
            }
        }

        content = content.Replace("@@", Game.GetInstance().home.logicMainChar.charName);
    }

    private float GetTweenTime()
    {
        float tweenTime = 0.0f;

        // Uses the absolute difference of the enum's numeric values: 1 or 3 gives 0.01 s, 2 gives
        // 1.0 s, and anything else gives 0.
        int disVal = System.Math.Abs((int)mDisState - (int)mCurrState);
        switch(disVal)
        {
            case 1:
                tweenTime = myTimeHideToHalf;
                break;
            case 2:
                tweenTime = myTimeHalfToFull;
                break;
            case 3:
                tweenTime = myTimeHideToHalf;
                break;
            default:
                break;
        }

        return tweenTime;
    }

    private void StartShowToState()
    {
        ClearTweener();

        // Even without tweening, a tween still runs, so the finish callback fires through the same
        // path.
        float tweenTime = 0.001f;
        float screenHeight = SUIMngr.GetInstance().GetFullHeight();
        float topBgHeight = 0.0f;
        float bottomBgHeight = 0.0f;

        EventDelegate.Callback myCallback = null;
        switch (mDisState)
        {
            case STORY_BG_STATE.STORY_BG_HIDE:
                myCallback = OnHideTweenOver;
                bottomBgHeight = screenHeight * myScaleHide;
                topBgHeight = bottomBgHeight;
                break;
            case STORY_BG_STATE.STORY_BG_HALF:
                myCallback = OnNormalTweenOver;
                bottomBgHeight = screenHeight * myScaleHalf;
                // In the half state the top bar is three quarters of the bottom bar, for example
                // 108 against 144 on a 720 px screen.
                topBgHeight = bottomBgHeight * 0.75f;
                break;
            case STORY_BG_STATE.STORY_BG_FULL:
                myCallback = OnNormalTweenOver;
                bottomBgHeight = screenHeight * myScaleFull;
                topBgHeight = bottomBgHeight;
                break;
            default:
                break;
        }

        if(mIsTween)
        {
            tweenTime = GetTweenTime();
        }

        myTopTweener = TweenHeight.Begin(bgTop.gameObject.GetComponent<UIWidget>(), tweenTime, (int)topBgHeight);
        myTopTweener.delay = 0.0f;
        myTopTweener.method = UITweener.Method.Linear;

        myBottomTweener = TweenHeight.Begin(bgBottom.gameObject.GetComponent<UIWidget>(), tweenTime, (int)bottomBgHeight);
        myBottomTweener.delay = 0.0f;
        myBottomTweener.method = UITweener.Method.Linear;

        // Only the bottom tween carries the finish callback; it is registered as one-shot.
        EventDelegate.Add(myBottomTweener.onFinished, myCallback, true);

        // Committed before the tween ends, so a new ShowToState during a tween compares against
        // this target, not the visible height.
        mCurrState = mDisState;
    }

    /// <summary>
    /// Disables both tweens where they stand and drops the references.
    /// </summary>
    private void ClearTweener()
    {
        if (null != myTopTweener)
        {
            myTopTweener.enabled = false;
            myTopTweener = null;
        }
        if (null != myBottomTweener)
        {
            myBottomTweener.enabled = false;
            myBottomTweener = null;
        }
    }

    private void OnNormalTweenOver()
    {
        ClearTweener();

        if (mOnShowFinished != null)
        {
            mOnShowFinished(mCurrState);
            mOnShowFinished = null;
        }
    }

    private void OnHideTweenOver()
    {
        ClearTweener();

        if (mOnShowFinished != null)
        {
            mOnShowFinished(mCurrState);
            mOnShowFinished = null;
        }
        HideSelf();
    }

    private void OnSkipButton(GameObject button_)
    {
        // Skipping is handed to UILogic along with whether an intro animation is playing.
        UILogic.GetInstance().SkipStory(isIntroAnim);
    }

    /// <summary>
    /// Each test-layer button requests its matching state with tweening and no callback.
    /// </summary>
    private void OnTestShow(GameObject button_)
    {
        if(button_ == btnFull.gameObject)
        {
            ShowToState(STORY_BG_STATE.STORY_BG_FULL, null, true);
            return;
        }

        if(button_ == btnHalf.gameObject)
        {
            ShowToState(STORY_BG_STATE.STORY_BG_HALF, null, true);
            return;
        }

        if(button_ == btnHide.gameObject)
        {
            ShowToState(STORY_BG_STATE.STORY_BG_HIDE, null, true);
            return;
        }
    }
}
