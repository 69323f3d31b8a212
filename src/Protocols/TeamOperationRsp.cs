/*
 * Reply to a team operation carrying only an error id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class TeamOperationRsp : ProtoBody
    {
        [ProtoMember(1)]
        public Error.ErrorID errCode;
    }
}
