/*
 * Requests exchange UI data for one activity, given by its int id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityRouletteOpenExchangeUIReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;
    }
}
