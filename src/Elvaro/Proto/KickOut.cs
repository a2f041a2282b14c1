/*
 * Carries a single required Cause enum value as a protobuf-net message.
 */
using System;
using ProtoBuf;
				
namespace Elvaro.Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"KickOut")]
  public partial class KickOut : global::ProtoBuf.IExtensible
  {
    public KickOut() {}
    
    /// <summary>
    /// A new KickOut holds SAME_USER because that member has the value 0. The field is required, so
    /// that value is written even if it was never set.
    /// </summary>
    private Elvaro.Proto.KickOut.Cause _cause;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"cause", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public Elvaro.Proto.KickOut.Cause cause
    {
      get { return _cause; }
      set { _cause = value; }
    }

    [global::ProtoBuf.ProtoContract(Name=@"Cause")]
    public enum Cause
    {
      /// <summary>
      /// The Value numbers, not the names or their order, are what goes on the wire.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"SAME_USER", Value=0)]
      SAME_USER = 0,
      [global::ProtoBuf.ProtoEnum(Name=@"GM_FORCE", Value=1)]
      GM_FORCE = 1,
      [global::ProtoBuf.ProtoEnum(Name=@"SERVER_CLOSE", Value=2)]
      SERVER_CLOSE = 2
    }

    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
