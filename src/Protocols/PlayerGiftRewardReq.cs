/*
 * Request carrying a single gift code string.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGiftRewardReq : ProtoBody
    {
        [ProtoMember(1)]
        public string giftCode;
    }
}
