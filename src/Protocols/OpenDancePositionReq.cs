/*
 * Requests opening a position, given as one int pos field.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class OpenDancePositionReq : ProtoBody
    {
        [ProtoMember(1)]
        public int pos;
    }
}
