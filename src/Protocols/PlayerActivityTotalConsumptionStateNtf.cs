/*
 * Total consumption plus a positional list of target statuses, initialized empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityTotalConsumptionStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int totalConsumption;

        [ProtoMember(2)]
        public List<ACTIVITY_TARGET_STATUS_TYPE> targetStatus = new List<ACTIVITY_TARGET_STATUS_TYPE>();
    }
}
