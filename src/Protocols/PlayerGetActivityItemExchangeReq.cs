/*
 * Request naming an activity by its integer id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetActivityItemExchangeReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityID;
    }
}
