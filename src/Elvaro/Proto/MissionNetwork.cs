// Generated-style protobuf-net messages: mission and level battle requests.
namespace Elvaro.Proto
{
  /// <summary>
  /// MISSION_START; answered by MISSION_START_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionStart")]
  public partial class MissionStart : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The parameterless constructor lets protobuf-net create the message before filling its fields
    /// from the wire.
    /// </summary>
    public MissionStart() {}
    
    private int _missionID;
    /// <summary>
    /// missionID is field 1 as a varint and is always written. Mission 12 encodes as 08 0C.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"missionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int missionID
    {
      get { return _missionID; }
      set { _missionID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// MISSION_CANCEL; no reply.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionCancel")]
  public partial class MissionCancel : global::ProtoBuf.IExtensible
  {
    public MissionCancel() {}
    
    private int _missionID;
    /// <summary>
    /// This layout matches MissionStart, MissionResetDailyCount and field 1 of MissionSweep. A
    /// MissionCancel payload is byte-identical to a MissionStart for the same id.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"missionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int missionID
    {
      get { return _missionID; }
      set { _missionID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// MISSION_TAKE_REWARD: the star chest of one chapter (map) at one difficulty.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionTakeReward")]
  public partial class MissionTakeReward : global::ProtoBuf.IExtensible
  {
    public MissionTakeReward() {}
    
    private int _mapID;
    /// <summary>
    /// mapID and dfID are both required, so a request for map 3 at dfID 0 still writes both fields:
    /// 08 03 10 00.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mapID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int mapID
    {
      get { return _mapID; }
      set { _mapID = value; }
    }
    private int _dfID;
    /// <summary>
    /// dfID is field 2. Swapping the numbers of mapID and dfID would silently exchange the two
    /// values on the other side.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"dfID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int dfID
    {
      get { return _dfID; }
      set { _dfID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// MISSION_RESET_DAILY_COUNT; answered by MISSION_SYNC.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionResetDailyCount")]
  public partial class MissionResetDailyCount : global::ProtoBuf.IExtensible
  {
    public MissionResetDailyCount() {}
    
    private int _missionID;
    /// <summary>
    /// Same single-field layout as MissionStart. Only the field number 1 and varint type matter for
    /// compatibility.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"missionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int missionID
    {
      get { return _missionID; }
      set { _missionID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// MISSION_SWEEP; answered by MISSION_SWEEP_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MissionSweep")]
  public partial class MissionSweep : global::ProtoBuf.IExtensible
  {
    public MissionSweep() {}
    
    private int _missionID;
    /// <summary>
    /// missionID stays field 1 so the first bytes match the other mission requests.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"missionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int missionID
    {
      get { return _missionID; }
      set { _missionID = value; }
    }
    private int _count;
    /// <summary>
    /// count is field 2 and is written even at 0. A sweep of mission 12 with count 3 encodes as 08
    /// 0C 10 03.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int count
    {
      get { return _count; }
      set { _count = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// BATTLE_START: the placed cells of one stage; answered by BATTLE_START_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"BattleStart")]
  public partial class BattleStart : global::ProtoBuf.IExtensible
  {
    public BattleStart() {}
    
    private int _missionID;
    /// <summary>
    /// missionID and BattleIndex are both required varints, so stage 0 is still sent as 10 00.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"missionID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int missionID
    {
      get { return _missionID; }
      set { _missionID = value; }
    }
    private int _BattleIndex;
    /// <summary>
    /// The Name keeps the capitalised BattleIndex spelling in schema output. The wire uses only
    /// field number 2.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"BattleIndex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int BattleIndex
    {
      get { return _BattleIndex; }
      set { _BattleIndex = value; }
    }
    /// <summary>
    /// Each cell is written as a separate length-delimited field 3 entry, in list order, and read
    /// back in the same order. No cells means no field 3 at all and an empty list after decoding.
    /// </summary>
    private readonly global::System.Collections.Generic.List<BattleStart.CellInfo> _cells = new global::System.Collections.Generic.List<BattleStart.CellInfo>();
    [global::ProtoBuf.ProtoMember(3, Name=@"cells", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<BattleStart.CellInfo> cells
    {
      get { return _cells; }
    }
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CellInfo")]
    public partial class CellInfo : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// CellInfo is its own contract, so its field numbers are counted apart from BattleStart's.
      /// </summary>
      public CellInfo() {}
      
      private int _index;
      /// <summary>
      /// Inside each cell, index is field 1. It does not clash with the outer missionID, which is
      /// also field 1, because each cell is a separate nested message.
      /// </summary>
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int index
      {
        get { return _index; }
        set { _index = value; }
      }
      private long _instanceID;
      /// <summary>
      /// instanceID is a long varint, so values beyond the int range are carried without
      /// truncation; larger values use more bytes.
      /// </summary>
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"instanceID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public long instanceID
      {
        get { return _instanceID; }
        set { _instanceID = value; }
      }
      /// <summary>
      /// Each cell keeps its own store of unknown fields, separate from the one in the enclosing
      /// BattleStart.
      /// </summary>
      private global::ProtoBuf.IExtension extensionObject;
      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    /// <summary>
    /// This store belongs to the outer message. Unknown fields inside a cell land in that cell's
    /// own store, not here.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
