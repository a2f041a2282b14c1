/*
 * Builds the single RunParam on the first GetInstance call and reads everything once, in the
 * constructor. The two mute switches come from PlayerPrefs first; then the settings asset is
 * decoded by MiniJSON into a Hashtable, whose keys the Read helpers copy onto the fields. Only the
 * mute properties feed back: their setters raise a flag that the next Update call turns into
 * PlayerPrefs writes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Launch settings and player options. The settings come from the text asset "run_param" (the JSON
/// file Resources/run_param.txt: one key per member below, serverList as in server_list.txt), or
/// the one the command line names with --settings NAME; a key that the file leaves out keeps the
/// default written here. The music and sound mute switches are kept in PlayerPrefs; Update writes a
/// changed switch back.
/// </summary>
class RunParam
{
    /// <summary>
    /// Both bounds start at 1, so a range the file leaves out spans only 1, such as a pitch of
    /// exactly 1.
    /// </summary>
    public class ValueRange
    {
        public float min = 1.0f;
        public float max = 1.0f;
    }

    private const string SETTINGS_ASSET = "run_param";
    private const string PREFS_MUSIC_MUTE = "music_mute";
    private const string PREFS_SOUND_MUTE = "sound_mute";

    private static RunParam _this;

    public static RunParam GetInstance()
    {
        if (_this == null)
        {
            _this = new RunParam();
        }
        return _this;
    }

    /// <summary>
    /// True when v, the version that the version file or the game server asks for, is this
    /// client's version.
    /// </summary>
    public static bool DetectClientVersion(string v)
    {
        // Trim lets a version read with trailing spaces or a line break still match; a null v
        // gives false.
        return v != null && v.Trim() == GetInstance().clientVersion;
    }

    public string clientVersion = string.Empty;
    public string resourceServerURL = string.Empty;
    public string gameWebsiteURL = string.Empty;
    public string stateServerURL = string.Empty;
    public string announcementServerURL = string.Empty;
    public string serverDataPath = string.Empty;
    public string userName = string.Empty;
    public string ip = "127.0.0.1";
    public string port = "5000";
    public string rep = string.Empty;
    public int runMode = Game.RUN_MODE_NORMAL;

    public bool skipVersionCheck;
    public bool resetAssetCache;
    public bool useBuildInResource;
    public bool useLocalServerList;
    public bool loadServerData;
    public bool showInvisibleServer;
    public bool skipFight;
    public bool skipGuide;
    public bool showFps;
    public bool showConsole;

    // set by the network code while running
    public bool needReconnect;
    public bool netClientconnted;

    public float soundVolume = 1.0f;
    public float musicVolume = 1.0f;
    public ValueRange soundVolumeRange = new ValueRange();
    public ValueRange soundPitchRange = new ValueRange();

    public List<ServerData> serverList = new List<ServerData>();
    public Hashtable loginLocalizationWord = new Hashtable();

    private bool musicMute;
    private bool soundMute;
    private bool muteChanged;

    public bool MusicMute
    {
        get { return musicMute; }
        // The flag is set even when the new value equals the old one, so any assignment leads to
        // both keys being written once on the next Update.
        set { musicMute = value; muteChanged = true; }
    }

    public bool SoundMute
    {
        get { return soundMute; }
        set { soundMute = value; muteChanged = true; }
    }

    private RunParam()
    {
        // Any stored non-zero int counts as muted, and a missing key counts as not muted. These
        // two are read before the settings asset, so they hold even when that asset is missing.
        musicMute = PlayerPrefs.GetInt(PREFS_MUSIC_MUTE, 0) != 0;
        soundMute = PlayerPrefs.GetInt(PREFS_SOUND_MUTE, 0) != 0;

        List<string> args = new List<string>(Environment.GetCommandLineArgs());
        int option = args.IndexOf("--settings");
        // With arguments [path, --settings, NAME], option is 1 and NAME is loaded; a trailing
        // --settings with nothing after it falls back to run_param.
        string settingsAsset = option >= 0 && option + 1 < args.Count ? args[option + 1] : SETTINGS_ASSET;
        TextAsset asset = Resources.Load(settingsAsset) as TextAsset;
        if (asset == null)
        {
            Debug.LogError("settings file not found: " + settingsAsset);
            return;
        }
        // The text must decode to a JSON object: anything else fails this cast or the first
        // ContainsKey below, and the constructor throws.
        Hashtable table = (Hashtable)MiniJSON.jsonDecode(asset.text);

        ReadString(table, "clientVersion", ref clientVersion);
        ReadString(table, "resourceServerURL", ref resourceServerURL);
        ReadString(table, "gameWebsiteURL", ref gameWebsiteURL);
        ReadString(table, "stateServerURL", ref stateServerURL);
        ReadString(table, "announcementServerURL", ref announcementServerURL);
        ReadString(table, "serverDataPath", ref serverDataPath);
        ReadString(table, "userName", ref userName);
        ReadString(table, "ip", ref ip);
        ReadString(table, "port", ref port);
        ReadString(table, "rep", ref rep);
        if (table.ContainsKey("runMode"))
        {
            // Convert.ToInt32 takes whatever numeric type the decoder produced and rounds halves
            // to even, so 2.5 becomes 2.
            runMode = Convert.ToInt32(table["runMode"]);
        }

        ReadBool(table, "skipVersionCheck", ref skipVersionCheck);
        ReadBool(table, "resetAssetCache", ref resetAssetCache);
        ReadBool(table, "useBuildInResource", ref useBuildInResource);
        ReadBool(table, "useLocalServerList", ref useLocalServerList);
        ReadBool(table, "loadServerData", ref loadServerData);
        ReadBool(table, "showInvisibleServer", ref showInvisibleServer);
        ReadBool(table, "skipFight", ref skipFight);
        ReadBool(table, "skipGuide", ref skipGuide);
        ReadBool(table, "showFps", ref showFps);
        ReadBool(table, "showConsole", ref showConsole);

        ReadFloat(table, "soundVolume", ref soundVolume);
        ReadFloat(table, "musicVolume", ref musicVolume);
        ReadRange(table, "soundVolumeRange", soundVolumeRange);
        ReadRange(table, "soundPitchRange", soundPitchRange);

        ArrayList servers = table["serverList"] as ArrayList;
        if (servers != null)
        {
            foreach (object entry in servers)
            {
                // Each entry must be an object with all five keys, because a missing key reads as
                // null and its ToString throws. Entries are appended in file order.
                Hashtable server = (Hashtable)entry;
                ServerData data = new ServerData();
                data.ip = server["ip"].ToString();
                data.port = server["port"].ToString();
                data.name = server["name"].ToString();
                // Enum.Parse is case-sensitive and accepts a member name or a number written as a
                // string.
                data.state = (SERVER_STATE)Enum.Parse(typeof(SERVER_STATE), server["state"].ToString());
                data.serverId = server["serverId"].ToString();
                serverList.Add(data);
            }
        }

        Hashtable words = table["loginLocalizationWord"] as Hashtable;
        if (words != null)
        {
            // The decoded table replaces the default one whole; a value that is not an object
            // leaves the empty default.
            loginLocalizationWord = words;
        }
    }

    public void Update()
    {
        if (!muteChanged)
        {
            return;
        }
        muteChanged = false;
        PlayerPrefs.SetInt(PREFS_MUSIC_MUTE, musicMute ? 1 : 0);
        PlayerPrefs.SetInt(PREFS_SOUND_MUTE, soundMute ? 1 : 0);
    }

    private static void ReadString(Hashtable table, string key, ref string value)
    {
        if (table.ContainsKey(key))
        {
            // ToString turns a JSON number into text, so a port given as 5000 becomes "5000".
            value = table[key].ToString();
        }
    }

    private static void ReadBool(Hashtable table, string key, ref bool value)
    {
        if (table.ContainsKey(key))
        {
            // The direct cast needs a JSON true or false; a quoted "true" throws
            // InvalidCastException.
            value = (bool)table[key];
        }
    }

    private static void ReadFloat(Hashtable table, string key, ref float value)
    {
        if (table.ContainsKey(key))
        {
            value = Convert.ToSingle(table[key]);
        }
    }

    private static void ReadRange(Hashtable table, string key, ValueRange range)
    {
        // Unlike the other helpers, this one uses as, so a missing key or a non-object keeps both
        // defaults. Inside an object, a missing bound becomes 0, so {"min":0.8} gives 0.8 to 0.
        Hashtable pair = table[key] as Hashtable;
        if (pair != null)
        {
            range.min = Convert.ToSingle(pair["min"]);
            range.max = Convert.ToSingle(pair["max"]);
        }
    }
}
