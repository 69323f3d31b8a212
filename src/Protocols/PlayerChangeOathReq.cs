using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeOathReq : ProtoBody
    {
        [ProtoMember(21)]
        public string oath;
    }
}
