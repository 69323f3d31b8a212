/*
 * Buys a bottle, chosen by index, within the given activity.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityStarDanceBuyBottleReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;

        [ProtoMember(2)]
        public int bottleIndex;
    }
}
