/*
 * Response holding only an error code.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetVipEveryDayRewardRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;
    }
}
