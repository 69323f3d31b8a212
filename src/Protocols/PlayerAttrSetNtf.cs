/*
 * Empty notification body with no serialized fields of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAttrSetNtf : ProtoBody
    {
    }
}
