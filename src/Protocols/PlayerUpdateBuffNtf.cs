using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerUpdateBuffNtf : ProtoBody
    {
        [ProtoMember(21)]
        public BuffData buff;
    }
}
