/*
 * Declares the protobuf-net contracts for formation messages: a single current prototypeID, a sync
 * of prototypeID and level pairs, a sync of character placements, an empty level-up reply, and a
 * reset reply that carries a prototypeID and a skyStone value. The two sync messages hold nested
 * contract types inside get-only lists that the serializer fills in place. Every message level,
 * nested or outer, has its own extension object for fields it does not declare. The tag numbers
 * identify fields on the wire, so a property can be renamed safely, but changing a tag breaks any
 * peer that still uses the old one.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Elvaro.Proto
{
    [Serializable, ProtoContract(Name=@"FormationCurrent")]
    public class FormationCurrent : IExtensible
    {
        private int _prototypeID;
        /// <summary>
        /// TwosComplement is the plain varint encoding, so a small positive value such as 5 takes
        /// one byte, while a negative value always takes ten.
        /// </summary>
        [ProtoMember(1, IsRequired = true, Name=@"prototypeID", DataFormat = DataFormat.TwosComplement)]
        public int prototypeID
        {
            get { return _prototypeID; }
            set { _prototypeID = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"FormationSync")]
    public class FormationSync : IExtensible
    {
        /// <summary>
        /// The list is readonly and created with the object, so deserialization appends the decoded
        /// FMInfo entries to this instance instead of assigning a new one. Each entry goes out as
        /// its own tag-1 nested message, with no packing. An empty list writes nothing, and the
        /// reader then sees an empty list, never null.
        /// </summary>
        private readonly global::System.Collections.Generic.List<FMInfo> _infos = new global::System.Collections.Generic.List<FMInfo>();
        [ProtoMember(1, Name=@"infos", DataFormat = DataFormat.Default)]
        public global::System.Collections.Generic.List<FMInfo> infos
        {
            get { return _infos; }
        }
  
        /// <summary>
        /// FMInfo is nested in FormationSync, but its tags 1 and 2 apply only inside each FMInfo
        /// entry, so its tag 1 does not clash with the outer infos tag 1.
        /// </summary>
        [Serializable, ProtoContract(Name=@"FMInfo")]
        public class FMInfo : IExtensible
        {
            private int _prototypeID;
            [ProtoMember(1, IsRequired = true, Name=@"prototypeID", DataFormat = DataFormat.TwosComplement)]
            public int prototypeID
            {
                get { return _prototypeID; }
                set { _prototypeID = value; }
            }
            private int _level;
            [ProtoMember(2, IsRequired = true, Name=@"level", DataFormat = DataFormat.TwosComplement)]
            public int level
            {
                get { return _level; }
                set { _level = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    
        /// <summary>
        /// This extension object belongs to the FormationSync level only, so unknown fields inside
        /// an FMInfo entry are stored on that entry, not here.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"FormationSyncChars")]
    public class FormationSyncChars : IExtensible
    {
        /// <summary>
        /// Uses the same append-in-place pattern as FormationSync.infos. If the incoming data holds
        /// three CharInfo entries, the list ends with three items, each in wire order.
        /// </summary>
        private readonly global::System.Collections.Generic.List<CharInfo> _charInfos = new global::System.Collections.Generic.List<CharInfo>();
        [ProtoMember(1, Name=@"charInfos", DataFormat = DataFormat.Default)]
        public global::System.Collections.Generic.List<CharInfo> charInfos
        {
            get { return _charInfos; }
        }
  
        [Serializable, ProtoContract(Name=@"CharInfo")]
        public class CharInfo : IExtensible
        {
            /// <summary>
            /// The id is a 64-bit long, so values beyond the int range pass through unchanged as
            /// varints.
            /// </summary>
            private long _charInstanceID;
            [ProtoMember(1, IsRequired = true, Name=@"charInstanceID", DataFormat = DataFormat.TwosComplement)]
            public long charInstanceID
            {
                get { return _charInstanceID; }
                set { _charInstanceID = value; }
            }
            private int _cellIndex;
            [ProtoMember(2, IsRequired = true, Name=@"cellIndex", DataFormat = DataFormat.TwosComplement)]
            public int cellIndex
            {
                get { return _cellIndex; }
                set { _cellIndex = value; }
            }
            /// <summary>
            /// Because isLeader is required, it is written even when false, as a varint 0 or 1
            /// under tag 3. Nothing in this type ensures that only one entry in the list has it
            /// set.
            /// </summary>
            private bool _isLeader;
            [ProtoMember(3, IsRequired = true, Name=@"isLeader", DataFormat = DataFormat.Default)]
            public bool isLeader
            {
                get { return _isLeader; }
                set { _isLeader = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"FormationLevUpReply")]
    public class FormationLevUpReply : IExtensible
    {
        /// <summary>
        /// No fields are declared, so an empty reply encodes to zero bytes, and any field a sender
        /// adds is kept in the extension object.
        /// </summary>
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"FormationResetReply")]
    public class FormationResetReply : IExtensible
    {
        private int _prototypeID;
        [ProtoMember(1, IsRequired = true, Name=@"prototypeID", DataFormat = DataFormat.TwosComplement)]
        public int prototypeID
        {
            get { return _prototypeID; }
            set { _prototypeID = value; }
        }
        /// <summary>
        /// skyStone is required, so it is written under tag 2 even when it is zero.
        /// </summary>
        private int _skyStone;
        [ProtoMember(2, IsRequired = true, Name=@"skyStone", DataFormat = DataFormat.TwosComplement)]
        public int skyStone
        {
            get { return _skyStone; }
            set { _skyStone = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
