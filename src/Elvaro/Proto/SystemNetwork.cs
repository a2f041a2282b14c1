// Generated-style protobuf-net messages: connection and GM messages.
namespace Elvaro.Proto
{
  /// <summary>
  /// HEARTBEAT_REQ; no fields, answered by HEARTBEAT_ACK.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"HeartbeatReq")]
  public partial class HeartbeatReq : global::ProtoBuf.IExtensible
  {
    public HeartbeatReq() {}
    
    /// <summary>
    /// Holds fields read from the wire that this contract does not declare, so protobuf-net can
    /// write them back out unchanged; it stays null until such a field arrives.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// GM_CMD: a GM command split into words.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GMCmd")]
  public partial class GMCmd : global::ProtoBuf.IExtensible
  {
    public GMCmd() {}
    
    /// <summary>
    /// Created once and read-only: the deserializer appends each repeated field 1 to this list in
    /// wire order, and senders fill it the same way. An empty list puts nothing on the wire.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _params = new global::System.Collections.Generic.List<string>();
    /// <summary>
    /// The @ prefix is needed because params is a C# keyword; Name keeps the wire name params.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"params", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> @params
    {
      get { return _params; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
