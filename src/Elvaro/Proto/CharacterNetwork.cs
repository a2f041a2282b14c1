// Generated-style protobuf-net messages: character requests.
namespace Elvaro.Proto
{
  /// <summary>
  /// CHARACTER_QUERY_EVOLVE; answered by CHARACTER_QUERY_EVOLVE_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CharacterQueryEvolve")]
  public partial class CharacterQueryEvolve : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net creates the instance here and then sets charInstanceID from tag 1.
    /// </summary>
    public CharacterQueryEvolve() {}
    
    /// <summary>
    /// The instance id is a long. Protobuf sign-extends int32 varints to 64 bits, so a value that
    /// fits in an int encodes to the same bytes as it would in an int field.
    /// </summary>
    private long _charInstanceID;
    /// <summary>
    /// Tag 1 is written even when 0. An id of 5 gives 08 05.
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
  /// CHARACTER_EVOLVE; answered by CHARACTER_EVOLVE_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CharacterEvolve")]
  public partial class CharacterEvolve : global::ProtoBuf.IExtensible
  {
    public CharacterEvolve() {}
    
    /// <summary>
    /// This has the same field as CharacterQueryEvolve: a long varint under tag 1.
    /// </summary>
    private long _charInstanceID;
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
  /// VIEW_OTHER_DETAIL: one character of another player; answered by VIEW_OTHER_DETAIL_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ViewOtherDetail")]
  public partial class ViewOtherDetail : global::ProtoBuf.IExtensible
  {
    public ViewOtherDetail() {}
    
    /// <summary>
    /// The first of two required ints, stored as given.
    /// </summary>
    private int _mcID;
    /// <summary>
    /// Tag 1, key byte 0x08, is written even when 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mcID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int mcID
    {
      get { return _mcID; }
      set { _mcID = value; }
    }
    /// <summary>
    /// The second field, also taken as given.
    /// </summary>
    private int _charProtoID;
    /// <summary>
    /// Tag 2 uses key byte 0x10. Both fields are written on every request, each as its own varint
    /// after its key.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"charProtoID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int charProtoID
    {
      get { return _charProtoID; }
      set { _charProtoID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
