/*
 * System chat notice: an integer channel and the message text.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SystemChatNtf : ProtoBody
    {
        [ProtoMember(1)]
        public int channel;
        [ProtoMember(2)]
        public string message;
    }
}
