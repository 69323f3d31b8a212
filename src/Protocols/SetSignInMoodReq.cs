/*
 * Request naming a month and a mood id for sign-in.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SetSignInMoodReq : ProtoBody
    {
        [ProtoMember(1)]
        public int month;

        [ProtoMember(2)]
        public int moodId;
    }
}
