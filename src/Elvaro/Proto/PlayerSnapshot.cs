/*
 * Summarises a player as a protobuf-net message. It has four required scalars, two optional
 * integers with their own defaults, and a repeated list of the nested CellInfo type. ArenaPlayer
 * embeds it as its field 1, so this layout is part of that message too. The optional fields are
 * left off the wire when they hold their defaults, -1 for fmPrototypeID and 0 for fmLev. Nothing
 * here checks that cell indexes are unique or that only one cell is flagged as the main character.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using System.ComponentModel;
				
namespace Elvaro.Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerSnapshot")]
  public partial class PlayerSnapshot : global::ProtoBuf.IExtensible
  {
    public PlayerSnapshot() {}
    
    private int _mcID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mcID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int mcID
    {
      get { return _mcID; }
      set { _mcID = value; }
    }
    private string _playerName;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string playerName
    {
      get { return _playerName; }
      set { _playerName = value; }
    }
    private int _leaderPrototypeID;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"leaderPrototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int leaderPrototypeID
    {
      get { return _leaderPrototypeID; }
      set { _leaderPrototypeID = value; }
    }
    private int _fightPower;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"fightPower", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int fightPower
    {
      get { return _fightPower; }
      set { _fightPower = value; }
    }
    /// <summary>
    /// -1 is both the initializer and the DefaultValue. A snapshot whose fmPrototypeID is -1
    /// therefore writes nothing for field 5 and reads back as -1, while a value of 7 is written and
    /// read as 7.
    /// </summary>
    private int _fmPrototypeID = -1;
    [global::System.ComponentModel.DefaultValue(-1)]
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"fmPrototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int fmPrototypeID
    {
      get { return _fmPrototypeID; }
      set { _fmPrototypeID = value; }
    }
    /// <summary>
    /// Here the default is 0 through default(int), which matches the field's implicit starting
    /// value, so an fmLev of 0 is omitted on write and restored as 0 on read.
    /// </summary>
    private int _fmLev;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"fmLev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int fmLev
    {
      get { return _fmLev; }
      set { _fmLev = value; }
    }
    /// <summary>
    /// Items are added to this list on read. cellInfo stays empty when the message carries none,
    /// and deserializing into an object that already has cells appends to them.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Elvaro.Proto.PlayerSnapshot.CellInfo> _cellInfo = new global::System.Collections.Generic.List<Elvaro.Proto.PlayerSnapshot.CellInfo>();
    [global::ProtoBuf.ProtoMember(7, Name=@"cellInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Elvaro.Proto.PlayerSnapshot.CellInfo> cellInfo
    {
      get { return _cellInfo; }
    }

    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"CellInfo")]
    public partial class CellInfo : global::ProtoBuf.IExtensible
    {
      public CellInfo() {}
      
      /// <summary>
      /// index is an ordinary required integer. The list keeps items in wire order and does not
      /// sort them by index.
      /// </summary>
      private int _index;
      [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int index
      {
        get { return _index; }
        set { _index = value; }
      }
      private int _charPrototypeID;
      [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"charPrototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int charPrototypeID
      {
        get { return _charPrototypeID; }
        set { _charPrototypeID = value; }
      }
      private bool _isMainChar;
      [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"isMainChar", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool isMainChar
      {
        get { return _isMainChar; }
        set { _isMainChar = value; }
      }
      private int _level;
      [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int level
      {
        get { return _level; }
        set { _level = value; }
      }

      private global::ProtoBuf.IExtension extensionObject;

      global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
  
  }
  
}
