using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarEnrollRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID error;
    }
}
