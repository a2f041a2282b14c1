/*
 * Holds one required Result code, either RESULT_OK or RESULT_ERROR_NAME_EXIST, as a protobuf-net
 * message.
 */
using System;
using ProtoBuf;
				
namespace Elvaro.Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MainCharCreateReply")]
  public partial class MainCharCreateReply : global::ProtoBuf.IExtensible
  {
    public MainCharCreateReply() {}
    
    /// <summary>
    /// New instances start at RESULT_OK because that is the enum's 0 member. Since the field is
    /// required, the value is written even when left unset, so a failure reply has to set
    /// RESULT_ERROR_NAME_EXIST (1) explicitly.
    /// </summary>
    private Elvaro.Proto.MainCharCreateReply.Result _result;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"result", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public Elvaro.Proto.MainCharCreateReply.Result result
    {
      get { return _result; }
      set { _result = value; }
    }

    [global::ProtoBuf.ProtoContract(Name=@"Result")]
    public enum Result
    {
      [global::ProtoBuf.ProtoEnum(Name=@"RESULT_OK", Value=0)]
      RESULT_OK = 0,
      [global::ProtoBuf.ProtoEnum(Name=@"RESULT_ERROR_NAME_EXIST", Value=1)]
      RESULT_ERROR_NAME_EXIST = 1
    }

    private global::ProtoBuf.IExtension extensionObject;

    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
    { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
}
