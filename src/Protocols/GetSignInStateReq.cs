/*
 * Message contract that adds no serialized fields of its own to ProtoBody.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetSignInStateReq : ProtoBody
    {
    }
}
