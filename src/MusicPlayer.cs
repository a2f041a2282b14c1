/*
 * Plays level background music through two AudioSource components added to the main camera: one is
 * heard while the other holds the next clip. Load fills a name-to-clip dictionary from the current
 * level's mission and battlefield templates and starts the default track looping; Unload tears the
 * sources and clips down. Play stages a clip on the waiting source and calls SwitchMusic, which
 * either swaps at once or sets isSwitching so that Update finishes a fade or an end-of-track
 * handover over later calls. After each handover the two source references trade roles, and every
 * Update call reapplies the mute and volume setting, so Play and Update do nothing until Load has
 * created the sources.
 */
using UnityEngine;
using System.Collections.Generic;

/************************************************************************
 *                      Music Player.
 *                      For control the background music.Include : 
 *                      @Music Switch.
 *                      @Music Multi Layer.
 *                      @Music muted.(or volume adjust)
 *                      @Music Sourece.
 * 
 *                      注：此版本为简单版本，音源不需要每个音乐一个，
 *                          增加新音乐的时候静态类也不需要跟着增加。
 ***********************************************************************/

internal class MusicPlayer
{
    // Music Player only allow two audio play, one play at normal, another preload the next music.
    // When next music play, the preload audio will totate to play, the normal audio will rest.
    private AudioSource baseAudioSource = null;
    /// <summary>
    /// Both sources keep the same objects from Load to Unload and serve only for setup, teardown
    /// and the null guards; which one is audible is tracked by currentAudio and waitAudio.
    /// </summary>
    private AudioSource extraAudioSource = null;
    /// <summary>
    /// Kept apart from musicDict, so Play(string, ...) cannot pick it by name; it is reached
    /// through Stop.
    /// </summary>
    private AudioClip   defaultMusic = null;

    /// <summary>
    /// Seconds a fade takes: FadeSwitch adds deltaTime / 0.6 to fadeFactor on each call, so at 60
    /// frames per second the step is about 0.028 and the fade ends after roughly 36 frames.
    /// </summary>
    public const float   INTERPOLATION_TIME = 0.6f;     //default volume interpolation time. (for switch styele : fade)

    /// <summary>
    /// Maps music names to loaded clips; Load skips a name that is already present, so repeated
    /// names never reach Add.
    /// </summary>
    private Dictionary<string, AudioClip> musicDict = new Dictionary<string, AudioClip>(8);

    // music names 
    public const string MUSIC_VICTORY = "victory";
    public const string MUSIC_DEFEAT = "defeat";

    // music priority for the background.
    public enum MusicPriority
    {
        defaultBG = 0,      // default battle background music.
        battleBG,           // level background music
        movieBG,            // movie background music
        resultMusic,        // result music.
    };
    /// <summary>
    /// Priority of the music last requested through Play(string, ...); a battleBG request reads it
    /// to choose between waiting for the track to end and switching at once.
    /// </summary>
    public  MusicPriority currentPriority;

    // music switch style, for music switch, like song A transit to song B.
    public enum SwitchStyle
    {
        noTrasit = 0,       // switch directly.
        fade,               // audio A volume fade, audio B volume increase
        onFinish,           // split old and new style. A finish then play B.
    };

    // Current Playing Music.
    public SwitchStyle  currentStyle;
    /// <summary>
    /// Public, but every Mute call rewrites it from RunParam, and Update calls Mute each time, so a
    /// value set from outside lasts at most until the next Update.
    /// </summary>
    public float        MUSIC_MAX_VOLUME = 1.0f;
    /// <summary>
    /// Source currently heard; it swaps with waitAudio whenever a switch completes, so it may be
    /// either baseAudioSource or extraAudioSource.
    /// </summary>
    private AudioSource currentAudio;
    private AudioSource waitAudio;
    /// <summary>
    /// Set while a fade or onFinish switch is under way; Update advances a switch only while this
    /// is set, and a noTrasit switch clears it.
    /// </summary>
    private bool        isSwitching;

    // fade switch
    private float fadeFactor;

