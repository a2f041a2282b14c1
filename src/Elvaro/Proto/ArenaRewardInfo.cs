/*
 * Lists arena rewards as a protobuf-net message: a required count plus three repeated fields of
 * the nested UnitInfo type, one each for daily, rank and score rewards. Each UnitInfo pairs a
 * prototype id with two required flags and an optional remainCount, whose -1 default is left off
 * the wire. The lists are created once with the object and have no setters, so the serializer
 * fills them by adding items rather than replacing them.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;
				
namespace Elvaro.Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ArenaRewardInfo")]
  public partial class ArenaRewardInfo : global::ProtoBuf.IExtensible
  {
    public ArenaRewardInfo() {}
    
    private int _enableCount;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"enableCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int enableCount
    {
      get { return _enableCount; }
      set { _enableCount = value; }
    }
    /// <summary>
    /// A repeated field is written as one entry per item, and an empty list writes nothing.
    /// Deserializing into an instance that already holds items appends to them, so a reused
    /// instance needs its lists cleared first.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Elvaro.Proto.ArenaRewardInfo.UnitInfo> _dailyRewards = new global::System.Collections.Generic.List<Elvaro.Proto.ArenaRewardInfo.UnitInfo>();
    [global::ProtoBuf.ProtoMember(2, Name=@"dailyRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Elvaro.Proto.ArenaRewardInfo.UnitInfo> dailyRewards
    {
      get { return _dailyRewards; }
    }
  
    private readonly global::System.Collections.Generic.List<Elvaro.Proto.ArenaRewardInfo.UnitInfo> _rankRewards = new global::System.Collections.Generic.List<Elvaro.Proto.ArenaRewardInfo.UnitInfo>();
    [global::ProtoBuf.ProtoMember(3, Name=@"rankRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Elvaro.Proto.ArenaRewardInfo.UnitInfo> rankRewards
    {
      get { return _rankRewards; }
    }
  
    private readonly global::System.Collections.Generic.List<Elvaro.Proto.ArenaRewardInfo.UnitInfo> _scoreRewards = new global::System.Collections.Generic.List<Elvaro.Proto.ArenaRewardInfo.UnitInfo>();
    [global::ProtoBuf.ProtoMember(4, Name=@"scoreRewards", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Elvaro.Proto.ArenaRewardInfo.UnitInfo> scoreRewards
    {
      get { return _scoreRewards; }
    }

    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"UnitInfo")]
    public partial class UnitInfo : global::ProtoBuf.IExtensible
    {
      /// <summary>
      /// One reward entry. Its field numbers 1 to 4 are scoped to UnitInfo and do not clash with
      /// the numbers of the outer message.
      /// </summary>
      public UnitInfo() {}
      
      private int _prototypeID;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int prototypeID
      {
        get { return _prototypeID; }
        set { _prototypeID = value; }
      }
      private bool _isOkCondition;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"isOkCondition", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool isOkCondition
      {
        get { return _isOkCondition; }
        set { _isOkCondition = value; }
      }
      private bool _hasReceived;
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"hasReceived", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool hasReceived
      {
        get { return _hasReceived; }
        set { _hasReceived = value; }
      }
      /// <summary>
      /// The initializer and the DefaultValue attribute are both -1. The serializer omits the field
      /// when it equals -1, and a reader that finds it absent keeps the initializer, so -1 reads
      /// back as -1. If the two differed, an omitted value would come back changed.
      /// </summary>
      private int _remainCount = -1;
      [global::System.ComponentModel.DefaultValue(-1)]
      [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"remainCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int remainCount
      {
        get { return _remainCount; }
        set { _remainCount = value; }
      }

      private global::ProtoBuf.IExtension extensionObject;

      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
  }
  
}
