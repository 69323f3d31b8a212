/*
 * Requests roulette UI data for a single activity, given by activityId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityRouletteOpenUIReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;
    }
}
