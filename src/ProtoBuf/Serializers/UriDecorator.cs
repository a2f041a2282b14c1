/*
 * Stores a Uri through an inner string serializer, so on the wire it looks like a plain string.
 * Write sends the absolute URI text to the wrapped tail, and Read takes the string back from the
 * tail and rebuilds a Uri from it.
 */
using System;

namespace ProtoBuf.Serializers
{
    /// <summary>
    /// Handles Uri data
    /// </summary>
    sealed class UriDecorator : ProtoDecoratorBase
    {
        public UriDecorator(ProtoBuf.Meta.TypeModel model, IProtoSerializer tail) : base(tail)
        {
        }
        private static readonly System.Type expectedType = typeof(System.Uri);
        public override System.Type ExpectedType { get {
            return expectedType;
        } }
        public override bool RequiresOldValue { get {
            return false;
        } }
        public override bool ReturnsValue { get {
            return true;
        } }
        public override void Write(object value, ProtoWriter dest)
        {
            Tail.Write(((Uri)value).AbsoluteUri, dest);
        }
        public override object Read(object value, ProtoReader source)
        {
            string s = (string)Tail.Read(null, source);
            // An empty string reads back as null rather than a Uri; any other text goes to the Uri
            // constructor, which throws if it is not a valid absolute URI.
            return s.Length == 0 ? null : new Uri(s);
        }
    }
}
