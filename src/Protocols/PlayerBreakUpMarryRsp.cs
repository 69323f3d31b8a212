using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpMarryRsp : ProtoBody
    {
        [ProtoMember(21)]
        public ErrorID errorCode;
        [ProtoMember(22)]
        public uint breakUpMarryCountDown;
    }
}
