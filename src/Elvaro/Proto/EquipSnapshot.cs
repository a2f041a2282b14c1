/*
 * A compact equipment reference with three optional int fields whose initializers equal their
 * DefaultValue attributes, so default fields are omitted on write and restored by the initializers
 * on read.
 */
using System;
using pb = global::ProtoBuf;

namespace Elvaro.Proto
{
    [global::ProtoBuf.ProtoContract(Name = @"EquipSnapshot")]
    [global::System.Serializable]
    public class EquipSnapshot : pb::IExtensible
    {
        /// <summary>
        /// -1 is both initializer and DefaultValue: prototypeID -1 writes nothing for tag 1 and
        /// reads back as -1; if the two differed, an omitted field would read back as the
        /// initializer.
        /// </summary>
        private int _prototypeID = -1;
        [global::System.ComponentModel.DefaultValue(-1)]
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int prototypeID
        {
            get { return _prototypeID; }
            set { _prototypeID = value; }
        }
        /// <summary>
        /// level 1 is likewise omitted and restored by its initializer.
        /// </summary>
        private int _level = 1;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(1)]
        public int level
        {
            get { return _level; }
            set { _level = value; }
        }
        private int _instanceID = -1;
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"instanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(-1)]
        public int instanceID
        {
            get { return _instanceID; }
            set { _instanceID = value; }
        }
        private pb::IExtension extensionObject;
        pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
