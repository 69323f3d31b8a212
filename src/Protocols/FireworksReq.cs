/*
 * Protobuf request with an EFireWorkLevel and float x and y coordinates; FireworksNtf and
 * FireworksFailRsp embed it.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class FireworksReq : ProtoBody
    {
        [ProtoMember(1)]
        public EFireWorkLevel level;

        [ProtoMember(2)]
        public float x;

        [ProtoMember(3)]
        public float y;
    }
}
