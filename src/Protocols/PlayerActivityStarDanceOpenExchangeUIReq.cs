/*
 * Requests star dance exchange UI data for a single activity.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceOpenExchangeUIReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;
    }
}
