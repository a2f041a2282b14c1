// Generated-style protobuf-net messages: arena requests and replies (the other arena replies are in MessageStruct.cs).
namespace Elvaro.Proto
{
  /// <summary>
  /// ARENA_SEARCH; answered by ARENA_SEARCH_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ArenaSearch")]
  public partial class ArenaSearch : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// This request has no members, so the body is empty and protobuf-net needs only this
    /// constructor to create the object.
    /// </summary>
    public ArenaSearch() {}
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// ARENA_FIGHT; answered by ARENA_FIGHT_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ArenaFight")]
  public partial class ArenaFight : global::ProtoBuf.IExtensible
  {
    public ArenaFight() {}
    
    /// <summary>
    /// Backing store for mcID. The property neither checks nor converts what it is given, so any
    /// int, including 0 or a negative value, is sent.
    /// </summary>
    private int _mcID;
    /// <summary>
    /// Tag 1 with TwosComplement is a plain varint. Values from 0 to 127 take one byte after the
    /// key byte 0x08, while a negative value is sign-extended and takes ten bytes. IsRequired makes
    /// protobuf-net write the field even when it is 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mcID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int mcID
    {
      get { return _mcID; }
      set { _mcID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// ARENA_VIEW_RANKLIST; answered by ARENA_VIEW_RANKLIST_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ArenaViewRankList")]
  public partial class ArenaViewRankList : global::ProtoBuf.IExtensible
  {
    public ArenaViewRankList() {}
    
    /// <summary>
    /// pageIndex carries whatever page number the caller sets. Nothing here clamps it, so a page
    /// below 0 or past the last one goes out unchanged.
    /// </summary>
    private int _pageIndex;
    /// <summary>
    /// Because IsRequired keeps the field even at 0, a request for page 0 is encoded as the two
    /// bytes 08 00 rather than as an empty body.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"pageIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int pageIndex
    {
      get { return _pageIndex; }
      set { _pageIndex = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// ARENA_VIEW_RANKLIST_DETAIL; answered by ARENA_VIEW_RANKLIST_DETAIL_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ArenaViewRankListDetail")]
  public partial class ArenaViewRankListDetail : global::ProtoBuf.IExtensible
  {
    public ArenaViewRankListDetail() {}
    
    /// <summary>
    /// This has the same shape as ArenaFight.mcID: tag 1, a varint, and written even when 0.
    /// </summary>
    private int _mcID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mcID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int mcID
    {
      get { return _mcID; }
      set { _mcID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// ARENA_REQUEST_INFO; answered by ARENA_SYNC.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ArenaRequestInfo")]
  public partial class ArenaRequestInfo : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// This request is empty, and the server learns what is asked only from the message code.
    /// </summary>
    public ArenaRequestInfo() {}
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// ARENA_TAKE_REWARD; answered by ARENA_TAKE_REWARD_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ArenaTakeReward")]
  public partial class ArenaTakeReward : global::ProtoBuf.IExtensible
  {
    public ArenaTakeReward() {}
    
    /// <summary>
    /// The first of two required fields. It is read and written as a varint under tag 1, so both
    /// fields appear in every encoded request.
    /// </summary>
    private ArenaRewardType _rewardType;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"rewardType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public ArenaRewardType rewardType
    {
      get { return _rewardType; }
      set { _rewardType = value; }
    }
    /// <summary>
    /// Tag 2, key byte 0x10. For example, a value of 300 splits into the low seven bits 0x2C with
    /// the continue bit set (0xAC), then 300 &gt;&gt; 7 = 2, giving the bytes 10 AC 02.
    /// </summary>
    private int _rewardProtoytpeID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"rewardProtoytpeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int rewardProtoytpeID
    {
      get { return _rewardProtoytpeID; }
      set { _rewardProtoytpeID = value; }
    }
    /// <summary>
    /// Unknown tags from the other side are kept here rather than dropped; the store is created
    /// only when first needed.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// ARENA_TAKE_REWARD_REPLY; no fields, its arrival is the answer.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ArenaTakeRewardReply")]
  public partial class ArenaTakeRewardReply : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// This reply has no members, so an empty body read from the wire still yields an instance. A
    /// handler can react to it without reading any field.
    /// </summary>
    public ArenaTakeRewardReply() {}
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// REQUEST_REPLAY: a saved arena or piece replay; answered by REQUEST_REPLAY_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"RequestReplay")]
  public partial class RequestReplay : global::ProtoBuf.IExtensible
  {
    public RequestReplay() {}
    
    /// <summary>
    /// Backing store for replaySaveID, taken as given with no range check.
    /// </summary>
    private int _replaySaveID;
    /// <summary>
    /// Tag 1 is a varint that is written even when 0. A save id of 5 encodes as 08 05.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"replaySaveID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int replaySaveID
    {
      get { return _replaySaveID; }
      set { _replaySaveID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
