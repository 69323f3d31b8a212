using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class GetDGActivityMissionInfoRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
    }
}
