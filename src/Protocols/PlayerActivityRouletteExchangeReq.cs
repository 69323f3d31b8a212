/*
 * Exchange request that gives an activityId and an int index, as tags 1 and 2.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityRouletteExchangeReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;

        [ProtoMember(2)]
        public int index;
    }
}
