using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ChangeRemarkNameRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID error;
        [ProtoMember(22)]
        public ulong playerId;
        [ProtoMember(23)]
        public string remarkName;
    }
}
