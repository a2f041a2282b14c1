/*
 * Wraps one content GameObject as a PVP content entry: the constructor stores its content type,
 * and OnShow and OnHide only activate or deactivate that object.
 */
using UnityEngine;

public class SUIAwardContent : IPvpContent
{
    GameObject mContentObj;

    PvpContentType _contentType;

    public SUIAwardContent(GameObject _contentObj, PvpContentType _type)
    {
        Type = _type;
        mContentObj = _contentObj;
    }

    public PvpContentType Type
    {
        set
        {
            _contentType = value;
        }

        get
        {
            return _contentType;
        }
    }

    public void OnShow()
    {
        mContentObj.SetActive(true);
    }

    public void OnHide()
    {
        mContentObj.SetActive(false);
    }
}
