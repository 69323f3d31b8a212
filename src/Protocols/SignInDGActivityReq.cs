/*
 * Request carrying only a dance group id, as an unsigned int.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SignInDGActivityReq : ProtoBody
    {
        [ProtoMember(1)]
        public uint GroupId;
    }
}
