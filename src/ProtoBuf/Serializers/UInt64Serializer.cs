/*
 * Converts unsigned 64-bit values between objects and protobuf streams: no old value is needed,
 * Read returns a new boxed ulong from the reader, and Write unboxes the object and passes it to
 * the writer.
 */
namespace ProtoBuf.Serializers
{
    using System;

    internal sealed class UInt64Serializer : IProtoSerializer
    {
        public UInt64Serializer(ProtoBuf.Meta.TypeModel model)
        {
        }
        private static readonly System.Type expectedType = typeof(ulong);
        bool IProtoSerializer.RequiresOldValue { get {
            return false;
        } }
        bool IProtoSerializer.ReturnsValue { get {
            return true;
        } }
        public System.Type ExpectedType { get {
            return expectedType;
        } }
        public object Read(object value, ProtoReader source)
        {
            return source.ReadUInt64();
        }
        public void Write(object value, ProtoWriter dest)
        {
            // Unboxing needs exactly a boxed ulong; a boxed uint or long throws
            // InvalidCastException.
            ProtoWriter.WriteUInt64((ulong)value, dest);
        }
    }
}
