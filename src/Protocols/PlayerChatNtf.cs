using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChatNtf : ProtoBody
    {
    }
}
