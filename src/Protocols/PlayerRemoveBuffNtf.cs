using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerRemoveBuffNtf : ProtoBody
    {
        [ProtoMember(21)]
        public int buffId;
    }
}
