/*
 * Reads and writes unsigned 16-bit protobuf values. Read ignores the incoming value and returns
 * the reader's decoded number boxed as ushort, and Write unboxes its argument and hands it to the
 * writer. The type model passed in is not used.
 */
namespace ProtoBuf.Serializers
{
    using System;

    internal class UInt16Serializer : IProtoSerializer
    {
        public UInt16Serializer(ProtoBuf.Meta.TypeModel model)
        {
        }
        private static readonly System.Type expectedType = typeof(ushort);
        bool ProtoBuf.Serializers.IProtoSerializer.RequiresOldValue { get {
            return false;
        } }
        bool ProtoBuf.Serializers.IProtoSerializer.ReturnsValue { get {
            return true;
        } }
        public virtual System.Type ExpectedType { get {
            return expectedType;
        } }
        public virtual object Read(object value, ProtoReader source)
        {
            return source.ReadUInt16();
        }
        public virtual void Write(object value, ProtoWriter dest)
        {
            // The cast unboxes, so the argument must be a boxed ushort; a boxed int or any other
            // type throws InvalidCastException.
            ProtoWriter.WriteUInt16((ushort)value, dest);
        }
    }
}
