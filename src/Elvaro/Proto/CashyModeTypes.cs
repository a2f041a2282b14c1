/*
 * Defines protobuf-net message contracts: a parameter sync, a feedback code with strings, a
 * scrolling text message, item and equipment syncs and replies, a login reward reply, and arena
 * search and fight replies. Each class keeps its values in private fields behind plain properties,
 * and the ProtoMember attributes tell the serializer how to read and write them. Repeated fields
 * are readonly lists created in the constructor, with no setter. Every class implements
 * IExtensible, so fields it does not declare can be kept on the instance. The classes hold no
 * logic, and they need no particular order of calls.
 */
namespace Elvaro.Proto
{
  using ProtoBuf;
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Carries fourteen tagged values, numbered 1 to 14. The properties below are declared in a
  /// different order from their tags, and only the ProtoMember number identifies a field on the
  /// wire. A new field needs an unused number from 15 up. Reusing a number would make older readers
  /// read the new value into the wrong property.
  /// </summary>
  [ProtoContract(Name="ParamsSync")]
  [Serializable]
  public class ParamsSync : IExtensible
  {
    private int _arenaOpenLev;
    private int _arenaRanklistCapacity;
    private int _babelInitLevel;
    private int _formationResetGold;
    private int _missionResetGold;
    /// <summary>
    /// The three list fields are readonly and are assigned only in the constructor, so each one
    /// refers to the same list object for the whole life of an instance.
    /// </summary>
    private readonly List<int> _shapeEnableLev;
    private string _soulGuardRefreshItem;
    private readonly List<TalentSubitem> _talentSubitems;
    private int _talentPointBasePrice;
    private int _talentPointPriceIncrement;
    private int _speedX2Lev;
    private int _speedX4VipLev;
    private int _sweepVipLev;
    private readonly List<int> _resetBabelGold;
    /// <summary>
    /// Backing store for IExtensible. It stays null until protobuf-net meets a tag this class does
    /// not declare, or until GetExtensionObject is called with createIfMissing set to true.
    /// </summary>
    private IExtension extensionObject;

    /// <summary>
    /// Creates the lists up front because their properties have no setters. When protobuf-net
    /// deserializes into this instance, it appends each decoded element to these existing lists.
    /// </summary>
    public ParamsSync()
    {
      this._talentSubitems = new List<TalentSubitem>();
      this._shapeEnableLev = new List<int>();
      this._resetBabelGold = new List<int>();
    }

    /// <summary>
    /// Explicit interface implementation, so it can only be called through an IExtensible
    /// reference. Extensible.GetExtensionObject receives the field by ref so it can create and
    /// store the extension object the first time one is needed.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    /// <summary>
    /// TwosComplement writes the int as a plain varint. A small non-negative value takes one byte,
    /// but a negative value such as -1 takes ten bytes. The key for tag 1 with varint wire type is
    /// (1&lt;&lt;3)|0 = 8. IsRequired makes the field be written even when it holds zero.
    /// </summary>
    [ProtoMember(1, IsRequired=true, Name="arenaOpenLev", DataFormat=DataFormat.TwosComplement)]
    public int arenaOpenLev
    {
      get
      {
        return this._arenaOpenLev;
      }
      set
      {
        this._arenaOpenLev = value;
      }
    }

    /// <summary>
    /// Tag 11 is declared second in the class. That position has no effect on the wire, because the
    /// tag number alone identifies the field.
    /// </summary>
    [ProtoMember(11, IsRequired=true, Name="babelInitLevel", DataFormat=DataFormat.TwosComplement)]
    public int babelInitLevel
    {
      get
      {
        return this._babelInitLevel;
      }
      set
      {
        this._babelInitLevel = value;
      }
    }

    [ProtoMember(2, IsRequired=true, Name="missionResetGold", DataFormat=DataFormat.TwosComplement)]
    public int missionResetGold
    {
      get
      {
        return this._missionResetGold;
      }
      set
      {
        this._missionResetGold = value;
      }
    }

