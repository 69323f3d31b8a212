/*
 * Protobuf request naming one EDanceMode for newbie teaching data.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetNewbieTeachReq : ProtoBody
    {
        [ProtoMember(1)]
        public EDanceMode mode;
    }
}
