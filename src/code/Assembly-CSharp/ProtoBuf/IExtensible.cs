/*
 * Protobuf contract for objects that expose an extension store, optionally creating it when it is
 * missing.
 */
namespace ProtoBuf
{
    public interface IExtensible
    {
        IExtension GetExtensionObject(bool createIfMissing);
    }
}
