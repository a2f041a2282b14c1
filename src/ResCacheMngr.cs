/*
 * Keeps the ResCacher instances that AddCacher creates and ticks each one from Update, so each
 * cacher can drop paths whose asset is gone. It also answers IsCached for ResMngr.Clear by asking
 * every cacher in turn. Load only empties the list, while Unload and RemoveCacher clear each
 * cacher before dropping it.
 */
using System.Collections.Generic;

/// <summary>
/// Owns the resource cachers of the subsystems (audio, effect, model, shadow, floor).
/// </summary>
class ResCacheMngr
{
    private static ResCacheMngr instance = new ResCacheMngr();

    public static ResCacheMngr GetInstance()
    {
        return instance;
    }

    private List<ResCacher> cacherList = new List<ResCacher>();

    public void Load()
    {
        cacherList.Clear();
    }

    public void Unload()
    {
        for (int i = 0; i < cacherList.Count; i++)
        {
            cacherList[i].Clear();
        }
        cacherList.Clear();
    }

    public void Update()
    {
        for (int i = 0; i < cacherList.Count; i++)
        {
            cacherList[i].Update();
        }
    }

    public ResCacher AddCacher(string package, int capacity)
    {
        ResCacher cacher = new ResCacher(package, capacity);
        cacherList.Add(cacher);
        return cacher;
    }

    public void RemoveCacher(ResCacher cacher)
    {
        if (cacher == null)
        {
            return;
        }
        cacher.Clear();
        cacherList.Remove(cacher);
    }

    /// <summary>
    /// True as soon as any cacher holds the path. The package is not compared, so a path held by
    /// any package's cacher counts.
    /// </summary>
    internal bool IsCached(string path)
    {
        for (int i = 0; i < cacherList.Count; i++)
        {
            if (cacherList[i].IsCached(path))
            {
                return true;
            }
        }
        return false;
    }
}
