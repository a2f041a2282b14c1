// Generated-style protobuf-net messages: shape requests (the replies are in ShapeNetwork.cs).
namespace Elvaro.Proto
{
  /// <summary>
  /// SHAPE_ACTIVE; answered by SHAPE_ACTIVE_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ShapeActive")]
  public partial class ShapeActive : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net uses this constructor to create the request before filling index.
    /// </summary>
    public ShapeActive() {}
    
    private int _index;
    /// <summary>
    /// index is required, so index 0 is still sent as 08 00 rather than as an empty payload.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int index
    {
      get { return _index; }
      set { _index = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// SHAPE_CHANGE; answered by SHAPE_CHANGE_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ShapeChange")]
  public partial class ShapeChange : global::ProtoBuf.IExtensible
  {
    public ShapeChange() {}
    
    private int _index;
    /// <summary>
    /// ShapeChange has the same single-field layout as ShapeActive, so equal indexes give identical
    /// bytes. Only field number 1 ties the value to the other side.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int index
    {
      get { return _index; }
      set { _index = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