    [ProtoMember(3, IsRequired=true, Name="speedX2Lev", DataFormat=DataFormat.TwosComplement)]
    public int speedX2Lev
    {
      get
      {
        return this._speedX2Lev;
      }
      set
      {
        this._speedX2Lev = value;
      }
    }

    /// <summary>
    /// The key for tag 14 is (14&lt;&lt;3)|0 = 112. It still fits in one byte, as every key in this
    /// class does, because tags below 16 need only a single byte.
    /// </summary>
    [ProtoMember(14, IsRequired=true, Name="speedX4VipLev", DataFormat=DataFormat.TwosComplement)]
    public int speedX4VipLev
    {
      get
      {
        return this._speedX4VipLev;
      }
      set
      {
        this._speedX4VipLev = value;
      }
    }

    /// <summary>
    /// DataFormat.Default on a string gives a length-delimited field, with key (4&lt;&lt;3)|2 = 34,
    /// then the UTF-8 byte count, then the bytes.
    /// </summary>
    [ProtoMember(4, IsRequired=true, Name="soulGuardRefreshItem", DataFormat=DataFormat.Default)]
    public string soulGuardRefreshItem
    {
      get
      {
        return this._soulGuardRefreshItem;
      }
      set
      {
        this._soulGuardRefreshItem = value;
      }
    }

    /// <summary>
    /// The repeated message field has no IsRequired, so an empty list writes nothing. Each
    /// TalentSubitem is written as its own length-delimited entry with key 42. Callers fill the
    /// list through the getter, since there is no setter.
    /// </summary>
    [ProtoMember(5, Name="talentSubitems", DataFormat=DataFormat.Default)]
    public List<TalentSubitem> talentSubitems
    {
      get
      {
        return this._talentSubitems;
      }
    }

    [ProtoMember(6, IsRequired=true, Name="talentPointBasePrice", DataFormat=DataFormat.TwosComplement)]
    public int talentPointBasePrice
    {
      get
      {
        return this._talentPointBasePrice;
      }
      set
      {
        this._talentPointBasePrice = value;
      }
    }

    [ProtoMember(7, IsRequired=true, Name="talentPointPriceIncrement", DataFormat=DataFormat.TwosComplement)]
    public int talentPointPriceIncrement
    {
      get
      {
        return this._talentPointPriceIncrement;
      }
      set
      {
        this._talentPointPriceIncrement = value;
      }
    }

    /// <summary>
    /// The repeated int is not marked packed, so each element gets its own key byte (8&lt;&lt;3 =
    /// 64) and a varint. For example, [5, 10] is encoded as 64, 5, 64, 10, which is four bytes.
    /// </summary>
    [ProtoMember(8, Name="shapeEnableLev", DataFormat=DataFormat.TwosComplement)]
    public List<int> shapeEnableLev
    {
      get
      {
        return this._shapeEnableLev;
      }
    }

    [ProtoMember(9, IsRequired=true, Name="sweepVipLev", DataFormat=DataFormat.TwosComplement)]
    public int sweepVipLev
    {
      get
      {
        return this._sweepVipLev;
      }
      set
      {
        this._sweepVipLev = value;
      }
    }

    /// <summary>
    /// Encoded the same way as shapeEnableLev, with key 80 in front of each element. An empty list
    /// produces no bytes, and the result decodes back to an empty list.
    /// </summary>
    [ProtoMember(10, Name="resetBabelGold", DataFormat=DataFormat.TwosComplement)]
    public List<int> resetBabelGold
    {
      get
      {
        return this._resetBabelGold;
      }
    }

    [ProtoMember(12, IsRequired=true, Name="arenaRanklistCapacity", DataFormat=DataFormat.TwosComplement)]
    public int arenaRanklistCapacity
    {
      get
      {
        return this._arenaRanklistCapacity;
      }
      set
      {
        this._arenaRanklistCapacity = value;
      }
    }

