/*
 * Protobuf message for one activity's record: its ID, a completion count and a 64-bit time value,
 * mapped to fields 1 to 3. All three fields are marked required, so protobuf-net writes them even
 * at their default values.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Elvaro.Proto
{
#region Messages
    [Serializable, ProtoContract(Name=@"ActivityRecord")]
    public partial class ActivityRecord : IExtensible
    {
        private int _activityID;
        private int _completecount;
        private long _cdlasttime;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"activityID", DataFormat = DataFormat.TwosComplement)]
        public int activityID
        {
            get { return _activityID; }
            set { _activityID = value; }
        }
        [ProtoMember(2, IsRequired = true, Name=@"completecount", DataFormat = DataFormat.TwosComplement)]
        public int completecount
        {
            get { return _completecount; }
            set { _completecount = value; }
        }
        [ProtoMember(3, IsRequired = true, Name=@"cdlasttime", DataFormat = DataFormat.TwosComplement)]
        public long cdlasttime
        {
            get { return _cdlasttime; }
            set { _cdlasttime = value; }
        }
        /// <summary>
        /// Returns the store for fields the contract does not declare; with createIfMissing false
        /// it can return null instead of allocating one.
        /// </summary>
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
#endregion
}
