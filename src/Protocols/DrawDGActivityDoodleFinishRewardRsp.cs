/*
 * Protobuf reply that holds only an ErrorID for a doodle finish reward.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityDoodleFinishRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
    }
}
