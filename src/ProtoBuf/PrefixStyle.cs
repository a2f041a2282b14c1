namespace ProtoBuf
{
    /// <summary>
    /// Specifies the kind of length prefix applied to a message.
    /// </summary>
    public enum PrefixStyle
    {
        /// <summary>
        /// No length prefix is written
        /// </summary>
        None,
        /// <summary>
        /// Base-128 variant encoding, as used by Google protocol-buffers - efficient for
        /// smallish values
        /// </summary>
        Base128,
        /// <summary>
        /// Fixed-length 32-bit integer, little-endian encoding
        /// </summary>
        Fixed32,
        /// <summary>
        /// Fixed-length 32-bit integer, big-endian encoding
        /// </summary>
        Fixed32BigEndian
    }
}
