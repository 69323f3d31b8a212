using System.Collections.Generic;
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class SignInDGActivityRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID Error;
        [ProtoMember(2)]
        public Dictionary<GameResourceTypes, int> RewardDict = new Dictionary<GameResourceTypes, int>();
    }
}
