using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the timers and advances them by the frame time on Update (Game.PostUpdate, once loaded).
/// </summary>
class TimerMngr
{
    private static TimerMngr _this = new TimerMngr();

    public static TimerMngr GetInstance()
    {
        return _this;
    }

    private List<Timer> timerList = new List<Timer>();

    public Timer Create(System.Action callback, bool autoDestroy = false)
    {
        Timer timer = new Timer(callback, autoDestroy);
        timerList.Add(timer);
        return timer;
    }

    /// <summary>
    /// A destroyed timer never fires, even when it was started.
    /// </summary>
    public void Destroy(Timer timer)
    {
        timerList.Remove(timer);
    }

    /// <summary>
    /// A timer that a callback creates is first advanced on the next Update; one that a callback
    /// destroys does not fire.
    /// </summary>
    public void Update()
    {
        float deltaTime = Time.deltaTime;
        foreach (Timer timer in timerList.ToArray())
        {
            if (!timerList.Contains(timer))
            {
                continue;
            }
            if (timer.Tick(deltaTime) && timer.autoDestroy)
            {
                timerList.Remove(timer);
            }
        }
    }
}
