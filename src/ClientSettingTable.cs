/// <summary>
/// Reads a single setting, 版本号, into version from the row numbered 1, and accepts every other row
/// without reading it.
/// </summary>
public class ClientSettingTable : DataTable
{
    public string version = string.Empty;

    public ClientSettingTable(string path)
        : base(path)
    {
    }

    public ClientSettingTable(string[] paths)
        : base(paths)
    {
    }

    protected override bool OnParseLine(int lineNum)
    {
        // Other rows return true, so loading continues past them.
        if (lineNum != 1)
        {
            return true;
        }
        version = GetString("版本号", string.Empty, true);
        return true;
    }

    public override bool OnBuild()
    {
        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }
};
