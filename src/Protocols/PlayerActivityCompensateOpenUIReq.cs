/*
 * Requests compensation UI data for one activity, given by its int id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityCompensateOpenUIReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;
    }
}
