using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class TeamOperationRsp : ProtoBody
    {
    }
}
