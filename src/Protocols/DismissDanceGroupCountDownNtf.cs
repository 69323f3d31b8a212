using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DismissDanceGroupCountDownNtf : ProtoBody
    {
        [ProtoMember(21)]
        public int LeftTime;
    }
}
