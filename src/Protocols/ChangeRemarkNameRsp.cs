/*
 * Reply carrying an error code together with the player id and remark name it applies to, as
 * fields 1 to 3.
 */
using Protocols.Error;
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ChangeRemarkNameRsp : ProtoBody
    {
        [ProtoMember(1)]
        public ErrorID error;
        [ProtoMember(2)]
        public ulong playerId;
        [ProtoMember(3)]
        public string remarkName;
    }
}
