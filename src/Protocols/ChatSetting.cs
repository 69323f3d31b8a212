/*
 * Chat configuration values: a level limit each for text and voice chat, and an item id and count
 * for each of the small and big loud-speaker kinds, fields 1 to 6.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ChatSetting
    {
        [ProtoMember(1)]
        public int chatLevelLimit;
        [ProtoMember(2)]
        public int voiceChatLevelLimit;
        [ProtoMember(3)]
        public int smallLoudSpeakerItemId;
        [ProtoMember(4)]
        public int smallLoudSpeakerItemCount;
        [ProtoMember(5)]
        public int bigLoudSpeakerItemId;
        [ProtoMember(6)]
        public int bigLoudSpeakerItemCount;
    }
}
