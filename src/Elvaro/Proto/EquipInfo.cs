/*
 * Describes one equipment instance as a flat protobuf-net message: its instance and prototype ids,
 * current and max level, the long id of the character holding it, and fourteen stat values. All
 * nineteen members are required, so each is written on every serialization, even at zero, and tags
 * 1 to 19 fix the wire layout. The class only stores values.
 */
using pb = global::ProtoBuf;
using System;

namespace Elvaro.Proto
{
    /// <summary>
    /// Tags happen to follow declaration order, but the tags, not the order, decide the encoding:
    /// reordering properties is harmless, renumbering is not.
    /// </summary>
    [global::ProtoBuf.ProtoContract(Name = @"EquipInfo")]
    [global::System.Serializable]
    public class EquipInfo : pb::IExtensible
    {
        private int _equipInstanceID;
        /// <summary>
        /// equipInstanceID is int while charInstanceID is long, so the two instance ids differ in
        /// width.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"equipInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int equipInstanceID
        {
            get { return _equipInstanceID; }
            set { _equipInstanceID = value; }
        }
        private int _prototypeID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int prototypeID
        {
            get { return _prototypeID; }
            set { _prototypeID = value; }
        }
        private int _level;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        private int _maxLevel;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"maxLevel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int maxLevel
        {
            get { return _maxLevel; }
            set { _maxLevel = value; }
        }
        /// <summary>
        /// The only long member; as a varint it encodes values across the whole long range in at
        /// most ten bytes.
        /// </summary>
        private long _charInstanceID;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"charInstanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long charInstanceID
        {
            get { return _charInstanceID; }
            set { _charInstanceID = value; }
        }
        /// <summary>
        /// Stat block from tag 6 to 19, all TwosComplement ints: a non-negative value costs one to
        /// five varint bytes and a negative one ten, e.g. physAtk 300 encodes as a one-byte field
        /// key plus two value bytes.
        /// </summary>
        private int _physAtk;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"physAtk", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int physAtk
        {
            get { return _physAtk; }
            set { _physAtk = value; }
        }
        private int _physDef;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"physDef", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int physDef
        {
            get { return _physDef; }
            set { _physDef = value; }
        }
        private int _magicAtk;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"magicAtk", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int magicAtk
        {
            get { return _magicAtk; }
            set { _magicAtk = value; }
        }
        private int _magicDef;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"magicDef", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int magicDef
        {
            get { return _magicDef; }
            set { _magicDef = value; }
        }
        private int _healPower;
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = @"healPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int healPower
        {
            get { return _healPower; }
            set { _healPower = value; }
        }
        private int _maxHp;
        [global::ProtoBuf.ProtoMember(11, IsRequired = true, Name = @"maxHp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int maxHp
        {
            get { return _maxHp; }
            set { _maxHp = value; }
        }
        /// <summary>
        /// The Lev members are stored as plain ints; nothing in this class converts them to rates
        /// or factors.
        /// </summary>
        private int _hitLev;
        [global::ProtoBuf.ProtoMember(12, IsRequired = true, Name = @"hitLev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int hitLev
        {
            get { return _hitLev; }
            set { _hitLev = value; }
        }
        private int _evasionLev;
        [global::ProtoBuf.ProtoMember(13, IsRequired = true, Name = @"evasionLev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int evasionLev
        {
            get { return _evasionLev; }
            set { _evasionLev = value; }
        }
        private int _critHitLev;
        [global::ProtoBuf.ProtoMember(14, IsRequired = true, Name = @"critHitLev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int critHitLev
        {
            get { return _critHitLev; }
            set { _critHitLev = value; }
        }
        private int _ignoreCritHitLev;
        [global::ProtoBuf.ProtoMember(15, IsRequired = true, Name = @"ignoreCritHitLev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ignoreCritHitLev
        {
            get { return _ignoreCritHitLev; }
            set { _ignoreCritHitLev = value; }
        }
        /// <summary>
        /// Tags 16 to 19 need a two-byte field key, since a key is the tag shifted left three bits
        /// and 16 &lt;&lt; 3 = 128 no longer fits in one varint byte.
        /// </summary>
        private int _critHitFactorLev;
        [global::ProtoBuf.ProtoMember(16, IsRequired = true, Name = @"critHitFactorLev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int critHitFactorLev
        {
            get { return _critHitFactorLev; }
            set { _critHitFactorLev = value; }
        }
        private int _blockingLev;
        [global::ProtoBuf.ProtoMember(17, IsRequired = true, Name = @"blockingLev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int blockingLev
        {
            get { return _blockingLev; }
            set { _blockingLev = value; }
        }
        private int _ignoreBlockingLev;
        [global::ProtoBuf.ProtoMember(18, IsRequired = true, Name = @"ignoreBlockingLev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int ignoreBlockingLev
        {
            get { return _ignoreBlockingLev; }
            set { _ignoreBlockingLev = value; }
        }
        private int _blockingFactorLev;
        [global::ProtoBuf.ProtoMember(19, IsRequired = true, Name = @"blockingFactorLev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int blockingFactorLev
        {
            get { return _blockingFactorLev; }
            set { _blockingFactorLev = value; }
        }
        /// <summary>
        /// Keeps fields this type does not declare so they are written back out; allocated on first
        /// use through GetExtensionObject with createIfMissing true.
        /// </summary>
        private pb::IExtension extensionObject;
        pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
