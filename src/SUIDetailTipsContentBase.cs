/*
 * Base for one block of detail-tips content that holds its root object, tips type and background
 * sprite; subclasses fill it by overriding the empty SetInfo.
 */
using UnityEngine;
using Elvaro.Proto;

public class SUIDetailTipsContentBase
{
    protected const float bgAlphaValue = 0.8f;
    protected const int contentOffset = 12;

    public GameObject mContentObj;
    public DetailTipsType mDetailTipsType;
    public UISprite widgetBg;

    protected int labelborder = 20;
    
    public SUIDetailTipsContentBase()
    {
    }
    
    public void SetStatus(bool _isVisible)
    {
        // With no content object set, showing or hiding does nothing.
        if (mContentObj != null)
        {
            mContentObj.SetActive(_isVisible);
        }
    }

    public virtual void SetInfo()
    {
    }
}
