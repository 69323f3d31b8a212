/*
 * Recharge total with a positional list of target statuses, unlike the int-keyed map in the day
 * recharge notification.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityTotalRechargeStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int totalRecharge;

        [ProtoMember(2)]
        public List<ACTIVITY_TARGET_STATUS_TYPE> targetStatus = new List<ACTIVITY_TARGET_STATUS_TYPE>();
    }
}
