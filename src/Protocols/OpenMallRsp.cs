/*
 * Reply contract for opening the mall, also without any members.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class OpenMallRsp : ProtoBody
    {
    }
}
