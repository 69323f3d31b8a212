using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeStatusFailRsp : ProtoBody
    {
    }
}
