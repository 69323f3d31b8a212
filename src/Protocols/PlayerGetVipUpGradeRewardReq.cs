/*
 * Request giving a single integer VIP level.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetVipUpGradeRewardReq : ProtoBody
    {
        [ProtoMember(1)]
        public int vipLevel;
    }
}
