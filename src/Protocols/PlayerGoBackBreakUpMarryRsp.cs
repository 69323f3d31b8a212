using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGoBackBreakUpMarryRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID errorCode;
    }
}
