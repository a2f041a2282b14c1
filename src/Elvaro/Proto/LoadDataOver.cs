/*
 * Defines a protobuf-net message with no fields. Serializing it yields an empty body unless
 * unknown fields were captured into extensionObject on an earlier read.
 */
using System;
using ProtoBuf;
				
namespace Elvaro.Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LoadDataOver")]
  public partial class LoadDataOver : global::ProtoBuf.IExtensible
  {
    public LoadDataOver() {}

    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
