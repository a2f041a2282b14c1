/*
 * Protobuf message wrapping a batch of ActivityRecord entries together with a required boolean
 * flag; the flag is field 1 and the records are repeated field 2.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Elvaro.Proto
{
#region Messages
    [Serializable, ProtoContract(Name=@"ActivityRecordGroup")]
    public partial class ActivityRecordGroup : IExtensible
    {
        /// <summary>
        /// Readonly and getter-only, so protobuf-net fills this list by adding to it; deserializing
        /// into an existing instance appends to any records already present.
        /// </summary>
        private readonly List<ActivityRecord> _activities = new List<ActivityRecord>();
        private bool _isFullUpdate;
        private IExtension extensionObject;

        [ProtoMember(1, IsRequired = true, Name=@"isFullUpdate", DataFormat = DataFormat.Default)]
        public bool isFullUpdate
        {
            get { return _isFullUpdate; }
            set { _isFullUpdate = value; }
        }
        [ProtoMember(2, Name=@"activities", DataFormat = DataFormat.Default)]
        public List<ActivityRecord> activities
        {
            get { return _activities; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
#endregion
}
