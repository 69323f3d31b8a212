/*
 * Response reporting only an ErrorID, named errCode.
 */
using ProtoBuf;
using Protocols.Error;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAttrLevelUpRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errCode;
    }
}
