/*
 * Requests a reset for one activity, identified only by activityId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivitySecretZoneResetReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;
    }
}
