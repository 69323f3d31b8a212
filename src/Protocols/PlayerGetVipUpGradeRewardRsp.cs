/*
 * Response with an error code and a PlayerGetVipUpGradeRewardReq nested as tag 2.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetVipUpGradeRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public PlayerGetVipUpGradeRewardReq req;
    }
}
