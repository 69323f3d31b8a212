/*
 * Request type with no fields; its type alone is the content.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class SystemChangePlayerAttrValueReq : ProtoBody
    {
    }
}
