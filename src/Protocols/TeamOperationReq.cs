using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class TeamOperationReq : ProtoBody
    {
    }
}
