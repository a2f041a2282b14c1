/*
 * Maps index keys to display strings, read from one file or several, and rejects any repeated
 * index.
 */
using System.Collections.Generic;
using UnityEngine;

// == 文本表
public class TextTable : DataTable
{
    private Dictionary<string, string> strDict;

    public TextTable(string path)
        : base(path)
    {
        strDict = new Dictionary<string, string>();
    }

    /// <summary>
    /// All files feed the same dictionary, so an index repeated across two files is rejected just
    /// like one repeated within a file.
    /// </summary>
    public TextTable(string[] paths)
        : base(paths)
    {
        strDict = new Dictionary<string, string>();
    }

    public string getText(string index)
    {
        string text = string.Empty;
        // A missing index yields the empty string, so callers cannot tell a missing key from an
        // empty text.
        if (!strDict.TryGetValue(index, out text))
        {
            return string.Empty;
        }
        return text;
    }

    protected override bool OnParseLine(int lineNum)
    {
        string index = GetString("索引", null, true);
        string text = GetString("文本", null, true);
        if (strDict.ContainsKey(index))
        {
            Debug.LogError("duplicate text index! line:" + lineNum + " index:" + index);
            return false;
        }
        strDict.Add(index, text);
        
        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        return true;
    }
}
