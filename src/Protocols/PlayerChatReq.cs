using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChatReq : ProtoBody
    {
    }
}
