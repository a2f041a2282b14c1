/*
 * Drives one hero slot in the formation block, made of a widget object that shows a placed
 * character and a background object that stays behind it. The background shows a pulsing add
 * marker while the formation has room. The constructor looks up each optional child, button and
 * drag component and skips any that are missing. Adding and removing use TweenPosition with
 * one-shot completion callbacks, and a moving widget's panel is raised one depth above its
 * default. The drag handlers keep the widget under the pointer, report the release, and animate
 * the widget back to its background's position.
 */
using UnityEngine;

class SUIHeroWidget
{
    /// <summary>
    /// Added to the parent's local x to give the slide-out target in RemoveHeroWidget.
    /// </summary>
    private const int blockOffset = 320;
    private const float tweenTime = 0.2f;
    /// <summary>
    /// Duration of one alpha pass of the pulsing add marker.
    /// </summary>
    private static float mAddShineTime = 0.6f;

    public GameObject widgetObj = null;
    public GameObject widgetBgObj = null;
    private UISprite spIcon = null;
    private UISprite spFrame = null;
    private UILabel labelLevel = null;
    private UILabel labelMark = null;
    private SUIImageButton btnDetail = null;
    private SUIImageButton btnBg = null;
    private UIPanel widgetPanel = null;

    public FormationChar heroData = null;
    public SUIDragDropItem dragDropItem = null;

    /// <summary>
    /// Panel depth while the widget is at rest; SetPanelDepth adds one while it moves.
    /// </summary>
    private int defaultDepth = 16;
    public int cellIndex = -1;

    public event DragReleaseCallBack DragReleaseEvent;
    public event OnClickBgCallBack OnClickBgEvent;
    public event OnClickDetailCallBack OnClickDetailEvent;
    public event AddHeroWidgetCallBack AddHeroWidgetEvent; 

    public SUIHeroWidget(GameObject _obj,GameObject _bgObj,int _cellIndex)
    {
        widgetObj = _obj;
        widgetBgObj = _bgObj;
        cellIndex = _cellIndex;

        if (null != _obj.transform.FindChild("sp_icon"))
        {
            spIcon = _obj.transform.FindChild("sp_icon").GetComponent<UISprite>();
        }
        if (null != _obj.transform.FindChild("sp_frame"))
        {
            spFrame = _obj.transform.FindChild("sp_frame").GetComponent<UISprite>();
        }
        if (null != _obj.transform.FindChild("label_level"))
        {
            labelLevel = _obj.transform.FindChild("label_level").GetComponent<UILabel>();
        }
        if (null != _obj.transform.FindChild("label_mark"))
        {
            labelMark = _obj.transform.FindChild("label_mark").GetComponent<UILabel>();
        }
        widgetPanel = widgetObj.GetComponent<UIPanel>();

        btnDetail = _obj.transform.GetComponent<SUIImageButton>();
        if (null != btnDetail)
        {
            btnDetail.onBtnClick = OnClickDetailBtn;
        }

        if (null != _bgObj)
        {
            btnBg = _bgObj.GetComponent<SUIImageButton>();
            if (null != btnBg)
            {
                btnBg.onBtnClick = OnClickBgBtn;
            }
        }

        dragDropItem = _obj.GetComponent<SUIDragDropItem>();
        if (null != dragDropItem)
        {
            dragDropItem.DragStartEvent += DragStart;
            dragDropItem.DragMoveEvent += DragMove;
            dragDropItem.DragReleaseEvent += DragRelease;
        }
    }

    /// <summary>
    /// Turning the background off hides it and leaves its marker untouched. Turning it on shows the
    /// marker only when the formation has room, pulsing its alpha between 1 and 0.6 in ping-pong
    /// with 0.6 s per pass. A background without sp_flag_add is simply shown.
    /// </summary>
    public static void SetBgActive(GameObject _bgObj,bool isActive_)
    {
        if (!isActive_)
        {
            _bgObj.SetActive(false);
            return;
        }
        _bgObj.SetActive(true);
        if (null == _bgObj.transform.FindChild("sp_flag_add"))
        {
            return;
        }
        GameObject flagAdd = _bgObj.transform.FindChild("sp_flag_add").gameObject;
        if (Game.GetInstance().home.logicMainChar.formationCharList.Count >= Game.GetInstance().home.logicMainChar.formationMaxCharacterAmount)
        {
            flagAdd.SetActive(false);
            return;
        }
        else
        {
            flagAdd.SetActive(true);
            // Alpha is reset to 1 first so that the tween's pulse runs between full opacity and
            // 0.6.
            flagAdd.GetComponent<UISprite>().alpha = 1;
            UITweener vtTweener = TweenAlpha.Begin(flagAdd, mAddShineTime, 0.6f);
            vtTweener.style = UITweener.Style.PingPong;
            vtTweener.method = UITweener.Method.EaseInOut;
        }

    }
	
