/*
 * Request pairing a 64-bit player id with a remark name string, as fields 1 and 2.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ChangeRemarkNameReq : ProtoBody
    {
        [ProtoMember(1)]
        public ulong playerId;

        [ProtoMember(2)]
        public string remarkName;
    }
}
