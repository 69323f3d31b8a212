/*
 * Protobuf message body returning an ErrorID code together with an int id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerSelectClothes2DateRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID code;

        [ProtoMember(2)]
        public int id;
    }
}
