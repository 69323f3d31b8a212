/*
 * Sign-in reply: error id, month, and lists of new sign-in records and new rewards.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SignInRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;

        [ProtoMember(2)]
        public int month;

        /// <summary>
        /// Both lists start empty and stay non-null when the reply carries none.
        /// </summary>
        [ProtoMember(3)]
        public List<SignInRecord> listNewSignInRecord = new List<SignInRecord>();

        [ProtoMember(4)]
        public List<SignInReward> listNewSignInReward = new List<SignInReward>();
    }
}
