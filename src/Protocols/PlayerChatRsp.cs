/*
 * Response with a single ErrorID named errCode.
 */
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChatRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errCode;
    }
}
