/*
 * Answers the reward request with a single ErrorID errorCode.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityCrazyRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;
    }
}
