/*
 * Protobuf reply with an integer month plus SignInRecord and SignInReward lists, both starting
 * empty rather than null.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetSignInRewardListRsp : ProtoBody
    {
        [ProtoMember(1)]
        public int month;

        [ProtoMember(2)]
        public List<SignInRecord> listSignInRecord = new List<SignInRecord>();

        [ProtoMember(3)]
        public List<SignInReward> listSignInReward = new List<SignInReward>();
    }
}
