/*
 * Response type with no fields of its own beyond ProtoBody.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarOpenEnrollUIRsp : ProtoBody
    {
    }
}
