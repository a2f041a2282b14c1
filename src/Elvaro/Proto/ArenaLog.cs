/*
 * Carries one arena fight record as a protobuf-net message made of ten scalar fields, each tagged
 * with a fixed field number, plus a holder for unrecognised fields. Every field is marked
 * required, so the serializer writes all ten on each message, even false and zero values. Readers
 * match fields by number, not by property name. The properties are plain accessors over backing
 * fields and run no logic.
 */
using System;
using ProtoBuf;
				
namespace Elvaro.Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ArenaLog")]
  public partial class ArenaLog : global::ProtoBuf.IExtensible
  {
    public ArenaLog() {}
    
    /// <summary>
    /// Field numbers 1 to 10 identify these members on the wire. Renaming a property keeps old data
    /// readable, but changing or reusing a number does not.
    /// </summary>
    private bool _isChallenger;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"isChallenger", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool isChallenger
    {
      get { return _isChallenger; }
      set { _isChallenger = value; }
    }
    private string _targetName;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"targetName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string targetName
    {
      get { return _targetName; }
      set { _targetName = value; }
    }
    private int _targetLev;
    /// <summary>
    /// TwosComplement writes a plain varint, so a level of 5 takes one byte.
    /// </summary>
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"targetLev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int targetLev
    {
      get { return _targetLev; }
      set { _targetLev = value; }
    }
    private int _scoreDiff;
    /// <summary>
    /// This field is an int in TwosComplement format, so a negative difference such as -3 encodes
    /// as a ten-byte varint rather than a one-byte one.
    /// </summary>
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"scoreDiff", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int scoreDiff
    {
      get { return _scoreDiff; }
      set { _scoreDiff = value; }
    }
    private int _oldRank;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"oldRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int oldRank
    {
      get { return _oldRank; }
      set { _oldRank = value; }
    }
    private int _newRank;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"newRank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int newRank
    {
      get { return _newRank; }
      set { _newRank = value; }
    }
    private int _minutesFromFight;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"minutesFromFight", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int minutesFromFight
    {
      get { return _minutesFromFight; }
      set { _minutesFromFight = value; }
    }
    private bool _isWin;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"isWin", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool isWin
    {
      get { return _isWin; }
      set { _isWin = value; }
    }
    private int _replaySaveID;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"replaySaveID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int replaySaveID
    {
      get { return _replaySaveID; }
      set { _replaySaveID = value; }
    }
    private bool _isRead;
    [global::ProtoBuf.ProtoMember(10, IsRequired = true, Name=@"isRead", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool isRead
    {
      get { return _isRead; }
      set { _isRead = value; }
    }

    /// <summary>
    /// Holds fields the contract does not know, so they are written back out on the next serialize
    /// instead of being lost. GetExtensionObject creates this holder only when createIfMissing is
    /// true.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
