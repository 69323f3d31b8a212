/*
 * Requests secret zone UI data for a single activity, given by its id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivitySecretZoneOpenUIReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;
    }
}
