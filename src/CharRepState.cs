/*
 * Holds the client-side view of one battle character and one squad: side, ids, hit and experience
 * points, per-skill flags, and the character's attached effects. Effects are kept in attach order
 * in a linked list. Attach and detach tell whether the effect's prototype went from absent to
 * present or from present to absent.
 */
using System.Collections.Generic;
using UnityEngine;

class CharRepState
{
    public bool ownSide
    {
        get;
        set;
    }

    public long instId
    {
        get;
        set;
    }

    public int protoId
    {
        get;
        set;
    }

    public int hp
    {
        get;
        set;
    }

    public int xp
    {
        get;
        set;
    }

    public int maxHp
    {
        get;
        set;
    }

    public int maxXp
    {
        get;
        set;
    }

    public int skillType
    {
        get;
        set;
    }

    public int skillResultType
    {
        get;
        set;
    }

    public bool isMainChar
    {
        get;
        set;
    }

    public bool isMainTarget
    {
        get;
        set;
    }

    public LinkedList<CharRepEffect> effectList = new LinkedList<CharRepEffect>();

    public CharRepState(bool _ownSide, long _instId)
    {
        ownSide = _ownSide;
        instId = _instId;
        protoId = 0;
        hp = 0;
        xp = 0;
        maxHp = 0;
        maxXp = 0;
        ResetTempState();
    }

    /// <summary>
    /// Clears only the per-skill fields and leaves ids and points untouched.
    /// </summary>
    public void ResetTempState()
    {
        skillType = 0;
        skillResultType = 0;
        isMainChar = false;
        isMainTarget = false;
    }

    /// <summary>
    /// Copies the triggered-effect names from the buff template when one exists; otherwise they are
    /// left unset. The effect is always appended, even for a repeated instance id. The result is
    /// true only if no effect of the same prototype was already present.
    /// </summary>
    public bool AttachEffect(long effectInstId, int effectProtoId)
    {
        CharRepEffect cre = new CharRepEffect();
        {
            cre.instId = effectInstId;
            cre.protoId = effectProtoId;
            BuffTable.Template t = DataMngr.GetBuffTemplate(cre.protoId);
            if (t != null)
            {
                cre.attachTriggeredEffect = t.attachTriggeredEffect;
                cre.applyTriggeredEffect = t.applyTriggeredEffect;
            }
        }
        bool effectExisted = false;
        for (LinkedListNode<CharRepEffect> node = effectList.First; node != null; node = node.Next)
        {
            if (node.Value.protoId == cre.protoId)
            {
                effectExisted = true; break;
            }
        }
        effectList.AddLast(cre);
        return !effectExisted;
    }

    /// <summary>
    /// Removes the first effect with this instance id and returns true only if no other effect of
    /// its prototype remains; an unknown id returns false. E.g. with two effects of prototype 7,
    /// the first detach returns false and the second returns true.
    /// </summary>
    public bool DetachEffect(long effectInstId)
    {
        CharRepEffect cre = null;
        for (LinkedListNode<CharRepEffect> node = effectList.First; node != null;)
        {
            LinkedListNode<CharRepEffect> tmp_node = node;
            node = node.Next;
            if (tmp_node.Value.instId == effectInstId)
            {
                cre = tmp_node.Value; effectList.Remove(tmp_node);
                break;
            }
        }
        if (cre != null)
        {
            for (LinkedListNode<CharRepEffect> node = effectList.First; node != null; node = node.Next)
            {
                if (node.Value.protoId == cre.protoId)
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Linear search that returns the first match, or null.
    /// </summary>
    public CharRepEffect GetEffectByInstId(long effectInstId)
    {
        for (LinkedListNode<CharRepEffect> node = effectList.First; node != null; node = node.Next)
        {
            if (node.Value.instId == effectInstId)
            {
                return node.Value;
            }
        }
        return null;
    }
}

class SquadRepState
{
    public bool ownSide
    {
        get;
        set;
    }

    public int hp
    {
        get;
        set;
    }

    public int maxHp
    {
        get;
        set;
    }

    public SquadRepState(bool _ownSide)
    {
        ownSide = _ownSide;
        hp = 0;
        maxHp = 0;
    }
}

class CharRepEffect
{
    public long instId
    {
        get;
        set;
    }

    public int protoId
    {
        get;
        set;
    }

    public string attachTriggeredEffect
    {
        get;
        set;
    }

    public string applyTriggeredEffect
    {
        get;
        set;
    }

    public CharRepEffect()
    { }
}
