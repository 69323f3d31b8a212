using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SceneBriefInfoListRsp : ProtoBody
    {
    }
}
