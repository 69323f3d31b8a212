/*
 * Guest login request contract with no fields declared of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GuestLoginReq : ProtoBody
    {
    }
}
