/*
 * Requests the star dance ranking list for one activityId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceListReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;
    }
}
