using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeMusicReq : ProtoBody
    {
    }
}
