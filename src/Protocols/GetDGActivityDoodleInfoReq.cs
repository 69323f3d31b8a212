using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetDGActivityDoodleInfoReq : ProtoBody
    {
    }
}
