using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeOathRsp : ProtoBody
    {
    }
}
