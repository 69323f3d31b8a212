using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SceneBriefInfoListReq : ProtoBody
    {
    }
}
