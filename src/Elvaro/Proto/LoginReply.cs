/*
 * Reports a login outcome as a protobuf-net message: a ResultType code followed by required flags
 * and strings. The enum lists seven outcomes, with LOGIN_OK as 0. All six fields are marked
 * required, so the flags are written even when they are false.
 */
using System;
using ProtoBuf;
				
namespace Elvaro.Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"LoginReply")]
  public partial class LoginReply : global::ProtoBuf.IExtensible
  {
    public LoginReply() {}
    
    /// <summary>
    /// A newly constructed reply reports LOGIN_OK, since the backing field starts at 0. The result
    /// has to be set explicitly for any other outcome.
    /// </summary>
    private Elvaro.Proto.LoginReply.ResultType _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public Elvaro.Proto.LoginReply.ResultType result
    {
      get { return _result; }
      set { _result = value; }
    }
    private bool _newUser;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"newUser", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool newUser
    {
      get { return _newUser; }
      set { _newUser = value; }
    }
    /// <summary>
    /// clientVersion and username are plain string fields, encoded on the wire as length-prefixed
    /// UTF-8.
    /// </summary>
    private string _clientVersion;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"clientVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string clientVersion
    {
      get { return _clientVersion; }
      set { _clientVersion = value; }
    }
    private string _username;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"username", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string username
    {
      get { return _username; }
      set { _username = value; }
    }
    private bool _enableHeartbeat;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"enableHeartbeat", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool enableHeartbeat
    {
      get { return _enableHeartbeat; }
      set { _enableHeartbeat = value; }
    }
    private bool _isReconnect;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"isReconnect", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool isReconnect
    {
      get { return _isReconnect; }
      set { _isReconnect = value; }
    }

    [global::ProtoBuf.ProtoContract(Name=@"ResultType")]
    public enum ResultType
    {
      /// <summary>
      /// Each ProtoEnum Value is the number sent on the wire; LOGIN_ERROR, for example, is 6. A new
      /// outcome has to take an unused number, because renumbering existing members would change
      /// what older data means.
      /// </summary>
      [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_OK", Value=0)]
      LOGIN_OK = 0,
      [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_EXIST", Value=1)]
      LOGIN_EXIST = 1,
      [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_INVALID_USER", Value=2)]
      LOGIN_INVALID_USER = 2,
      [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_INVALID_PASSWORD", Value=3)]
      LOGIN_INVALID_PASSWORD = 3,
      [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_DISABLE", Value=4)]
      LOGIN_DISABLE = 4,
      [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_MAX_ONLINE", Value=5)]
      LOGIN_MAX_ONLINE = 5,
      [global::ProtoBuf.ProtoEnum(Name=@"LOGIN_ERROR", Value=6)]
      LOGIN_ERROR = 6
    }

    /// <summary>
    /// Keeps unknown fields read from the wire so they are written back on the next serialize.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
