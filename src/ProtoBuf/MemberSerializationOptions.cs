using System;

namespace ProtoBuf
{
    /// <summary>
    /// Describes serialization behaviour for a specific member
    /// </summary>
    [Flags]
    public enum MemberSerializationOptions
    {
        /// <summary>
        /// Default (normal) behaviour
        /// </summary>
        None = 0,
        /// <summary>
        /// Indicates whether numeric data (for example) should use "packed" encoding
        /// </summary>
        Packed = 1,
        /// <summary>
        /// Indicates that the member is required
        /// </summary>
        Required = 2,
        /// <summary>
        /// Enables support for object references, which allows data to be deserialized
        /// back into the same object it originally came from
        /// </summary>
        AsReference = 4,
        /// <summary>
        /// Allows runtime data to decide how to interpret data; single data field
        /// </summary>
        DynamicType = 8,
        /// <summary>
        /// Overwrite lists by replacing any existing items loaded as part of the deserialization session;
        /// might corrupt multi-reference scenarios; default is to merge lists; only valid for collections
        /// </summary>
        OverwriteList = 16,
        /// <summary>
        /// Indicates that the AsReference setting was given explicitly
        /// </summary>
        AsReferenceHasValue = 32
    }
}
