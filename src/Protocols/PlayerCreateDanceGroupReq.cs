using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerCreateDanceGroupReq : ProtoBody
    {
    }
}
