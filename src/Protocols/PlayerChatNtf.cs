/*
 * Notification nesting a PlayerChatReq and a PlayerBaseInfo; each is null when it is not sent.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChatNtf : ProtoBody
    {
        [ProtoMember(1)]
        public PlayerChatReq req;
        [ProtoMember(2)]
        public PlayerBaseInfo info;
    }
}
