// Generated-style protobuf-net messages: girl gift and girl rescue messages.
namespace Elvaro.Proto
{
  /// <summary>
  /// GIRL_QUERY_GIFT_LIST: the gifts after stamp; answered by GIRL_GIFT_SYNC.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"QueryGirlGiftList")]
  public partial class QueryGirlGiftList : global::ProtoBuf.IExtensible
  {
    public QueryGirlGiftList() {}
    
    /// <summary>
    /// The stamp is sent as a required tag-1 varint; 0 is still written, as 08 00.
    /// </summary>
    private int _stamp;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"stamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int stamp
    {
      get { return _stamp; }
      set { _stamp = value; }
    }
    /// <summary>
    /// Preserves fields with tags this class does not declare, for re-serialization.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// One gift; element of GirlGiftSync.girls.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GirlGiftCell")]
  public partial class GirlGiftCell : global::ProtoBuf.IExtensible
  {
    public GirlGiftCell() {}
    
    private int _giftID;
    /// <summary>
    /// Tag 1 within each cell. The cell is nested, so these tags never collide with the outer
    /// list's tag.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"giftID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int giftID
    {
      get { return _giftID; }
      set { _giftID = value; }
    }
    private int _girlID;
    /// <summary>
    /// Tag 2 (key 0x10), a plain int varint.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"girlID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int girlID
    {
      get { return _girlID; }
      set { _girlID = value; }
    }
    private long _rewarddate;
    /// <summary>
    /// Declared long, so values above int.MaxValue (2,147,483,647) survive intact. It is written
    /// under tag 3 (key 0x18) as a varint.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"rewarddate", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long rewarddate
    {
      get { return _rewarddate; }
      set { _rewarddate = value; }
    }
    /// <summary>
    /// Each cell keeps its own unknown-field store.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// GIRL_GIFT_SYNC: every gift.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GirlGiftSync")]
  public partial class GirlGiftSync : global::ProtoBuf.IExtensible
  {
    public GirlGiftSync() {}
    
