using System.Collections.Generic;

/// <summary>
/// Sender side of the interface messaging (base of UILogic). Notify only queues a message;
/// ApplyNotify hands every queued message, in the order sent, to the observers registered at that
/// moment. Messages sent while ApplyNotify runs wait for the next ApplyNotify.
/// </summary>
public class Subject
{
    private struct Message
    {
        public int msgId;
        public object param;
    }

    private List<Observer> observers = new List<Observer>();
    private List<Message> pending = new List<Message>();

    public void RegisterObserver(Observer o)
    {
        if (!observers.Contains(o))
        {
            observers.Add(o);
        }
    }

    public void UnregisterObserver(Observer o)
    {
        observers.Remove(o);
    }

    protected void Notify(int msgId, object param)
    {
        Message msg;
        msg.msgId = msgId;
        msg.param = param;
        pending.Add(msg);
    }

    /// <summary>
    /// An observer unregistered by a handler during delivery gets nothing further.
    /// </summary>
    protected void ApplyNotify()
    {
        if (pending.Count == 0)
        {
            return;
        }
        List<Message> batch = pending;
        pending = new List<Message>();

        foreach (Message msg in batch)
        {
            foreach (Observer o in observers.ToArray())
            {
                if (observers.Contains(o))
                {
                    o.OnNotify(msg.msgId, msg.param, this);
                }
            }
        }
    }
}
