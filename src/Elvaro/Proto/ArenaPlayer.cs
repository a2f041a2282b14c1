/*
 * Describes a player's arena standing as a protobuf-net message. Field 1 is a nested
 * PlayerSnapshot, followed by five integer counters. All six fields are marked required, so the
 * integers are written even when they are zero.
 */
using System;
using ProtoBuf;
				
namespace Elvaro.Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ArenaPlayer")]
  public partial class ArenaPlayer : global::ProtoBuf.IExtensible
  {
    public ArenaPlayer() {}
    
    /// <summary>
    /// The snapshot is encoded as a length-prefixed sub-message using PlayerSnapshot's own field
    /// numbers, so any change to that contract also changes the bytes of this message.
    /// </summary>
    private Elvaro.Proto.PlayerSnapshot _playerSP;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"playerSP", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Elvaro.Proto.PlayerSnapshot playerSP
    {
      get { return _playerSP; }
      set { _playerSP = value; }
    }
    private int _arenaLev;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"arenaLev", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int arenaLev
    {
      get { return _arenaLev; }
      set { _arenaLev = value; }
    }
    private int _rank;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int rank
    {
      get { return _rank; }
      set { _rank = value; }
    }
    /// <summary>
    /// The three counters are independent fields. Nothing here keeps totalFightCount equal to
    /// winCount plus loseCount, so any such rule rests with the code that fills them.
    /// </summary>
    private int _totalFightCount;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"totalFightCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int totalFightCount
    {
      get { return _totalFightCount; }
      set { _totalFightCount = value; }
    }
    private int _winCount;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"winCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int winCount
    {
      get { return _winCount; }
      set { _winCount = value; }
    }
    private int _loseCount;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"loseCount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int loseCount
    {
      get { return _loseCount; }
      set { _loseCount = value; }
    }

    /// <summary>
    /// Keeps unknown fields read from the wire so they survive a round trip through this object.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
