/*
 * Protobuf message body that declares no fields of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class DanceGroupWarPushPresidentReq : ProtoBody
    {
    }
}
