/*
 * Reply with a raw ushort error code, not an ErrorID, plus the nested CreateAccountReq.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class CreateAccountRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ushort errorCode;
        [ProtoMember(2)]
        public CreateAccountReq req;
    }
}
