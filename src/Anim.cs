/*
 * Drives one model's legacy Unity Animation component and reports which animation triggers fire on
 * each call. Bind must succeed first; until then Play, Stop, Freeze, Have and Update do nothing or
 * return false. Play routes the clip name through AnimMngr.Translate before it cross-fades. Each
 * Update call tracks every enabled state under a hash code and builds that state's AnimTrigger
 * list from AnimMngr trigger data. It then refills triggerList with the triggers that fire on this
 * call.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

class Anim
{
    public enum PlayModeEnum
    {
        PLAY_NOW = 0,
        WAIT_FOR_IDLE,

        MEMBER_COUNT
    }

    /// <summary>
    /// Play multiplies the requested speed by this, so a speed of 1.0 runs a clip at half its
    /// authored rate.
    /// </summary>
    public const float BASE_SPEED = 0.5f;
    public const float FRAME_PER_SECOND = 30.0f;

    public const int ANIM_LAYER_BASE = 0;
    /// <summary>
    /// Stop disables only states on this layer, so states on the base layer keep playing.
    /// </summary>
    public const int ANIM_LAYER_NORMAL = 1;

    /// <summary>
    /// The quotes are part of the value, so the substring test in HasAttribute matches the quoted
    /// token and not a longer name that contains it.
    /// </summary>
    public const string ANIM_ATTR_BASE = "\"base\"";
    public const string ANIM_ATTR_UNIMPORTANT_TRIGGER = "\"unimportant_trigger\"";

    /// <summary>
    /// The flag bits sit above bit 15 because the low 16 bits of a triggerFlagDict value hold the
    /// clip's frame count.
    /// </summary>
    public const int ANIM_TRIGGER_FLAG_INVALID = 0x01 << 16;
    public const int ANIM_TRIGGER_FLAG_UNBROKEN = 0x01 << 17;

    public string name
    {
        get;
        private set;
    }

    public Animation animation
    {
        get;
        private set;
    }

    public AttrContainer state
    {
        get;
        private set;
    }

    public List<AnimTrigger> triggerList
    {
        get;
        private set;
    }

    /// <summary>
    /// Both dictionaries use the same key, the state hash XOR the name hash. triggerDict holds a
    /// playing state's triggers and triggerFlagDict its frame count plus flags; Update adds and
    /// removes entries in pairs.
    /// </summary>
    private Dictionary<int, List<AnimTrigger>> triggerDict = new Dictionary<int, List<AnimTrigger>>(4);
    private Dictionary<int, int> triggerFlagDict = new Dictionary<int, int>(4);

    private List<int> triggerRemoveList = new List<int>(4);

    public Anim()
    {
        name = "null";
        animation = null;
        state = null;
        triggerList = new List<AnimTrigger>(32);
    }

    public override string ToString()
    {
        return name + " (" + base.ToString() + ")";
    }

    // ==============================
    // method
    public bool Bind(GameObject obj)
    {
        // Returns false for a null object or a missing Animation component. In the second case
        // animation becomes null, which turns the other methods into no-ops.
        if (obj == null)
        {
            return false;
        }

        animation = obj.GetComponent<Animation>();
        if (animation == null)
        {
            return false;
        }

        name = ModelMngr.GetInstance().TrimModelName(obj.name);
        state = new AttrContainer();

        // Clips whose attribute string contains the quoted base token go to layer 0 and all others
        // to layer 1, which is the split Stop relies on.
        foreach (AnimationState anim_state in animation)
        {
            if (AnimMngr.GetInstance().HasAttribute(anim_state.name, ANIM_ATTR_BASE))
            {
                anim_state.layer = ANIM_LAYER_BASE;
            }
            else
            {
                anim_state.layer = ANIM_LAYER_NORMAL;
            }
        }

        // Cached triggers are keyed by the previous component's states, so each bind drops them.
        triggerList.Clear();
        triggerDict.Clear();
        triggerFlagDict.Clear();

        return true;
    }

    private static System.Random rand = new System.Random();

    public void Play(string animName)
    {
        Play(animName, 1.0f, PlayModeEnum.PLAY_NOW, 0.1f);
    }

    public void Play(string animName, float speed, PlayModeEnum playMode, float fadeTime)
    {
        if (animation == null)
        {
            return;
        }

        string act = AnimMngr.GetInstance().Translate(animName, this);
        if (act != null)
        {
            animName = act;
        }

        AnimationState anim_state = animation.CrossFadeQueued(animName, fadeTime, playMode == PlayModeEnum.PLAY_NOW ? QueueMode.PlayNow : QueueMode.CompleteOthers);
        if (anim_state == null)
        {
            return;
        }

        anim_state.speed = BASE_SPEED * speed;
        // Looping states start at a random offset of 0 to 99 percent of their length; e.g. a draw
        // of 40 on a 2 s clip advances time by 0.8 s.
        if (anim_state.wrapMode == WrapMode.Loop)
        {
            // set randomized first time of anim frame
            anim_state.time += anim_state.length * rand.Next(0, 100) * 0.01f;
        }
    }

    public void Stop()
    {
        if (animation == null)
        {
            return;
        }

        foreach (AnimationState anim_state in animation)
        {
            if (anim_state.layer == ANIM_LAYER_NORMAL)
            {
                anim_state.enabled = false;
            }
        }
    }

    public void Freeze()
    {
        if (animation == null)
        {
            return;
        }

        foreach (AnimationState anim_state in animation)
        {
            anim_state.enabled = false;
        }
    }

    public bool Have(string animName)
    {
        if (animation == null)
        {
            return false;
        }
        return animation[animName] != null;
    }

    public void Update()
    {
        if (animation == null)
        {
            return;
        }

        // Every tracked state is first marked invalid. The loop below clears the mark for states
        // that are still enabled, so whatever stays marked has stopped since the last call.
        triggerList.Clear();
        foreach (KeyValuePair<int, List<AnimTrigger>> pair in triggerDict)
        {
            triggerFlagDict[pair.Key] |= ANIM_TRIGGER_FLAG_INVALID;
        }

        foreach (AnimationState anim_state in animation)
        {
            if (!anim_state.enabled)
            {
                continue;
            }

            string animName = anim_state.name;
            int code = anim_state.GetHashCode() ^ animName.GetHashCode();

            if (!triggerFlagDict.ContainsKey(code))
            {
                // On first sighting, the frame count is length × 30 rounded and cast to 16 bits,
                // e.g. 1.5 s gives 45. UNBROKEN is added unless the clip has the
                // unimportant_trigger attribute.
                ushort frameCount = (ushort)(anim_state.length * FRAME_PER_SECOND + 0.5f);
                string actName = AnimMngr.GetInstance().TrimAnimName(animName);
                if (AnimMngr.GetInstance().HasAttribute(actName, ANIM_ATTR_UNIMPORTANT_TRIGGER))
                {
                    triggerFlagDict.Add(code, frameCount);
                }
                else
                {
                    triggerFlagDict.Add(code, frameCount | ANIM_TRIGGER_FLAG_UNBROKEN);
                }
            }
            else
            {
                // The invalid bit was set at the top of this call, so XOR clears it.
                triggerFlagDict[code] = (int)((uint)triggerFlagDict[code] ^ ANIM_TRIGGER_FLAG_INVALID);
            }
            if (!triggerDict.ContainsKey(code))
            {
                List<AnimTrigger> triggerArray = new List<AnimTrigger>(128);
                triggerDict.Add(code, triggerArray);
                // Trigger data is looked up as model name, slash, then clip name without its time
                // stamp. Each entry gets a fresh AnimTrigger, so firing state belongs to this
                // playback.
                string triggerDataName = name + "/" + AnimMngr.GetInstance().TrimAnimName(animName);
                List<AnimTriggerData> triggerDataArray = AnimMngr.GetInstance().GetTriggerDataList(triggerDataName);
                if (triggerDataArray != null)
                {
                    for (int i = 0; i < triggerDataArray.Count; ++i)
                    {
                        AnimTrigger trigger = new AnimTrigger(triggerDataArray[i]);
                        triggerArray.Add(trigger);
                    }
                }
            }

            List<AnimTrigger> triggerArray2 = null;
            int frame = 0;
            if (triggerDict.TryGetValue(code, out triggerArray2) && triggerFlagDict.TryGetValue(code, out frame))
            {
                // Strips the flags and keeps the frame count, which Trigger uses to turn frame
                // numbers into normalized time.
                frame &= 0xFFFF;

                for (int i = 0; i < triggerArray2.Count; ++i)
                {
                    if (triggerArray2[i].Trigger(frame, anim_state.normalizedTime))
                    {
                        triggerList.Add(triggerArray2[i]);
                    }
                }
            }
        }

        // Keys are collected first because triggerDict cannot change while it is being enumerated.
        triggerRemoveList.Clear();
        foreach (KeyValuePair<int, List<AnimTrigger>> pair in triggerDict)
        {
            int flag = 0;
            if (triggerFlagDict.TryGetValue(pair.Key, out flag) && (flag & ANIM_TRIGGER_FLAG_INVALID) != 0)
            {
                triggerRemoveList.Add(pair.Key);
            }
        }

        for (int i = 0; i < triggerRemoveList.Count; ++i)
        {
            int key = triggerRemoveList[i];
            List<AnimTrigger> triggerArray = null;
            int flag = 0;

            // For a stopped UNBROKEN state, each pending trigger fires once with time
            // float.MaxValue, so one-shots and unfinished ranges report with lerp 1 before the
            // entry is removed.
            if (triggerDict.TryGetValue(key, out triggerArray) && triggerFlagDict.TryGetValue(key, out flag) && (flag & ANIM_TRIGGER_FLAG_UNBROKEN) != 0)
            {
                flag &= 0xFFFF;
                for (int j = 0; j < triggerArray.Count; ++j)
                {
                    if (triggerArray[j].Trigger(flag, float.MaxValue))
                    {
                        triggerList.Add(triggerArray[j]);
                    }
                }
            }

            triggerDict.Remove(key);
            triggerFlagDict.Remove(key);
        }
    }
}
