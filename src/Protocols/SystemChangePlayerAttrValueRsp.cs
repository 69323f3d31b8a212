/*
 * Reply type with no fields; only its type is sent.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SystemChangePlayerAttrValueRsp : ProtoBody
    {
    }
}
