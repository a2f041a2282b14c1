using UnityEngine;

/// <summary>
/// The project's button. NGUI's OnClick, OnPress and OnHover messages reach it by name (SUIGuide
/// also calls them); a button turned off by isEnabled or by the component's enabled flag ignores
/// them. A click plays the button's sound, then calls onBtnClick. While pressed, the sprites of
/// tweenColorTarget (the button itself when unset) are darkened. Holding the press for
/// KEEP_PRESS_DELAY calls onKeepPress every KEEP_PRESS_INTERVAL until release or until the pointer
/// leaves; the release of such a hold is not also a click.
/// </summary>
public class SUIImageButton : MonoBehaviour
{
    private const float KEEP_PRESS_DELAY = 0.5f;
    private const float KEEP_PRESS_INTERVAL = 0.1f;
    private const float PRESSED_TINT = 0.8f;

    public UIEventListener.VoidDelegate onBtnClick;
    public UIEventListener.BoolDelegate onBtnPress;
    public UIEventListener.VoidDelegate onKeepPress;
    public GameObject tweenColorTarget;

    private bool mEnabled = true;
    private string mSoundName = SUISound.UI_SOUND_CLICK;

    private bool mPressed = false;
    private bool mKeepFired = false;
    private float mNextKeepTime = float.MaxValue;
    private float mHoldReleaseTime = -1.0f;

    private UISprite[] mTintSprites = null;
    private Color[] mTintColors = null;

    public bool isEnabled
    {
        get { return mEnabled; }
        set
        {
            if (!value)
            {
                Release();
            }
            mEnabled = value;
        }
    }

    /// <summary>
    /// The sound played on click; null plays none.
    /// </summary>
    public void setSoundIndex(string soundName)
    {
        mSoundName = soundName;
    }

    public void OnClick()
    {
        if (!mEnabled || !enabled)
        {
            return;
        }
        // NGUI sends the release and the click in the same frame.
        if (mHoldReleaseTime == Time.time)
        {
            return;
        }
        SUISound.PlaySound(mSoundName);
        if (onBtnClick != null)
        {
            onBtnClick(gameObject);
        }
    }

    public void OnPress(bool isPressed)
    {
        if (!mEnabled || !enabled)
        {
            return;
        }
        if (isPressed)
        {
            Release();
            mPressed = true;
            mKeepFired = false;
            mNextKeepTime = Time.time + KEEP_PRESS_DELAY;
            Tint();
        }
        else
        {
            if (mKeepFired)
            {
                mHoldReleaseTime = Time.time;
            }
            Release();
        }
        if (onBtnPress != null)
        {
            onBtnPress(gameObject, isPressed);
        }
    }

    public void OnHover(bool isOver)
    {
        if (!isOver)
        {
            mNextKeepTime = float.MaxValue;
        }
    }

    void Update()
    {
        if (!mPressed || onKeepPress == null || Time.time < mNextKeepTime)
        {
            return;
        }
        mKeepFired = true;
        mNextKeepTime = Time.time + KEEP_PRESS_INTERVAL;
        onKeepPress(gameObject);
    }

    private void Release()
    {
        mPressed = false;
        mNextKeepTime = float.MaxValue;
        if (mTintSprites == null)
        {
            return;
        }
        for (int i = 0; i < mTintSprites.Length; ++i)
        {
            if (mTintSprites[i] != null)
            {
                mTintSprites[i].color = mTintColors[i];
            }
        }
        mTintSprites = null;
        mTintColors = null;
    }

    private void Tint()
    {
        GameObject target = tweenColorTarget != null ? tweenColorTarget : gameObject;
        mTintSprites = target.GetComponentsInChildren<UISprite>();
        mTintColors = new Color[mTintSprites.Length];
        for (int i = 0; i < mTintSprites.Length; ++i)
        {
            Color c = mTintSprites[i].color;
            mTintColors[i] = c;
            mTintSprites[i].color = new Color(c.r * PRESSED_TINT, c.g * PRESSED_TINT, c.b * PRESSED_TINT, c.a);
        }
    }
}
