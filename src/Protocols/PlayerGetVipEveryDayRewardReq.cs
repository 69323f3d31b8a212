/*
 * Empty request with no fields of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetVipEveryDayRewardReq : ProtoBody
    {
    }
}