    /// <summary>
    /// Filled in place on read, one GirlGiftCell per wire element, in arrival order. No
    /// deduplication by giftID is done, so repeats are kept. An empty sync writes no bytes, so the
    /// receiver sees zero elements.
    /// </summary>
    private readonly global::System.Collections.Generic.List<GirlGiftCell> _girls = new global::System.Collections.Generic.List<GirlGiftCell>();
    /// <summary>
    /// Tag 1, with every cell written as a length-delimited nested message (key 0x0A).
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, Name=@"girls", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<GirlGiftCell> girls
    {
      get { return _girls; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// GIRL_GIFT_COUNT_SYNC.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GirlGiftCountSync")]
  public partial class GirlGiftCountSync : global::ProtoBuf.IExtensible
  {
    public GirlGiftCountSync() {}
    
    private int _count;
    /// <summary>
    /// A single required tag-1 varint. A count of 0 is written explicitly.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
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
  /// GIRL_GAIN_GIFT (gaintype 0 normal, other paid); answered by GIRL_GIFT_GAIN_RESULT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GainGirlGift")]
  public partial class GainGirlGift : global::ProtoBuf.IExtensible
  {
    public GainGirlGift() {}
    
    private int _giftid;
    /// <summary>
    /// giftid is tag 1. protobuf-net writes members in tag order, so this comes before gaintype.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"giftid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int giftid
    {
      get { return _giftid; }
      set { _giftid = value; }
    }
    private int _gaintype;
    /// <summary>
    /// Tag 2. Any int is accepted here; the class does not restrict gaintype to particular values.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"gaintype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int gaintype
    {
      get { return _gaintype; }
      set { _gaintype = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// GIRL_GIFT_GAIN_RESULT: result is the gift id, type the gain type.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GirGiftGainResult")]
  public partial class GirGiftGainResult : global::ProtoBuf.IExtensible
  {
    public GirGiftGainResult() {}
    
    private int _result;
    /// <summary>
    /// Tag 1, a plain int varint; negatives would take ten bytes under TwosComplement.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private int _type;
    /// <summary>
    /// Tag 2 (key 0x10), required, so type 0 is still written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int type
    {
      get { return _type; }
      set { _type = value; }
    }
    /// <summary>
    /// Store for fields with tags this class does not declare, preserved across a round trip.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// GIRL_PROTECT_FIGHT; answered by GIRL_PROTECT_RESULT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ProtectGirl")]
  public partial class ProtectGirl : global::ProtoBuf.IExtensible
  {
    public ProtectGirl() {}
    
    private int _stamp;
    /// <summary>
    /// The stamp goes out under tag 1 like in QueryGirlGiftList, so the two messages encode
    /// identically for the same value.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"stamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int stamp
    {
      get { return _stamp; }
      set { _stamp = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// GIRL_PROTECT_RESULT: the rescue battle.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GirlProtectResult")]
  public partial class GirlProtectResult : global::ProtoBuf.IExtensible
  {
    public GirlProtectResult() {}
    
    /// <summary>
    /// A nested message held by reference, so a freshly constructed reply has replay null until it
    /// is assigned or read.
    /// </summary>
    private BattleReplay _replay;
    /// <summary>
    /// Tag 1, written as a length-delimited nested message (key 0x0A) containing whatever
    /// BattleReplay serializes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"replay", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public BattleReplay replay
    {
      get { return _replay; }
      set { _replay = value; }
    }
    private bool _bfresult;
    /// <summary>
    /// A bool under tag 2, encoded as varint 0 or 1; false is still sent because the member is
    /// required.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"bfresult", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool bfresult
    {
      get { return _bfresult; }
      set { _bfresult = value; }
    }
    private int _star;
    /// <summary>
    /// Tag 3. The class applies no range check to star.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"star", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int star
    {
      get { return _star; }
      set { _star = value; }
    }
    private int _exp;
    /// <summary>
    /// Tag 4 (key 0x20), a plain int varint.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int exp
    {
      get { return _exp; }
      set { _exp = value; }
    }
    /// <summary>
    /// Keeps fields with tags this class does not declare, for re-serialization.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// GIRL_GAIN_PROTECT_REWARD; answered by GIRL_PROTECT_REWARD_RESULT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GainGirlProtectReward")]
  public partial class GainGirlProtectReward : global::ProtoBuf.IExtensible
  {
    public GainGirlProtectReward() {}
    
    private int _stamp;
    /// <summary>
    /// Required tag-1 varint. The same field layout is used by ProtectGirl and QueryGirlGiftList.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"stamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int stamp
    {
      get { return _stamp; }
      set { _stamp = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// GIRL_PROTECT_REWARD_RESULT: result is a girl rescue id, extrareward a drops object id.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GirlProtectRewardResult")]
  public partial class GirlProtectRewardResult : global::ProtoBuf.IExtensible
  {
    public GirlProtectRewardResult() {}
    
    private int _result;
    /// <summary>
    /// Tag 1 int. The summary gives its meaning, and the class does not check it.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int result
    {
      get { return _result; }
      set { _result = value; }
    }
    private int _extrareward;
    /// <summary>
    /// Tag 2 (key 0x10). It is required, so 0 is still written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"extrareward", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int extrareward
    {
      get { return _extrareward; }
      set { _extrareward = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// GIRL_PROTECT_SYNC: rescuenext is in server (Java) ticks.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GirlProtectSync")]
  public partial class GirlProtectSync : global::ProtoBuf.IExtensible
  {
    public GirlProtectSync() {}
    
    private int _rescuecount;
    /// <summary>
    /// Tag 1, a required int varint.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"rescuecount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int rescuecount
    {
      get { return _rescuecount; }
      set { _rescuecount = value; }
    }
    private int _rewardID;
    /// <summary>
    /// Tag 2 (key 0x10), written even when 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"rewardID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int rewardID
    {
      get { return _rewardID; }
      set { _rewardID = value; }
    }
    private long _rescuenext;
    /// <summary>
    /// Declared long under tag 3 (key 0x18), so values above int.MaxValue are kept intact. As an
    /// unsigned-style varint, a negative value takes ten bytes.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"rescuenext", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long rescuenext
    {
      get { return _rescuenext; }
      set { _rescuenext = value; }
    }
    /// <summary>
    /// Store for fields with tags this class does not declare, preserved across a round trip.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