    /// <summary>
    /// Reads the current level's mission template and adds components to Camera.main, so both must
    /// be available when it runs.
    /// </summary>
    public void Load()
    {
        // Read first so the default track starts at the configured volume.
        MUSIC_MAX_VOLUME = RunParam.GetInstance().musicVolume;
        MissionTable.Template template = DataMngr.GetMissionTemplate(Game.GetInstance().battle.curLevelId);
        // Without a template nothing is loaded and no sources are created, so Play and Update keep
        // returning early.
        if (template == null)
        {
            return;
        }

        // collect all music.
        string resourcePath = "Audio/music/";

        // victory & defeat music
        AudioClip musicVict = null;
        // Victory and defeat tracks go through the cacher, whereas the battlefield tracks below go
        // through tempCacher.
        Res victoryRes = ResMngr.GetInstance().LoadSync("audio", resourcePath + MusicPlayer.MUSIC_VICTORY);
        AudioMngr.GetInstance().cacher.Cache(resourcePath + MusicPlayer.MUSIC_VICTORY);
        if (victoryRes != null && !musicDict.ContainsKey(MusicPlayer.MUSIC_VICTORY))
        {
            musicVict = (AudioClip)victoryRes.GetObject();
            musicDict.Add(MusicPlayer.MUSIC_VICTORY, musicVict);
        }

        AudioClip musicDefeat = null;
        Res defeatRes = ResMngr.GetInstance().LoadSync("audio", resourcePath + MusicPlayer.MUSIC_DEFEAT);
        AudioMngr.GetInstance().cacher.Cache(resourcePath + MusicPlayer.MUSIC_DEFEAT);
        if (defeatRes != null && !musicDict.ContainsKey(MusicPlayer.MUSIC_DEFEAT))
        {
            musicDefeat = (AudioClip)defeatRes.GetObject();
            musicDict.Add(MusicPlayer.MUSIC_DEFEAT, musicDefeat);
        }

        // default music
        defaultMusic = null;
        // The mission's own track becomes defaultMusic; if loading fails it stays null and the
        // base source starts with no clip.
        Res defaultRes = ResMngr.GetInstance().LoadSync("audio", resourcePath + template.musicName);
        AudioMngr.GetInstance().cacher.Cache(resourcePath + template.musicName);
        if (defaultRes != null)
        {
            defaultMusic = (AudioClip)defaultRes.GetObject();
        }

        // load additional music
        foreach (BattleFieldTable.Template btTemplate in template.bfList)
        {
            // Each battlefield template can name six tracks (main, intro, outro and the replace
            // and skip variants); each non-empty name not yet loaded is loaded, cached and added,
            // and a failed load only logs a warning so the other names still load.
            if (btTemplate.musicName != null && btTemplate.musicName != string.Empty && !musicDict.ContainsKey(btTemplate.musicName))
            {
                AudioClip music = null;
                Res musicRes = ResMngr.GetInstance().LoadSync("audio", resourcePath + btTemplate.musicName);
                AudioMngr.GetInstance().tempCacher.Cache(resourcePath + btTemplate.musicName);
                if (musicRes != null)
                {
                    music = (AudioClip)musicRes.GetObject();
                    musicDict.Add(btTemplate.musicName, music);
                }
                else
                {
                    Debug.LogWarning("failed to load music: " + btTemplate.musicName);
                }
            }

            if (btTemplate.introMusicName != null && btTemplate.introMusicName != string.Empty && !musicDict.ContainsKey(btTemplate.introMusicName))
            {
                AudioClip music = null;
                Res introRes = ResMngr.GetInstance().LoadSync("audio", resourcePath + btTemplate.introMusicName);
                AudioMngr.GetInstance().tempCacher.Cache(resourcePath + btTemplate.introMusicName);
                if (introRes != null)
                {
                    music = (AudioClip)introRes.GetObject();
                    musicDict.Add(btTemplate.introMusicName, music);
                }
                else
                {
                    Debug.LogWarning("failed to load music: " + btTemplate.introMusicName);
                }
            }

            if (btTemplate.outroMusicName != null && btTemplate.outroMusicName != string.Empty && !musicDict.ContainsKey(btTemplate.outroMusicName))
            {
                AudioClip music = null;
                Res outroRes = ResMngr.GetInstance().LoadSync("audio", resourcePath + btTemplate.outroMusicName);
                AudioMngr.GetInstance().tempCacher.Cache(resourcePath + btTemplate.outroMusicName);
                if (outroRes != null)
                {
                    music = (AudioClip)outroRes.GetObject();
                    musicDict.Add(btTemplate.outroMusicName, music);
                }
                else
                {
                    Debug.LogWarning("failed to load music: " + btTemplate.outroMusicName);
                }
            }

            if (btTemplate.introReplaceMusicName != null && btTemplate.introReplaceMusicName != string.Empty && !musicDict.ContainsKey(btTemplate.introReplaceMusicName))
            {
                AudioClip music = null;
                Res introReplaceRes = ResMngr.GetInstance().LoadSync("audio", resourcePath + btTemplate.introReplaceMusicName);
                AudioMngr.GetInstance().tempCacher.Cache(resourcePath + btTemplate.introReplaceMusicName);
                if (introReplaceRes != null)
                {
                    music = (AudioClip)introReplaceRes.GetObject();
                    musicDict.Add(btTemplate.introReplaceMusicName, music);
                }
                else
                {
                    Debug.LogWarning("failed to load music: " + btTemplate.introReplaceMusicName);
                }
            }

            if (btTemplate.outroReplaceMusicName != null && btTemplate.outroReplaceMusicName != string.Empty && !musicDict.ContainsKey(btTemplate.outroReplaceMusicName))
            {
                AudioClip music = null;
                Res outroReplaceRes = ResMngr.GetInstance().LoadSync("audio", resourcePath + btTemplate.outroReplaceMusicName);
                AudioMngr.GetInstance().tempCacher.Cache(resourcePath + btTemplate.outroReplaceMusicName);
                if (outroReplaceRes != null)
                {
                    music = (AudioClip)outroReplaceRes.GetObject();
                    musicDict.Add(btTemplate.outroReplaceMusicName, music);
                }
                else
                {
                    Debug.LogWarning("failed to load music: " + btTemplate.outroReplaceMusicName);
                }
            }

            if (btTemplate.introSkipMusicName != null && btTemplate.introSkipMusicName != string.Empty && !musicDict.ContainsKey(btTemplate.introSkipMusicName))
            {
                AudioClip music = null;
                Res introSkipRes = ResMngr.GetInstance().LoadSync("audio", resourcePath + btTemplate.introSkipMusicName);
                AudioMngr.GetInstance().tempCacher.Cache(resourcePath + btTemplate.introSkipMusicName);
                if (introSkipRes != null)
                {
                    music = (AudioClip)introSkipRes.GetObject();
                    musicDict.Add(btTemplate.introSkipMusicName, music);
                }
                else
                {
                    Debug.LogWarning("failed to load music: " + btTemplate.introSkipMusicName);
                }
            }

            if (btTemplate.outroSkipMusicName != null && btTemplate.outroSkipMusicName != string.Empty && !musicDict.ContainsKey(btTemplate.outroSkipMusicName))
            {
                AudioClip music = null;
                Res outroSkipRes = ResMngr.GetInstance().LoadSync("audio", resourcePath + btTemplate.outroSkipMusicName);
                AudioMngr.GetInstance().tempCacher.Cache(resourcePath + btTemplate.outroSkipMusicName);
                if (outroSkipRes != null)
                {
                    music = (AudioClip)outroSkipRes.GetObject();
                    musicDict.Add(btTemplate.outroSkipMusicName, music);
                }
                else
                {
                    Debug.LogWarning("failed to load music: " + btTemplate.outroSkipMusicName);
                }
            }
        }

        // add auido listener.
        if (Camera.main.gameObject.GetComponent<AudioListener>() == null)
        {
            // Sources are only heard through an AudioListener; one is added to the main camera
            // only when it has none, so the camera never gets a second one from here.
            Camera.main.gameObject.AddComponent<AudioListener>();
        }

        // add audio sources.
        baseAudioSource = Camera.main.gameObject.AddComponent<AudioSource>();
        baseAudioSource.clip = defaultMusic;
        baseAudioSource.loop = true;
        baseAudioSource.volume = MUSIC_MAX_VOLUME;
        baseAudioSource.Play();

        extraAudioSource = Camera.main.gameObject.AddComponent<AudioSource>();

        // setup param.
        currentAudio = baseAudioSource;
        currentPriority = MusicPriority.defaultBG;

        waitAudio = extraAudioSource;
        currentStyle = SwitchStyle.noTrasit;

        // Applies the mute setting at once, so a muted player starts silent even though the volume
        // was just taken from musicVolume.
        Mute();
    }

