/*
 * Answers a sign-in reward request with a bool, an int count, a required normal DropsInfo, an
 * optional VIP DropsInfo and a long. Only dropVip may be left out of the encoded message; the
 * other four tags are written on every serialize. As in the other messages, unknown fields are
 * kept in the extension object.
 */
using System;
using ProtoBuf;
using System.ComponentModel;

namespace Elvaro.Proto
{
    [Serializable, ProtoContract(Name=@"SignRewardReply")]
    public partial class SignRewardReply : IExtensible
    {
        private bool _isTakeReward;
        private int _takeTimes;
        private DropsInfo _dropNormal;
        /// <summary>
        /// Starts null and, being optional with a null default, is left out of the output until
        /// set. Readers must therefore handle null after decoding.
        /// </summary>
        private DropsInfo _dropVip = null;
        private long _lastSignTime;

        [ProtoMember(1, IsRequired = true, Name=@"isTakeReward")]
        public bool isTakeReward
        {
            get { return _isTakeReward; }
            set { _isTakeReward = value; }
        }

        [ProtoMember(2, IsRequired = true, Name=@"takeTimes", DataFormat = DataFormat.TwosComplement)]
        public int takeTimes
        {
            get { return _takeTimes; }
            set { _takeTimes = value; }
        }

        /// <summary>
        /// Required on the wire, but its field has no initializer, so a new reply holds null here
        /// until a value is assigned.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name=@"dropNormal")]
        public DropsInfo dropNormal
        {
            get { return _dropNormal; }
            set { _dropNormal = value; }
        }
        [global::System.ComponentModel.DefaultValue((string)null)]
        [ProtoMember(4, IsRequired = false, Name=@"dropVip")]
        public DropsInfo dropVip
        {
            get { return _dropVip; }
            set { _dropVip = value; }
        }

        /// <summary>
        /// The key for tag 5 as a varint is (5&lt;&lt;3)|0 = 0x28, followed by the value's varint
        /// bytes.
        /// </summary>
        [ProtoMember(5, IsRequired = true, Name=@"lastSignTime", DataFormat = DataFormat.TwosComplement)]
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
