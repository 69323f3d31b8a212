using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDanceGroupActivityInfoRsp : ProtoBody
    {
    }
}