    /// <summary>
    /// Releases both sources and every loaded clip; the sources are left null, so Play and Update
    /// do nothing until Load runs again.
    /// </summary>
    public void Unload()
    {
        if (baseAudioSource != null)
        {
            baseAudioSource.Stop();
            baseAudioSource.clip = null;
            GameObject.Destroy(baseAudioSource);
            baseAudioSource = null;
        }

        if (extraAudioSource != null)
        {
            extraAudioSource.Stop();
            extraAudioSource.clip = null;
            GameObject.Destroy(extraAudioSource);
            extraAudioSource = null;
        }

        if (defaultMusic != null)
        {
            Resources.UnloadAsset(defaultMusic);
            defaultMusic = null;
        }

        // Each clip is unloaded before the dictionary is cleared; null entries are skipped.
        foreach (KeyValuePair<string, AudioClip> unit in musicDict)
        {
            if (unit.Value != null)
            {
                Resources.UnloadAsset(unit.Value);
            }
        }
        musicDict.Clear();
    }

    /// <summary>
    /// Looks a clip up by name, stages it on the waiting source and picks the switch style from the
    /// requested priority; a name missing from musicDict logs a warning and changes nothing.
    /// </summary>
    public void Play(string musicName, MusicPriority priority)
    {
        if (baseAudioSource == null || extraAudioSource == null)
            return;

        if (!musicDict.ContainsKey(musicName))
        {
            Debug.LogWarning("Play Music Failed. Music " + musicName + " doesn't exists.");
            return;
        }

        // Update Music
        waitAudio.clip = musicDict[musicName];
        // Non-looping by default; only the battleBG branch turns looping back on.
        waitAudio.loop = false;

        // resultMusic cuts in at once and movieBG crossfades; a defaultBG request stages the clip
        // without starting any switch but still updates currentPriority.
        if (priority == MusicPlayer.MusicPriority.resultMusic)
        {
            SwitchMusic(SwitchStyle.noTrasit);
        }
        else if (priority == MusicPlayer.MusicPriority.movieBG)
        {
            SwitchMusic(SwitchStyle.fade);
        }
        else if (priority == MusicPlayer.MusicPriority.battleBG)
        {
            waitAudio.loop = true;
            // Example: the first battleBG request after Load or Stop waits for the default track
            // to finish its current pass, while a battleBG request that follows movie or result
            // music replaces it at once.
            if (currentPriority == MusicPlayer.MusicPriority.defaultBG)
                SwitchMusic(SwitchStyle.onFinish);
            else
                SwitchMusic(SwitchStyle.noTrasit);
        }

        // Set after the switch so the battleBG branch compares against the previous priority.
        currentPriority = priority;
    }

