/*
 * Chat request with an EChatChannel, a target id and message text, plus isVoice, voiceUrl and
 * voiceSeconds; all six are independent fields.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChatReq : ProtoBody
    {
        [ProtoMember(1)]
        public EChatChannel channel;
        [ProtoMember(2)]
        public bool isVoice;
        [ProtoMember(3)]
        public ulong targetID;
        [ProtoMember(4)]
        public string message;
        [ProtoMember(5)]
        public string voiceUrl;
        [ProtoMember(6)]
        public int voiceSeconds;
    }
}
