/// <summary>
/// One-shot timer made by TimerMngr. Start arms it; once the time has passed on TimerMngr.Update,
/// the callback runs once. Starting it again re-arms it.
/// </summary>
class Timer
{
    private System.Action callback;
    private float remaining;
    private bool running;

    public Timer(System.Action callback, bool autoDestroy)
    {
        this.callback = callback;
        this.autoDestroy = autoDestroy;
    }

    /// <summary>
    /// An auto-destroy timer is dropped by TimerMngr after it has fired.
    /// </summary>
    public bool autoDestroy { get; private set; }

    public void Start(float seconds)
    {
        remaining = seconds;
        running = true;
    }

    /// <summary>
    /// Returns true when the timer fired during this step.
    /// </summary>
    public bool Tick(float deltaTime)
    {
        if (!running)
        {
            return false;
        }
        remaining -= deltaTime;
        if (remaining > 0.0f)
        {
            return false;
        }
        running = false;
        callback();
        return true;
    }
}
