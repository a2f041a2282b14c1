using System;

namespace ProtoBuf
{
    /// <summary>
    /// The two main value types used in binary encodings
    /// </summary>
    public enum WireType
    {
        /// <summary>
        /// Not a real wire-type, but useful to indicate that no wire-type has been set
        /// </summary>
        None = -1,

        /// <summary>
        /// Indicates a varint (including -ve numbers, where zigzag may be in use)
        /// </summary>
        Variant = 0,

        /// <summary>
        /// Indicates a fixed 64-bit value
        /// </summary>
        Fixed64 = 1,

        /// <summary>
        /// Indicates a string, or any other size-prefixed data
        /// </summary>
        String = 2,

        /// <summary>
        /// Indicates the start of a group (not directly supported)
        /// </summary>
        StartGroup = 3,

        /// <summary>
        /// Indicates the end of a group (not directly supported)
        /// </summary>
        EndGroup = 4,

        /// <summary>
        /// Indicates a fixed 32-bit value
        /// </summary>
        Fixed32 = 5,

#pragma warning disable 1591
        /// <summary>
        /// A wire type occupies the low 3 bits of a field key, so the value 8 cannot appear there
        /// and only marks zigzag variants. For example, field 1 with the String wire type gives the
        /// key (1 &lt;&lt; 3) | 2 = 10.
        /// </summary>
        SignedVariant = 8
#pragma warning restore 1591
    }
}
