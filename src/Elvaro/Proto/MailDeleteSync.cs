/*
 * Protobuf message naming one mail by its int32 mailID in required field 1; it declares no other
 * fields, and any extra fields received are held in the extension object for round-tripping.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Elvaro.Proto
{
#region Messages
    [Serializable, ProtoContract(Name=@"MailDeleteSync")]
    public partial class MailDeleteSync : IExtensible
    {
        private int _mailID;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"mailID", DataFormat = DataFormat.TwosComplement)]
        public int mailID
        {
            get { return _mailID; }
            set { _mailID = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
#endregion
}
