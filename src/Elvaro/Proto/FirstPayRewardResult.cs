/*
 * Declares no fields of its own, so its only state is the extension store; it encodes to zero
 * bytes unless unknown fields were kept.
 */
using System;
using ProtoBuf;

namespace Elvaro.Proto
{
    [Serializable, ProtoContract(Name=@"FirstPayRewardResult")]
    public partial class FirstPayRewardResult : IExtensible
    {
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