    [ProtoMember(13, IsRequired=true, Name="formationResetGold", DataFormat=DataFormat.TwosComplement)]
    public int formationResetGold
    {
      get
      {
        return this._formationResetGold;
      }
      set
      {
        this._formationResetGold = value;
      }
    }

    /// <summary>
    /// Nested type, so its C# name is ParamsSync.TalentSubitem, but its contract name is just
    /// TalentSubitem. It has no list fields, so it needs no constructor.
    /// </summary>
    [Serializable, ProtoContract(Name="TalentSubitem")]
    public class TalentSubitem : IExtensible
    {
      private int _maxLevParam;
      private int _openLev;
      private IExtension extensionObject;

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }

      /// <summary>
      /// Tag 2 is declared before tag 1. Both fields are required varints, so a zero is still
      /// written.
      /// </summary>
      [ProtoMember(2, IsRequired=true, Name="maxLevParam", DataFormat=DataFormat.TwosComplement)]
      public int maxLevParam
      {
        get
        {
          return this._maxLevParam;
        }
        set
        {
          this._maxLevParam = value;
        }
      }

      [ProtoMember(1, IsRequired=true, Name="openLev", DataFormat=DataFormat.TwosComplement)]
      public int openLev
      {
        get
        {
          return this._openLev;
        }
        set
        {
          this._openLev = value;
        }
      }
    }
  }

  /// <summary>
  /// Pairs a required code of declared type ErrorCode (tag 1) with an optional list of strings (tag
  /// 2). The constructor only prepares that list for callers and for the deserializer.
  /// </summary>
  [ProtoContract(Name="Feedback"), Serializable]
  public class Feedback : IExtensible
  {
    private ErrorCode _code;
    private readonly List<string> _strList;
    private IExtension extensionObject;

    public Feedback()
    {
      this._strList = new List<string>();
    }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(1, IsRequired=true, Name="code", DataFormat=DataFormat.TwosComplement)]
    public ErrorCode code
    {
      get
      {
        return this._code;
      }
      set
      {
        this._code = value;
      }
    }

    /// <summary>
    /// Each string is written as a separate length-delimited entry with key 18. Order is kept, and
    /// duplicates are kept as separate entries.
    /// </summary>
    [ProtoMember(2, Name="strList", DataFormat=DataFormat.Default)]
    public List<string> strList
    {
      get
      {
        return this._strList;
      }
    }
  }

  /// <summary>
  /// Has no constructor because it holds no lists. The text field therefore starts out null until
  /// it is assigned or deserialized.
  /// </summary>
  [ProtoContract(Name="ScrollMsg"), Serializable]
  public class ScrollMsg : IExtensible
  {
    private bool _isFromGM;
    private string _text;
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    /// <summary>
    /// A bool with DataFormat.Default is written as a one-byte varint, 0 or 1. Because the field is
    /// required, false is still sent.
    /// </summary>
    [ProtoMember(1, IsRequired=true, Name="isFromGM", DataFormat=DataFormat.Default)]
    public bool isFromGM
    {
      get
      {
        return this._isFromGM;
      }
      set
      {
        this._isFromGM = value;
      }
    }

    [ProtoMember(2, IsRequired=true, Name="text", DataFormat=DataFormat.Default)]
    public string text
    {
      get
      {
        return this._text;
      }
      set
      {
        this._text = value;
      }
    }
  }

  /// <summary>
  /// Wraps a single repeated field of ItemInfo entries. Each entry is written as a length-delimited
  /// sub-message with key 10.
  /// </summary>
  [ProtoContract(Name="ItemSync"), Serializable]
  public class ItemSync : IExtensible
  {
    private readonly List<ItemInfo> _itemInfos;
    private IExtension extensionObject;

    public ItemSync()
    {
      this._itemInfos = new List<ItemInfo>();
    }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(1, Name="itemInfos", DataFormat=DataFormat.Default)]
    public List<ItemInfo> itemInfos
    {
      get
      {
        return this._itemInfos;
      }
    }

    /// <summary>
    /// Nested contract with two required ints. prototypeID is tag 1 and count is tag 2, even though
    /// count is declared first.
    /// </summary>
    [Serializable, ProtoContract(Name="ItemInfo")]
    public class ItemInfo : IExtensible
    {
      private int _count;
      private int _prototypeID;
      private IExtension extensionObject;

      IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      {
        return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
      }

      [ProtoMember(2, IsRequired=true, Name="count", DataFormat=DataFormat.TwosComplement)]
      public int count
      {
        get
        {
          return this._count;
        }
        set
        {
          this._count = value;
        }
      }

      [ProtoMember(1, IsRequired=true, Name="prototypeID", DataFormat=DataFormat.TwosComplement)]
      public int prototypeID
      {
        get
        {
          return this._prototypeID;
        }
        set
        {
          this._prototypeID = value;
        }
      }
    }
  }

  /// <summary>
  /// A message with one required varint field, tag 1. Its layout matches ItemUseReply exactly, so
  /// the two are told apart only by which contract type the reader chooses.
  /// </summary>
  [ProtoContract(Name="ItemRemove"), Serializable]
  public class ItemRemove : IExtensible
  {
    private int _prototypeID;
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(1, IsRequired=true, Name="prototypeID", DataFormat=DataFormat.TwosComplement)]
    public int prototypeID
    {
      get
      {
        return this._prototypeID;
      }
      set
      {
        this._prototypeID = value;
      }
    }
  }

  /// <summary>
  /// Has the same single tag-1 int field as ItemRemove. Bytes written by one can be read as the
  /// other.
  /// </summary>
  [Serializable, ProtoContract(Name="ItemUseReply")]
  public class ItemUseReply : IExtensible
  {
    private int _prototypeID;
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(1, IsRequired=true, Name="prototypeID", DataFormat=DataFormat.TwosComplement)]
    public int prototypeID
    {
      get
      {
        return this._prototypeID;
      }
      set
      {
        this._prototypeID = value;
      }
    }
  }

  /// <summary>
  /// Holds only a repeated DropsInfo field at tag 1. An empty list encodes to zero bytes.
  /// </summary>
  [ProtoContract(Name="ItemOpenReply"), Serializable]
  public class ItemOpenReply : IExtensible
  {
    private readonly List<DropsInfo> _dropsList;
    private IExtension extensionObject;

    public ItemOpenReply()
    {
      this._dropsList = new List<DropsInfo>();
    }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(1, Name="dropsList", DataFormat=DataFormat.Default)]
    public List<DropsInfo> dropsList
    {
      get
      {
        return this._dropsList;
      }
    }
  }

  /// <summary>
  /// charInstanceID is a long. TwosComplement on a long gives an int64 varint of up to ten bytes.
  /// The level that follows is a 32-bit int.
  /// </summary>
  [Serializable, ProtoContract(Name="ItemMakeCharLevelUp")]
  public class ItemMakeCharLevelUp : IExtensible
  {
    private long _charInstanceID;
    private int _level;
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    /// <summary>
    /// The same charInstanceID tag number and long type appear again in EquipToCharReply (tag 2)
    /// and EquipLevelUpAllReply (tag 1). Each message numbers its own fields.
    /// </summary>
    [ProtoMember(1, IsRequired=true, Name="charInstanceID", DataFormat=DataFormat.TwosComplement)]
    public long charInstanceID
    {
      get
      {
        return this._charInstanceID;
      }
      set
      {
        this._charInstanceID = value;
      }
    }

    [ProtoMember(2, IsRequired=true, Name="level", DataFormat=DataFormat.TwosComplement)]
    public int level
    {
      get
      {
        return this._level;
      }
      set
      {
        this._level = value;
      }
    }
  }

  /// <summary>
  /// Same shape as ItemSync: one repeated message field at tag 1, with the list created in the
  /// constructor.
  /// </summary>
  [Serializable, ProtoContract(Name="EquipSync")]
  public class EquipSync : IExtensible
  {
    private readonly List<EquipInfo> _equipInfos;
    private IExtension extensionObject;

    public EquipSync()
    {
      this._equipInfos = new List<EquipInfo>();
    }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(1, Name="equipInfos", DataFormat=DataFormat.Default)]
    public List<EquipInfo> equipInfos
    {
      get
      {
        return this._equipInfos;
      }
    }
  }

  /// <summary>
  /// A single required int instanceID at tag 1. Here the instance ID is an int, while character IDs
  /// in this file are longs.
  /// </summary>
  [ProtoContract(Name="EquipRemove"), Serializable]
  public class EquipRemove : IExtensible
  {
    private int _instanceID;
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(1, IsRequired=true, Name="instanceID", DataFormat=DataFormat.TwosComplement)]
    public int instanceID
    {
      get
      {
        return this._instanceID;
      }
      set
      {
        this._instanceID = value;
      }
    }
  }

  /// <summary>
  /// Two required fields of different widths: an int equipment ID at tag 1 and a long character ID
  /// at tag 2.
  /// </summary>
  [ProtoContract(Name="EquipToCharReply"), Serializable]
  public class EquipToCharReply : IExtensible
  {
    private int _equipInstanceID;
    private long _charInstanceID;
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(1, IsRequired=true, Name="equipInstanceID", DataFormat=DataFormat.TwosComplement)]
    public int equipInstanceID
    {
      get
      {
        return this._equipInstanceID;
      }
      set
      {
        this._equipInstanceID = value;
      }
    }

    [ProtoMember(2, IsRequired=true, Name="charInstanceID", DataFormat=DataFormat.TwosComplement)]
    public long charInstanceID
    {
      get
      {
        return this._charInstanceID;
      }
      set
      {
        this._charInstanceID = value;
      }
    }
  }

  /// <summary>
  /// One required int at tag 1, the same layout as EquipRemove and EquipEvolveReply.
  /// </summary>
  [ProtoContract(Name="EquipUnequipReply"), Serializable]
  public class EquipUnequipReply : IExtensible
  {
    private int _equipInstanceID;
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(1, IsRequired=true, Name="equipInstanceID", DataFormat=DataFormat.TwosComplement)]
    public int equipInstanceID
    {
      get
      {
        return this._equipInstanceID;
      }
      set
      {
        this._equipInstanceID = value;
      }
    }
  }

  /// <summary>
  /// Required instanceID (tag 1) and level (tag 2), both int varints written even when they are
  /// zero.
  /// </summary>
  [Serializable, ProtoContract(Name="EquipLevelUpReply")]
  public class EquipLevelUpReply : IExtensible
  {
    private int _instanceID;
    private int _level;
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(1, IsRequired=true, Name="instanceID", DataFormat=DataFormat.TwosComplement)]
    public int instanceID
    {
      get
      {
        return this._instanceID;
      }
      set
      {
        this._instanceID = value;
      }
    }

    [ProtoMember(2, IsRequired=true, Name="level", DataFormat=DataFormat.TwosComplement)]
    public int level
    {
      get
      {
        return this._level;
      }
      set
      {
        this._level = value;
      }
    }
  }

  /// <summary>
  /// One required int at tag 1. On the wire it cannot be told apart from EquipUnequipReply or
  /// EquipRemove.
  /// </summary>
  [Serializable, ProtoContract(Name="EquipEvolveReply")]
  public class EquipEvolveReply : IExtensible
  {
    private int _instanceID;
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(1, IsRequired=true, Name="instanceID", DataFormat=DataFormat.TwosComplement)]
    public int instanceID
    {
      get
      {
        return this._instanceID;
      }
      set
      {
        this._instanceID = value;
      }
    }
  }

  /// <summary>
  /// Ten required int fields, tags 1 to 10. They are declared in name order, which differs from tag
  /// order: for example, evasionLev is declared second but is tag 10. Every field is written even
  /// when it is zero. With ten fields and one-byte keys, an all-zero message is twenty bytes.
  /// </summary>
  [Serializable, ProtoContract(Name="EquipQueryEvolveInfoReply")]
  public class EquipQueryEvolveInfoReply : IExtensible
  {
    private int _equipInstanceID;
    private int _evasionLev;
    private int _healPower;
    private int _hitLev;
    private int _level;
    private int _magicAtk;
    private int _magicDef;
    private int _maxHp;
    private int _physAtk;
    private int _physDef;
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(1, IsRequired=true, Name="equipInstanceID", DataFormat=DataFormat.TwosComplement)]
    public int equipInstanceID
    {
      get
      {
        return this._equipInstanceID;
      }
      set
      {
        this._equipInstanceID = value;
      }
    }

    /// <summary>
    /// Tag 10 gives key (10&lt;&lt;3)|0 = 80.
    /// </summary>
    [ProtoMember(10, IsRequired=true, Name="evasionLev", DataFormat=DataFormat.TwosComplement)]
    public int evasionLev
    {
      get
      {
        return this._evasionLev;
      }
      set
      {
        this._evasionLev = value;
      }
    }

    [ProtoMember(7, IsRequired=true, Name="healPower", DataFormat=DataFormat.TwosComplement)]
    public int healPower
    {
      get
      {
        return this._healPower;
      }
      set
      {
        this._healPower = value;
      }
    }

    [ProtoMember(9, IsRequired=true, Name="hitLev", DataFormat=DataFormat.TwosComplement)]
    public int hitLev
    {
      get
      {
        return this._hitLev;
      }
      set
      {
        this._hitLev = value;
      }
    }

    [ProtoMember(2, IsRequired=true, Name="level", DataFormat=DataFormat.TwosComplement)]
    public int level
    {
      get
      {
        return this._level;
      }
      set
      {
        this._level = value;
      }
    }

    [ProtoMember(5, IsRequired=true, Name="magicAtk", DataFormat=DataFormat.TwosComplement)]
    public int magicAtk
    {
      get
      {
        return this._magicAtk;
      }
      set
      {
        this._magicAtk = value;
      }
    }

    [ProtoMember(6, IsRequired=true, Name="magicDef", DataFormat=DataFormat.TwosComplement)]
    public int magicDef
    {
      get
      {
        return this._magicDef;
      }
      set
      {
        this._magicDef = value;
      }
    }

    [ProtoMember(8, IsRequired=true, Name="maxHp", DataFormat=DataFormat.TwosComplement)]
    public int maxHp
    {
      get
      {
        return this._maxHp;
      }
      set
      {
        this._maxHp = value;
      }
    }

    [ProtoMember(3, IsRequired=true, Name="physAtk", DataFormat=DataFormat.TwosComplement)]
    public int physAtk
    {
      get
      {
        return this._physAtk;
      }
      set
      {
        this._physAtk = value;
      }
    }

    [ProtoMember(4, IsRequired=true, Name="physDef", DataFormat=DataFormat.TwosComplement)]
    public int physDef
    {
      get
      {
        return this._physDef;
      }
      set
      {
        this._physDef = value;
      }
    }
  }

  /// <summary>
  /// Mixes five required ints (tags 1 to 5) with an optional repeated DropsInfo field at tag 6. The
  /// list is declared between tags 3 and 4 in the source, which does not change the encoding.
  /// </summary>
  [Serializable, ProtoContract(Name="BreakInfo")]
  public class BreakInfo : IExtensible
  {
    private int _equipPrototypeID;
    private int _equipLevel;
    private int _moneyCount;
    private int _stonePrototypeID;
    private int _stoneCount;
    private IExtension extensionObject;
    /// <summary>
    /// Declared after extensionObject but still readonly and set in the constructor, like the other
    /// list fields.
    /// </summary>
    private readonly List<DropsInfo> _dropsList;

    public BreakInfo()
    {
      this._dropsList = new List<DropsInfo>();
    }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(1, IsRequired=true, Name="equipPrototypeID", DataFormat=DataFormat.TwosComplement)]
    public int equipPrototypeID
    {
      get
      {
        return this._equipPrototypeID;
      }
      set
      {
        this._equipPrototypeID = value;
      }
    }

    [ProtoMember(2, IsRequired=true, Name="equipLevel", DataFormat=DataFormat.TwosComplement)]
    public int equipLevel
    {
      get
      {
        return this._equipLevel;
      }
      set
      {
        this._equipLevel = value;
      }
    }

    [ProtoMember(3, IsRequired=true, Name="moneyCount", DataFormat=DataFormat.TwosComplement)]
    public int moneyCount
    {
      get
      {
        return this._moneyCount;
      }
      set
      {
        this._moneyCount = value;
      }
    }

    /// <summary>
    /// Tag 6 length-delimited gives key (6&lt;&lt;3)|2 = 50 before each DropsInfo entry.
    /// </summary>
    [ProtoMember(6, Name="dropsList", DataFormat=DataFormat.Default)]
    public List<DropsInfo> dropsList
    {
      get
      {
        return this._dropsList;
      }
    }

    [ProtoMember(4, IsRequired=true, Name="stonePrototypeID", DataFormat=DataFormat.TwosComplement)]
    public int stonePrototypeID
    {
      get
      {
        return this._stonePrototypeID;
      }
      set
      {
        this._stonePrototypeID = value;
      }
    }

    [ProtoMember(5, IsRequired=true, Name="stoneCount", DataFormat=DataFormat.TwosComplement)]
    public int stoneCount
    {
      get
      {
        return this._stoneCount;
      }
      set
      {
        this._stoneCount = value;
      }
    }
  }

  /// <summary>
  /// A list of BreakInfo sub-messages. Each entry carries its own nested dropsList, so one reply
  /// can hold several drop lists.
  /// </summary>
  [Serializable, ProtoContract(Name="EquipBreakReply")]
  public class EquipBreakReply : IExtensible
  {
    private readonly List<BreakInfo> _breakList;
    private IExtension extensionObject;

    public EquipBreakReply()
    {
      this._breakList = new List<BreakInfo>();
    }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(1, Name="breakList", DataFormat=DataFormat.Default)]
    public List<BreakInfo> breakList
    {
      get
      {
        return this._breakList;
      }
    }
  }

  /// <summary>
  /// A required long character ID at tag 1 plus an unpacked repeated int at tag 2, where each
  /// element is preceded by key 16.
  /// </summary>
  [ProtoContract(Name="EquipLevelUpAllReply"), Serializable]
  public class EquipLevelUpAllReply : IExtensible
  {
    private long _charInstanceID;
    private readonly List<int> _parts;
    private IExtension extensionObject;

    public EquipLevelUpAllReply()
    {
      this._parts = new List<int>();
    }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(1, IsRequired=true, Name="charInstanceID", DataFormat=DataFormat.TwosComplement)]
    public long charInstanceID
    {
      get
      {
        return this._charInstanceID;
      }
      set
      {
        this._charInstanceID = value;
      }
    }

    [ProtoMember(2, Name="parts", DataFormat=DataFormat.TwosComplement)]
    public List<int> parts
    {
      get
      {
        return this._parts;
      }
    }
  }

  /// <summary>
  /// Two lists share the element type DropsInfo and are told apart only by their tags, 3 and 4.
  /// Swapping the tag numbers would swap the lists when decoded.
  /// </summary>
  [ProtoContract(Name="LoginRewardReply"), Serializable]
  public class LoginRewardReply : IExtensible
  {
    private int _loginCount;
    private int _dropPrototypeID;
    private readonly List<DropsInfo> _randomRewardList;
    private readonly List<DropsInfo> _maxRewardList;
    private IExtension extensionObject;

    /// <summary>
    /// Both lists are created here because neither has a setter.
    /// </summary>
    public LoginRewardReply()
    {
      this._randomRewardList = new List<DropsInfo>();
      this._maxRewardList = new List<DropsInfo>();
    }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    /// <summary>
    /// Tag 2 is declared before tag 1, loginCount. Declaration order has no effect on encoding.
    /// </summary>
    [ProtoMember(2, IsRequired=true, Name="dropPrototypeID", DataFormat=DataFormat.TwosComplement)]
    public int dropPrototypeID
    {
      get
      {
        return this._dropPrototypeID;
      }
      set
      {
        this._dropPrototypeID = value;
      }
    }

    [ProtoMember(1, IsRequired=true, Name="loginCount", DataFormat=DataFormat.TwosComplement)]
    public int loginCount
    {
      get
      {
        return this._loginCount;
      }
      set
      {
        this._loginCount = value;
      }
    }

    [ProtoMember(4, Name="maxRewardList", DataFormat=DataFormat.Default)]
    public List<DropsInfo> maxRewardList
    {
      get
      {
        return this._maxRewardList;
      }
    }

    [ProtoMember(3, Name="randomRewardList", DataFormat=DataFormat.Default)]
    public List<DropsInfo> randomRewardList
    {
      get
      {
        return this._randomRewardList;
      }
    }
  }

  /// <summary>
  /// Holds one repeated ArenaPlayer field at tag 1, created empty in the constructor.
  /// </summary>
  [ProtoContract(Name="ArenaSearchReply"), Serializable]
  public class ArenaSearchReply : IExtensible
  {
    private readonly List<ArenaPlayer> _players;
    private IExtension extensionObject;

    public ArenaSearchReply()
    {
      this._players = new List<ArenaPlayer>();
    }

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(1, Name="players", DataFormat=DataFormat.Default)]
    public List<ArenaPlayer> players
    {
      get
      {
        return this._players;
      }
    }
  }

  /// <summary>
  /// Has one required sub-message, replay at tag 1, and five required ints at tags 2 to 6. The int
  /// fields are declared in name order, not tag order. There is no constructor, so _replay starts
  /// out null.
  /// </summary>
  [ProtoContract(Name="ArenaFightReply"), Serializable]
  public class ArenaFightReply : IExtensible
  {
    private int _honor;
    private int _newRank;
    private int _oldRank;
    private BattleReplay _replay;
    private int _score;
    private int _star;
    private IExtension extensionObject;

    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
    {
      return Extensible.GetExtensionObject(ref this.extensionObject, createIfMissing);
    }

    [ProtoMember(6, IsRequired=true, Name="honor", DataFormat=DataFormat.TwosComplement)]
    public int honor
    {
      get
      {
        return this._honor;
      }
      set
      {
        this._honor = value;
      }
    }

    /// <summary>
    /// newRank is tag 5 and oldRank is tag 4. Both are plain int varints, so a negative rank would
    /// take ten bytes on the wire.
    /// </summary>
    [ProtoMember(5, IsRequired=true, Name="newRank", DataFormat=DataFormat.TwosComplement)]
    public int newRank
    {
      get
      {
        return this._newRank;
      }
      set
      {
        this._newRank = value;
      }
    }

    [ProtoMember(4, IsRequired=true, Name="oldRank", DataFormat=DataFormat.TwosComplement)]
    public int oldRank
    {
      get
      {
        return this._oldRank;
      }
      set
      {
        this._oldRank = value;
      }
    }

    /// <summary>
    /// DataFormat.Default on a message type writes replay as a length-delimited sub-message with
    /// key (1&lt;&lt;3)|2 = 10.
    /// </summary>
    [ProtoMember(1, IsRequired=true, Name="replay", DataFormat=DataFormat.Default)]
    public BattleReplay replay
    {
      get
      {
        return this._replay;
      }
      set
      {
        this._replay = value;
      }
    }

    [ProtoMember(3, IsRequired=true, Name="score", DataFormat=DataFormat.TwosComplement)]
    public int score
    {
      get
      {
        return this._score;
      }
      set
      {
        this._score = value;
      }
    }

    [ProtoMember(2, IsRequired=true, Name="star", DataFormat=DataFormat.TwosComplement)]
    public int star
    {
      get
      {
        return this._star;
      }
      set
      {
        this._star = value;
      }
    }
  }
}
