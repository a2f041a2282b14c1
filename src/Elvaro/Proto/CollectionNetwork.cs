// Generated-style protobuf-net messages: collection (handbook) messages.
namespace Elvaro.Proto
{
  /// <summary>
  /// COLLECTION_SYNC: the hero and equipment prototype ids collected.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CollectionSync")]
  public partial class CollectionSync : global::ProtoBuf.IExtensible
  {
    public CollectionSync() {}
    
    /// <summary>
    /// The list is created with the object and cannot be replaced. protobuf-net adds each incoming
    /// id to it, so deserializing into an instance that already holds ids appends to the list
    /// rather than clearing it.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _heroes = new global::System.Collections.Generic.List<int>();
    /// <summary>
    /// The field is neither required nor packed. Each id is written as its own tag-1 varint entry,
    /// and an empty list writes nothing.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"heroes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> heroes
    {
      // This is a getter only, so callers change the contents through the list itself.
      get { return _heroes; }
    }
    private readonly global::System.Collections.Generic.List<int> _equips = new global::System.Collections.Generic.List<int>();
    /// <summary>
    /// equips follows the same rules under tag 2. For example, ids 3 and 300 give 10 03 10 AC 02.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, Name=@"equips", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> equips
    {
      get { return _equips; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// COLLECTION_UPDATE: one more prototype id of the given type.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CollectionUpdate")]
  public partial class CollectionUpdate : global::ProtoBuf.IExtensible
  {
    public CollectionUpdate() {}
    
    /// <summary>
    /// Stored as given; nothing maps or checks it here.
    /// </summary>
    private int _type;
    /// <summary>
    /// Tag 1 is a varint written even when 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    private int _prototypeID;
    /// <summary>
    /// Tag 2, key 0x10. Both ints appear in every encoded update.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int prototypeID
    {
      get { return _prototypeID; }
      set { _prototypeID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
