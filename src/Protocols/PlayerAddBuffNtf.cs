using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAddBuffNtf : ProtoBody
    {
        [ProtoMember(21)]
        public BuffData buff;
    }
}
