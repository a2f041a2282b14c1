/*
 * Loads a sound list text asset into a pool of clips keyed by lowercased name, each with its own
 * volume and priority. It also creates two audio cachers, sized by the memory setting. Load must
 * run before any GetSound call can find a sound, because only LoadSound fills the pool. Unload
 * releases every pooled clip, empties the pool and removes both cachers. Every GetSound overload
 * lowercases the name first, so lookups ignore case and match the keys written during loading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


class AudioMngr
{
    //== 音频数据
    public class SoundData
    {
        /// <summary>
        /// Stays null when the clip fails to load; the entry is still pooled, so a lookup returns a
        /// null clip rather than missing the name.
        /// </summary>
        public AudioClip clip;
        /// <summary>
        /// Overwritten during parsing by the second column, or by RunParam's soundVolume when that
        /// column is absent or unparsable.
        /// </summary>
        public float volume = 1.0f;
        /// <summary>
        /// Kept when a list line has no third column; the three-value GetSound also reports 128 for
        /// unknown names.
        /// </summary>
        public int priority = 128;
    }

    //== 声音池
    private Dictionary<string, SoundData> soundDict = new Dictionary<string, SoundData>(512);


    //== 初始化
    public AudioMngr()
    {

    }

    //== 单例
    private static AudioMngr _this = new AudioMngr();
    /// <summary>
    /// Returns the instance built by the static initializer; the public constructor can still
    /// create other instances, each with its own empty pool.
    /// </summary>
    public static AudioMngr GetInstance()
    {
        return _this;
    }

    //== 载入
    public void Load()
    {
        //== 声音池
        LoadSound();

        //== 各个模式专用缓存池
        if (GlobalMngr.GetInstance().memMode == SettingLevelEnum.LOW)
        {
            // Two separate "audio" cachers are registered, and only the second AddCacher argument
            // changes by memory mode: LOW gives 0 and 0, MEDIUM 3 and 0, HIGH 3 and 3.
            cacher = ResCacheMngr.GetInstance().AddCacher("audio", 0);
            tempCacher = ResCacheMngr.GetInstance().AddCacher("audio", 0);
        }
        else if (GlobalMngr.GetInstance().memMode == SettingLevelEnum.MEDIUM)
        {
            cacher = ResCacheMngr.GetInstance().AddCacher("audio", 3);
            tempCacher = ResCacheMngr.GetInstance().AddCacher("audio", 0);
        }
        else if (GlobalMngr.GetInstance().memMode == SettingLevelEnum.HIGH)
        {
            cacher = ResCacheMngr.GetInstance().AddCacher("audio", 3);
            tempCacher = ResCacheMngr.GetInstance().AddCacher("audio", 3);
        }
        else
        {
            // Any memMode other than LOW, MEDIUM or HIGH gets 10 for both cachers.
            cacher = ResCacheMngr.GetInstance().AddCacher("audio", 10);
            tempCacher = ResCacheMngr.GetInstance().AddCacher("audio", 10);
        }
    }

    /// <summary>
    /// Set only by Load, so both cachers are null until Load runs, and Unload passes whatever they
    /// hold to RemoveCacher.
    /// </summary>
    public ResCacher cacher
    {
        get;
        private set;
    }

    public ResCacher tempCacher
    {
        get;
        private set;
    }

    //== 释放
    public void Unload()
    {
        //== 卸载音频
        foreach (KeyValuePair<string, SoundData> kvp in soundDict)
        {
            if (kvp.Value != null)
            {
                Resources.UnloadAsset(kvp.Value.clip);
            }            
        }
        soundDict.Clear();

        //== 删除缓存池
        ResCacheMngr.GetInstance().RemoveCacher(cacher);
        ResCacheMngr.GetInstance().RemoveCacher(tempCacher);
    }

    //== 获取声音
    public AudioClip GetSound(string soundName)
    {
        SoundData data = null;

        // == 过滤掉为空的音乐
        if (soundName == null)
        {
            return null;
        }
		// Keys were lowercased in LoadSound, so "Hit" and "hit" find the same entry; this overload
		// rejects only null, and an empty name simply misses.
		soundName = soundName.ToLower();

        // == 获取
        if (soundDict.TryGetValue(soundName, out data))
        {
            if (data != null)
            {
                return data.clip;
            }
            else
            {
                return null;
            }
        }
        else 
        {
            return null;
        }        
    }

    //== 获取音频片段和音量
    public AudioClip GetSound(string soundName, out float volume )
    {
        SoundData data = null;

        // == 过滤掉为空的音乐
        if (string.IsNullOrEmpty(soundName))
        {
            volume = 0.0f;
            return null;
        }

        soundName = soundName.ToLower();

        // == 获取
        soundDict.TryGetValue(soundName, out data);
        // TryGetValue leaves data null on a miss, so a missing name and a null entry both end here
        // with volume 0.
        if (data == null)
        {
            volume = 0.0f;
            return null;
        }

        volume = data.volume;        
        return data.clip;
    }

    //== 获取音频片段和音量
    public AudioClip GetSound(string soundName, out float volume, out int priority)
    {
        SoundData data = null;

        // == 过滤掉为空的音乐
        if (string.IsNullOrEmpty(soundName))
        {
            volume = 0.0f;
            priority = 128;
            return null;
        }

        soundName = soundName.ToLower();

        // == 获取
        soundDict.TryGetValue(soundName, out data);
        if (data == null)
        {
            volume = 0.0f;
            priority = 128;
            return null;
        }

        volume = data.volume;
        priority = data.priority;
        return data.clip;
    }

    //== 载入声音列表
    private void LoadSound()
    {
        string sound_path = "Audio/sound/";

        //== 获取文件文本
        string file_path = "Audio/sound";

        //== 载入声音列表文件
        Res fileRes = ResMngr.GetInstance().LoadSync("audio", file_path);
        // A null Res is treated like a missing asset: both log a warning and leave the pool empty.
        TextAsset textAsset = fileRes == null ? null : (TextAsset)fileRes.GetObject();
        if (textAsset == null)
        {
            Debug.LogWarning("failed to parse file: " + file_path + ". file is not found.");
            return;
        }

        // Splitting on '\n' and then removing '\r' lets LF and CRLF list files parse the same way.
        string[] lines = textAsset.text.Split('\n');
        int lineNum = 0;
        foreach (string line in lines)
        {            
            ++lineNum;

            //== 去掉换行符
            string input = line.Replace("\r", string.Empty);            
            if (input == string.Empty) continue;

            //== 解析一行
            string[] data = input.Split(',');
            // The first comma field is the sound name, used as the lowercased key and as the file
            // name under sound_path.
            string index = data[0].ToLower();

            //== 填入数据
            SoundData sound_data = new SoundData();
            try 
            {
                //== 优先级
                if (data.Length >= 3)
                {
                    // Priority is parsed before volume, so a bad third field throws before volume
                    // is read: "hit,0.5,x" lands in the catch with priority 128 and volume from
                    // RunParam, and the 0.5 is dropped.
                    sound_data.priority = int.Parse(data[2]);
                }
                
                //== 音量
                if (data.Length >= 2)
                {
                    sound_data.volume = float.Parse(data[1]);
                }
                else
                {
                    sound_data.volume = RunParam.GetInstance().soundVolume;
                }
            }
            catch(Exception e)
            {
                sound_data.volume = RunParam.GetInstance().soundVolume;
                Debug.LogWarning( string.Format("sound data parse error: {0}, {1}", input, e.ToString()) );
            }

            //== 效验重复音频
            if (soundDict.ContainsKey(index))
            {
                // The first line for a name wins; later lines are parsed but skipped without
                // loading a clip.
                continue;
            }

            Res res = ResMngr.GetInstance().LoadSync("audio", sound_path + index);
            if (res != null)
            {
                sound_data.clip = (AudioClip)res.GetObject();
            }            
            //== 加载音频是否成功判断
            if (sound_data.clip == null)
            {
                // lineNum counts blank lines too, so it matches the line's position in the file.
                Debug.LogWarning("failed to load audio: " + index + ". at line " + lineNum);
            }

            //== 填入音效池
            soundDict.Add(index, sound_data);
        }

        if (textAsset != null)
        {
            Resources.UnloadAsset(textAsset);
        }        
    }
}
