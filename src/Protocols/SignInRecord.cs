/*
 * One sign-in entry: a DateTime and a mood id.
 */
using System;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SignInRecord
    {
        [ProtoMember(1)]
        public DateTime time;

        [ProtoMember(2)]
        public int moodId;
    }
}
