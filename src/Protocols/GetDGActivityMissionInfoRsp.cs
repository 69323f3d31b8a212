using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDGActivityMissionInfoRsp : ProtoBody
    {
    }
}
