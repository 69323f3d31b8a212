using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyForMarryReq : ProtoBody
    {
    }
}
