using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class MailBriefBody
    {
        [ProtoMember(1)]
        public long mailItemId;
        [ProtoMember(2)]
        public int mailItemType;
        [ProtoMember(3)]
        public int status;
        [ProtoMember(4)]
        public bool hasAttacher;
        [ProtoMember(5)]
        public bool IsDrawAttachedItems;
    }
}
