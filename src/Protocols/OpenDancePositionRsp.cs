/*
 * Answers a position open request with just an ErrorID.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class OpenDancePositionRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID error;
    }
}
