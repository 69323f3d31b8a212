using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class RemoveBlackRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID error;
        [ProtoMember(22)]
        public ulong playerId;
    }
}
