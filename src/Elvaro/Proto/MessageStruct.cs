/*
 * Maps game messages to protobuf-net contracts, so the serializer can turn each class into
 * protobuf bytes and back. Each class holds plain fields, numbered protobuf members, nested
 * message references and get-only lists. Several classes wrap another: PieceSync carries PieceInfo
 * entries, PieceLogSync carries PieceLogInfo entries, SyncUserGuide carries GuideInfo entries, and
 * ArenaViewRankListReply carries its nested Brief rows. The classes run no logic and call one
 * another only through these references. Each class keeps its own extension slot so that fields
 * with unknown tag numbers survive a read-then-write pass. Warning 1591 (missing XML doc comment)
 * and warning 0612 (use of an obsolete member) are switched off for the whole file and restored at
 * its end.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Elvaro.Proto
{
    /// <summary>
    /// Holds ten required members with tags 1 to 10. Every member is marked IsRequired, so
    /// protobuf-net writes each one even when it holds its default. An ArenaSync whose nine int
    /// fields are all zero therefore still costs 18 bytes for them: one key byte plus a one-byte
    /// varint 0 per field. All tags are below 16, so each key fits in a single byte; for example
    /// score is (1 &lt;&lt; 3) | 0 = 0x08.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "ArenaSync")]
    public class ArenaSync : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// protobuf-net builds an instance through this parameterless constructor and then assigns
        /// members as their tags arrive, so a field that never arrives keeps its C# default.
        /// </summary>
        public ArenaSync()
        {
        }

        private int _score;
        /// <summary>
        /// TwosComplement writes the int as a plain varint. Small non-negative values are short
        /// (300 becomes the two bytes 0xAC 0x02), but any negative value, such as -1, takes ten
        /// bytes because it is sign-extended to 64 bits. ZigZag would be needed to shrink it. The
        /// same encoding applies to every TwosComplement int in this file.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }
        private int _rank;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int rank
        {
            get { return _rank; }
            set { _rank = value; }
        }
        private int _yesterdayRank;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = "yesterdayRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int yesterdayRank
        {
            get { return _yesterdayRank; }
            set { _yesterdayRank = value; }
        }
        private int _arenaLev;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = "arenaLev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int arenaLev
        {
            get { return _arenaLev; }
            set { _arenaLev = value; }
        }
        private int _dailyFightCount;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = "dailyFightCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int dailyFightCount
        {
            get { return _dailyFightCount; }
            set { _dailyFightCount = value; }
        }
        private int _totalFightCount;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = "totalFightCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int totalFightCount
        {
            get { return _totalFightCount; }
            set { _totalFightCount = value; }
        }
        private int _winCount;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = "winCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int winCount
        {
            get { return _winCount; }
            set { _winCount = value; }
        }
        private int _loseCount;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = "loseCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int loseCount
        {
            get { return _loseCount; }
            set { _loseCount = value; }
        }
        /// <summary>
        /// Nested message sent as a length-delimited record with wire type 2, so its key is (9
        /// &lt;&lt; 3) | 2 = 0x4A. The getter returns the same object that was assigned, so changes
        /// made through it are what gets serialized.
        /// </summary>
        private ArenaRewardInfo _rewardInfo;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = "rewardInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public ArenaRewardInfo rewardInfo
        {
            get { return _rewardInfo; }
            set { _rewardInfo = value; }
        }
        private int _honor;
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = "honor", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int honor
        {
            get { return _honor; }
            set { _honor = value; }
        }
        /// <summary>
        /// Stores the bytes of any field whose tag this class does not declare. Writing the object
        /// out again re-emits them, so a peer that knows more fields does not lose data when this
        /// side passes the message on.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Explicit interface implementation: it can only be reached by casting to IExtensible.
        /// ProtoBuf.Extensible creates the extension store in the field only when createIfMissing
        /// is true; otherwise an absent store stays absent.
        /// </summary>
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// A page of ranking rows plus paging numbers and the caller's own rank. Tags 1, 2 and 4 are
    /// required ints, and tag 3 is a repeated Brief list.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "ArenaViewRankListReply")]
    public class ArenaViewRankListReply : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// The list is created together with the reply and the field is readonly, so briefs is
        /// never null. On deserialization protobuf-net adds the decoded rows to this list, because
        /// no setter exists.
        /// </summary>
        private readonly global::System.Collections.Generic.List<Brief> _briefs = new global::System.Collections.Generic.List<Brief>();
        /// <summary>
        /// One ranking row, nested inside the reply type. Its seven members are all required, so
        /// every row on the wire carries all seven values even when they are zero or empty.
        /// </summary>
        [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "Brief")]
        public class Brief : global::ProtoBuf.IExtensible
        {
            public Brief()
            {
            }

            /// <summary>
            /// The string is written as length-delimited UTF-8 bytes. An empty name therefore costs
            /// two bytes: the key and a zero length.
            /// </summary>
            private string _playerName;
            [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
            public string playerName
            {
                get { return _playerName; }
                set { _playerName = value; }
            }
            /// <summary>
            /// Names an ID on the wire with tag 2. Ranking rows and the detail reply below both use
            /// an int mcID, but nothing in this code ties the two together.
            /// </summary>
            private int _mcID;
            [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "mcID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int mcID
            {
                get { return _mcID; }
                set { _mcID = value; }
            }
            private int _rank;
            [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = "rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int rank
            {
                get { return _rank; }
                set { _rank = value; }
            }
            private int _vipLev;
            [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = "vipLev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int vipLev
            {
                get { return _vipLev; }
                set { _vipLev = value; }
            }
            private int _arenaLev;
            [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = "arenaLev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int arenaLev
            {
                get { return _arenaLev; }
                set { _arenaLev = value; }
            }
            private int _currScore;
            [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = "currScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int currScore
            {
                get { return _currScore; }
                set { _currScore = value; }
            }
            private int _nextLevScore;
            [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = "nextLevScore", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
            public int nextLevScore
            {
                get { return _nextLevScore; }
                set { _nextLevScore = value; }
            }
            private ProtoBuf.IExtension extensionObject;
            ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
            { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }

        public ArenaViewRankListReply()
        {
        }

        private int _pageIndex;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "pageIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pageIndex
        {
            get { return _pageIndex; }
            set { _pageIndex = value; }
        }
        private int _maxPage;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "maxPage", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int maxPage
        {
            get { return _maxPage; }
            set { _maxPage = value; }
        }
        /// <summary>
        /// Without IsRequired, an empty list writes nothing at all. Each element is its own tag-3
        /// record, written in list order, and read back in the same order.
        /// </summary>
        [global::ProtoBuf.ProtoMember(3, Name = "briefs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<Brief> briefs
        {
            // There is no setter, so callers fill or empty the list with Add and Clear rather than
            // assigning a new one. Reading into an already populated instance would append to
            // whatever rows are already there.
            get { return _briefs; }
        }
          
        private int _selfRank;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = "selfRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int selfRank
        {
            get { return _selfRank; }
            set { _selfRank = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Pairs an int ID (tag 1) with one nested ArenaPlayer message (tag 2). Both are required, so
    /// the serializer writes both on every send.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "ArenaViewRankListDetailReply")]
    public class ArenaViewRankListDetailReply : global::ProtoBuf.IExtensible
    {
        public ArenaViewRankListDetailReply()
        {
        }

        private int _mcID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "mcID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mcID
        {
            get { return _mcID; }
            set { _mcID = value; }
        }
        /// <summary>
        /// Points to a whole nested message rather than copying it, so the reply and any other
        /// holder of this object share it.
        /// </summary>
        private ArenaPlayer _apInfo;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "apInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public ArenaPlayer apInfo
        {
            get { return _apInfo; }
            set { _apInfo = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
      
    /// <summary>
    /// Wraps a single repeated field of ArenaLog entries. A reply with no entries serializes to
    /// zero bytes of field data.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "ArenaRequestLogListReply")]
    public class ArenaRequestLogListReply : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly and created with the instance, so logs is never null. Deserialization fills
        /// this list in place.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ArenaLog> _logs = new global::System.Collections.Generic.List<ArenaLog>();
        public ArenaRequestLogListReply()
        {
        }

        [global::ProtoBuf.ProtoMember(1, Name = "logs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<ArenaLog> logs
        {
            get { return _logs; }
        }

        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Carries a single required int. A count of 0 still goes on the wire as the two bytes 0x08
    /// 0x00 because of IsRequired.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "ArenaRequestLogCount")]
    public class ArenaRequestLogCount : global::ProtoBuf.IExtensible
    {
        public ArenaRequestLogCount()
        {
        }

        private int _count;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int count
        {
            get { return _count; }
            set { _count = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Two required int IDs followed by a nested PlayerSnapshotDetail message at tag 3. All three
    /// are written on every send.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "ViewOtherDetailReply")]
    public class ViewOtherDetailReply : global::ProtoBuf.IExtensible
    {
        public ViewOtherDetailReply()
        {
        }

        private int _mcID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "mcID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mcID
        {
            get { return _mcID; }
            set { _mcID = value; }
        }
        private int _charProtoID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "charProtoID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int charProtoID
        {
            get { return _charProtoID; }
            set { _charProtoID = value; }
        }
        private PlayerSnapshotDetail _detailInfo;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = "detailInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public PlayerSnapshotDetail detailInfo
        {
            get { return _detailInfo; }
            set { _detailInfo = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Carries one required nested BattleReplay at tag 1. PieceFightResult also uses the
    /// BattleReplay type, at its own tag 1.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "RequestReplayReply")]
    public class RequestReplayReply : global::ProtoBuf.IExtensible
    {
        public RequestReplayReply()
        {
        }

        private BattleReplay _replay;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "replay", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public BattleReplay replay
        {
            get { return _replay; }
            set { _replay = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// One entry in the piece list: three required scalars and an unpacked repeated int list.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "PieceInfo")]
    public class PieceInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly and created with the instance, so parts is never null. Entries decoded from the
        /// wire are appended to it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _parts = new global::System.Collections.Generic.List<int>();
        public PieceInfo()
        {
        }

        private int _prototypeID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int prototypeID
        {
            get { return _prototypeID; }
            set { _prototypeID = value; }
        }
        private int _composeNum;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "composeNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int composeNum
        {
            get { return _composeNum; }
            set { _composeNum = value; }
        }
        /// <summary>
        /// The 64-bit value uses the same plain varint encoding as the ints. Non-negative values
        /// take at most ten bytes, and so do negative ones.
        /// </summary>
        private long _cdLasttime;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = "cdLasttime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long cdLasttime
        {
            get { return _cdLasttime; }
            set { _cdLasttime = value; }
        }
        /// <summary>
        /// IsPacked is not set, so each element is written as its own key and value. The key for
        /// tag 4 with varint wire type is (4 &lt;&lt; 3) | 0 = 0x20, so parts {3, 5} becomes 0x20
        /// 0x03 0x20 0x05.
        /// </summary>
        [global::ProtoBuf.ProtoMember(4, Name = "parts", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> parts
        {
            get { return _parts; }
        }

        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Tells whether the piece list is a load or a sync through type, and carries zero or more
    /// PieceInfo entries.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "PieceSync")]
    public class PieceSync : global::ProtoBuf.IExtensible
    {
        private readonly global::System.Collections.Generic.List<PieceInfo> _pieces = new global::System.Collections.Generic.List<PieceInfo>();
        public PieceSync()
        {
        }

        /// <summary>
        /// The enum is required, so even PST_LOAD, which is 0 and the C# default, is written
        /// explicitly as 0x08 0x00.
        /// </summary>
        private SyncType _type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public SyncType type
        {
            get { return _type; }
            set { _type = value; }
        }
        /// <summary>
        /// Repeated nested PieceInfo messages, each a separate tag-2 record. An empty list is
        /// omitted from the output.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, Name = "pieces", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PieceInfo> pieces
        {
            get { return _pieces; }
        }
            
        /// <summary>
        /// This SyncType is nested in PieceSync and is a different type from the SyncType nested in
        /// SyncUserGuide, even though both use the values 0 and 1. Code outside the class must
        /// qualify it as PieceSync.SyncType.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = "SyncType")]
        public enum SyncType
        {

            /// <summary>
            /// The wire value is the number in Value, not the enum name, so renaming a member
            /// leaves the bytes unchanged, while renumbering one does not.
            /// </summary>
            [global::ProtoBuf.ProtoEnum(Name = "PST_LOAD", Value = 0)]
            PST_LOAD = 0,

            [global::ProtoBuf.ProtoEnum(Name = "PST_SYNC", Value = 1)]
            PST_SYNC = 1,
        }
        // The name NetMsg.cs tests msg.type against: a full load, which replaces every piece.
        public static class SYNCTYPE { public const SyncType PIECE_SYNCTYPE_REQUEST_CONTROL = SyncType.PST_LOAD; }

        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// One log entry with ten required members covering a level, names, two flags, a 64-bit stamp
    /// and IDs. Every entry on the wire carries all ten members.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "PieceLogInfo")]
    public class PieceLogInfo : global::ProtoBuf.IExtensible
    {
        public PieceLogInfo()
        {
        }

        private int _prototypeID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int prototypeID
        {
            get { return _prototypeID; }
            set { _prototypeID = value; }
        }
        private int _pos;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "pos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int pos
        {
            get { return _pos; }
            set { _pos = value; }
        }
        private int _attackerLv;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = "attackerLv", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int attackerLv
        {
            get { return _attackerLv; }
            set { _attackerLv = value; }
        }
        private string _attackerName;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = "attackerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string attackerName
        {
            get { return _attackerName; }
            set { _attackerName = value; }
        }
        /// <summary>
        /// A bool goes on the wire as a varint 0 or 1 with one key byte in front, so false costs
        /// two bytes because of IsRequired.
        /// </summary>
        private bool _bfresult;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = "bfresult", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool bfresult
        {
            get { return _bfresult; }
            set { _bfresult = value; }
        }
        private bool _dropresult;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = "dropresult", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool dropresult
        {
            get { return _dropresult; }
            set { _dropresult = value; }
        }
        /// <summary>
        /// Stored and sent as a 64-bit varint. The code attaches no unit or epoch to it; it only
        /// moves the number across.
        /// </summary>
        private long _timestamp;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = "timestamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long timestamp
        {
            get { return _timestamp; }
            set { _timestamp = value; }
        }
        private int _logid;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = "logid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int logid
        {
            get { return _logid; }
            set { _logid = value; }
        }
        private bool _isread;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = "isread", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool isread
        {
            get { return _isread; }
            set { _isread = value; }
        }
        /// <summary>
        /// An int ID under tag 10. Nothing in this code joins it to BattleReplay or to
        /// RequestReplayReply.
        /// </summary>
        private int _replayID;
        [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name = "replayID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int replayID
        {
            get { return _replayID; }
            set { _replayID = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Wraps a repeated list of PieceLogInfo entries and nothing else.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "PieceLogSync")]
    public class PieceLogSync : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly and created with the instance, so logs is never null and deserialization
        /// appends to it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<PieceLogInfo> _logs = new global::System.Collections.Generic.List<PieceLogInfo>();
        public PieceLogSync()
        {
        }
            
        [global::ProtoBuf.ProtoMember(1, Name = "logs", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PieceLogInfo> logs
        {
            get { return _logs; }
        }

        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Wraps a repeated list of PlayerSnapshot messages and nothing else. An empty list adds no
    /// field bytes.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "PieceEnemySync")]
    public class PieceEnemySync : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly and created with the instance, so enemies is never null. Callers change its
        /// contents rather than replacing it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<PlayerSnapshot> _enemies = new global::System.Collections.Generic.List<PlayerSnapshot>();
        public PieceEnemySync()
        {
        }
            
        [global::ProtoBuf.ProtoMember(1, Name = "enemies", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<PlayerSnapshot> enemies
        {
            get { return _enemies; }
        }

        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// One required replay message, two required bools, a required string and two required ints,
    /// all written on every send.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "PieceFightResult")]
    public class PieceFightResult : global::ProtoBuf.IExtensible
    {
        public PieceFightResult()
        {
        }

        /// <summary>
        /// A nested message reference, written as a length-delimited tag-1 record with key 0x0A.
        /// </summary>
        private BattleReplay _replay;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "replay", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public BattleReplay replay
        {
            get { return _replay; }
            set { _replay = value; }
        }
        private bool _bfresult;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "bfresult", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool bfresult
        {
            get { return _bfresult; }
            set { _bfresult = value; }
        }
        private bool _dropresult;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = "dropresult", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool dropresult
        {
            get { return _dropresult; }
            set { _dropresult = value; }
        }
        /// <summary>
        /// Required, so even an empty string is written as a key byte and a zero length.
        /// </summary>
        private string _targetname;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = "targetname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string targetname
        {
            get { return _targetname; }
            set { _targetname = value; }
        }
        private int _star;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = "star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int star
        {
            get { return _star; }
            set { _star = value; }
        }
        private int _exp;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = "exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int exp
        {
            get { return _exp; }
            set { _exp = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Three required ints under tags 1 to 3. All three are written even when zero.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "PieceComposeResult")]
    public class PieceComposeResult : global::ProtoBuf.IExtensible
    {
        public PieceComposeResult()
        {
        }

        private int _prototypeID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int prototypeID
        {
            get { return _prototypeID; }
            set { _prototypeID = value; }
        }
        private int _composeID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "composeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int composeID
        {
            get { return _composeID; }
            set { _composeID = value; }
        }
        private int _composetype;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = "composetype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int composetype
        {
            get { return _composetype; }
            set { _composetype = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Carries a single required int under tag 1. A value of 0 still produces the two bytes 0x08
    /// 0x00.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "PieceRemove")]
    public class PieceRemove : global::ProtoBuf.IExtensible
    {
        public PieceRemove()
        {
        }

        private int _prototypeID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int prototypeID
        {
            get { return _prototypeID; }
            set { _prototypeID = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Two required ints under tags 1 and 2. Nothing in this code checks that one is less than or
    /// equal to the other.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "PieceLogCountSync")]
    public class PieceLogCountSync : global::ProtoBuf.IExtensible
    {
        public PieceLogCountSync()
        {
        }

        private int _unreadCount;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "unreadCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int unreadCount
        {
            get { return _unreadCount; }
            set { _unreadCount = value; }
        }
        private int _totalCount;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "totalCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int totalCount
        {
            get { return _totalCount; }
            set { _totalCount = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// Two required ints under tags 1 and 2, each written even when zero.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "LevUpRewardNotice")]
    public class LevUpRewardNotice : global::ProtoBuf.IExtensible
    {
        public LevUpRewardNotice()
        {
        }

        private int _prototypeID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int prototypeID
        {
            get { return _prototypeID; }
            set { _prototypeID = value; }
        }
        private int _level;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
    /// <summary>
    /// A required int ID at tag 1 and a required bool flag at tag 2. The flag is written as 0 or 1
    /// even when false.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "DayRewardSync")]
    public class DayRewardSync : global::ProtoBuf.IExtensible
    {
        public DayRewardSync()
        {
        }

        private int _prototypeID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int prototypeID
        {
            get { return _prototypeID; }
            set { _prototypeID = value; }
        }
        private bool _isTook;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "isTook", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public bool isTook
        {
            get { return _isTook; }
            set { _isTook = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Two required ints under tags 1 and 2. SyncUserGuide carries these as repeated elements.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "GuideInfo")]
    public class GuideInfo : global::ProtoBuf.IExtensible
    {
        public GuideInfo()
        {
        }

        private int _groupID;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "groupID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int groupID
        {
            get { return _groupID; }
            set { _groupID = value; }
        }
        private int _guideID;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = "guideID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int guideID
        {
            get { return _guideID; }
            set { _guideID = value; }
        }
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    /// <summary>
    /// Tells whether the guide data is a load or an update through type, and carries zero or more
    /// GuideInfo entries in its guides list.
    /// </summary>
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = "SyncUserGuide")]
    public class SyncUserGuide : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Readonly and created with the instance, so guides is never null. Entries decoded from
        /// the wire are appended to it.
        /// </summary>
        private readonly global::System.Collections.Generic.List<GuideInfo> _guides = new global::System.Collections.Generic.List<GuideInfo>();
        public SyncUserGuide()
        {
        }

        /// <summary>
        /// This property's type is the nested SyncUserGuide.SyncType, not PieceSync.SyncType. The
        /// value 0 is still sent explicitly because the member is required.
        /// </summary>
        private SyncType _type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = "type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public SyncType type
        {
            get { return _type; }
            set { _type = value; }
        }
        [global::ProtoBuf.ProtoMember(2, Name = "guides", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<GuideInfo> guides
        {
            get { return _guides; }
        }

        /// <summary>
        /// Uses its own member names with the same numbers 0 and 1 as PieceSync.SyncType. Only the
        /// numbers travel on the wire.
        /// </summary>
        [global::ProtoBuf.ProtoContract(Name = "SyncType")]
        public enum SyncType
        {

            [global::ProtoBuf.ProtoEnum(Name = "SUG_LOAD", Value = 0)]
            SUG_LOAD = 0,

            [global::ProtoBuf.ProtoEnum(Name = "SUG_UPDATE", Value = 1)]
            SUG_UPDATE = 1,
        }
        // The name NetMsg.cs tests msg.type against: a full load, which clears the guide progress first.
        public static class SYNCTYPE { public const SyncType GUIDE_SYNCTYPE_FLUSH = SyncType.SUG_LOAD; }

        /// <summary>
        /// Keeps this message's unrecognised tags so they can be written back out. It is reached
        /// only through the explicit IExtensible method below.
        /// </summary>
        private ProtoBuf.IExtension extensionObject;
        ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }    
}
#pragma warning restore 1591, 0612
#endregion
