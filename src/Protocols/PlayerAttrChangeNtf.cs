/*
 * Empty notification body that declares no serialized fields.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAttrChangeNtf : ProtoBody
    {
    }
}
