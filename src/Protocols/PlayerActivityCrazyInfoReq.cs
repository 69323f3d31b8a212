/*
 * Requests info for one activity, identified by its activityId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityCrazyInfoReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;
    }
}
