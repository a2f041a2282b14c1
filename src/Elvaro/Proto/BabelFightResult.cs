/*
 * Carries the outcome of one Babel fight as a protobuf-net message: a nested BattleReplay, a bool
 * and two ints, each bound to a fixed tag from 1 to 4. The serializer reads and writes these
 * through the properties. Fields it does not recognise are kept in the extension object, so they
 * survive a read-write round trip.
 */
using System;
using ProtoBuf;

namespace Elvaro.Proto
{
    [Serializable, ProtoContract(Name=@"BabelFightResult")]
    public partial class BabelFightResult : IExtensible
    {
        /// <summary>
        /// Tag numbers, not field names or order, identify each value on the wire, so changing a
        /// tag breaks peers that use the old number.
        /// </summary>
        private BattleReplay _replay;
        private bool _result;
        private int _star;
        private int _score;

        [ProtoMember(1, IsRequired = true, Name=@"replay")]
        public BattleReplay replay
        {
            get { return _replay; }
            set { _replay = value; }
        }

        [ProtoMember(2, IsRequired = true, Name=@"result")]
        public bool result
        {
            get { return _result; }
            set { _result = value; }
        }

        /// <summary>
        /// TwosComplement is a plain varint: a star of 3 takes one byte, while any negative value
        /// takes ten.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name=@"star", DataFormat = DataFormat.TwosComplement)]
        public int star
        {
            get { return _star; }
            set { _star = value; }
        }

        [ProtoMember(4, IsRequired = true, Name=@"score", DataFormat = DataFormat.TwosComplement)]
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
