/*
 * Reply with an error id, the month, a mood id, a buff description string and a list of new
 * sign-in rewards.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SetSignInMoodRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;

        [ProtoMember(2)]
        public int month;

        [ProtoMember(3)]
        public int moodId;

        [ProtoMember(4)]
        public string buffDesc;

        /// <summary>
        /// Starts empty, so it is never null, even when a reply carries no rewards.
        /// </summary>
        [ProtoMember(5)]
        public List<SignInReward> listNewSignInReward = new List<SignInReward>();
    }
}
