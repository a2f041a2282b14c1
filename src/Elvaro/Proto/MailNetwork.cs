// Generated-style protobuf-net messages: mail messages (MailDeleteSync and MailGetAttachmentResult have their own files).
namespace Elvaro.Proto
{
  /// <summary>
  /// One attachment: a drops object id and its count.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MailAttachment")]
  public partial class MailAttachment : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net creates instances through this parameterless constructor when deserializing,
    /// then assigns each field it finds on the wire.
    /// </summary>
    public MailAttachment() {}
    
    private int _dropID;
    /// <summary>
    /// dropID is field 1, written as a plain varint. IsRequired makes the serializer write it even
    /// when it is 0, so an attachment with dropID 0 still carries the bytes 08 00.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"dropID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int dropID
    {
      get { return _dropID; }
      set { _dropID = value; }
    }
    private int _count;
    /// <summary>
    /// TwosComplement writes a negative int sign-extended to ten varint bytes. A count of 5 costs
    /// one byte, while -1 costs ten.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int count
    {
      get { return _count; }
      set { _count = value; }
    }
    /// <summary>
    /// Holds any field the serializer reads that has no member here. Unknown field numbers from the
    /// other side therefore survive a deserialize-then-serialize round trip.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// protobuf-net creates the extension store only when createIfMissing is true. With false it
    /// returns the store already held, or null if none was ever needed.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// One mail; times are server (Java) ticks, readTime 0 while unread.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MailInfo")]
  public partial class MailInfo : global::ProtoBuf.IExtensible
  {
    public MailInfo() {}
    
    private int _mailID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mailID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int mailID
    {
      get { return _mailID; }
      set { _mailID = value; }
    }
    private string _title;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string title
    {
      get { return _title; }
      set { _title = value; }
    }
    private string _text;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"text", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string text
    {
      get { return _text; }
      set { _text = value; }
    }
    /// <summary>
    /// IsRequired forces the 0 of an unread mail onto the wire, so the receiver sees an explicit
    /// field 4 with value 0 rather than a missing field.
    /// </summary>
    private long _readTime;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"readTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long readTime
    {
      get { return _readTime; }
      set { _readTime = value; }
    }
    private long _createTime;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"createTime", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long createTime
    {
      get { return _createTime; }
      set { _createTime = value; }
    }
    /// <summary>
    /// The list is readonly with a getter only, so protobuf-net adds each decoded attachment to
    /// this existing list. A mail with none gives an empty list, not null, and decoding into an
    /// already filled instance appends to it.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MailAttachment> _attchments = new global::System.Collections.Generic.List<MailAttachment>();
    /// <summary>
    /// Each attachment is written as its own length-delimited field 6 entry, in list order. The
    /// Name string only shapes schema text; the binary form identifies the list by the number 6, so
    /// renumbering breaks compatibility but renaming the property does not.
    /// </summary>
    [global::ProtoBuf.ProtoMember(6, Name=@"attchments", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MailAttachment> attchments
    {
      get { return _attchments; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// MAIL_UPDATE_SYNC: new mail; lastMailID is the newest mail id on the server.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MailUpdateSync")]
  public partial class MailUpdateSync : global::ProtoBuf.IExtensible
  {
    public MailUpdateSync() {}
    
    private int _lastMailID;
    /// <summary>
    /// lastMailID is written even when it is 0, because IsRequired is set.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"lastMailID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int lastMailID
    {
      get { return _lastMailID; }
      set { _lastMailID = value; }
    }
    /// <summary>
    /// A sync with no mails writes no field 2 entries at all and decodes back to an empty list.
    /// Each MailInfo inside carries its own nested attachment list.
    /// </summary>
    private readonly global::System.Collections.Generic.List<MailInfo> _mails = new global::System.Collections.Generic.List<MailInfo>();
    [global::ProtoBuf.ProtoMember(2, Name=@"mails", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<MailInfo> mails
    {
      get { return _mails; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// MAIL_READ; no reply.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MailRead")]
  public partial class MailRead : global::ProtoBuf.IExtensible
  {
    public MailRead() {}
    
    private int _mailID;
    /// <summary>
    /// The payload is just field 1. MailRead and MailGetAttachment have the same layout, so mailID
    /// 7 encodes as 08 07 in both, and the bytes alone do not tell them apart.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mailID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int mailID
    {
      get { return _mailID; }
      set { _mailID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// MAIL_GET_ATTACHMENT; answered by MAIL_GET_ATTACHMENT_RESULT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MailGetAttachment")]
  public partial class MailGetAttachment : global::ProtoBuf.IExtensible
  {
    public MailGetAttachment() {}
    
    private int _mailID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mailID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int mailID
    {
      get { return _mailID; }
      set { _mailID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
