/*
 * Pushes sign-in state as three required scalars for protobuf-net: an int month, an int takeTimes
 * and a long lastSignTime, at tags 1 to 3.
 */
using System;
using ProtoBuf;

namespace Elvaro.Proto
{
    [Serializable, ProtoContract(Name=@"SignRewardSync")]
    public partial class SignRewardSync : IExtensible
    {
        /// <summary>
        /// Required ints are always written, so a month of 0 still emits 0x08 0x00 instead of being
        /// dropped.
        /// </summary>
        private int _month;
        private int _takeTimes;
        private long _lastSignTime;

        [ProtoMember(1, IsRequired = true, Name=@"month", DataFormat = DataFormat.TwosComplement)]
        public int month
        {
            get { return _month; }
            set { _month = value; }
        }

        [ProtoMember(2, IsRequired = true, Name=@"takeTimes", DataFormat = DataFormat.TwosComplement)]
        public int takeTimes
        {
            get { return _takeTimes; }
            set { _takeTimes = value; }
        }

        /// <summary>
        /// Bound to tag 3 here but tag 5 in SignRewardReply, so the two messages cannot be decoded
        /// as each other even though some field names match.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name=@"lastSignTime", DataFormat = DataFormat.TwosComplement)]
        public long lastSignTime
        {
            get { return _lastSignTime; }
            set { _lastSignTime = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
