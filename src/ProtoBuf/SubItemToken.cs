namespace ProtoBuf
{
    /// <summary>
    /// Used to hold the state of a subitem being written; this is Type-specific, so has no
    /// public representation. In the same way, however, "exposing" simplifies some
    /// tracking code.
    /// </summary>
    public struct SubItemToken
    {
        // no public API
        internal readonly int value;
        /// <summary>
        /// Both the constructor and the value are internal, so only this assembly creates or reads
        /// tokens.
        /// </summary>
        internal SubItemToken(int value)
        {
            this.value = value;
        }
    }
}
