using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Listener side of the interface messaging. It keeps, per message id, the handlers registered with
/// RegisterEvent; a Subject it is registered with calls them when it delivers a message of that id.
/// A handler registered twice for one id is kept once, and one UnregisterEvent removes it.
/// </summary>
public class Observer
{
    public delegate void OnEvent(object param, Subject sender);

    private Dictionary<int, List<OnEvent>> eventDict = new Dictionary<int, List<OnEvent>>();

    protected void RegisterEvent(int msgId, Observer.OnEvent handler)
    {
        List<OnEvent> handlers;
        if (!eventDict.TryGetValue(msgId, out handlers))
        {
            handlers = new List<OnEvent>();
            eventDict.Add(msgId, handlers);
        }
        if (!handlers.Contains(handler))
        {
            handlers.Add(handler);
        }
    }

    protected void UnregisterEvent(int msgId, Observer.OnEvent handler)
    {
        List<OnEvent> handlers;
        if (eventDict.TryGetValue(msgId, out handlers))
        {
            handlers.Remove(handler);
        }
    }

    /// <summary>
    /// Called by Subject.ApplyNotify. A handler that an earlier handler of the same message
    /// unregistered is not called.
    /// </summary>
    internal void OnNotify(int msgId, object param, Subject sender)
    {
        List<OnEvent> handlers;
        if (!eventDict.TryGetValue(msgId, out handlers))
        {
            return;
        }
        foreach (OnEvent handler in handlers.ToArray())
        {
            if (handlers.Contains(handler))
            {
                handler(param, sender);
            }
        }
    }

    /// <summary>
    /// Lets the widgets, which are not engine objects, keep their instances across scene loads.
    /// </summary>
    protected static void DontDestroyOnLoad(GameObject go)
    {
        UnityEngine.Object.DontDestroyOnLoad(go);
    }
}
