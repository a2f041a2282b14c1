/*
 * Base class for one activity panel. A table template is attached through SetActivityTemplate, and
 * each public On* entry point forwards to an abstract OnWin* hook that a subclass implements.
 * OnCreate runs OnWinInit, registers the object with UILogic as an observer, and then hides
 * m_gameObject. A subclass therefore has to assign m_gameObject inside OnWinInit.
 */
using UnityEngine;

abstract class SUIAbstractActivity : Observer
{
    private ActivityTable.Template m_template;

    public void SetActivityTemplate(ActivityTable.Template template)
    {
        m_template = template;
    }
    public ActivityTable.Template GetActivityTemplate()
    {
        return m_template;
    }

    protected GameObject m_gameObject = null;

    protected abstract void OnWinShowSelf();
    protected abstract void OnWinHideSelf();
    protected abstract bool OnWinInit();
    protected abstract void OnWinFinish();
    protected abstract bool OnWinRefresh();

    public GameObject GetMainGameObject() { return m_gameObject; }

    public void OnShow()
    {
        OnWinShowSelf();
    }
    public void OnHide()
    {
        OnWinHideSelf();
    }
    public void OnCreate()
    {
        // The bool returned by OnWinInit is not checked, so registration and hiding happen either
        // way.
        OnWinInit();
        UILogic.GetInstance().RegisterObserver(this);
        NGUITools.SetActive(m_gameObject, false);
    }
    public void OnDestroy()
    {
        OnWinFinish();
    }
    public void OnRefresh()
    {
        OnWinRefresh();
    }

    /// <summary>
    /// The enum is cast to its int value so UI messages use the Observer's integer event keys.
    /// </summary>
    protected void RegisterMsg(UIMsgEnum msgId, Observer.OnEvent msgFunc)
    {
        RegisterEvent((int)msgId, msgFunc);
    }
    protected void UnregisterMsg(UIMsgEnum msgId, Observer.OnEvent msgFunc)
    {
        UnregisterEvent((int)msgId, msgFunc);
    }
}
