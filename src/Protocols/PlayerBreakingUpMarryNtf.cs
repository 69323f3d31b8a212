using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakingUpMarryNtf : ProtoBody
    {
        [ProtoMember(21)]
        public uint breakUpMarryCountDown;
    }
}
