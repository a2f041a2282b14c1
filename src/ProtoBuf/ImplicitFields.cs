namespace ProtoBuf
{
    /// <summary>
    /// Specifies the method used to infer field tags for members of the type under consideration. Any member that
    /// is explicitly tagged (via ProtoMemberAttribute) is included regardless of this setting. Member names (unless requested)
    /// are ordered alphabetically to give a consistent contract.
    /// </summary>
    public enum ImplicitFields
    {
        /// <summary>
        /// None of the members are implicitly mapped to the protocol buffers contract. Only members explicitly
        /// marked with ProtoMemberAttribute are used.
        /// </summary>
        None = 0,
        /// <summary>
        /// All public properties and fields are implicitly mapped in alphabetical order (designed for protocol-buffer .proto
        /// generation, but can also be used for regular serialization).
        /// </summary>
        AllPublic = 1,
        /// <summary>
        /// All fields (public or otherwise) are implicitly mapped in alphabetical order. This is especially useful for
        /// nominal types.
        /// </summary>
        AllFields = 2,
    }
}
