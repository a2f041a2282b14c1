/*
 * Carries a ladder snapshot: a repeated list of nested Brief entries plus the receiver's own rank.
 * Decoding appends each incoming Brief to the existing list. The outer message and every Brief
 * keep unrecognised fields in their own extension objects, so those fields survive a read-write
 * round trip.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Elvaro.Proto
{
    [Serializable, ProtoContract(Name=@"BabelLadderSync")]
    public partial class BabelLadderSync : IExtensible
    {
        /// <summary>
        /// The readonly initializer means the getter never returns null. With no setter,
        /// protobuf-net adds decoded items to this instance, and an empty list writes nothing for
        /// tag 1.
        /// </summary>
        private readonly List<Brief> _briefs = new List<Brief>();
        private int _selfRank;

        [ProtoMember(1, Name=@"briefs")]
        public List<Brief> briefs
        {
            get { return _briefs; }
        }

        /// <summary>
        /// Because it is required, selfRank is written even when it is 0, whereas an optional field
        /// would be dropped at its default.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name=@"selfRank", DataFormat = DataFormat.TwosComplement)]
        public int selfRank
        {
            get { return _selfRank; }
            set { _selfRank = value; }
        }
        [Serializable, ProtoContract(Name=@"Brief")]
        public partial class Brief : IExtensible
        {
            /// <summary>
            /// Brief is its own message, so its tags 1 to 4 are scoped to Brief and do not clash
            /// with the enclosing message's tags 1 and 2.
            /// </summary>
            private string _playerName;
            private int _playerID;
            private int _score;
            private int _level;

            [ProtoMember(1, IsRequired = true, Name=@"playerName")]
            public string playerName
            {
                get { return _playerName; }
                set { _playerName = value; }
            }

            /// <summary>
            /// The key for tag 2 as a varint is (2&lt;&lt;3)|0 = 0x10, so a playerID of 5 goes on
            /// the wire as the bytes 0x10 0x05.
            /// </summary>
            [ProtoMember(2, IsRequired = true, Name=@"playerID", DataFormat = DataFormat.TwosComplement)]
            public int playerID
            {
                get { return _playerID; }
                set { _playerID = value; }
            }

            [ProtoMember(3, IsRequired = true, Name=@"score", DataFormat = DataFormat.TwosComplement)]
            public int score
            {
                get { return _score; }
                set { _score = value; }
            }

            [ProtoMember(4, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
            public int level
            {
                get { return _level; }
                set { _level = value; }
            }

            /// <summary>
            /// Each Brief holds its own store for unknown fields, separate from the one on the
            /// enclosing message.
            /// </summary>
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }

        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            => Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
}
