// Generated-style protobuf-net messages: babel tower requests (the replies have their own files).
namespace Elvaro.Proto
{
  /// <summary>
  /// BABEL_MATCH_OPPONENT; answered by BABEL_SYNC.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BabelMatchOpponent")]
  public partial class BabelMatchOpponent : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// An empty request: protobuf-net uses this constructor, and the serialized body is zero bytes.
    /// </summary>
    public BabelMatchOpponent() {}
    
    /// <summary>
    /// Unknown tags from the other side land here instead of being dropped, and the store is
    /// created lazily.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// BABEL_FIGHT_OPPONENT; answered by BABEL_FIGHT_RESULT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BabelFightOpponent")]
  public partial class BabelFightOpponent : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// This also carries no data, so any choice the request stands for is not in its body.
    /// </summary>
    public BabelFightOpponent() {}
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// BABEL_QUERY_LEVEL_REWARD; answered by BABEL_LEVEL_REWARD_RESULT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BabelQueryLevelReward")]
  public partial class BabelQueryLevelReward : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// No fields; the request is fully identified by its message code.
    /// </summary>
    public BabelQueryLevelReward() {}
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// BABEL_QUERY_SCORE_REWARD; answered by BABEL_SCORE_REWARD_RESULT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BabelQueryScoreReward")]
  public partial class BabelQueryScoreReward : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net calls this constructor and then fills score from tag 1.
    /// </summary>
    public BabelQueryScoreReward() {}
    
    private int _score;
    /// <summary>
    /// score is a varint under tag 1 and is written even when 0. For example, 150 is 1001 0110 in
    /// binary: the low seven bits 0x16 get the continue bit to become 0x96, and 150 &gt;&gt; 7 = 1
    /// follows, giving the bytes 08 96 01.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int score
    {
      get { return _score; }
      // The setter stores any int without a range check, so a negative score is sent as a ten-byte
      // varint.
      set { _score = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// BABEL_RESET; answered by BABEL_RESET_RESULT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BabelReset")]
  public partial class BabelReset : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// An empty request, sent as a zero-byte body.
    /// </summary>
    public BabelReset() {}
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// BABEL_QUERY_LADDER; answered by BABEL_LADDER_SYNC.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BabelQueryLadder")]
  public partial class BabelQueryLadder : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Another request with no fields, so only the message code says what is asked for.
    /// </summary>
    public BabelQueryLadder() {}
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
