/*
 * Protobuf message pairing a required mailID in field 1 with a repeated list of MailAttachment
 * entries in field 2; the list is created with the object and exposed without a setter, so
 * protobuf-net populates it by adding items.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Elvaro.Proto
{
#region Messages
    [Serializable, ProtoContract(Name=@"MailGetAttachmentResult")]
    public partial class MailGetAttachmentResult : IExtensible
    {
        private readonly List<MailAttachment> _attchments = new List<MailAttachment>();
        private int _mailID;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"mailID", DataFormat = DataFormat.TwosComplement)]
        public int mailID
        {
            get { return _mailID; }
            set { _mailID = value; }
        }
        /// <summary>
        /// An empty list emits nothing for field 2, so a reader cannot tell no attachments apart
        /// from an omitted field.
        /// </summary>
        [ProtoMember(2, Name=@"attchments", DataFormat = DataFormat.Default)]
        public List<MailAttachment> attchments
        {
            get { return _attchments; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
#endregion
}
