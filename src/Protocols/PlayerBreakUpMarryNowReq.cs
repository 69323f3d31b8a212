/*
 * Empty request with no serialized fields declared.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpMarryNowReq : ProtoBody
    {
    }
}
