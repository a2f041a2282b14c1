/*
 * Defines the Login protobuf message that protobuf-net writes and reads by field number. Fields
 * 1–4 (platform, uid, session, serialNum) are required. username and imei are optional and start
 * as empty strings. Fields this contract does not define are kept in the extension object.
 */
using System;
using ProtoBuf;
using System.ComponentModel;
namespace Elvaro.Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Login")]
  public partial class Login : global::ProtoBuf.IExtensible
  {
    public Login() {}
    
    private Platform _platform;
    /// <summary>
    /// Field 1 is the enum value written as a plain varint. Being required, it is always
    /// serialized, even when it holds the enum's zero value.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"platform", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public Platform platform
    {
      get { return _platform; }
      set { _platform = value; }
    }
    private string _uid;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"uid", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string uid
    {
      get { return _uid; }
      set { _uid = value; }
    }
    private string _session;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"session", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string session
    {
      get { return _session; }
      set { _session = value; }
    }
    private int _serialNum;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"serialNum", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int serialNum
    {
      get { return _serialNum; }
      set { _serialNum = value; }
    }
    /// <summary>
    /// Starts as "" to match DefaultValue(""). protobuf-net leaves an optional field out of the
    /// output when it equals that default.
    /// </summary>
    private string _username = string.Empty;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"username", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string username
    {
      get { return _username; }
      set { _username = value; }
    }
    private string _imei = string.Empty;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"imei", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string imei
    {
      get { return _imei; }
      set { _imei = value; }
    }
    /// <summary>
    /// Created only when protobuf-net asks with createIfMissing true. It holds field numbers not
    /// listed here, so they survive a read and write round trip.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
