// Generated-style protobuf-net messages: piece requests (the piece syncs are in MessageStruct.cs).
namespace Elvaro.Proto
{
  /// <summary>
  /// PIECE_QUERY_ENEMY; answered by PIECE_ENEMY_SYNC.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"QueryPieceEnemy")]
  public partial class QueryPieceEnemy : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net uses this constructor to create the message before reading fields.
    /// </summary>
    public QueryPieceEnemy() {}
    
    private int _pieceprotoID;
    /// <summary>
    /// pieceprotoID is field 1 and pos is field 2, and both are always written. pieceprotoID 5 at
    /// pos 0 encodes as 08 05 10 00.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"pieceprotoID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int pieceprotoID
    {
      get { return _pieceprotoID; }
      set { _pieceprotoID = value; }
    }
    private int _pos;
    /// <summary>
    /// pos uses the same field number as FightForPiece.pos. The first two fields of the two
    /// requests share numbers and types.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"pos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int pos
    {
      get { return _pos; }
      set { _pos = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// PIECE_FIGHT_APPLY; answered by PIECE_FIGHT_RESULT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"FightForPiece")]
  public partial class FightForPiece : global::ProtoBuf.IExtensible
  {
    public FightForPiece() {}
    
    private int _pieceprotoID;
    /// <summary>
    /// Fields 1 and 2 match QueryPieceEnemy. If a FightForPiece payload were decoded as
    /// QueryPieceEnemy, field 3 would end up in the extension store rather than being lost.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"pieceprotoID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int pieceprotoID
    {
      get { return _pieceprotoID; }
      set { _pieceprotoID = value; }
    }
    private int _pos;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"pos", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int pos
    {
      get { return _pos; }
      set { _pos = value; }
    }
    private int _mcID;
    /// <summary>
    /// mcID is field 3 and is written even when 0. A negative value would take ten bytes under
    /// TwosComplement.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"mcID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
  /// PIECE_COMPOSE; answered by PIECE_COMPOSE_RESULT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PieceCompose")]
  public partial class PieceCompose : global::ProtoBuf.IExtensible
  {
    public PieceCompose() {}
    
    private int _pieceprotoID;
    /// <summary>
    /// This is the only field, so pieceprotoID 5 encodes as 08 05.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"pieceprotoID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int pieceprotoID
    {
      get { return _pieceprotoID; }
      set { _pieceprotoID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// PIECE_QUERY_LOG: the log entries after logid; answered by PIECE_LOG_SYNC.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PieceQueryLog")]
  public partial class PieceQueryLog : global::ProtoBuf.IExtensible
  {
    public PieceQueryLog() {}
    
    private int _logid;
    /// <summary>
    /// logid is required, so a first query with logid 0 still sends 08 00 rather than an empty
    /// payload.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"logid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int logid
    {
      get { return _logid; }
      set { _logid = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
