/*
 * Holds the rewards for a mission as a protobuf-net message: four required ints, star, exp, money
 * and skyStone, written on every serialization even at zero, and a repeated list of DropsInfo
 * items under tag 5.
 */
using pb = global::ProtoBuf;
using System;
using System.Collections.Generic;
using scg = System.Collections.Generic;

namespace Elvaro.Proto
{
    [global::ProtoBuf.ProtoContract(Name = @"MissionReward")]
    [global::System.Serializable]
    public class MissionReward : pb::IExtensible
    {
        private int _star;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int star
        {
            get { return _star; }
            set { _star = value; }
        }
        private int _exp;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int exp
        {
            get { return _exp; }
            set { _exp = value; }
        }
        private int _money;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"money", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int money
        {
            get { return _money; }
            set { _money = value; }
        }
        private int _skyStone;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"skyStone", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int skyStone
        {
            get { return _skyStone; }
            set { _skyStone = value; }
        }
        /// <summary>
        /// Getter-only readonly list: protobuf-net appends decoded DropsInfo entries to it, so it
        /// is never null, an empty list writes nothing, and reading into an existing instance adds
        /// to drops already there. Entries keep their list order.
        /// </summary>
        private readonly scg::List<DropsInfo> _dropsList = new scg::List<DropsInfo>();
        [global::ProtoBuf.ProtoMember(5, Name = @"dropsList", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public scg::List<DropsInfo> dropsList
        {
            get { return _dropsList; }
        }

        private pb::IExtension extensionObject;
        pb::IExtension pb::IExtensible.GetExtensionObject(bool createIfMissing)
        { return pb::Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
}
