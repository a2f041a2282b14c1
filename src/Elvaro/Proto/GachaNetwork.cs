/*
 * Declares the protobuf-net contracts for gacha and hero soul messages. GachaReply and
 * HeroSoulInfo mix required fields with optional ones that use -1 or false as the "absent" value.
 * GachaSync sends seven required state values, and HeroSoulSync sends a list of nested
 * HeroSoulInfo entries. The remaining reply types carry a character id, sometimes with a position,
 * or a prototypeID and count pair. A payload carries no type name, so the receiver must already
 * know which contract to decode with. HeroSoulGuardImproveReply and HeroSoulGuardRefreshReply, for
 * example, produce identical bytes for identical values.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Elvaro.Proto
{
    [Serializable, ProtoContract(Name=@"GachaReply")]
    public class GachaReply : IExtensible
    {
        private int _gachaType;
        [ProtoMember(1, IsRequired = true, Name=@"gachaType", DataFormat = DataFormat.TwosComplement)]
        public int gachaType
        {
            get { return _gachaType; }
            set { _gachaType = value; }
        }
        /// <summary>
        /// An optional member pairs a field initializer with a DefaultValue of the same value.
        /// protobuf-net skips writing the field when the value equals DefaultValue, and when tag 2
        /// is missing on read, the initializer leaves -1 in place. The two must stay equal for a
        /// value to round-trip. For example, if the initializer were 0 while DefaultValue stayed
        /// -1, a sent -1 would be omitted and then read back as 0. Omitting -1 also saves the ten
        /// bytes that a negative varint costs.
        /// </summary>
        private long _charInstanceID = -1L;
        [ProtoMember(2, IsRequired = false, Name=@"charInstanceID", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1L)]
        public long charInstanceID
        {
            get { return _charInstanceID; }
            set { _charInstanceID = value; }
        }
        /// <summary>
        /// Uses the same -1 sentinel scheme as charInstanceID. A value such as 1001 is written
        /// under tag 3, while -1 is not written at all.
        /// </summary>
        private int _heroSoulPID = -1;
        [ProtoMember(3, IsRequired = false, Name=@"heroSoulPID", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int) -1)]
        public int heroSoulPID
        {
            get { return _heroSoulPID; }
            set { _heroSoulPID = value; }
        }
        /// <summary>
        /// A heroSoulCount of 0 is still written, because only -1 matches the default. Readers can
        /// therefore tell a count of zero apart from a count that was not sent.
        /// </summary>
        private int _heroSoulCount = -1;
        [ProtoMember(4, IsRequired = false, Name=@"heroSoulCount", DataFormat = DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue((int) -1)]
        public int heroSoulCount
        {
            get { return _heroSoulCount; }
            set { _heroSoulCount = value; }
        }
        /// <summary>
        /// A bool with DefaultValue(false) is written only when it is true, so an absent tag 5
        /// reads back as false.
        /// </summary>
        private bool _heroSplit;
        [ProtoMember(5, IsRequired = false, Name=@"heroSplit", DataFormat = DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(false)]
        public bool heroSplit
        {
            get { return _heroSplit; }
            set { _heroSplit = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"GachaSync")]
    public class GachaSync : IExtensible
    {
        private int _gachaType;
        /// <summary>
        /// All seven GachaSync fields are required and are written on every send, even when zero.
        /// For example, freeCD = 0 still costs two bytes: one byte for tag 3 with its varint wire
        /// type, and one byte for the value.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"gachaType", DataFormat = DataFormat.TwosComplement)]
        public int gachaType
        {
            get { return _gachaType; }
            set { _gachaType = value; }
        }
        private int _payGold;
        [ProtoMember(2, IsRequired = true, Name=@"payGold", DataFormat = DataFormat.TwosComplement)]
        public int payGold
        {
            get { return _payGold; }
            set { _payGold = value; }
        }
        private int _freeCD;
        [ProtoMember(3, IsRequired = true, Name=@"freeCD", DataFormat = DataFormat.TwosComplement)]
        public int freeCD
        {
            get { return _freeCD; }
            set { _freeCD = value; }
        }
        private int _dailyFreeCount;
        [ProtoMember(4, IsRequired = true, Name=@"dailyFreeCount", DataFormat = DataFormat.TwosComplement)]
        public int dailyFreeCount
        {
            get { return _dailyFreeCount; }
            set { _dailyFreeCount = value; }
        }
        /// <summary>
        /// This type does not relate dailyFreeCount to maxDailyFreeCount, so any range check
        /// between them is left to the code that reads them.
        /// </summary>
        private int _maxDailyFreeCount;
        [ProtoMember(5, IsRequired = true, Name=@"maxDailyFreeCount", DataFormat = DataFormat.TwosComplement)]
        public int maxDailyFreeCount
        {
            get { return _maxDailyFreeCount; }
            set { _maxDailyFreeCount = value; }
        }
        /// <summary>
        /// hasPaid is required, so unlike GachaReply.heroSplit it is written as 0 or 1 even when
        /// false.
        /// </summary>
        private bool _hasPaid;
        [ProtoMember(6, IsRequired = true, Name=@"hasPaid", DataFormat = DataFormat.Default)]
        public bool hasPaid
        {
            get { return _hasPaid; }
            set { _hasPaid = value; }
        }
        private int _nextRepairDist;
        [ProtoMember(7, IsRequired = true, Name=@"nextRepairDist", DataFormat = DataFormat.TwosComplement)]
        public int nextRepairDist
        {
            get { return _nextRepairDist; }
            set { _nextRepairDist = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"HeroSoulSync")]
    public class HeroSoulSync : IExtensible
    {
        /// <summary>
        /// The serializer appends entries to this readonly list on read. Each HeroSoulInfo is a
        /// separate tag-1 nested message, and an empty list writes no bytes.
        /// </summary>
        private readonly global::System.Collections.Generic.List<HeroSoulInfo> _heroSoulInfos = new global::System.Collections.Generic.List<HeroSoulInfo>();
        [ProtoMember(1, Name=@"heroSoulInfos", DataFormat = DataFormat.Default)]
        public global::System.Collections.Generic.List<HeroSoulInfo> heroSoulInfos
        {
            get { return _heroSoulInfos; }
        }
  
        [Serializable, ProtoContract(Name=@"HeroSoulInfo")]
        public class HeroSoulInfo : IExtensible
        {
            private int _prototypeID;
            [ProtoMember(1, IsRequired = true, Name=@"prototypeID", DataFormat = DataFormat.TwosComplement)]
            public int prototypeID
            {
                get { return _prototypeID; }
                set { _prototypeID = value; }
            }
            private int _count;
            [ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = DataFormat.TwosComplement)]
            public int count
            {
                get { return _count; }
                set { _count = value; }
            }
            /// <summary>
            /// Inside each HeroSoulInfo entry, charInstanceID follows the same -1 default-and-skip
            /// rule as GachaReply.charInstanceID, while prototypeID and count are always written.
            /// </summary>
            private long _charInstanceID = -1L;
            [ProtoMember(3, IsRequired = false, Name=@"charInstanceID", DataFormat = DataFormat.TwosComplement)]
            [global::System.ComponentModel.DefaultValue(-1L)]
            public long charInstanceID
            {
                get { return _charInstanceID; }
                set { _charInstanceID = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    
        /// <summary>
        /// This extension object is separate from the per-entry HeroSoulInfo extension objects.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"HeroSoulRecruitReply")]
    public class HeroSoulRecruitReply : IExtensible
    {
        /// <summary>
        /// This charInstanceID is required, with no -1 default, so it is written even when zero.
        /// </summary>
        private long _charInstanceID;
        [ProtoMember(1, IsRequired = true, Name=@"charInstanceID", DataFormat = DataFormat.TwosComplement)]
        public long charInstanceID
        {
            get { return _charInstanceID; }
            set { _charInstanceID = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"HeroSoulSplitReply")]
    public class HeroSoulSplitReply : IExtensible
    {
        /// <summary>
        /// The prototypeID and count pair mirrors the first two tags of HeroSoulSync.HeroSoulInfo,
        /// but the two types are distinct contracts. This reply has no third tag.
        /// </summary>
        private int _prototypeID;
        [ProtoMember(1, IsRequired = true, Name=@"prototypeID", DataFormat = DataFormat.TwosComplement)]
        public int prototypeID
        {
            get { return _prototypeID; }
            set { _prototypeID = value; }
        }
        private int _count;
        [ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = DataFormat.TwosComplement)]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"HeroSoulGuardImproveReply")]
    public class HeroSoulGuardImproveReply : IExtensible
    {
        /// <summary>
        /// The character id and soulGuardPos use the same tags and types as
        /// HeroSoulGuardRefreshReply. Changing a tag in one type does not change the other.
        /// </summary>
        private long _charInstanceID;
        [ProtoMember(1, IsRequired = true, Name=@"charInstanceID", DataFormat = DataFormat.TwosComplement)]
        public long charInstanceID
        {
            get { return _charInstanceID; }
            set { _charInstanceID = value; }
        }
        private int _soulGuardPos;
        [ProtoMember(2, IsRequired = true, Name=@"soulGuardPos", DataFormat = DataFormat.TwosComplement)]
        public int soulGuardPos
        {
            get { return _soulGuardPos; }
            set { _soulGuardPos = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"HeroSoulGuardRefreshReply")]
    public class HeroSoulGuardRefreshReply : IExtensible
    {
        /// <summary>
        /// The layout is identical to HeroSoulGuardImproveReply, so only the surrounding message
        /// context tells the receiver which of the two it is decoding.
        /// </summary>
        private long _charInstanceID;
        [ProtoMember(1, IsRequired = true, Name=@"charInstanceID", DataFormat = DataFormat.TwosComplement)]
        public long charInstanceID
        {
            get { return _charInstanceID; }
            set { _charInstanceID = value; }
        }
        private int _soulGuardPos;
        [ProtoMember(2, IsRequired = true, Name=@"soulGuardPos", DataFormat = DataFormat.TwosComplement)]
        public int soulGuardPos
        {
            get { return _soulGuardPos; }
            set { _soulGuardPos = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
