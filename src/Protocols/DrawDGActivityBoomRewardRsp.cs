/*
 * Protobuf reply that holds only an ErrorID for a boom reward draw.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DrawDGActivityBoomRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
    }
}
