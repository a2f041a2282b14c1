/*
 * Declares the protobuf-net contracts for talent messages: a sync of talentPoint, restoreCD and
 * buyCount, an empty buy-point reply, and a level-up reply that names a character, a subitem index
 * and a level. All declared fields are required varints and are written even when zero. Each type
 * stores undeclared fields in its own extension object, so they are kept through deserialize and
 * serialize.
 */
using ProtoBuf;
using System;

namespace Elvaro.Proto
{
    [Serializable, ProtoContract(Name=@"TalentPointSync")]
    public class TalentPointSync : IExtensible
    {
        private int _talentPoint;
        [ProtoMember(1, IsRequired = true, Name=@"talentPoint", DataFormat = DataFormat.TwosComplement)]
        public int talentPoint
        {
            get { return _talentPoint; }
            set { _talentPoint = value; }
        }
        /// <summary>
        /// restoreCD is a plain int with no default, so a value of 0 is still sent and cannot be
        /// told apart from a field that is "not set".
        /// </summary>
        private int _restoreCD;
        [ProtoMember(2, IsRequired = true, Name=@"restoreCD", DataFormat = DataFormat.TwosComplement)]
        public int restoreCD
        {
            get { return _restoreCD; }
            set { _restoreCD = value; }
        }
        private int _buyCount;
        [ProtoMember(3, IsRequired = true, Name=@"buyCount", DataFormat = DataFormat.TwosComplement)]
        public int buyCount
        {
            get { return _buyCount; }
            set { _buyCount = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"TalentBuyPointReply")]
    public class TalentBuyPointReply : IExtensible
    {
        /// <summary>
        /// With no members, this reply serializes to zero bytes, and any fields a sender does
        /// include end up in the extension object.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"TalentLevelUpReply")]
    public class TalentLevelUpReply : IExtensible
    {
        /// <summary>
        /// The 64-bit charInstanceID matches the long ids used by the formation and gacha
        /// contracts, so values round-trip without truncation.
        /// </summary>
        private long _charInstanceID;
        [ProtoMember(1, IsRequired = true, Name=@"charInstanceID", DataFormat = DataFormat.TwosComplement)]
        public long charInstanceID
        {
            get { return _charInstanceID; }
            set { _charInstanceID = value; }
        }
        private int _subitemIndex;
        [ProtoMember(2, IsRequired = true, Name=@"subitemIndex", DataFormat = DataFormat.TwosComplement)]
        public int subitemIndex
        {
            get { return _subitemIndex; }
            set { _subitemIndex = value; }
        }
        /// <summary>
        /// level is sent as an absolute value, and this type does not check it against any maximum.
        /// </summary>
        private int _level;
        [ProtoMember(3, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
