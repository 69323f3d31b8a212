using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDGActivityMissionInfoReq : ProtoBody
    {
    }
}
