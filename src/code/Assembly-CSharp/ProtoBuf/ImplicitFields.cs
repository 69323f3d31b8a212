/*
 * Protobuf member inference modes: none, all public members, or all fields.
 */
namespace ProtoBuf
{
    public enum ImplicitFields
    {
        None,
        AllPublic,
        AllFields
    }
}
