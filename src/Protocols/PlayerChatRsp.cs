using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChatRsp : ProtoBody
    {
    }
}
