using System.IO;

namespace ProtoBuf
{
    /// <summary>
    /// Allows usage of the extension-object storage subsystem.
    /// </summary>
    public interface IExtensible
    {
        /// <summary>
        /// Retrieve the instance that manages the additional unknown data.
        /// </summary>
        IExtension GetExtensionObject(bool createIfMissing);
    }
    /// <summary>
    /// Represents a storage object for additional fields on a deserialized object.
    /// </summary>
    public interface IExtension
    {
        /// <summary>
        /// Begins an append operation to the object storage.
        /// </summary>
        Stream BeginAppend();
        /// <summary>
        /// Releases the resources of the backing data store for this object.
        /// </summary>
        /// <param name="stream">The data store stream used for the object that was being appended.</param>
        /// <param name="commit">Whether the append was successfully completed (if not, the data should not be persisted).</param>
        void EndAppend(Stream stream, bool commit);
        /// <summary>
        /// Opens the data store for this object for reading.
        /// </summary>
        /// <returns>A stream to use to read the object.</returns>
        Stream BeginQuery();
        /// <summary>
        /// Releases the resources of the data store for this object.
        /// </summary>
        /// <param name="stream">The data store stream used for the object that was being read.</param>
        void EndQuery(System.IO.Stream stream);
        /// <summary>
        /// Calculates the length of the data currently held by this object.
        /// </summary>
        /// <returns>The length, in bytes of the data.</returns>
        int GetLength();
    }
}
