/*
 * Describes one drop entry as a protobuf-net message with three required integers and an optional
 * 64-bit objID.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
				
namespace Elvaro.Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"DropsInfo")]
  public partial class DropsInfo : global::ProtoBuf.IExtensible
  {
    public DropsInfo() {}
    
    private int _prototypeID;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"prototypeID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int prototypeID
    {
      get { return _prototypeID; }
      set { _prototypeID = value; }
    }
    private int _dropsType;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"dropsType", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int dropsType
    {
      get { return _dropsType; }
      set { _dropsType = value; }
    }
    private int _dropsNum;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"dropsNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int dropsNum
    {
      get { return _dropsNum; }
      set { _dropsNum = value; }
    }
    /// <summary>
    /// objID starts at -1 and its DefaultValue is -1, so a value of -1 is not written at all and an
    /// absent field reads back as -1. Any other id, say 42, is written as a varint. If the
    /// initializer and the attribute were changed apart, omitted values would change on the round
    /// trip.
    /// </summary>
    private long _objID = -1L;
    [global::System.ComponentModel.DefaultValue(-1L)]
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"objID", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long objID
    {
      get { return _objID; }
      set { _objID = value; }
    }

    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
