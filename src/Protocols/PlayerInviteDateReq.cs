/*
 * Request with an activity id, a lover's player id, a word string and a broadcast flag, in tags 1
 * to 4.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerInviteDateReq : ProtoBody
    {
        [ProtoMember(1)]
        public int activityId;

        [ProtoMember(2)]
        public ulong loverId;

        [ProtoMember(3)]
        public string word;

        [ProtoMember(4)]
        public bool broadcast;
    }
}
