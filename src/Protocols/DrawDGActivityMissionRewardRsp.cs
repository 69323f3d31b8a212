/*
 * Protobuf reply that holds only an ErrorID for a mission reward.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityMissionRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
    }
}
