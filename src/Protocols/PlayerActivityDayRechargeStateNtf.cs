/*
 * Recharge total plus a status map keyed by int target, rather than the plain list the total
 * recharge notification uses.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityDayRechargeStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int totalRecharge;

        [ProtoMember(2)]
        public Dictionary<int, ACTIVITY_TARGET_STATUS_TYPE> targetStatus = new Dictionary<int, ACTIVITY_TARGET_STATUS_TYPE>();
    }
}
