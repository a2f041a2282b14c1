/*
 * Holds Babel state for protobuf-net: a challenge count, a repeated BabelLevel group, a total
 * score, a repeated int list and an optional opponent snapshot. Both lists are getter-only and are
 * filled in place on decode. The opponent is the only member that may be absent from the wire;
 * every other scalar is written even at zero.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Elvaro.Proto
{

    [Serializable, ProtoContract(Name=@"BabelSync")]
    public partial class BabelSync : IExtensible
    {
        private int _challengeCount;
        private readonly List<BabelLevel> _levelGroup = new List<BabelLevel>();
        private int _totalScore;
        /// <summary>
        /// This repeated int has no IsPacked, so each element carries its own key: [10, 20] encodes
        /// as 0x20 0x0A 0x20 0x14.
        /// </summary>
        private readonly List<int> _scoreReward = new List<int>();
        private PlayerSnapshot _opponent = null;

        [ProtoMember(1, IsRequired = true, Name=@"challengeCount", DataFormat = DataFormat.TwosComplement)]
        public int challengeCount
        {
            get { return _challengeCount; }
            set { _challengeCount = value; }
        }

        [ProtoMember(2, Name=@"levelGroup")]
        public List<BabelLevel> levelGroup
        {
            get { return _levelGroup; }
        }

        [ProtoMember(3, IsRequired = true, Name=@"totalScore", DataFormat = DataFormat.TwosComplement)]
        public int totalScore
        {
            get { return _totalScore; }
            set { _totalScore = value; }
        }

        [ProtoMember(4, Name=@"scoreReward", DataFormat = DataFormat.TwosComplement)]
        public List<int> scoreReward
        {
            get { return _scoreReward; }
        }

        /// <summary>
        /// Optional with a null default: when opponent is null, nothing is written for tag 5, and a
        /// message without tag 5 leaves it null after decoding.
        /// </summary>
        [global::System.ComponentModel.DefaultValue((string)null)]
        [ProtoMember(5, IsRequired = false, Name=@"opponent")]
        public PlayerSnapshot opponent
        {
            get { return _opponent; }
            set { _opponent = value; }
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
