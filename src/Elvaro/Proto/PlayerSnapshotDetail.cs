/*
 * Gives a fuller view of one player as a protobuf-net message. It holds a required mcID, a 64-bit
 * mainCharInstID and a name, then a repeated list of CharDetailInfo entries whose layout is
 * defined by that type.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
				
namespace Elvaro.Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PlayerSnapshotDetail")]
  public partial class PlayerSnapshotDetail : global::ProtoBuf.IExtensible
  {
    public PlayerSnapshotDetail() {}
    
    private int _mcID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"mcID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int mcID
    {
      get { return _mcID; }
      set { _mcID = value; }
    }
    /// <summary>
    /// This id is a long in TwosComplement format, so values beyond the int range encode without
    /// loss, as varints of up to ten bytes.
    /// </summary>
    private long _mainCharInstID;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"mainCharInstID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long mainCharInstID
    {
      get { return _mainCharInstID; }
      set { _mainCharInstID = value; }
    }
    private string _playerName;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string playerName
    {
      get { return _playerName; }
      set { _playerName = value; }
    }
    /// <summary>
    /// The list is readonly and has no setter, so reading a message appends entries. An instance
    /// reused for a second read would hold both sets.
    /// </summary>
    private readonly global::System.Collections.Generic.List<Elvaro.Proto.CharDetailInfo> _charInfos = new global::System.Collections.Generic.List<Elvaro.Proto.CharDetailInfo>();
    [global::ProtoBuf.ProtoMember(4, Name=@"charInfos", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<Elvaro.Proto.CharDetailInfo> charInfos
    {
      get { return _charInfos; }
    }

    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
