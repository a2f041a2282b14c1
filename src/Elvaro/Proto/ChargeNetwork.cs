// Generated-style protobuf-net messages: recharge (billing) messages.
namespace Elvaro.Proto
{
  /// <summary>
  /// CHARGE_ORDER_PREPARE: ceID is the recharge table id; answered by CHARGE_ORDER_PREPARE_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ChargeOrderPrepare")]
  public partial class ChargeOrderPrepare : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net creates the request here and then fills ceID.
    /// </summary>
    public ChargeOrderPrepare() {}
    
    private int _ceID;
    /// <summary>
    /// Tag 1 is a varint written even when 0. A ceID of 3 encodes as 08 03.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ceID
    {
      get { return _ceID; }
      set { _ceID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// CHARGE_ORDER_PREPARE_REPLY: the order the channel SDK is asked to pay.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ChargeOrderPrepareReply")]
  public partial class ChargeOrderPrepareReply : global::ProtoBuf.IExtensible
  {
    public ChargeOrderPrepareReply() {}
    
    /// <summary>
    /// The reply's own ceID, read from tag 1 as a varint into an int.
    /// </summary>
    private int _ceID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"ceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int ceID
    {
      get { return _ceID; }
      set { _ceID = value; }
    }
    private string _cpOrderID;
    /// <summary>
    /// Tag 2 is a length-delimited UTF-8 string with key byte 0x12 ((2 &lt;&lt; 3) | 2). The length
    /// prefix is itself a varint.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"cpOrderID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string cpOrderID
    {
      get { return _cpOrderID; }
      set { _cpOrderID = value; }
    }
    private string _cpUserInfo;
    /// <summary>
    /// Tag 3 has key byte 0x1A. A value of "ab" would encode as 1A 02 61 62.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"cpUserInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string cpUserInfo
    {
      get { return _cpUserInfo; }
      set { _cpUserInfo = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// CHARGE_VALIDATION_DATA: the SDK receipt for the server to verify.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ChargeValidationData")]
  public partial class ChargeValidationData : global::ProtoBuf.IExtensible
  {
    public ChargeValidationData() {}
    
    /// <summary>
    /// The receipt text as the caller sets it; nothing here checks or trims it.
    /// </summary>
    private string _validationData;
    /// <summary>
    /// Tag 1, key 0x0A. A receipt longer than 127 bytes needs a multi-byte length prefix: 300 bytes
    /// give 0A AC 02 followed by the data.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"validationData", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string validationData
    {
      get { return _validationData; }
      set { _validationData = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
