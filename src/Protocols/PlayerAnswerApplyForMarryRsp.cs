/*
 * Response for the marriage answer, holding just an error code.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerAnswerApplyForMarryRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;
    }
}
