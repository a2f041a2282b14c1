/// <summary>
/// One timed callback of a UI render effect: once started, it fires func the first time the
/// effect's time reaches triggerTime; Stop disarms it until the next Start.
/// </summary>
class SUIRenderEffectTrigger
{
    public SUIRenderEffect.OnTrigger func = null;

    private float triggerTime;
    private bool armed = false;

    public SUIRenderEffectTrigger(float triggerTime)
    {
        this.triggerTime = triggerTime;
    }

    public void Start()
    {
        armed = true;
    }

    public void Stop()
    {
        armed = false;
    }

    public void Trigger(float time)
    {
        if (!armed || time < triggerTime)
        {
            return;
        }
        armed = false;
        if (func != null)
        {
            func();
        }
    }
}
