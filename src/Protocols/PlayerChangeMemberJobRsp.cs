using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeMemberJobRsp : ProtoBody
    {
    }
}