    public void SetHeroInfo(FormationChar charData)
    {
        // Null data is ignored. Otherwise heroData is stored even when the template is missing,
        // and in that case no visuals change.
        if (charData == null) return;
        heroData = charData;
        CharTable.Template tempData = charData.character.charTemplate;
        if (tempData == null)
        {
            return;
        }
        if (null != spIcon)
        {
            spIcon.spriteName = tempData.headID;
        }
        if (null != spFrame)
        {
            SUITools.SetCharFrame(spFrame, tempData, false);
        }
        if (null != labelMark)
        {
            // The leader mark is visible only for the formation's leader.
            labelMark.gameObject.SetActive(charData.isLeader);
        }
        if (null != labelLevel)
        {
            labelLevel.text = string.Format("{0}", charData.character.level);
        }
    }

    public void RemoveHeroWidget()
    {
        SetBgActive(widgetBgObj,true);
        // The slide target x is the parent's local x plus 320, while y and z stay where the widget
        // already is.
        Vector3 startPos = widgetObj.transform.parent.localPosition;
        SetPanelDepth(true);
        TweenPosition vtObj = TweenPosition.Begin(widgetObj, tweenTime, new Vector3(startPos.x + blockOffset, widgetObj.transform.localPosition.y, widgetObj.transform.localPosition.z));
        // The block data is updated once when the slide finishes, because the true argument makes
        // the callback one-shot. The hero list, by contrast, is refreshed immediately.
        EventDelegate.Add(vtObj.onFinished, Game.GetInstance().uiSetFormationWin.uiFormationBlock.UpdateBlockData, true);
        Game.GetInstance().uiSetFormationWin.uiFormationHeroList.UpdateHeroListData();
    }

    public void AddHeroWidget(Vector3 _startPos)
    {
        Vector3 endPos = widgetBgObj.transform.localPosition;
        // The world start point is converted into the widget's parent space, and the widget jumps
        // there before tweening to the background's local position.
        Vector3 localPos_ = widgetObj.transform.parent.InverseTransformPoint(_startPos);
        widgetObj.transform.localPosition = localPos_;
        widgetObj.SetActive(true);
        SetPanelDepth(true);
        TweenPosition vtObj = TweenPosition.Begin(widgetObj, tweenTime, endPos);
        // AddHeroWidgetEvent fires once, when the tween ends.
        EventDelegate.Add(vtObj.onFinished, ExecuteAddHeroWidget, true);
    }

    public void SetDefaultDepth(int _depth)
    {
        defaultDepth = _depth;
        if (null != widgetPanel)
        {
            widgetPanel.depth = defaultDepth;
        }
    }

    public void SetPanelDepth(bool _isMoving)
    {
        if (null == widgetPanel)
        {
            return;
        }
        if (_isMoving)
        {
            // A moving widget sits one depth above its default so it draws over panels resting at
            // that default depth.
            widgetPanel.depth = defaultDepth + 1;
        }
        else
        {
            widgetPanel.depth = defaultDepth;
        }
    }
    #region OnClick Event
    private void OnClickDetailBtn(GameObject _obj)
    {
        if (OnClickDetailEvent != null)
        {
            OnClickDetailEvent(heroData);
        }
    }

    private void OnClickBgBtn(GameObject _obj)
    {
        if (OnClickBgEvent != null)
        {
            OnClickBgEvent();
        }
    }

    private void ExecuteAddHeroWidget()
    {
        AddHeroWidgetEvent();
    }

    private void DragStart()
    {
        // The mouse position is projected through the UI camera into world space, and then into
        // the widget's parent space.
        Vector3 worldPos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
        // Only widgets that have a background start a drag. Such a widget shrinks to 0.9 scale,
        // rises above the others, snaps under the pointer and reveals the background behind it.
        if (widgetBgObj != null)
        {
            Vector3 localPos_ = widgetObj.transform.parent.InverseTransformPoint(worldPos);
            SetPanelDepth(true);
            widgetObj.transform.localScale = Vector3.one * 0.9f;
            widgetObj.transform.localPosition = localPos_;
            SetBgActive(widgetBgObj,true);
        }
    }

    private void DragMove()
    {
        Vector3 worldPos = UICamera.currentCamera.ScreenToWorldPoint(Input.mousePosition);
        Vector3 localPos_ = widgetObj.transform.parent.InverseTransformPoint(worldPos);
        widgetObj.transform.localPosition = localPos_;

        if (UICamera.hoveredObject == null) return;
        GameObject hoveredObj = UICamera.hoveredObject;
        if (!hoveredObj.CompareTag("HeroBlock") && !hoveredObj.CompareTag("HeroBlockBg")) return;
        
    }
    //事件
    private void DragRelease()
    {
        widgetObj.transform.localScale = Vector3.one;
        if (UICamera.hoveredObject != null)
        {
            // The release is reported only when the pointer is over some object. Either way, the
            // widget then tweens back to its background's world position.
            DragReleaseEvent(this);
        }
        AddHeroWidget(widgetBgObj.transform.parent.TransformPoint(widgetBgObj.transform.localPosition));        
    }
    #endregion

    public delegate void DragReleaseCallBack(SUIHeroWidget _heroWidget);
    public delegate void OnClickBgCallBack();
    public delegate void OnClickDetailCallBack(FormationChar _charData);
    public delegate void AddHeroWidgetCallBack();
}
