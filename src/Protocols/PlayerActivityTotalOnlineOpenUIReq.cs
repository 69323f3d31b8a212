/*
 * Requests total online UI data for one activity, given by its id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityTotalOnlineOpenUIReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;
    }
}
