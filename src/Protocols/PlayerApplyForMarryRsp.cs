/*
 * Wraps PlayerApplyForCoupleRsp, so the error code sits one level down inside rsp.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyForMarryRsp : ProtoBody
    {
        [ProtoMember(1)]
        public PlayerApplyForCoupleRsp rsp;
    }
}
