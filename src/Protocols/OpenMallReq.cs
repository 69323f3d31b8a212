/*
 * Mall open request contract with no declared fields of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class OpenMallReq : ProtoBody
    {
    }
}
