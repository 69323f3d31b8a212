using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCreateDanceGroupRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID Error;
    }
}
