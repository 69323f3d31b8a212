using Protocols.Error;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarEnrollRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
    }
}
