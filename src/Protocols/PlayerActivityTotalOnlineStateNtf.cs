/*
 * Reports whether the activity is open, the total online seconds as an int, and a list of target
 * statuses.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityTotalOnlineStateNtf : ProtoBody
    {
        [ProtoMember(1)]
        public bool isOpening;

        [ProtoMember(2)]
        public int totalOnlineSeconds;

        [ProtoMember(3)]
        public List<ACTIVITY_TARGET_STATUS_TYPE> targetStatus = new List<ACTIVITY_TARGET_STATUS_TYPE>();
    }
}
