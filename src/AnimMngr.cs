/*
 * Loads and serves the tables that Anim consults: per-clip attribute strings, name translations,
 * and trigger lists built from tab-separated script files. Load reads the three tables in turn
 * from the "model" group through ResMngr, and Unload clears them. Each table is a TextAsset,
 * released with Resources.UnloadAsset once parsed. ImportScript turns script lines into
 * AnimTriggerData entries, each a frame range paired with a parsed BattleCmd. AnimTrigger
 * evaluates one entry against an animation's normalized time.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

class AnimMngr
{
    /// <summary>
    /// Created by the static initializer; every caller shares this one instance.
    /// </summary>
    private static AnimMngr _this = new AnimMngr();
    public static AnimMngr GetInstance()
    {
        return _this;
    }

    // ==============================
    // resource
    private AttrContainer attrContainer = new AttrContainer();
    /// <summary>
    /// Maps keys of the form clip.action to the clip to play instead; see Translate.
    /// </summary>
    private AttrContainer transContainer = new AttrContainer();
    /// <summary>
    /// Keyed by the names listed in the trigger table. Anim looks entries up as model name, slash,
    /// trimmed clip name.
    /// </summary>
    private Dictionary<string, List<AnimTriggerData>> triggerDataDict = new Dictionary<string, List<AnimTriggerData>>();

    public void Load()
    {
        LoadAttr();
        LoadTransTbl();
        LoadTrigger();
    }

    public void Unload()
    {
        attrContainer.Clear();
        transContainer.Clear();
        triggerDataDict.Clear();
    }

    public string TrimAnimName(string animName)
    {
        // Keeps only the text before the first space, e.g. "run 0" becomes "run"; a name without a
        // space comes back unchanged.
        int index = animName.IndexOf(' ');
        if (index != -1)
        {
            animName = animName.Substring(0, index); // trim time stamp
        }

        return animName;
    }

    public bool HasAttribute(string animName, string attrName)
    {
        // A plain substring test on the clip's whole attribute string; a clip with no entry has no
        // attributes and yields false.
        string attrs = attrContainer.Get(animName);
        if (attrs == null)
        {
            return false;
        }
        if (attrs.Contains(attrName))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns null, meaning no translation, when the Anim has no state container, its state holds
    /// no value for the clip, or the combined key is absent. Example: if state maps "run" to
    /// "hurt", the result is whatever is stored under "run.hurt".
    /// </summary>
    public string Translate(string animName, Anim anim)
    {
        if (anim == null || anim.state == null)
        {
            return null;
        }

        string act = anim.state.Get(animName);
        if (act == null)
        {
            return null;
        }
        animName = animName + "." + act;
        return transContainer.Get(animName);
    }

    public List<AnimTriggerData> GetTriggerDataList(string animName)
    {
        List<AnimTriggerData> triggerDataList = null;
        triggerDataDict.TryGetValue(animName, out triggerDataList);
        return triggerDataList;
    }

    private void LoadAttr()
    {
        string file = "Anim/attribute";
        Res res = ResMngr.GetInstance().LoadSync("model", file);
        TextAsset txt = res == null ? null : (TextAsset)res.GetObject();
        if (txt == null)
        {
            Debug.LogWarning("failed to parse file: " + file + ". file is not found.");
            return;
        }

        // Splitting on newline and stripping carriage returns lets both LF and CRLF files parse;
        // lineCnt is 1-based for the warnings.
        string[] lineArray = txt.text.Split('\n');
        int lineCnt = 0;
        foreach (string line in lineArray)
        {
            ++lineCnt;

            string cleanLine = line.Replace("\r", string.Empty);
            if (cleanLine == string.Empty)
            {
                continue;
            }

            string[] paramArray = cleanLine.Split('\t');
            // A valid line has exactly one tab, separating the clip name from its attribute
            // string; other lines are logged and skipped.
            if (paramArray.Length != 2)
            {
                Debug.LogWarning("failed to parse file: " + file + ". invalid attribute, at line " + lineCnt);
                continue;
            }

            attrContainer.Set(paramArray[0], paramArray[1]);
        }

        if (txt != null)
        {
            Resources.UnloadAsset(txt);
        }
    }

    private void LoadTransTbl()
    {
        string file = "Anim/translation";
        Res res = ResMngr.GetInstance().LoadSync("model", file);
        TextAsset txt = res == null ? null : (TextAsset)res.GetObject();
        if (txt == null)
        {
            Debug.LogWarning("failed to parse file: " + file + ". file is not found.");
            return;
        }

        string[] lineArray = txt.text.Split('\n');
        int lineCnt = 0;
        foreach (string line in lineArray)
        {
            ++lineCnt;

            string cleanLine = line.Replace("\r", string.Empty);
            if (cleanLine == string.Empty)
            {
                continue;
            }

            // Same two-column layout as the attribute table: the key, then the clip name it
            // translates to.
            string[] paramArray = cleanLine.Split('\t');
            if (paramArray.Length != 2)
            {
                Debug.LogWarning("failed to parse file: " + file + ". invalid translation, at line " + lineCnt);
                continue;
            }

            transContainer.Set(paramArray[0], paramArray[1]);
        }

        if (txt != null)
        {
            Resources.UnloadAsset(txt);
        }
    }

    private void LoadTrigger()
    {
        string file = "Anim/trigger";
        Res res = ResMngr.GetInstance().LoadSync("model", file);
        TextAsset txt = res == null ? null : (TextAsset)res.GetObject();
        if (txt == null)
        {
            Debug.LogWarning("failed to parse file: " + file + ". file is not found.");
            return;
        }

        // Splitting on both characters turns each CRLF into an extra empty entry, which the loop
        // skips.
        string[] lineArray = txt.text.Split('\n', '\r');

        foreach (string line in lineArray)
        {
            if (line == string.Empty)
            {
                continue;
            }
            if (triggerDataDict.ContainsKey(line))
            {
                continue;
            }

            // The list is registered before any script is read. A listed name with no scripts
            // therefore maps to an empty list, not null.
            List<AnimTriggerData> dataArray = new List<AnimTriggerData>(512);
            triggerDataDict.Add(line, dataArray);
            string scriptPath = "Anim/trigger/" + line;

            List<AnimTriggerData> ret = null;
            // Up to four scripts are merged per name, in the order base, _anim, _effect, _other; a
            // missing script adds nothing.
            ret = ImportScript(scriptPath, true);
            if (ret != null)
            {
                dataArray.AddRange(ret);
            }
            ret = ImportScript(scriptPath + "_anim", true);
            if (ret != null)
            {
                dataArray.AddRange(ret);
            }
            ret = ImportScript(scriptPath + "_effect", true);
            if (ret != null)
            {
                dataArray.AddRange(ret);
            }
            ret = ImportScript(scriptPath + "_other", true);
            if (ret != null)
            {
                dataArray.AddRange(ret);
            }
        }

        if (txt != null)
        {
            Resources.UnloadAsset(txt);
        }
    }

    /// <summary>
    /// Returns null when the resource or its text is missing, and otherwise a list that may be
    /// empty. With triggerMode false the frame fields are not read and stay 0.
    /// </summary>
    public List<AnimTriggerData> ImportScript(string path, bool triggerMode)
    {
        Res res = ResMngr.GetInstance().LoadSync("model", path);
        if (res == null)
        {
            return null;
        }

        TextAsset txt = (TextAsset)res.GetObject();
        if (txt == null)
        {
            return null;
        }

        List<AnimTriggerData> dataArray = new List<AnimTriggerData>(128);

        int lineCnt = 0;
        string[] lineArray = txt.text.Split('\n');
        foreach (string line in lineArray)
        {
            ++lineCnt;

            string cleanLine = line.Replace("\r", string.Empty);
            // Only lines whose first characters are // count as comments; a // after leading
            // whitespace does not.
            if (cleanLine == string.Empty || cleanLine.IndexOf("//") == 0)
            {
                continue;
            }

            int paramIdx = 0;
            // One line may hold several entries in sequence. Each pass consumes begin frame, end
            // frame, command name and parameter list, so eight tab-separated fields such as 0, 10,
            // CmdA, "1, 2", 20, 20, CmdB, x yield two entries.
            string[] paramArray = cleanLine.Split('\t');

            while (true)
            {
                // Empty fields are skipped only before an entry starts. Extra tabs between entries
                // are allowed, but an empty field inside an entry fails to parse.
                while (paramIdx != paramArray.Length && paramArray[paramIdx] == string.Empty)
                {
                    ++paramIdx;
                }

                AnimTriggerData data = new AnimTriggerData();

                if (triggerMode)
                {
                    float beginFrame;
                    // Running out of fields ends the line quietly, and a partial entry is dropped
                    // without a warning.
                    if (paramIdx == paramArray.Length)
                    {
                        break;
                    }
                    // A parse error abandons the rest of the line, but entries already added from
                    // it stay.
                    if (!float.TryParse(paramArray[paramIdx++], out beginFrame))
                    {
                        Debug.LogWarning("failed to parse file: " + path + ". invalid begin frame, at line " + lineCnt);
                        break;
                    }
                    data.beginFrame = beginFrame;

                    float endFrame;
                    if (paramIdx == paramArray.Length)
                    {
                        break;
                    }
                    if (!float.TryParse(paramArray[paramIdx++], out endFrame))
                    {
                        Debug.LogWarning("failed to parse file: " + path + ". invalid end frame, at line " + lineCnt);
                        break;
                    }
                    data.endFrame = endFrame;
                }

                if (paramIdx == paramArray.Length)
                {
                    break;
                }
                string cmdStr = paramArray[paramIdx++];
                BattleCmd cmd = BattleCmd.Create(cmdStr);
                if (cmd == null)
                {
                    Debug.LogWarning("failed to parse file: " + path + ". invalid command, at line " + lineCnt);
                    break;
                }

                if (paramIdx == paramArray.Length)
                {
                    break;
                }
                string prmStr = paramArray[paramIdx++];
                // ", " is collapsed to "," before splitting, so "1, 2" and "1,2" give the same two
                // parameters.
                prmStr = prmStr.Replace(", ", ",");
                string[] prmArray = prmStr.Split(',');
                if (cmd.Parse(prmArray))
                {
                    data.cmd = cmd;
                    dataArray.Add(data);
                }
                else
                {
                    Debug.LogWarning("failed to parse file: " + path + ". invalid param, at line " + lineCnt);
                    break;
                }
            }
        }

        if (txt != null)
        {
            Resources.UnloadAsset(txt);
        }

        return dataArray;
    }
}

class AnimTriggerData
{
    public float beginFrame
    {
        get;
        set;
    }

    public float endFrame
    {
        get;
        set;
    }

    public BattleCmd cmd
    {
        get;
        set;
    }

    public AnimTriggerData()
    { }
}

/// <summary>
/// Firing state for one AnimTriggerData: 0 means not reached, 2 means inside a range, 1 means done.
/// Only Trigger changes it and never back to 0, so one instance fires its span at most once.
/// </summary>
class AnimTrigger
{
    public float lerp
    {
        get;
        private set;
    }

    public int state
    {
        get;
        private set;
    }

    public AnimTriggerData data
    {
        get;
        set;
    }

    public AnimTrigger(AnimTriggerData _data)
    {
        data = _data;
        lerp = 0.0f;
        state = 0;
    }

    /// <summary>
    /// frame is the clip's total frame count and time its normalized time, so a frame number
    /// divided by frame gives a normalized point: with 60 frames, frame 15 is 0.25.
    /// </summary>
    public bool Trigger(int frame, float time)
    {
        if (data == null)
        {
            return false; // not found
        }

        // Equal begin and end frames mark a one-shot. It returns true once, with lerp 1, on the
        // first call at or past its point.
        if (data.beginFrame == data.endFrame)
        {
            if (state == 0)
            {
                float beginTime = data.beginFrame / frame;
                if (time >= beginTime)
                {
                    lerp = 1.0f;
                    state = 1;
                    return true; // trigger once
                }
            }
        }
        else
        {
            // A range returns true on every call from its begin until the call that reaches its
            // end, that last call included. E.g. begin 15, end 45 and 60 frames give 0.25 to 0.75,
            // and time 0.5 yields lerp 0.5.
            if (state == 0)
            {
                float beginTime = data.beginFrame / frame;
                if (time >= beginTime)
                {
                    state = 2;
                }
            }
            if (state == 2)
            {
                float beginTime = data.beginFrame / frame;
                float endTime = data.endFrame / frame;
                if (time >= endTime)
                {
                    state = 1; // discard
                }
                lerp = (time - beginTime) / (endTime - beginTime);
                if (lerp < 0.0f)
                {
                    lerp = 0.0f;
                }
                if (lerp > 1.0f)
                {
                    lerp = 1.0f;
                }

                return true; // trigger
            }
        }

        return false; // unavailable
    }
}
