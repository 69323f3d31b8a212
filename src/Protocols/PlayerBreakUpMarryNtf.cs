using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerBreakUpMarryNtf : ProtoBody
    {
        [ProtoMember(21)]
        public uint breakUpMarryCountDown;
    }
}
