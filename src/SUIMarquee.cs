/*
 * Scrolling marquee banner: a singleton widget that slides one message at a time from right to
 * left. It keeps two queues, GM messages and ordinary messages, which on each show are replaced by
 * the main character's own marquee lists, so removals here change those lists too. While the GM
 * list has entries, only it is examined. Each message is tweened across over 9 seconds; when the
 * tween ends, the message is removed from its list and updateData starts the first non-null entry
 * left. hideWin moves the banner far off screen instead of deactivating it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine;

class SUIMarquee : SUIWidget
{
    /// <summary>
    /// Start x of the label; the tween ends at minus (label width + mX).
    /// </summary>
    private const float mX = 325f;
    private const float mLong = 650f;
    /// <summary>
    /// Y offset used by hideWin to move the banner out of view.
    /// </summary>
    private const float mFarPos = 10000f;
    private UILabel label_txt;
    private Transform layer_Content;
    private List<string> mGmString;
    private List<string> mString;
    private float mOffset;
    private int mIndex;
    private bool mIsGm;
    /// <summary>
    /// True while a message is in flight; updateData starts nothing while it is set. OnShowSelf
    /// clears it before the first message.
    /// </summary>
    private bool mIsShow = true;
    public SUIMarquee()
    {
        mString = new List<string>();
        mGmString = new List<string>();
    }
    private static SUIMarquee instanceMarquee = null;
    public static SUIMarquee GetInstance()
    {
        // Created lazily; OnFinish resets this to null, so the next call creates a new widget.
        if (instanceMarquee == null)
        {
            instanceMarquee = SUIMngr.GetInstance().CreateWidget<SUIMarquee>();
        }
        return instanceMarquee;
    }
    public void checkShow()
    {
        // Starts the next message only if none is in flight, so calling it after queuing a message
        // does not interrupt the current one.
        updateData();
    }

    public void showWin()
    {
        if (wgInstance != null)
        {
            wgInstance.transform.localPosition = new Vector3(0, 0, 0);
        }
        if (!wgInstance.activeSelf)
        {
            ShowSelf();
        }
    }

    public void hideWin()
    {
        if (wgInstance != null)
        {
            // Moving the banner instead of hiding it keeps the object active, so a running tween
            // continues.
            wgInstance.transform.localPosition = new Vector3(0, mFarPos, 0);
        }
    }

    private void InitComponents()
    {
        Transform wTrans = wgInstance.GetComponent<Transform>();
        layer_Content = wTrans.FindChild("layer_content").transform;
        label_txt = layer_Content.FindChild("label_txt").GetComponent<UILabel>();
    }

    private void initPos()
    {
        label_txt.gameObject.transform.localPosition = new Vector3(mX, 0, 0);
        if (mIsGm)
        {
            label_txt.text = "\n"+mGmString[mIndex]+"\n";
        }
        else
        {
            label_txt.text = "\n" + mString[mIndex] + "\n";
        }
        // The width is read after the text is set; a width of 400 gives a tween target x of -725.
        mOffset = label_txt.width;
        move();
    }
    private void move()
    {
        // The duration is fixed at 9 seconds whatever the text length, so longer messages move
        // faster.
        UITweener tw = TweenPosition.Begin(label_txt.gameObject, 9f, new Vector3( -mOffset- mX, 0, 0) );
        tw.onFinished.Clear();
        // The list is cleared first so that only this one-shot callback fires when the tween ends.
        EventDelegate.Add(tw.onFinished, finishMove, true);
    }
    private void  finishMove()
    {
        if (mIsGm)
        {
            // Removes the message just shown from its own queue, using the mIndex chosen by
            // updateData.
            mGmString.RemoveAt(mIndex);
        }
        else
        {
           mString.RemoveAt(mIndex);
        }
        
        // Clearing the flag lets updateData start the next message; with both lists empty nothing
        // starts and the flag stays false.
        mIsShow = false;
        updateData();
    }
    private void updateData()
    {
        if (!mIsShow)
        {
            // A non-empty GM list blocks the ordinary list even if every GM entry is null.
            if(mGmString.Count!=0)
            {
                for (int i = 0; i < mGmString.Count; i++)
                {
                    if (mGmString[i] != null)
                    {
                        mIsShow = true;
                        mIsGm = true;
                        mIndex = i;
                        initPos();
                        break;
                    }
                }
            }
            else
            {
                for (int i = 0; i < mString.Count; i++)
                {
                    if (mString[i] != null)
                    {
                        mIsShow = true;
                        mIsGm = false;
                        mIndex = i;
                        initPos();
                        break;
                    }
                }
            }
            
        }
    }
    //Widget 必须实现--------------------------------------
    protected override bool OnInit(GameObject parent)
    {
        if (!CreateByRes("UI/widgets/ui_marquee/ui_marquee", parent))
            return false;

        if (null == wgInstance)
        {
            Debug.LogError("not found widget profeb [ui_marquee]");
            return false;
        }

        // The banner survives scene loads and starts inactive until showWin calls ShowSelf.
        GameObject.DontDestroyOnLoad(wgInstance);
        InitComponents();
        NGUITools.SetActive(wgInstance, false);
        return true;
    }
    protected override void OnFinish()
    {
        instanceMarquee = null;
        layer_Content = null;
        label_txt = null;
    }

    protected override bool OnRefresh()
    {
        return true;
    }
    protected override void OnShowSelf()
    {
        mIsShow = false;
        // The queues are re-bound to the main character's lists on each show, discarding the empty
        // lists made in the constructor.
        mGmString = Game.GetInstance().home.logicMainChar.myMarquee.gmString;
        mString = Game.GetInstance().home.logicMainChar.myMarquee.marqueeString;
        updateData();
    }

    protected override void OnHideSelf()
    {


    }


}
