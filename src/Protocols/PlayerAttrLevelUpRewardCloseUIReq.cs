/*
 * Request whose sole field is an integer named reserved.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAttrLevelUpRewardCloseUIReq : ProtoBody
    {
        [ProtoMember(1)]
        public int reserved;
    }
}
