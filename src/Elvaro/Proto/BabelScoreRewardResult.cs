/*
 * Reports a score reward for protobuf-net as a DropsInfo list at tag 1 and a required int score at
 * tag 2.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Elvaro.Proto
{

    [Serializable, ProtoContract(Name=@"BabelScoreRewardResult")]
    public partial class BabelScoreRewardResult : IExtensible
    {
        /// <summary>
        /// The readonly field keeps the list non-null. Merging a message into an existing instance
        /// appends to the items already here rather than replacing them.
        /// </summary>
        private readonly List<DropsInfo> _drops = new List<DropsInfo>();
        private int _score;

        [ProtoMember(1, Name=@"drops")]
        public List<DropsInfo> drops
        {
            get { return _drops; }
        }

        [ProtoMember(2, IsRequired = true, Name=@"score", DataFormat = DataFormat.TwosComplement)]
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
