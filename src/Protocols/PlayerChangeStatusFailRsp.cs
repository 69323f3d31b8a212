/*
 * Failure response with an ErrorID and a PlayerChangeStatusReq nested alongside it.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerChangeStatusFailRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;

        [ProtoMember(2)]
        public PlayerChangeStatusReq req;
    }
}
