/*
 * Carries a required 64-bit serverTicks value and an integer zone as a protobuf-net message, and
 * does no conversion of either value.
 */
using System;
using ProtoBuf;
				
namespace Elvaro.Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ServerTime")]
  public partial class ServerTime : global::ProtoBuf.IExtensible
  {
    public ServerTime() {}
    
    /// <summary>
    /// Both fields use TwosComplement varints. A small tick count is short on the wire, but a
    /// negative zone such as -5 takes ten bytes.
    /// </summary>
    private long _serverTicks;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"serverTicks", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long serverTicks
    {
      get { return _serverTicks; }
      set { _serverTicks = value; }
    }
    private int _zone;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"zone", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int zone
    {
      get { return _zone; }
      set { _zone = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
