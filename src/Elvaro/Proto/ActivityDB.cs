/*
 * Protobuf message carrying one activity's ID and two 64-bit time values, serialized by
 * protobuf-net as fields 1 to 3 of the ActivityDB contract; unknown fields read from the wire are
 * kept in an extension object so they survive a re-serialization.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Elvaro.Proto
{
#region Messages
    [Serializable, ProtoContract(Name=@"ActivityDB")]
    public partial class ActivityDB : IExtensible
    {
        private int _activityID;
        private long _begintime;
        private long _endtime;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"activityID", DataFormat = DataFormat.TwosComplement)]
        public int activityID
        {
            get { return _activityID; }
            set { _activityID = value; }
        }
        [ProtoMember(2, IsRequired = true, Name=@"begintime", DataFormat = DataFormat.TwosComplement)]
        public long begintime
        {
            get { return _begintime; }
            set { _begintime = value; }
        }
        /// <summary>
        /// IsRequired makes protobuf-net write endtime even when it is 0, so the encoded message
        /// carries field 3 in every case.
        /// </summary>
        [ProtoMember(3, IsRequired = true, Name=@"endtime", DataFormat = DataFormat.TwosComplement)]
        public long endtime
        {
            get { return _endtime; }
            set { _endtime = value; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
#endregion
}
