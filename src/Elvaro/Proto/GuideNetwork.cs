// Generated-style protobuf-net messages: tutorial and unread-tip messages.
namespace Elvaro.Proto
{
  /// <summary>
  /// SET_GUIDE: one finished tutorial step; no reply.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SetGuide")]
  public partial class SetGuide : global::ProtoBuf.IExtensible
  {
    public SetGuide() {}
    
    private int _guideGroupID;
    /// <summary>
    /// Tag 1. For guideGroupID 2, guideID 5, the message bytes are 08 02 10 05.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"guideGroupID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int guideGroupID
    {
      get { return _guideGroupID; }
      set { _guideGroupID = value; }
    }
    private int _guideID;
    /// <summary>
    /// Tag 2, required, so a guideID of 0 is still written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"guideID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int guideID
    {
      get { return _guideID; }
      set { _guideID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// READ_TIP: one red-dot category read; no reply.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ReadTip")]
  public partial class ReadTip : global::ProtoBuf.IExtensible
  {
    public ReadTip() {}
    
    /// <summary>
    /// One int under tag 1. No range check is made, so any category number is sent.
    /// </summary>
    private int _tip;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"tip", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int tip
    {
      get { return _tip; }
      set { _tip = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// SYNC_USER_UNREAD_TIP: the unread red-dot categories.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UpdateUnreadTip")]
  public partial class UpdateUnreadTip : global::ProtoBuf.IExtensible
  {
    public UpdateUnreadTip() {}
    
    /// <summary>
    /// Filled in place on read. An empty list writes no bytes, which the receiver reads as no
    /// unread categories.
    /// </summary>
    private readonly global::System.Collections.Generic.List<int> _unreadTip = new global::System.Collections.Generic.List<int>();
    /// <summary>
    /// Not marked packed, so each element gets its own key. The list [3, 5] encodes as 08 03 08 05,
    /// and duplicates and order are kept as sent.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"unreadTip", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public global::System.Collections.Generic.List<int> unreadTip
    {
      get { return _unreadTip; }
    }
    /// <summary>
    /// Keeps fields with tags this class does not declare, for re-serialization.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
