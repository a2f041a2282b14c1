/*
 * Declares no fields of its own, so an instance with no kept extension data serializes to zero
 * bytes.
 */
using System;
using ProtoBuf;

namespace Elvaro.Proto
{
    [Serializable, ProtoContract(Name=@"HeartbeatAck")]
    public partial class HeartbeatAck : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