    /// <summary>
    /// Stages any clip directly, bypassing musicDict and the priority rules; currentPriority is
    /// left unchanged.
    /// </summary>
    public void Play(AudioClip musicClip, bool loop, SwitchStyle style)
    {
        if (baseAudioSource == null || extraAudioSource == null)
            return;

        // update
        waitAudio.clip = musicClip;
        waitAudio.loop = loop;

        // play
        SwitchMusic(style);
    }

    /// <summary>
    /// Returns to the default track: priority drops to defaultBG and the default clip is queued to
    /// loop once the current track ends.
    /// </summary>
    public void Stop()
    {
        // update priority
        currentPriority = MusicPriority.defaultBG;

        Play(defaultMusic, true, SwitchStyle.onFinish);
    }

    /// <summary>
    /// Switches from currentAudio to the clip already staged on waitAudio, so callers must stage
    /// the clip first.
    /// </summary>
    public void SwitchMusic(SwitchStyle newStyle)
    {
        currentStyle = newStyle;

        // Update
        switch (newStyle)
        {
            case SwitchStyle.noTrasit:
                {
                    // Immediate swap: the roles trade at once and isSwitching is cleared, which
                    // also cancels any fade or onFinish switch still pending.
                    currentAudio.Stop();
                    waitAudio.Play();
                    waitAudio.volume = MUSIC_MAX_VOLUME;
                    AudioSource temp = currentAudio;
                    currentAudio = waitAudio;
                    waitAudio = temp;
                    isSwitching = false;
                }
                break;
            case SwitchStyle.fade:
                {
                    // Restarts the crossfade from fadeFactor 0 with the new track playing
                    // silently; FadeSwitch then raises it over INTERPOLATION_TIME.
                    isSwitching = true;
                    currentAudio.volume = MUSIC_MAX_VOLUME;
                    waitAudio.Play();
                    waitAudio.volume = 0.0f;
                    fadeFactor = 0.0f;
                }
                break;
            case SwitchStyle.onFinish:
                {
                    isSwitching = true;
                    // Turning loop off lets a looping track stop at the end of its current pass;
                    // SwitchOnFinish then sees isPlaying false and starts the next track.
                    currentAudio.loop = false;
                }
                break;
        }
    }

