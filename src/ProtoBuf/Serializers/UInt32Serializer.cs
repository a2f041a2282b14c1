/*
 * Converts unsigned 32-bit values between objects and protobuf streams: no old value is needed,
 * Read returns a new boxed uint from the reader, and Write unboxes the object and passes it to the
 * writer.
 */
namespace ProtoBuf.Serializers
{
    using System;

    internal sealed class UInt32Serializer : IProtoSerializer
    {
        public UInt32Serializer(ProtoBuf.Meta.TypeModel model)
        {
        }
        private static readonly System.Type expectedType = typeof(uint);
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
            return source.ReadUInt32();
        }
        public void Write(object value, ProtoWriter dest)
        {
            // Unboxing needs exactly a boxed uint; any other boxed type throws
            // InvalidCastException.
            ProtoWriter.WriteUInt32((uint)value, dest);
        }
    }
}
