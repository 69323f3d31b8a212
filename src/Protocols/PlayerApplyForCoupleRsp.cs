/*
 * Response holding only an ErrorID; PlayerApplyForMarryRsp nests this type unchanged.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyForCoupleRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID errorCode;
    }
}