    /// <summary>
    /// Called by Update on each call during a fade. Example with MUSIC_MAX_VOLUME 1 and fadeFactor
    /// 0.25: the old track plays at 0.75 and the new one at 0.25.
    /// </summary>
    private void FadeSwitch()
    {
        float volume = currentAudio.volume;

        if (fadeFactor < 1.0f)
        {
            volume = Mathf.Lerp(MUSIC_MAX_VOLUME, 0, fadeFactor);
            currentAudio.volume = volume;

            volume = Mathf.Lerp(0.0f, MUSIC_MAX_VOLUME, fadeFactor);
            waitAudio.volume = volume;

            // The step is added after the volumes are set, so the call that pushes fadeFactor to 1
            // or above still uses the previous volumes, and the swap happens on the next call.
            fadeFactor += Time.deltaTime / INTERPOLATION_TIME;
        }
        else
        {
            currentAudio.Stop();
            // The stopped source gets its full volume back before it becomes the waiting source,
            // so it is not left at the faded-out value.
            currentAudio.volume = MUSIC_MAX_VOLUME;

            // switch
            AudioSource temp = currentAudio;
            currentAudio = waitAudio;
            waitAudio = temp;

            isSwitching = false;
        }
    }

    private void SwitchOnFinish()
    {
        // Polled on each Update until the current track stops by itself.
        if (currentAudio.isPlaying)
            return;

        isSwitching = false;
        currentAudio.Stop();
        waitAudio.Play();
        waitAudio.volume = MUSIC_MAX_VOLUME;
        AudioSource temp = currentAudio;
        currentAudio = waitAudio;
        waitAudio = temp;
    }

    // mute & demute
    public void Mute()
    {
        // Muting sets the volume ceiling to zero, so a fade in progress also drives both sources
        // toward zero.
        if (RunParam.GetInstance().MusicMute)
        {
            MUSIC_MAX_VOLUME = 0.0f;
            currentAudio.volume = MUSIC_MAX_VOLUME;
        }
        else
        {
            MUSIC_MAX_VOLUME = RunParam.GetInstance().musicVolume;
            // During a fade FadeSwitch sets currentAudio.volume, so it is not forced back to full
            // here; at other times the ceiling from musicVolume is applied on every call.
            if (!isSwitching || currentStyle != SwitchStyle.fade)
            {
                currentAudio.volume = MUSIC_MAX_VOLUME;
            }
        }
    }

    // update
    public void Update()
    {
        // Does nothing before Load or after Unload.
        if (baseAudioSource == null || extraAudioSource == null)
            return;

        if (isSwitching)
        {
            switch (currentStyle)
            {
                case SwitchStyle.fade:
                    FadeSwitch();
                    break;
                case SwitchStyle.onFinish:
                    SwitchOnFinish();
                    break;
            }
        }

        // Runs after the switch step, so when music is muted the zero volume overrides the value
        // FadeSwitch just set on the current source.
        Mute();
    }
}
