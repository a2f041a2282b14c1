// Generated-style protobuf-net messages: item requests.
namespace Elvaro.Proto
{
  /// <summary>
  /// ITEM_USE; charInstanceID only for items used on a character (exp items).
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ItemUse")]
  public partial class ItemUse : global::ProtoBuf.IExtensible
  {
    public ItemUse() {}
    
    private int _prototypeID;
    /// <summary>
    /// Tag 1, required, so it is always present even when 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int prototypeID
    {
      get { return _prototypeID; }
      set { _prototypeID = value; }
    }
    /// <summary>
    /// Starts at 0, which is the same value DefaultValue names below.
    /// </summary>
    private long _charInstanceID = default(long);
    /// <summary>
    /// Optional tag 2. Together with DefaultValue 0, protobuf-net skips the field when it is 0. So
    /// charInstanceID 0 sends no bytes, while 42 adds 10 2A, and a receiver reads both a missing
    /// field and an explicit 0 as 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"charInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(long))]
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
  /// ITEM_BATCH_USE: several exp items on one character.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ItemBatchUse")]
  public partial class ItemBatchUse : global::ProtoBuf.IExtensible
  {
    public ItemBatchUse() {}
    
    /// <summary>
    /// Filled in place on read, so repeated ids stay as separate entries in order. An empty list
    /// writes no bytes.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _prototypeIDs = new global::System.Collections.Generic.List<int>();
    /// <summary>
    /// Not packed, so each id has its own key byte. Sending 1001 twice encodes as 08 E9 07 08 E9
    /// 07.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"prototypeIDs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> prototypeIDs
    {
      get { return _prototypeIDs; }
    }
    private long _charInstanceID;
    /// <summary>
    /// Unlike in ItemUse, this field is required, so 0 is still written as 10 00.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"charInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long charInstanceID
    {
      get { return _charInstanceID; }
      set { _charInstanceID = value; }
    }
    /// <summary>
    /// Store for fields with tags this class does not declare, preserved across a round trip.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
