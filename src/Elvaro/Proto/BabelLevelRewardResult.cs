/*
 * Reports a Babel level reward for protobuf-net: a repeated DropsInfo list, an int amount and a
 * bool completion flag, mapped to tags 1 to 3.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Elvaro.Proto
{

    [Serializable, ProtoContract(Name=@"BabelLevelRewardResult")]
    public partial class BabelLevelRewardResult : IExtensible
    {
        /// <summary>
        /// Never null. Each item is written as its own length-delimited tag 1 entry, and each
        /// decoded item is appended here.
        /// </summary>
        private readonly List<DropsInfo> _drops = new List<DropsInfo>();
        private int _moneyAmount;
        private bool _iscomplete;

        [ProtoMember(1, Name=@"drops")]
        public List<DropsInfo> drops
        {
            get { return _drops; }
        }

        [ProtoMember(2, IsRequired = true, Name=@"moneyAmount", DataFormat = DataFormat.TwosComplement)]
        public int moneyAmount
        {
            get { return _moneyAmount; }
            set { _moneyAmount = value; }
        }

        /// <summary>
        /// A required bool is always written, so false still costs two bytes: the key 0x18 and the
        /// value 0x00.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name=@"iscomplete")]
        public bool iscomplete
        {
            get { return _iscomplete; }
            set { _iscomplete = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
