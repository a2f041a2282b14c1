// Generated-style protobuf-net messages: gacha and hero soul requests (the replies are in GachaNetwork.cs).
namespace Elvaro.Proto
{
  /// <summary>
  /// GACHA_REQUEST (gachaType 0 copper, 1 silver, 2 gold); answered by GACHA_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GachaRequest")]
  public partial class GachaRequest : global::ProtoBuf.IExtensible
  {
    public GachaRequest() {}
    
    /// <summary>
    /// Backing field for gachaType; an unset request carries 0.
    /// </summary>
    private int _gachaType;
    /// <summary>
    /// Tag 1 as a varint, so gachaType 2 is written as 08 02. No range check is made, so values
    /// outside those the summary lists are sent unchanged.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"gachaType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int gachaType
    {
      get { return _gachaType; }
      set { _gachaType = value; }
    }
    /// <summary>
    /// Keeps fields with tags this class does not declare, so they survive a read-then-write round
    /// trip.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// With createIfMissing false, returns the stored extension, or null when none was read.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// HERO_SOUL_RECRUIT_REQUEST; answered by HERO_SOUL_RECRUIT_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HeroSoulRecruitRequest")]
  public partial class HeroSoulRecruitRequest : global::ProtoBuf.IExtensible
  {
    public HeroSoulRecruitRequest() {}
    
    private int _prototypeID;
    /// <summary>
    /// Required tag-1 int. prototypeID 0 is still written explicitly.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int prototypeID
    {
      get { return _prototypeID; }
      set { _prototypeID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// HERO_SOUL_SPLIT_REQUEST; answered by HERO_SOUL_SPLIT_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HeroSoulSplitRequest")]
  public partial class HeroSoulSplitRequest : global::ProtoBuf.IExtensible
  {
    public HeroSoulSplitRequest() {}
    
    private long _charInstanceID;
    /// <summary>
    /// A long varint under tag 1 (key 0x08); the value must stay long, as a narrower type would cut
    /// off ids above int range.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"charInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long charInstanceID
    {
      get { return _charInstanceID; }
      set { _charInstanceID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// HERO_SOUL_IMPROVE: the souls spent on one soul-guard slot; answered by HERO_SOUL_GUARD_IMPROVE_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HeroSoulImprove")]
  public partial class HeroSoulImprove : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Parameterless constructor that protobuf-net calls before reading fields.
    /// </summary>
    public HeroSoulImprove() {}
    
    private long _charInstanceID;
    /// <summary>
    /// Tag 1, a long varint, naming the character whose slot is changed.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"charInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long charInstanceID
    {
      get { return _charInstanceID; }
      set { _charInstanceID = value; }
    }
    private int _soulGuardPos;
    /// <summary>
    /// Tag 2 (key 0x10). No bounds check is made, so any int slot index is sent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"soulGuardPos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int soulGuardPos
    {
      get { return _soulGuardPos; }
      set { _soulGuardPos = value; }
    }
    /// <summary>
    /// Filled in place during deserialization, one SoulInfo appended per element. An empty list
    /// writes nothing, so the message then carries only tags 1 and 2.
    /// </summary>
    private readonly global::System.Collections.Generic.List<HeroSoulImprove.SoulInfo> _soulInfos = new global::System.Collections.Generic.List<HeroSoulImprove.SoulInfo>();
    /// <summary>
    /// Tag 3, with each element length-delimited under key byte 0x1A. Two entries with the same
    /// prototypeID stay as two separate elements and are not merged.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, Name=@"soulInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<HeroSoulImprove.SoulInfo> soulInfos
    {
      get { return _soulInfos; }
    }
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SoulInfo")]
    public partial class SoulInfo : global::ProtoBuf.IExtensible
    {
      public SoulInfo() {}
      
      private int _count;
      /// <summary>
      /// count is tag 1 inside the element. Nothing here rejects 0 or negative counts.
      /// </summary>
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int count
      {
        get { return _count; }
        set { _count = value; }
      }
      private int _prototypeID;
      /// <summary>
      /// Tag 2 inside SoulInfo, numbered independently of the outer message's tag 2.
      /// </summary>
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int prototypeID
      {
        get { return _prototypeID; }
        set { _prototypeID = value; }
      }
      /// <summary>
      /// SoulInfo's own unknown-field store, separate from the outer message's.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// The outer message's store for unknown tags; nested elements keep theirs apart.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// HERO_SOUL_REFRESH_GUARD; answered by HERO_SOUL_GUARD_REFRESH_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HeroSoulRefreshGuard")]
  public partial class HeroSoulRefreshGuard : global::ProtoBuf.IExtensible
  {
    public HeroSoulRefreshGuard() {}
    
    private long _charInstanceID;
    /// <summary>
    /// Tag 1 as a long varint. This layout (tag 1 long, tag 2 int) matches HeroSoulImprove without
    /// its list, so only the message type decides the meaning.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"charInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long charInstanceID
    {
      get { return _charInstanceID; }
      set { _charInstanceID = value; }
    }
    private int _soulGuardPos;
    /// <summary>
    /// Tag 2, a required int slot index; 0 is written explicitly.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"soulGuardPos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int soulGuardPos
    {
      get { return _soulGuardPos; }
      set { _soulGuardPos = value; }
    }
    /// <summary>
    /// Keeps fields with tags this class does not declare, so they survive a round trip.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
