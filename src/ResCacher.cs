using System.Collections.Generic;

/// <summary>
/// Keeps up to capacity recently cached assets of one package loaded, so ResMngr.Clear does not
/// drop them. The least recently cached path goes first; a capacity of 0 keeps nothing.
/// </summary>
class ResCacher
{
    private string package;
    private int capacity;

    private LinkedList<string> pathList = new LinkedList<string>();
    private Dictionary<string, Res> resDict = new Dictionary<string, Res>();

    public ResCacher(string package, int capacity)
    {
        this.package = package;
        this.capacity = capacity;
    }

    public void Cache(string path)
    {
        if (capacity <= 0)
        {
            return;
        }

        if (resDict.ContainsKey(path))
        {
            pathList.Remove(path);
            pathList.AddFirst(path);
            return;
        }

        Res res = ResMngr.GetInstance().LoadSync(package, path);
        if (res == null)
        {
            return;
        }

        resDict.Add(path, res);
        pathList.AddFirst(path);
        while (pathList.Count > capacity)
        {
            resDict.Remove(pathList.Last.Value);
            pathList.RemoveLast();
        }
    }

    public bool IsCached(string path)
    {
        return resDict.ContainsKey(path);
    }

    /// <summary>
    /// Drops the paths whose asset has been destroyed or unloaded.
    /// </summary>
    internal void Update()
    {
        LinkedListNode<string> node = pathList.First;
        while (node != null)
        {
            LinkedListNode<string> next = node.Next;
            if (resDict[node.Value].GetObject() == null)
            {
                resDict.Remove(node.Value);
                pathList.Remove(node);
            }
            node = next;
        }
    }

    internal void Clear()
    {
        pathList.Clear();
        resDict.Clear();
    }
}
