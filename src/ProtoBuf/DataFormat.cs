using System;

namespace ProtoBuf
{
    /// <summary>
    /// Indicates the encoding used to represent an individual value when using integer-based
    /// types (int/long/uint/ulong/short/ushort/byte/sbyte)
    /// </summary>
    public enum DataFormat
    {
        /// <summary>
        /// Uses the default encoding of the data type
        /// </summary>
        Default,
        /// <summary>
        /// When applied to signed-integer-based data (including Decimal), this
        /// indicates zig-zag variant encoding
        /// </summary>
        ZigZag,
        /// <summary>
        /// For unsigned-integer-based data (including Decimal), this
        /// indicates twos-complement variant encoding
        /// </summary>
        TwosComplement,
        /// <summary>
        /// When applied to signed-integer-based data (including Decimal), this
        /// indicates fixed-length encoding
        /// </summary>
        FixedSize,

        /// <summary>
        /// Indicates that a Group should be used to house the data; this can be useful to interop with
        /// Google protocol-buffers data in some scenarios
        /// </summary>
        Group
    }
}
