/*
 * Proxy contract that exposes a single IProtoSerializer through a read-only property.
 */
namespace ProtoBuf.Serializers
{
    internal interface ISerializerProxy
    {
        IProtoSerializer Serializer { get; }
    }
}
