/*
 * Defines the protobuf-net message sent for a battle start reply, with two required ints under
 * tags 1 and 2 and a BattleReplay message under tag 3. Fields the type does not declare are kept
 * in the extension object, so they survive a read and re-write.
 */
using ProtoBuf;
using System;

namespace Elvaro.Proto
{
    [Serializable, ProtoContract(Name=@"BattleStartReply")]
    public class BattleStartReply : IExtensible
    {
        private int _missionID;
        [ProtoMember(1, IsRequired = true, Name=@"missionID", DataFormat = DataFormat.TwosComplement)]
        public int missionID
        {
            get { return _missionID; }
            set { _missionID = value; }
        }
        private int _BattleIndex;
        [ProtoMember(2, IsRequired = true, Name=@"BattleIndex", DataFormat = DataFormat.TwosComplement)]
        public int BattleIndex
        {
            get { return _BattleIndex; }
            set { _BattleIndex = value; }
        }
        private BattleReplay _replay;
        /// <summary>
        /// With DataFormat.Default, the BattleReplay value is encoded as a length-prefixed nested
        /// message under tag 3, not as a scalar.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name=@"replay", DataFormat = DataFormat.Default)]
        public BattleReplay replay
        {
            get { return _replay; }
            set { _replay = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
