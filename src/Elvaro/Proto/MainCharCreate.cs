/*
 * Defines the MainCharCreate protobuf message with three required fields: playerName, sex and
 * isRecommendName. Each is serialized on every write, whatever its value.
 */
using System;
using ProtoBuf;
namespace Elvaro.Proto
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"MainCharCreate")]
  public partial class MainCharCreate : global::ProtoBuf.IExtensible
  {
    public MainCharCreate() {}
    
    private string _playerName;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"playerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string playerName
    {
      get { return _playerName; }
      set { _playerName = value; }
    }
    /// <summary>
    /// Sent as an unchecked int varint. Nothing here limits which values are accepted.
    /// </summary>
    private int _sex;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"sex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int sex
    {
      get { return _sex; }
      set { _sex = value; }
    }
    /// <summary>
    /// Required bool, so a false value is still written to the stream.
    /// </summary>
    private bool _isRecommendName;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"isRecommendName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool isRecommendName
    {
      get { return _isRecommendName; }
      set { _isRecommendName = value; }
    }
    /// <summary>
    /// Keeps unknown fields received for this message so they are not dropped on re-serialization.
    /// </summary>
    private IExtension extensionObject;
    IExtension IExtensible.GetExtensionObject(bool createIfMissing)
      { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
