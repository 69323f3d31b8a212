/*
 * Protobuf reply with an ErrorID, an amount, and a reward given as a GameResourceTypes value with
 * its own amount.
 */
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class GetAttrRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
        [ProtoMember(2)]
        public int amount;
        [ProtoMember(3)]
        public GameResourceTypes rewardType;
        [ProtoMember(4)]
        public int rewardAmount;
    }
}
