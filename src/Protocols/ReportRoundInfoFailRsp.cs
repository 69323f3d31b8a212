/*
 * Protobuf message body with no fields, so it serializes to zero bytes.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class ReportRoundInfoFailRsp : ProtoBody
    {
    }
}
