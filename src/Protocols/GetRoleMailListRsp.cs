using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetRoleMailListRsp : ProtoBody
    {
    }
}
