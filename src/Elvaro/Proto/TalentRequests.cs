// Generated-style protobuf-net messages: talent requests (the replies are in TalentNetwork.cs).
namespace Elvaro.Proto
{
  /// <summary>
  /// TALENT_BUY_POINT; no fields.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TalentBuyPoint")]
  public partial class TalentBuyPoint : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// With no members, the encoded message is empty: zero bytes.
    /// </summary>
    public TalentBuyPoint() {}
    
    /// <summary>
    /// Filled only when an undeclared field arrives on decode; GetExtensionObject with
    /// createIfMissing false returns it without allocating.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// TALENT_LEVEL_UP; answered by TALENT_LEVEL_UP_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"TalentLevelUp")]
  public partial class TalentLevelUp : global::ProtoBuf.IExtensible
  {
    public TalentLevelUp() {}
    
    private long _charInstanceID;
    /// <summary>
    /// IsRequired makes protobuf-net write the field even at 0. TwosComplement encodes it as a
    /// plain varint after tag byte 0x08, so a negative id takes ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"charInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long charInstanceID
    {
      get { return _charInstanceID; }
      set { _charInstanceID = value; }
    }
    private int _talentSubitemIndex;
    /// <summary>
    /// Also always written: index 0 encodes as the two bytes 0x10 0x00 (field 2, varint). A
    /// negative int32 is sign-extended to ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"talentSubitemIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int talentSubitemIndex
    {
      get { return _talentSubitemIndex; }
      set { _talentSubitemIndex = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
