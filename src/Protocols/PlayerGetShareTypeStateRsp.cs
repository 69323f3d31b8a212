/*
 * Response carrying a single canReward flag.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetShareTypeStateRsp : ProtoBody
    {
        [ProtoMember(1)]
        public bool canReward;
    }
}
