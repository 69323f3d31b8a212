using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCreateDanceGroupRsp : ProtoBody
    {
    }
}
