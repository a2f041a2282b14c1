using UnityEngine;

/// <summary>
/// Handle of one loaded or loading asset. A background load finishes on a later frame: the first
/// IsValid or GetObject after the frame it was asked in loads the asset.
/// </summary>
class Res
{
    private string package;
    private string path;
    private Object obj;
    private bool loaded;
    private float requestTime;

    internal Res(string package, string path, Object obj)
    {
        this.package = package;
        this.path = path;
        this.obj = obj;
        this.loaded = true;
    }

    internal Res(string package, string path)
    {
        this.package = package;
        this.path = path;
        this.obj = null;
        this.loaded = false;
        // Unscaled clock, so a paused time scale does not hold loads back.
        this.requestTime = Time.realtimeSinceStartup;
    }

    public bool IsValid()
    {
        if (!loaded && Time.realtimeSinceStartup > requestTime)
        {
            Complete();
        }
        return loaded;
    }

    /// <summary>
    /// Null while the load is still running, or when the asset was not found.
    /// </summary>
    public Object GetObject()
    {
        if (!IsValid())
        {
            return null;
        }
        return obj;
    }

    internal void Complete()
    {
        if (loaded)
        {
            return;
        }
        obj = ResMngr.GetInstance().LoadObject(package, path);
        loaded = true;
    }
}
