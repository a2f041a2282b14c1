/*
 * Carries order state for protobuf-net: a required int at tag 1, a required long at tag 2 and a
 * repeated bool list at tag 3.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Elvaro.Proto
{

    [Serializable, ProtoContract(Name=@"OrderStateSync")]
    public partial class OrderStateSync : IExtensible
    {
        private int _firstpayflag;
        /// <summary>
        /// Declared before monthexpirydate but bound to tag 3, so it is written after it. Output
        /// order follows tag numbers, not field declaration order.
        /// </summary>
        private readonly List<bool> _payflag = new List<bool>();
        private long _monthexpirydate;

        [ProtoMember(1, IsRequired = true, Name=@"firstpayflag", DataFormat = DataFormat.TwosComplement)]
        public int firstpayflag
        {
            get { return _firstpayflag; }
            set { _firstpayflag = value; }
        }

        /// <summary>
        /// A long in TwosComplement is a varint of up to ten bytes, and any negative value always
        /// takes all ten.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name=@"monthexpirydate", DataFormat = DataFormat.TwosComplement)]
        public long monthexpirydate
        {
            get { return _monthexpirydate; }
            set { _monthexpirydate = value; }
        }

        [ProtoMember(3, Name=@"payflag")]
        public List<bool> payflag
        {
            get { return _payflag; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
