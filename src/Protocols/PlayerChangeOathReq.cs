using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeOathReq : ProtoBody
    {
    }
}
