using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeSceneBriefInfoFailRsp : ProtoBody
    {
    }
}
