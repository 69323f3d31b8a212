using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarMainUIReq : ProtoBody
    {
        [ProtoMember(21)]
        public int opCode;
    }
}
