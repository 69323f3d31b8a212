using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeMemberJobReq : ProtoBody
    {
    }
}
