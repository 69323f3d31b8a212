using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeStatusReq : ProtoBody
    {
    }
}
