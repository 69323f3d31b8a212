using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SystemChatNtf : ProtoBody
    {
    }
}
