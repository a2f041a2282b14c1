/*
 * Protobuf reply message carrying two required int32 values, stamina and gold, as fields 1 and 2;
 * unknown fields are preserved through the extension object.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Elvaro.Proto
{
#region Messages
    [Serializable, ProtoContract(Name=@"DailyFoodEatReply")]
    public partial class DailyFoodEatReply : IExtensible
    {
        private int _stamina;
        private int _gold;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"stamina", DataFormat = DataFormat.TwosComplement)]
        public int stamina
        {
            get { return _stamina; }
            set { _stamina = value; }
        }
        /// <summary>
        /// Being required, gold is written even when 0, so the encoded message carries field 2 for
        /// a zero value too.
        /// </summary>
        [ProtoMember(2, IsRequired = true, Name=@"gold", DataFormat = DataFormat.TwosComplement)]
        public int gold
        {
            get { return _gold; }
            set { _gold = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
#endregion
}
