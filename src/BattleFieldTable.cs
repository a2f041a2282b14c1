/*
 * Loads battlefield definitions and indexes each one by number and by string key. OnParseLine
 * reads the presentation, music and reward columns plus character keys, and rejects a row whose
 * number or key is already taken. OnBuild later swaps the stored name key for text, and the
 * character keys for CharTable templates fetched through DataMngr, clearing each character key it
 * resolves. Lookups are plain dictionary reads that return null on a miss.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleFieldTable : DataTable
{
    /// <summary>
    /// Holds one placed character. Until OnBuild runs, only _prototypeStr is set; after a
    /// successful lookup, template is filled and _prototypeStr becomes null.
    /// </summary>
    public class CharInfo
    {
        public CharTable.Template template;
        /// <summary>
        /// Slot number from 0 to 8, taken from the column the key came from; guest characters leave
        /// it at 0.
        /// </summary>
        public int index;
        public string _prototypeStr;
    }

    public class Template
    {
        public int prototypeID = -1;
        public string prototypeStr;
        public string bfName;
        public List<CharInfo> charList;
        public string introAnim;
        public string outroAnim;
        public string introReplaceAnim;
        public string outroReplaceAnim;
        public string introSkipAnim;
        public string outroSkipAnim;
        public List<CharInfo> extraCharList;
        public int rewardExp;
        public int rewardMoney;
        public int rewardSkyStone;
        public string musicName;
        public string introMusicName;
        public string outroMusicName;
        public string introReplaceMusicName;
        public string outroReplaceMusicName;
        public string introSkipMusicName;
        public string outroSkipMusicName;
        /// <summary>
        /// Text key read from the row; OnBuild puts the text it looks up into bfName.
        /// </summary>
        public string _bfNameIndex;
    }

    private Dictionary<int, Template> idDict;
    private Dictionary<string, Template> strDict;

    public BattleFieldTable(string path)
        : base(path)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
    }

    /// <summary>
    /// Same setup as the single-path constructor, with the path list handed to the base
    /// constructor.
    /// </summary>
    public BattleFieldTable(string[] paths)
        : base(paths)
    {
        idDict = new Dictionary<int, Template>();
        strDict = new Dictionary<string, Template>();
    }

    public Template GetTemplate(int prototypeID)
    {
        Template template = null;
        if (idDict.TryGetValue(prototypeID, out template))
        {
            return template;
        }

        return null;
    }

    public Template GetTemplate(string prototypeStr)
    {
        Template template = null;
        if (strDict.TryGetValue(prototypeStr, out template))
        {
            return template;
        }

        return null;
    }

    protected override bool OnParseLine(int lineNum)
    {
        var template = new Template();
        template.prototypeID = GetInt("战场编号", -1, true);
        template.prototypeStr = GetString("战场索引", string.Empty, true);
        template._bfNameIndex = GetString("战场名字索引", string.Empty, false);
        template.introAnim = GetString("片头动画", string.Empty, false);
        template.outroAnim = GetString("片尾动画", string.Empty, false);
        template.introReplaceAnim = GetString("通关替代片头动画", string.Empty, false);
        template.outroReplaceAnim = GetString("通关替代片尾动画", string.Empty, false);
        template.introSkipAnim = GetString("跳过片头动画", string.Empty, false);
        template.outroSkipAnim = GetString("跳过片尾动画", string.Empty, false);
        template.musicName = GetString("背景音乐", string.Empty, false);
        template.introMusicName = GetString("片头动画音乐", string.Empty, false);
        template.outroMusicName = GetString("片尾动画音乐", string.Empty, false);
        template.introReplaceMusicName = GetString("通关替代片头动画音乐", string.Empty, false);
        template.outroReplaceMusicName = GetString("通关替代片尾动画音乐", string.Empty, false);
        template.introSkipMusicName = GetString("跳过片头动画音乐", string.Empty, false);
        template.outroSkipMusicName = GetString("跳过片尾动画音乐", string.Empty, false);

        DataSet dataSet = null;

        template.charList = new List<CharInfo>();
        var key = "号位";
        for (var i = 0; i < 9; ++i)
        {
            // Column names are the slot number followed by key, from "0号位" to "8号位". An empty slot
            // is skipped, but index keeps the slot number, so a row filling only slots 2 and 5
            // gets two entries with indexes 2 and 5.
            var index = i + key;
            var charStr = GetString(index, string.Empty, false);
            if (charStr.Length > 0)
            {
                var charInfo = new CharInfo();
                charInfo._prototypeStr = charStr;
                charInfo.index = i;

                template.charList.Add(charInfo);
            }
        }

        template.extraCharList = new List<CharInfo>();
        dataSet = GetDataSet("动画客串", false);
        // The first column of each data set row names a guest character; these are optional and
        // are resolved leniently in OnBuild.
        while (dataSet.NextValues())
        {
            var charInfo = new CharInfo();
            charInfo._prototypeStr = dataSet.GetString(0);

            template.extraCharList.Add(charInfo);
        }

        template.rewardExp = GetInt("战斗经验", 0, false);
        template.rewardMoney = GetInt("战斗铜币", 0, false);
        template.rewardSkyStone = GetInt("战斗乾坤令", 0, false);

		// Both duplicate checks run before any Add, so a rejected row is left out of both
		// dictionaries.
		if (idDict.ContainsKey(template.prototypeID)) 
		{
			return false;
		}
		
		if (strDict.ContainsKey(template.prototypeStr))
		{
			return false;
		}
		
		idDict.Add(template.prototypeID, template);
		strDict.Add(template.prototypeStr, template);

        return true;
    }

    protected override bool OnLoadComplete()
    {
        return true;
    }

    public override bool OnBuild()
    {
        foreach (var pair in idDict)
        {
            var template = pair.Value;
            template.bfName = DataMngr.GetText(template._bfNameIndex);

            foreach (var charInfo in template.charList)
            {
                var charTemplate = DataMngr.GetCharTemplate(charInfo._prototypeStr);
				// Every slotted character must exist. One unknown key logs an error and fails the
				// build, while battlefields visited earlier stay resolved.
				if (charTemplate == null) 
				{
                    Debug.LogError ("<" + template.prototypeStr + "> not found character<" + charInfo._prototypeStr + ">");
					return false;
				}
				charInfo.template = charTemplate;
				// From here on the key is gone, so code must read charInfo.template instead.
				charInfo._prototypeStr = null;
            }
            foreach (var charInfo in template.extraCharList)
            {
                var charTemplate = DataMngr.GetCharTemplate(charInfo._prototypeStr);
                // A guest character that cannot be found keeps a null template, and its key stays
                // in place.
                if (charTemplate != null)
                {
                    charInfo.template = charTemplate;
                    charInfo._prototypeStr = null;
                }
            }
        }
        return true;
    }

}
