/*
 * Serializer contracts: IProtoSerializer writes a value to a ProtoWriter and reads one from a
 * ProtoReader. IProtoTypeSerializer adds instance creation and callbacks, and ISerializerProxy
 * exposes an underlying IProtoSerializer.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;

namespace ProtoBuf.Serializers
{
	interface IProtoSerializer
	{
		Type ExpectedType { get; }
		void Write(object value, ProtoWriter dest);
		object Read(object value, ProtoReader source);
		bool RequiresOldValue { get; }
		bool ReturnsValue { get; }
	}

	interface IProtoTypeSerializer : IProtoSerializer {
		bool HasCallbacks(TypeModel.CallbackType callbackType);
		bool CanCreateInstance();
		object CreateInstance(ProtoReader source);
		void Callback(object value, TypeModel.CallbackType callbackType, SerializationContext context);
	}

	interface ISerializerProxy
	{
		IProtoSerializer Serializer { get; }
	}
}
