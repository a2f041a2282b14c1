/*
 * Lists arena reward kinds as protobuf enum values 1 to 3, with each ProtoEnum Value matching its
 * C# constant and no member at 0.
 */
namespace Elvaro.Proto
{
  [global::ProtoBuf.ProtoContract(Name=@"ArenaRewardType")]
  public enum ArenaRewardType
  {
    [global::ProtoBuf.ProtoEnum(Name=@"DAILY", Value=1)]
    DAILY = 1,
    
    [global::ProtoBuf.ProtoEnum(Name=@"RANK", Value=2)]
    RANK = 2,
    
    [global::ProtoBuf.ProtoEnum(Name=@"SCORE", Value=3)]
    SCORE = 3
  }
  
}
