/*
 * Wraps a single required int result at tag 1, plus storage for fields the serializer does not
 * recognise.
 */
using System;
using ProtoBuf;

namespace Elvaro.Proto
{
    [Serializable, ProtoContract(Name=@"BabelResetResult")]
    public partial class BabelResetResult : IExtensible
    {
        private int _result;

        /// <summary>
        /// Always written: a result of 0 encodes as the bytes 0x08 0x00 instead of being omitted.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = DataFormat.TwosComplement)]
        public int result
        {
            get { return _result; }
            set { _result = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
