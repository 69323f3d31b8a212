/*
 * Empty request with no serialized fields.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetLineListReq : ProtoBody
    {
    }
}
