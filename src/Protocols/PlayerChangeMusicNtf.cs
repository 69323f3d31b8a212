using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeMusicNtf : ProtoBody
    {
    }
}
