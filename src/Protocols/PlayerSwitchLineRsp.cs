/*
 * Protobuf message body returning an error together with the nested PlayerSwitchLineReq.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSwitchLineRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;

        [ProtoMember(2)]
        public PlayerSwitchLineReq req;
    }
}
