/*
 * Protobuf message holding a repeated list of ActivityDB entries as field 1; an empty list writes
 * no field 1 at all, and a reader then sees an empty list rather than null.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using ProtoBuf.Meta;

namespace Elvaro.Proto
{
#region Messages
    [Serializable, ProtoContract(Name=@"ActivitySync")]
    public partial class ActivitySync : IExtensible
    {
        private readonly List<ActivityDB> _activitylist = new List<ActivityDB>();
        private IExtension extensionObject;

        [ProtoMember(1, Name=@"activitylist", DataFormat = DataFormat.Default)]
        public List<ActivityDB> activitylist
        {
            get { return _activitylist; }
        }
        IExtension IExtensible.GetExtensionObject(bool createIfMissing)
            { return Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
#endregion
}
