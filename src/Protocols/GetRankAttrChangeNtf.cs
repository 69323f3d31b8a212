/*
 * Protobuf notification body that declares no fields of its own.
 */
using ProtoBuf;

namespace Protocols
{
    [ProtoContract]
    public class GetRankAttrChangeNtf : ProtoBody
    {
    }
}
