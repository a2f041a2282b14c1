using System.Runtime.CompilerServices;
using ProtoBuf.Serializers;

namespace ProtoBuf.Meta {
    /// <summary>
    /// Occurs when the runtime type of an item in a sequence is about to be determined
    /// </summary>
    public delegate void TypeFormatEventHandler(object sender, TypeFormatEventArgs args);
    /// <summary>
    /// Occurs when a lock is contented
    /// </summary>
    public delegate void LockContentedEventHandler(object sender, LockContentedEventArgs args);
}
