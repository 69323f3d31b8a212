/*
 * Empty request body that declares no fields.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpCoupleReq : ProtoBody
    {
    }
}
