// Generated-style protobuf-net messages: activity and reward requests.
namespace Elvaro.Proto
{
  /// <summary>
  /// QUERY_SERVER_ACTIVITY; answered by ACTIVITY_SYNC and ACTIVITY_RECORD_SYNC.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"QueryServerActivity")]
  public partial class QueryServerActivity : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// protobuf-net creates the message through this parameterless constructor when reading it.
    /// With no members, an instance serializes to an empty body, so the request is told apart only
    /// by the message code it is sent under.
    /// </summary>
    public QueryServerActivity() {}
    
    /// <summary>
    /// Holds fields whose tags this class does not declare. It stays null until protobuf-net asks
    /// for it with createIfMissing true, as it does when it reads a tag it does not know.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    /// <summary>
    /// Extensible.GetExtensionObject creates the store on first demand and hands back the same
    /// store after that. Unknown fields read in are therefore written out again if the message is
    /// serialized a second time.
    /// </summary>
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// DAY_REWARD_TAKE; answered by DAY_REWARD_SYNC.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DayRewardTake")]
  public partial class DayRewardTake : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Like QueryServerActivity, this request has no members, and its empty body is the whole
    /// payload.
    /// </summary>
    public DayRewardTake() {}
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// SIGN_REWARD_TAKE; answered by SIGN_REWARD_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"SignRewardTake")]
  public partial class SignRewardTake : global::ProtoBuf.IExtensible
  {
    public SignRewardTake() {}
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// QUERY_FIRST_PAY_REWARD; answered by FIRST_PAY_REWARD_RESULT.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"QueryFirstPayReward")]
  public partial class QueryFirstPayReward : global::ProtoBuf.IExtensible
  {
    public QueryFirstPayReward() {}
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// DAILY_FOOD_EAT; answered by DAILY_FOOD_EAT_REPLY.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DailyFoodEat")]
  public partial class DailyFoodEat : global::ProtoBuf.IExtensible
  {
    /// <summary>
    /// Another request with no fields, so nothing in the body picks what is eaten.
    /// </summary>
    public DailyFoodEat() {}
    
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
  /// <summary>
  /// GIFT_CARD_GET: a gift card (CD key) code.
  /// </summary>
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"GiftCardGet")]
  public partial class GiftCardGet : global::ProtoBuf.IExtensible
  {
    public GiftCardGet() {}
    
    /// <summary>
    /// Holds the code as the caller sets it. Neither the property nor this class trims or checks
    /// it.
    /// </summary>
    private string _cardID;
    /// <summary>
    /// Only tag 1 goes on the wire, not the name. DataFormat.Default writes the string as a
    /// length-prefixed UTF-8 value with key byte 0x0A, and IsRequired marks it as a field that is
    /// always written.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"cardID", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string cardID
    {
      get { return _cardID; }
      set { _cardID = value; }
    }
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
