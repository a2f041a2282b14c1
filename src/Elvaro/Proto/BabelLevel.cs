/*
 * Protobuf message of two required int32 fields, curLevel and status, mapped to fields 1 and 2.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Elvaro.Proto
{
#region Messages
    [Serializable, ProtoContract(Name=@"BabelLevel")]
    public partial class BabelLevel : IExtensible
    {
        private int _curLevel;
        private int _status;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"curLevel", DataFormat = DataFormat.TwosComplement)]
        public int curLevel
        {
            get { return _curLevel; }
            set { _curLevel = value; }
        }
        /// <summary>
        /// status is a bare int with no enum on this contract, so any value read from the wire is
        /// accepted as is; TwosComplement encodes a negative value as a ten-byte varint.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name=@"status", DataFormat = DataFormat.TwosComplement)]
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
#endregion
}
