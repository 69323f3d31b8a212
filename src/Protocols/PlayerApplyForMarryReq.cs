/*
 * Request whose only field is an oath string, with no target id.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class PlayerApplyForMarryReq : ProtoBody
    {
        [ProtoMember(1)]
        public string oath;
    }
}
