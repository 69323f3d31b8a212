/*
 * Protobuf message body returning an error code with the nested PlayerSettingReq.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSettingRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errorCode;

        [ProtoMember(2)]
        public PlayerSettingReq req;
    }
}
