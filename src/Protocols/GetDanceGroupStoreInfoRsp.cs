using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDanceGroupStoreInfoRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID Error;
    }
}
