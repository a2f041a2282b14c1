// Generated-style protobuf-net messages: daily quest and achievement messages.
namespace Elvaro.Proto
{
  /// <summary>
  /// One daily quest; DAILY_QUEST_UPDATE and element of DailyQuestSync.quests.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DailyQuestCell")]
  public partial class DailyQuestCell : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net creates instances through this constructor when deserializing, including each
    /// element of DailyQuestSync.quests.
    /// </summary>
    public DailyQuestCell() {}
    
    private int _questID;
    /// <summary>
    /// questID is field 1 and is always written. Questid 12 encodes as 08 0C.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"questID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int questID
    {
      get { return _questID; }
      set { _questID = value; }
    }
    private int _count;
    /// <summary>
    /// count is field 2 as a varint. A negative count would cost ten bytes under TwosComplement.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int count
    {
      get { return _count; }
      set { _count = value; }
    }
    private bool _isgain;
    /// <summary>
    /// The bool travels as a varint 0 or 1. IsRequired makes an unclaimed quest still send 18 00,
    /// so the receiver sees false explicitly.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"isgain", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool isgain
    {
      get { return _isgain; }
      set { _isgain = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// DAILY_QUEST_SYNC: every daily quest.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DailyQuestSync")]
  public partial class DailyQuestSync : global::ProtoBuf.IExtensible
  {
    public DailyQuestSync() {}
    
    /// <summary>
    /// protobuf-net appends each decoded DailyQuestCell to this readonly list. An empty sync writes
    /// nothing and decodes to an empty list, and decoding into a reused instance adds to the
    /// entries already there.
    /// </summary>
    private readonly global::System.Collections.Generic.List<DailyQuestCell> _quests = new global::System.Collections.Generic.List<DailyQuestCell>();
    /// <summary>
    /// Each quest is a length-delimited field 1 entry holding a full DailyQuestCell, so its count
    /// and isgain come along with the id.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"quests", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<DailyQuestCell> quests
    {
      get { return _quests; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// DAILY_QUEST_QUERY_REWARD; answered by DAILY_QUEST_REWARD_RESULT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DailyQuestQueryReward")]
  public partial class DailyQuestQueryReward : global::ProtoBuf.IExtensible
  {
    public DailyQuestQueryReward() {}
    
    private int _questid;
    /// <summary>
    /// questid is field 1, the same number as DailyQuestCell.questID, but this message carries no
    /// other fields.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"questid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int questid
    {
      get { return _questid; }
      set { _questid = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// DAILY_QUEST_REWARD_RESULT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DailyQuestRewardResult")]
  public partial class DailyQuestRewardResult : global::ProtoBuf.IExtensible
  {
    public DailyQuestRewardResult() {}
    
    private int _questid;
    /// <summary>
    /// The layout is identical to DailyQuestQueryReward. Both encode questid 12 as 08 0C, so the
    /// payload alone does not tell request from reply.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"questid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int questid
    {
      get { return _questid; }
      set { _questid = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// One achievement; ACHIEVEMENT_UPDATE and element of AchievementSync.achievements.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AchievementCell")]
  public partial class AchievementCell : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// The constructor gives protobuf-net a way to build each AchievementCell read from
    /// AchievementSync.achievements.
    /// </summary>
    public AchievementCell() {}
    
    private int _achievetype;
    /// <summary>
    /// achievetype is field 1, always written. A type of 0 is still sent as 08 00.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"achievetype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int achievetype
    {
      get { return _achievetype; }
      set { _achievetype = value; }
    }
    private int _count;
    /// <summary>
    /// count and gaincount are separate required varints, fields 2 and 3. With count 7 and
    /// gaincount 2, the cell adds 10 07 18 02 after the type.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int count
    {
      get { return _count; }
      set { _count = value; }
    }
    private int _gaincount;
    /// <summary>
    /// gaincount is written even at 0, so a cell with no rewards taken still carries 18 00.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"gaincount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int gaincount
    {
      get { return _gaincount; }
      set { _gaincount = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// ACHIEVEMENT_SYNC: every achievement.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AchievementSync")]
  public partial class AchievementSync : global::ProtoBuf.IExtensible
  {
    public AchievementSync() {}
    
    /// <summary>
    /// The list pattern matches DailyQuestSync: decoded cells are appended to this readonly list,
    /// which is empty rather than null when none arrive.
    /// </summary>
    private readonly global::System.Collections.Generic.List<AchievementCell> _achievements = new global::System.Collections.Generic.List<AchievementCell>();
    [global::ProtoBuf.ProtoMember(1, Name=@"achievements", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<AchievementCell> achievements
    {
      get { return _achievements; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// ACHIEVEMENT_QUERY_REWARD; answered by ACHIEVEMENT_REWARD_RESULT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AchievementQueryReward")]
  public partial class AchievementQueryReward : global::ProtoBuf.IExtensible
  {
    public AchievementQueryReward() {}
    
    private int _achievetype;
    /// <summary>
    /// achievetype is field 1, the same number and type as AchievementRewardResult.type, so the two
    /// share their first field on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"achievetype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int achievetype
    {
      get { return _achievetype; }
      set { _achievetype = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// ACHIEVEMENT_REWARD_RESULT: count is the 1-based reward step taken.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"AchievementRewardResult")]
  public partial class AchievementRewardResult : global::ProtoBuf.IExtensible
  {
    public AchievementRewardResult() {}
    
    private int _type;
    /// <summary>
    /// The property is named type but matches achievetype by field number 1. Only the number links
    /// the two on the wire.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    private int _count;
    /// <summary>
    /// count is field 2. A first reward step for type 4 encodes as 08 04 10 01.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int count
    {
      get { return _count; }
      set { _count = value; }
    }
    /// <summary>
    /// Holds any fields added later on the other side, so they are kept through a decode and
    /// re-encode.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
