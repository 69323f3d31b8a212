using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerActivityCompensateOpenUIReq : ProtoBody
    {
    }
}
