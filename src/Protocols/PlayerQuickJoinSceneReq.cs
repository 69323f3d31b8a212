/*
 * Protobuf message body that sends only an EDeviceOS value for the device.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerQuickJoinSceneReq : ProtoBody
    {
        [ProtoMember(1)]
        public EDeviceOS os;
    }
}
