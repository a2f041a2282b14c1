/*
 * Declares the protobuf-net contracts for shape messages: two single-index replies, and a sync
 * that carries allowCount, the current index, and a list of index and enable pairs. Both replies
 * have the same single-field layout, so their bytes alone cannot tell them apart. ShapeSync sends
 * its list as repeated nested ShapeInfo messages under tag 3, after its two required ints. Nothing
 * in these types checks that currShapeIndex or the entry indexes fall within allowCount or within
 * the list.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace Elvaro.Proto
{
    [Serializable, ProtoContract(Name=@"ShapeActiveReply")]
    public class ShapeActiveReply : IExtensible
    {
        /// <summary>
        /// index is required and sent as a varint. For example, 0 encodes as two bytes: the tag
        /// byte followed by a zero byte.
        /// </summary>
        private int _index;
        [ProtoMember(1, IsRequired = true, Name=@"index", DataFormat = DataFormat.TwosComplement)]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"ShapeChangeReply")]
    public class ShapeChangeReply : IExtensible
    {
        /// <summary>
        /// Same tag and type as ShapeActiveReply.index, so the decoding side has to choose the
        /// contract from context outside the payload.
        /// </summary>
        private int _index;
        [ProtoMember(1, IsRequired = true, Name=@"index", DataFormat = DataFormat.TwosComplement)]
        public int index
        {
            get { return _index; }
            set { _index = value; }
        }
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [Serializable, ProtoContract(Name=@"ShapeSync")]
    public class ShapeSync : IExtensible
    {
        /// <summary>
        /// allowCount and currShapeIndex are both required, so a receiver always gets explicit
        /// values for them, even when they are zero.
        /// </summary>
        private int _allowCount;
        [ProtoMember(1, IsRequired = true, Name=@"allowCount", DataFormat = DataFormat.TwosComplement)]
        public int allowCount
        {
            get { return _allowCount; }
            set { _allowCount = value; }
        }
        private int _currShapeIndex;
        [ProtoMember(2, IsRequired = true, Name=@"currShapeIndex", DataFormat = DataFormat.TwosComplement)]
        public int currShapeIndex
        {
            get { return _currShapeIndex; }
            set { _currShapeIndex = value; }
        }
        /// <summary>
        /// The readonly list is filled in place on read. With no entries, tag 3 is absent from the
        /// bytes and the list stays empty.
        /// </summary>
        private readonly global::System.Collections.Generic.List<ShapeInfo> _infos = new global::System.Collections.Generic.List<ShapeInfo>();
        [ProtoMember(3, Name=@"infos", DataFormat = DataFormat.Default)]
        public global::System.Collections.Generic.List<ShapeInfo> infos
        {
            get { return _infos; }
        }
  
        [Serializable, ProtoContract(Name=@"ShapeInfo")]
        public class ShapeInfo : IExtensible
        {
            private int _index;
            [ProtoMember(1, IsRequired = true, Name=@"index", DataFormat = DataFormat.TwosComplement)]
            public int index
            {
                get { return _index; }
                set { _index = value; }
            }
            /// <summary>
            /// enable is required, so every ShapeInfo entry writes both its index and an explicit 0
            /// or 1.
            /// </summary>
            private bool _enable;
            [ProtoMember(2, IsRequired = true, Name=@"enable", DataFormat = DataFormat.Default)]
            public bool enable
            {
                get { return _enable; }
                set { _enable = value; }
            }
            private IExtension extensionObject;
            IExtension IExtensible.GetExtensionObject(bool createIfMissing)
                { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
        }
    
        private IExtension extensionObject;
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    
}
