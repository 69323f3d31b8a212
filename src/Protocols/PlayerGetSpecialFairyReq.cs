/*
 * Empty request type with no fields.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetSpecialFairyReq : ProtoBody
    {
    }
}
