using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class AddBlackRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID error;
        [ProtoMember(22)]
        public FriendInfo info;
    }
}
