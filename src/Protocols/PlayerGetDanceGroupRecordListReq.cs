/*
 * Request naming a group by its unsigned GroupId.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerGetDanceGroupRecordListReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
    }
}
